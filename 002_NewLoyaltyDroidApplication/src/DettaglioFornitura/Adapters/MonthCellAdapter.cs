/*
 * Fills one month grid of the Ore Free calendar. Each Giorno in the list becomes a cell_month_day
 * holder whose day text shows the number, the enabled and selected states and an optional color. A
 * tap on the text reaches the shared CalendarListener only for an enabled, visible day.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.OreFree.MVP;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    /// <summary>
    /// Day cells of one month in the Ore Free calendar. Hidden cells fill the grid before day 1
    /// and show nothing; only enabled, visible days are reported to the listener.
    /// </summary>
    public class MonthCellAdapter : RecyclerView.Adapter
    {
        private readonly List<Giorno> list;
        private readonly CalendarListener listener;

        public MonthCellAdapter(List<Giorno> list, CalendarListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        /// <summary>
        /// A null list shows no cells.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        /// <summary>
        /// Entries must not be null, because Bind reads their fields without checks.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as CellHolder).Bind(list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new CellHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_month_day, parent, false), listener);
        }

        public interface CalendarListener
        {
            void OnItemClick(Giorno model);
        }

        public class CellHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView dayTv;
            private readonly CalendarListener listener;
            private Giorno model;

            public CellHolder(View itemView, CalendarListener listener) : base(itemView)
            {
                this.listener = listener;
                dayTv = itemView.FindViewById<TextView>(Resource.Id.dayTv);
                // The listener sits on the day text, not on the whole cell view.
                dayTv.SetOnClickListener(this);
            }

            public void Bind(Giorno giorno)
            {
                model = giorno;
                // Hidden cells show an empty text.
                dayTv.Text = giorno.isHidden ? string.Empty : giorno.numeroGiorno;
                // For example, a day with isEnable true but isHidden true is disabled, and so is
                // any day with isEnable false.
                dayTv.Enabled = giorno.isEnable && !giorno.isHidden;
                dayTv.Selected = giorno.isSelected;
                // Without a color, the text keeps its current color.
                if (!string.IsNullOrEmpty(giorno.colore))
                {
                    dayTv.SetTextColor(Tools.GetColor(giorno.colore));
                }
            }

            public void OnClick(View v)
            {
                // Mirrors the Enabled rule of Bind, so only days drawn as enabled report a tap.
                if (model != null && model.isEnable && !model.isHidden)
                {
                    listener?.OnItemClick(model);
                }
            }
        }
    }
}
