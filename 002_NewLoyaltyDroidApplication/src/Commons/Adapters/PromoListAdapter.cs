/*
 * Binds a list of promotion models to one row layout, with one view type for all rows. Each
 * PromoHolder keeps the promo it last bound so a tap can report it. Texts are always rewritten on
 * bind, while colours, background and image change only when the model gives a value.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using static NewLoyalty.Models.AppConfig;

namespace NewLoyalty.Droid.Application.Commons.Adapters
{
    /// <summary>
    /// Commercial promotions of the prospect home: category, title, subtitle, offer text, image
    /// and CTA label per card, in the colours the configuration gives; a tap is reported to the
    /// listener.
    /// </summary>
    public class PromoListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Held by reference. A null list counts as empty.
        /// </summary>
        private readonly List<Promo> list;
        private readonly IPromoListListener listener;

        public PromoListAdapter(List<Promo> list, IPromoListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        public override int ItemCount => list?.Count ?? 0;

        /// <summary>
        /// Indexes the list directly, so the position must be below ItemCount.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as PromoHolder).Bind(list[position]);
        }

        /// <summary>
        /// Every row uses row_promo and shares the adapter's listener.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PromoHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_promo, parent, false), listener);
        }

        public interface IPromoListListener
        {
            void OnPromoClick(Promo item);
        }

        public class PromoHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly View card;
            private readonly ImageView imageIv;
            private readonly TextView categoriaTv, titleTv, subTitleTv, descrTv, ctaTv;
            private readonly IPromoListListener listener;
            /// <summary>
            /// The promo from the latest Bind, which is what a tap reports.
            /// </summary>
            private Promo model;

            public PromoHolder(View itemView, IPromoListListener listener) : base(itemView)
            {
                this.listener = listener;
                itemView.SetOnClickListener(this);
                card = itemView.FindViewById<View>(Resource.Id.card);
                imageIv = itemView.FindViewById<ImageView>(Resource.Id.imageIv);
                categoriaTv = itemView.FindViewById<TextView>(Resource.Id.categoriaTv);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                subTitleTv = itemView.FindViewById<TextView>(Resource.Id.subTitleTv);
                descrTv = itemView.FindViewById<TextView>(Resource.Id.descrTv);
                ctaTv = itemView.FindViewById<TextView>(Resource.Id.ctaTv);
            }

            /// <summary>
            /// A null item clears the text fields and leaves colours, background and image as they
            /// were.
            /// </summary>
            public void Bind(Promo item)
            {
                model = item;
                // The category and CTA label are plain text; title, subtitle and offer description
                // are parsed as HTML.
                categoriaTv.Text = item?.categoria;
                titleTv.TextFormatted = Tools.GetSpannedFromHtml(item?.titolo);
                subTitleTv.TextFormatted = Tools.GetSpannedFromHtml(item?.sottotitolo);
                descrTv.TextFormatted = Tools.GetSpannedFromHtml(item?.descrizioneOfferta);
                ctaTv.Text = item?.CTA_label;
                SetColor(titleTv, item?.titleColor);
                SetColor(subTitleTv, item?.subTitleColor);
                SetColor(descrTv, item?.descriptionColor);
                // Background and image are applied only for non-empty values; otherwise the view
                // keeps what it already shows.
                if (!string.IsNullOrEmpty(item?.bgColor))
                {
                    card.SetBackgroundColor(Tools.GetColor(item.bgColor));
                }
                if (!string.IsNullOrEmpty(item?.urlImmagine))
                {
                    Com.Bumptech.Glide.Glide.With(ItemView.Context).Load(Tools.GetUrl(item.urlImmagine)).Into(imageIv);
                }
            }

            /// <summary>
            /// Leaves the text colour unchanged when no colour is given.
            /// </summary>
            private static void SetColor(TextView textView, string color)
            {
                if (!string.IsNullOrEmpty(color))
                {
                    textView.SetTextColor(Tools.GetColor(color));
                }
            }

            /// <summary>
            /// Reports the bound promo, which can be null if Bind received null.
            /// </summary>
            public void OnClick(View v)
            {
                listener?.OnPromoClick(model);
            }
        }
    }
}
