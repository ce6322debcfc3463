/*
 * Shows a header text and a vertical list of a model's sections through a TimeLineAdapter. Each
 * PopulateView call that has data builds a new adapter over model.list, which replaces the
 * previous one. A null model, a null list or an empty list returns early, leaving both the header
 * and the rows unchanged.
 */
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class TimeLineFornituraView : LinearLayout
    {
        private TextView headerTv;
        private RecyclerView timeLineRv;
        private TimeLineAdapter adapter;

        public TimeLineFornituraView(Context context) : base(context)
        {
            Initialize(context);
        }

        public TimeLineFornituraView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_time_line_fornitura, this, true);

            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.headerTv);
            timeLineRv = FindViewById<RecyclerView>(Resource.Id.timeLineRv);
        }

        private void ConfigUiRefs()
        {
            var layoutManager = new LinearLayoutManager(Context, RecyclerView.Vertical, false);
            timeLineRv.SetLayoutManager(layoutManager);
        }

        public void PopulateView(DettaglioFornituraModel model)
        {
            // Each of the three checks guards a later line: model.title, the TimeLineAdapter
            // constructor and the empty case.
            if (model == null || model.list == null || model.list.Count() == 0)
            {
                return;
            }

            headerTv.Text = model.title;

            // Because a new adapter is set on every call, no notify call is needed. It receives
            // model.list itself rather than a copy built by this view.
            adapter = new TimeLineAdapter(model.list);
            timeLineRv.SetAdapter(adapter);
        }

        public void OnItemClick(SectionGestisci item)
        {
        }
    }
}
