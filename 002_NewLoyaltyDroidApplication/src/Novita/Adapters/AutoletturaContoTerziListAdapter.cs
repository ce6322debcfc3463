/*
 * Feeds a RecyclerView with third-party supplies open for a meter reading. Each holder inflates
 * its row once, Bind refills it as rows scroll into view, and a tap on a row hands the bound
 * AutoReading to the listener. The holder keeps the item it was last bound to, because holders are
 * reused and the tap has to report the row currently on screen.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using static NewLoyalty.Dispositive.Autolettura.RetrieveListResponse;

namespace NewLoyalty.Droid.Application.Novita.Adapters
{
    /// <summary>
    /// Third-party supplies open for a meter reading: customer number, commodity, address and
    /// POD/PDR per row; a tap is reported to the listener.
    /// </summary>
    public class AutoletturaContoTerziListAdapter : RecyclerView.Adapter
    {
        private readonly List<AutoReading> list;
        private readonly AutoletturaContoTerziListListener listener;

        public AutoletturaContoTerziListAdapter(List<AutoReading> list, AutoletturaContoTerziListListener listener)
        {
            this.list = list;
            this.listener = listener;
        }

        /// <summary>
        /// A null list shows no rows instead of throwing.
        /// </summary>
        public override int ItemCount => list?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            (holder as AutoReadingHolder).Bind(list[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView attaches the row itself; the parent
            // is still passed so the row's layout parameters are resolved against it.
            return new AutoReadingHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_autolettura_conto_terzi, parent, false), listener);
        }

        public interface AutoletturaContoTerziListListener
        {
            void OnItemClick(AutoReading item);
        }

        public class AutoReadingHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private readonly TextView numeroUtenteTv, commodityTv, indirizzoTv, podPdrTv;
            private readonly AutoletturaContoTerziListListener listener;
            private AutoReading model;

            public AutoReadingHolder(View itemView, AutoletturaContoTerziListListener listener) : base(itemView)
            {
                this.listener = listener;
                // The whole row is the click target, not any single text view.
                itemView.SetOnClickListener(this);
                numeroUtenteTv = itemView.FindViewById<TextView>(Resource.Id.numeroUtenteTv);
                commodityTv = itemView.FindViewById<TextView>(Resource.Id.commodityTv);
                indirizzoTv = itemView.FindViewById<TextView>(Resource.Id.indirizzoTv);
                podPdrTv = itemView.FindViewById<TextView>(Resource.Id.podPdrTv);
            }

            public void Bind(AutoReading item)
            {
                // Stored so that OnClick reports this item; before the first Bind it is null.
                model = item;
                // A null item leaves all four texts empty instead of throwing.
                numeroUtenteTv.Text = item?.userNumber;
                commodityTv.Text = item?.commodity;
                indirizzoTv.Text = item?.address;
                podPdrTv.Text = item?.podPdr;
            }

            public void OnClick(View v)
            {
                // With no listener the tap is ignored.
                listener?.OnItemClick(model);
            }
        }
    }
}
