/*
 * Lists the Ore Free entries of a supply. Each position is cast to SectionGestioneOreFree and
 * bound into a row_day_free holder together with the adapter's DayVisible flag. A row is a day row
 * unless its item is null or marked isTypeDesc. Day rows can show the four-label day block and a
 * progress bar; description rows show only their title. Only taps on day rows reach the shared
 * IDayFreeListener.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    /// <summary>
    /// Rows of the Ore Free section: the day row (today and its free band, or blanks while
    /// loading) and the description row. Only the day row is reported to the listener.
    /// </summary>
    public class InfoDayFreeListAdapter : RecyclerView.Adapter
    {
        private readonly List<SezioneDettaglioFornitura> list;
        private readonly IDayFreeListener listener;

        /// <summary>
        /// When false the day labels of the day rows are hidden and only their titles show.
        /// </summary>
        public bool DayVisible { get; set; } = true;

        public InfoDayFreeListAdapter(List<SezioneDettaglioFornitura> list, IDayFreeListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        /// <summary>
        /// A null list shows no rows.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as DayFreeHolder).Bind(list[position] as SectionGestioneOreFree, DayVisible);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new DayFreeHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_day_free, parent, false), listener);
        }

        public interface IDayFreeListener
        {
            void OnItemClick(SectionGestioneOreFree item);
        }

        public class DayFreeHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView titleTv, upLeftTv, upRightTv, downLeftTv, downRightTv;
            private readonly View dayContainer;
            private readonly ProgressBar progressBar;
            private readonly IDayFreeListener listener;
            private SectionGestioneOreFree model;

            public DayFreeHolder(View itemView, IDayFreeListener listener) : base(itemView)
            {
                this.listener = listener;
                itemView.SetOnClickListener(this);
                titleTv = itemView.FindViewById<TextView>(Resource.Id.titleTv);
                dayContainer = itemView.FindViewById<View>(Resource.Id.dayContainer);
                upLeftTv = itemView.FindViewById<TextView>(Resource.Id.upLeftTv);
                upRightTv = itemView.FindViewById<TextView>(Resource.Id.upRightTv);
                downLeftTv = itemView.FindViewById<TextView>(Resource.Id.downLeftTv);
                downRightTv = itemView.FindViewById<TextView>(Resource.Id.downRightTv);
                progressBar = itemView.FindViewById<ProgressBar>(Resource.Id.progressBar);
            }

            public void Bind(SectionGestioneOreFree item, bool dayVisible)
            {
                model = item;
                titleTv.Text = item?.title;
                // For example, a null item or one with isTypeDesc true gives false, and then both
                // the day block and the progress bar are hidden.
                bool isDay = item != null && !item.isTypeDesc;
                // Without a color, the title keeps its current text color.
                if (!string.IsNullOrEmpty(item?.color))
                {
                    titleTv.SetTextColor(Tools.GetColor(item.color));
                }
                // The block needs both a day row and DayVisible. A day row with DayVisible false
                // hides it, and a description row hides it whatever the flag is.
                dayContainer.Visibility = isDay && dayVisible ? ViewStates.Visible : ViewStates.Gone;
                // The progress bar ignores DayVisible. A null item is never dereferenced here
                // because isDay is already false.
                progressBar.Visibility = isDay && item.isLoadMode ? ViewStates.Visible : ViewStates.Gone;
                // The labels are set even when the block is hidden, and a null item clears them.
                upLeftTv.Text = item?.LabelUpLeft;
                upRightTv.Text = item?.LabelUpRight;
                downLeftTv.Text = item?.LabelDownLeft;
                downRightTv.Text = item?.LabelDownRight;
            }

            public void OnClick(View v)
            {
                // Applies the same day-row test as Bind, checked on the model at tap time.
                if (model != null && !model.isTypeDesc)
                {
                    listener?.OnItemClick(model);
                }
            }
        }
    }
}
