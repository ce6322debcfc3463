/*
 * Lays out a list of months, with each row holding the month name and a nested seven-column grid
 * of its days fed by a MonthCellAdapter. A day tap goes from the cell adapter to the GridHolder,
 * which implements its CalendarListener, and then on to the Action<Giorno> given to this adapter's
 * constructor.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.OreFree.MVP;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Adapters
{
    public class MonthAdapterOreFree : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private List<Mese> list;
        private Action<Giorno> Callback { get; set; }

        public MonthAdapterOreFree(List<Mese> list, Action<Giorno> Callback)
        {
            this.list = list;
            this.Callback = Callback;
        }

        public override int ItemCount => list.Count;

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            (holder as GridHolder).Bind(list, position);
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.singleMonthRecyclerView, parent, false);
            // Callback is assigned through the initializer right after construction, so it is in
            // place before any bind or tap.
            return new GridHolder(itemView){ Callback = Callback };
        }
        
        public class GridHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, MonthCellAdapter.CalendarListener
        {
            private TextView day;
            private RecyclerView child;

            private List<Mese> list;
            public Action<Giorno> Callback { get; set; }

            private readonly Context context;

            public GridHolder(View itemView) : base(itemView)
            {
                context = itemView.Context;
                day = itemView.FindViewById<TextView>(Resource.Id.Day);
                child = itemView.FindViewById<RecyclerView>(Resource.Id.RVCalendar);
            }
            /// <summary>
            /// A new GridLayoutManager and MonthCellAdapter are built on every bind, so a recycled
            /// row shows only the days of the month at this position.
            /// </summary>
            public void Bind(List<Mese> list, int position)
            {
                this.list = list;
                day.Text = list[position].nome;
                GridLayoutManager gridLayoutManager = new GridLayoutManager(context, 7);
                child.SetLayoutManager(gridLayoutManager);
                MonthCellAdapter adapter = new MonthCellAdapter(list[position].giorni, this);
                child.SetAdapter(adapter);
            }
            
            /// <summary>
            /// Invokes the adapter's callback directly, so it must not be null when a day is
            /// tapped.
            /// </summary>
            public void OnItemClick(Giorno model)
            {
                Callback(model);
            }
        }
    }
}
