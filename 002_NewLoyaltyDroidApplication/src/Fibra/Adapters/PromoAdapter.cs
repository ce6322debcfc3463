/*
 * Shows a list of fibre offers in a RecyclerView, each as an image on a coloured background with
 * an HTML title and description. UpdateAdapter swaps in the given list, keeping the old one when
 * the argument is null, and redraws. View holders inflate PromoItemLayout, and Bind fills one row
 * from one offer. GetList and GetElemFromPosition read the same list instance the adapter
 * displays.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using static NewLoyalty.Models.AppConfig;

namespace NewLoyalty.Droid.Application.Fibra.Adapters
{
    public class PromoAdapter : RecyclerView.Adapter
    {
        List<OffertaFibra> promoList;
        public PromoAdapter()
        {
            promoList = new List<OffertaFibra>();
        }

        public void UpdateAdapter(List<OffertaFibra> promoList)
        {
            // A null argument keeps the current list but still triggers a redraw.
            if (promoList != null)
            {
                // Keeps the caller's list instance, so changes the caller makes later appear after
                // the next notify.
                this.promoList = promoList;
            }
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as PromoViewHolder).Bind(promoList[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView attaches the row itself.
            return new PromoViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PromoItemLayout, parent, false));
        }

        public override int ItemCount => promoList.Count;

        public List<OffertaFibra> GetList()
        {
            return promoList;
        }

        public OffertaFibra GetElemFromPosition(int position)
        {
            return promoList[position];
        }

        public class PromoViewHolder : RecyclerView.ViewHolder
        {
            ImageView imageView;
            TextView titleTv;
            TextView descTv;
            /// <summary>
            /// The item view's context, kept for Glide's image requests.
            /// </summary>
            global::Android.Content.Context context;
            public PromoViewHolder(View itemView) : base(itemView)
            {
                imageView = itemView.FindViewById<ImageView>(Resource.Id.imageView);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.title_toolbar);
                descTv = itemView.FindViewById<TextView>(Resource.Id.textViewDesc);
                context = itemView.Context;
            }

            public void Bind(OffertaFibra promo)
            {
                titleTv.TextFormatted = Tools.GetSpannedFromHtml(promo.title);
                descTv.TextFormatted = Tools.GetSpannedFromHtml(promo.desc);
                // Glide loads the URL built by Tools.GetUrl from the offer's image field into the
                // row's image.
                Com.Bumptech.Glide.Glide.With(context).Load(Tools.GetUrl(promo?.img)).Into(imageView);
                // imgBackground must be a colour string that Color.ParseColor accepts, such as
                // "#RRGGBB"; any other value makes ParseColor throw.
                imageView.SetBackgroundColor(Android.Graphics.Color.ParseColor(promo.imgBackground));
            }
        }
    }
}
