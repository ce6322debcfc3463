/*
 * Binds each row of an instalment-plan summary list to one reusable row layout, switching between
 * a separator line and a two-text row by the item's type. RecyclerView asks ItemCount, creates
 * RiepilogoHolder instances from row_bolletta_rateizzata and calls Bind with the item at each
 * position; the adapter keeps the caller's list object and reads it directly.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Bollette.Model;

namespace NewLoyalty.Droid.Application.DettaglioBollettaRata.Adapters
{
    /// <summary>
    /// Summary of the bills in an instalment plan: DETAIL rows show a label and a value, SEPARATOR
    /// rows a line, and the TOTALE_PIANO row the plan total in bold.
    /// </summary>
    public class BolletteRateizzateAdapter : RecyclerView.Adapter
    {
        private readonly List<SezioneDettaglioBolletta> list;

        public BolletteRateizzateAdapter(List<SezioneDettaglioBolletta> list)
        {
            this.list = list;
        }

        /// <summary>
        /// A null list counts as empty, so the RecyclerView shows no rows instead of failing.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as RiepilogoHolder).Bind(list[position] as SectionRiepilogoBolletteRateizzate);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new RiepilogoHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_bolletta_rateizzata, parent, false));
        }

        public class RiepilogoHolder : RecyclerView.ViewHolder
        {
            private readonly TextView leftTv, rightTv;
            private readonly View rowContainer, separatorView;

            public RiepilogoHolder(View itemView) : base(itemView)
            {
                rowContainer = itemView.FindViewById<View>(Resource.Id.rowContainer);
                leftTv = itemView.FindViewById<TextView>(Resource.Id.leftTv);
                rightTv = itemView.FindViewById<TextView>(Resource.Id.rightTv);
                separatorView = itemView.FindViewById<View>(Resource.Id.separatorView);
            }

            /// <summary>
            /// Every property is reset on each call because holders are reused: a holder bound as a
            /// separator and later as a detail row gets its container back. A null item, which is
            /// what OnBindViewHolder passes when the row is not a
            /// SectionRiepilogoBolletteRateizzate, shows an empty text row in normal weight.
            /// </summary>
            public void Bind(SectionRiepilogoBolletteRateizzate item)
            {
                bool isSeparator = item?.type == TypeRiepilogoBollette.SEPARATOR;
                separatorView.Visibility = isSeparator ? ViewStates.Visible : ViewStates.Gone;
                rowContainer.Visibility = isSeparator ? ViewStates.Gone : ViewStates.Visible;
                leftTv.Text = item?.leftText;
                rightTv.Text = item?.rightText;
                var style = item?.type == TypeRiepilogoBollette.TOTALE_PIANO ? TypefaceStyle.Bold : TypefaceStyle.Normal;
                leftTv.SetTypeface(null, style);
                rightTv.SetTypeface(null, style);
            }
        }
    }
}
