using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    /// <summary>
    /// Ore Free section of the supply detail: a title over the list of today's free band and its
    /// description; a tap on the day row goes to Listener.
    /// </summary>
    public class InfoDayFreeView : LinearLayout, InfoDayFreeListAdapter.IDayFreeListener
    {
        private TextView headerTv;
        private RecyclerView dayFreeRv;
        private InfoDayFreeListAdapter adapter;
        private readonly List<SezioneDettaglioFornitura> list = new List<SezioneDettaglioFornitura>();

        public InfoDayFreeListAdapter.IDayFreeListener Listener { get; set; }

        public InfoDayFreeView(Context context) : base(context)
        {
            Initialize();
        }

        public InfoDayFreeView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.view_info_day_free, this, true);
            headerTv = FindViewById<TextView>(Resource.Id.headerTv);
            dayFreeRv = FindViewById<RecyclerView>(Resource.Id.dayFreeRv);
            dayFreeRv.SetLayoutManager(new LinearLayoutManager(Context, RecyclerView.Vertical, false));
            adapter = new InfoDayFreeListAdapter(list, this);
            dayFreeRv.SetAdapter(adapter);
        }

        /// <summary>
        /// The rows are copied into the view's own list, so later changes to the model show only
        /// after the next call.
        /// </summary>
        public void PopulateView(DettaglioFornituraModel model, bool dayVisible)
        {
            headerTv.Text = model?.title;
            list.Clear();
            if (model?.list != null)
            {
                list.AddRange(model.list);
            }
            adapter.DayVisible = dayVisible;
            adapter.NotifyDataSetChanged();
        }

        public void OnItemClick(SectionGestioneOreFree item)
        {
            Listener?.OnItemClick(item);
        }
    }
}
