/*
 * Shows one row per CalendarModel with its consumptionDetailLabel and reports taps back through
 * IOnMonthListener as the tapped model plus its position. The adapter gives every MonthHolder it
 * creates the same listener. On each bind the holder keeps the whole list and the position, so its
 * single click handler always reads the entry the holder currently shows. The handler is attached
 * only once per holder, even though holders are recycled and bound many times.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Subscription.Model;
using System.Collections.Generic;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class CalendarListAdapter : RecyclerView.Adapter
    {
        List<CalendarModel> calendarModels;
        IOnMonthListener listener;

        public CalendarListAdapter(List<CalendarModel> calendarModels, IOnMonthListener listener)
        {
            this.calendarModels = calendarModels;
            this.listener = listener;
        }

        public override int ItemCount
        {
            get
            {
                // A null list is treated as empty, giving zero rows instead of an exception.
                return (calendarModels != null) ? calendarModels.Count : 0;
            }
        }

        /// <summary>
        /// The full list and the position go to the holder rather than just the item, because the
        /// click handler needs both to report the model and its index.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as MonthHolder).BindEBox(calendarModels, position);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new MonthHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.calendar_item_layout, parent, false), listener);
        }

        public class MonthHolder : RecyclerView.ViewHolder
        {
            TextView monthTv;
            View rootView;
            IOnMonthListener listener;
            int monthIndex;
            List<CalendarModel> calendarModels;
            /// <summary>
            /// Binding runs again each time a holder is recycled. Without this flag every bind
            /// would add another Click handler, and one tap would call the listener several times.
            /// </summary>
            bool isClickAttached;

            public MonthHolder(View itemView, IOnMonthListener listener) : base(itemView)
            {
                rootView = itemView;
                this.listener = listener;
                this.monthTv = itemView.FindViewById<TextView>(Resource.Id.month_tv_cal);
            }

            public void BindEBox(List<CalendarModel> calendarModels, int position)
            {
                // The index and list are stored before the null check, so a later tap still
                // reports the latest position. When the entry is null the label keeps whatever
                // text it had from an earlier binding.
                monthIndex = position;
                this.calendarModels = calendarModels;
                CalendarModel month = calendarModels[position];
                if (month == null)
                {
                    return;
                }

                this.monthTv.Text = month.consumptionDetailLabel;

                if (isClickAttached)
                {
                    return;
                }
                isClickAttached = true;

                // The handler reads the fields, not locals captured at attach time, so it follows
                // whatever the most recent BindEBox stored.
                rootView.Click += (c, d) =>
                {
                    if (listener != null)
                    {
                        listener.OnMonthClickedWithIndex(this.calendarModels[monthIndex], monthIndex);
                    }
                };
            }
        }

        public interface IOnMonthListener
        {
            void OnMonthClicked(CalendarModel month);
            void OnMonthClickedWithIndex(CalendarModel month,int index);
        }
    }
}
