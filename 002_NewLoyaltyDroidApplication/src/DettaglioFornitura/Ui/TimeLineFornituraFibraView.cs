/*
 * Shows a titled timeline of sections in a vertical RecyclerView, with an optional footer
 * description. PopulateView first reads the footer from the last section, then removes that
 * section when there is more than one. It builds a new adapter over the remaining items on every
 * call that has data. The list is changed in place, so the caller's model loses its last entry.
 */
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NewLoyalty.Droid.Application.DettaglioFornitura.Adapters;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class TimeLineFornituraFibraView : Android.Widget.LinearLayout
    {
        private TextView headerTv;
        private RecyclerView timeLineRv;
        private TimeLineFibraAdapter
            adapter;
        private TextView trackingDescriptionTv;

        public TimeLineFornituraFibraView(Context context) : base(context) { Initialize(context); }
        public TimeLineFornituraFibraView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { Initialize(context); }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_time_line_view, this, true);
            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            headerTv = FindViewById<TextView>(Resource.Id.tv_header);
            timeLineRv = FindViewById<RecyclerView>(Resource.Id.rv_gestisci);
            trackingDescriptionTv = FindViewById<TextView>(Resource.Id.tv_tracking_description);
        }

        private void ConfigUiRefs()
        {
            var layoutManagerShare = new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false);
            timeLineRv.SetLayoutManager(layoutManagerShare);
        }

        public void PopulateView(DettaglioFornituraModel model)
        {
            // Null or empty data leaves the header, the footer and the list as they were.
            if (model == null || model.list == null || model.list.Count() == 0) return;
            headerTv.Text = model.title;

            SetDescriptionFooter(model);
            // This must run after SetDescriptionFooter, which reads the item removed here. With
            // three sections the adapter gets the first two. A single section is kept and shown in
            // the list and, if it is a SectionStatoDiAttivazione, also in the footer.
            if (model.list.Count > 1) model.list.RemoveAt(model.list.Count - 1);


            adapter = new TimeLineFibraAdapter(model.list);
            timeLineRv.SetAdapter(adapter);
        }

        private void SetDescriptionFooter(DettaglioFornituraModel model)
        {
            // as gives null for any other type, and the footer then keeps whatever visibility and
            // text it already had.
            var lastItem = model.list[model.list.Count - 1] as SectionStatoDiAttivazione;
            if (lastItem != null)
            {
                trackingDescriptionTv.Visibility = ViewStates.Visible;
                trackingDescriptionTv.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FAFAFA"));
                trackingDescriptionTv.Text = lastItem.descrizioneFooter;
            }
        }

        public void OnItemClick(SectionGestisci item)
        {

        }
    }
}
