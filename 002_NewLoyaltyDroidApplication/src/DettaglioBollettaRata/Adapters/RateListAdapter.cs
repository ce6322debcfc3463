/*
 * Binds instalment rows to the row_rata layout, where each holder shows either a header text or a
 * detail block and forwards taps to an IRateListListener. The adapter hands its listener to every
 * holder it creates, and each holder keeps the item it last bound. A tap reports that item; header
 * rows and unbound holders report nothing.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Droid.Application.Utility;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata.Adapters
{
    /// <summary>
    /// Instalment list: a HEADER row shows only its title, a DETAIL row shows the instalment with
    /// due date, amount and payment state and is reported to the listener when tapped.
    /// </summary>
    public class RateListAdapter : RecyclerView.Adapter
    {
        private readonly List<SezioneDettaglioBolletta> list;
        private readonly IRateListListener listener;

        public RateListAdapter(List<SezioneDettaglioBolletta> list, IRateListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        /// <summary>
        /// A null list yields zero rows.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as RataHolder).Bind(list[position] as SectionRate);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new RataHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_rata, parent, false), listener);
        }

        public interface IRateListListener
        {
            void OnItemClick(SectionRate item);
        }

        public class RataHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView headerTv, titleTv, subTitleTv, prezzoTv, statoTv;
            private readonly View detailContainer;
            private readonly IRateListListener listener;
            /// <summary>
            /// Last item passed to Bind, read by OnClick; null until the first bind, or when the
            /// bound row is not a SectionRate.
            /// </summary>
            private SectionRate model;

            public RataHolder(View itemView, IRateListListener listener) : base(itemView)
            {
                this.listener = listener;
                // The whole row is the click target, so a tap anywhere on it reaches OnClick.
                itemView.SetOnClickListener(this);
                headerTv = itemView.FindViewById<TextView>(Resource.Id.headerTv);
                detailContainer = itemView.FindViewById<View>(Resource.Id.detailContainer);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                subTitleTv = itemView.FindViewById<TextView>(Resource.Id.subTitleTv);
                prezzoTv = itemView.FindViewById<TextView>(Resource.Id.prezzoTv);
                statoTv = itemView.FindViewById<TextView>(Resource.Id.statoTv);
            }

            public void Bind(SectionRate item)
            {
                model = item;
                bool isHeader = item?.typeRata == TypeRata.HEADER;
                headerTv.Visibility = isHeader ? ViewStates.Visible : ViewStates.Gone;
                detailContainer.Visibility = isHeader ? ViewStates.Gone : ViewStates.Visible;
                // The title goes to both texts; only the one matching the row type is visible.
                headerTv.Text = item?.title;
                titleTv.Text = item?.title;
                subTitleTv.Text = item?.subTitle;
                prezzoTv.Text = item?.prezzo;
                statoTv.Text = item?.stato;
                // Only a non-empty colorStato changes the state colour; otherwise statoTv keeps
                // the colour it already had, which on a reused holder is the one set for an
                // earlier row.
                if (!string.IsNullOrEmpty(item?.colorStato))
                {
                    statoTv.SetTextColor(Tools.GetColor(item.colorStato));
                }
            }

            public void OnClick(View v)
            {
                // Header rows and unbound holders are ignored, and a missing listener drops the
                // tap.
                if (model != null && model.typeRata == TypeRata.DETAIL)
                {
                    listener?.OnItemClick(model);
                }
            }
        }
    }
}
