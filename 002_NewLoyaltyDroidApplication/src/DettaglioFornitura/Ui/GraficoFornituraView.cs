/*
 * Inflates the chart layout and shows a progress bar from the start, until PopulateView reads the
 * first section of the model as a SectionGrafico. If listaBolletta has entries, it hides the
 * spinner and hands the section to BarGraficoFornituraView.SetData, with a flag that is true only
 * when tipoForniture is Rvc. If there are no entries and isGraphDefault is set, it shows the
 * section's message in place of the chart. In every other case the spinner stays visible.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.FornitureDetail;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class GraficoFornituraView : LinearLayout
    {
        private View separatorView;
        private BarGraficoFornituraView BarGraficoFornituraView;
        private ProgressBar ProgressBar;
        private TextView PlaceholderTV;
        private RelativeLayout RelativeLayoutGrafico;
        private TextView headerTv;
        
        public GraficoFornituraView(Context context) : base(context)
        {
            Initialize(context);
        }

        public GraficoFornituraView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_grafico_fornitura, this, true);

            InitUiRefs();
        }

        private void InitUiRefs()
        {
            separatorView = FindViewById<View>(Resource.Id.separatorView);
            BarGraficoFornituraView = FindViewById<BarGraficoFornituraView>(Resource.Id.bgf_view);
            PlaceholderTV = FindViewById<TextView>(Resource.Id.tv_placeholder);
            ProgressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            // Starting with the spinner visible makes the view read as loading until data arrives.
            ProgressBar.Visibility = ViewStates.Visible;
            RelativeLayoutGrafico = FindViewById<RelativeLayout>(Resource.Id.graphicsRelativeLayout);
            headerTv = FindViewById<TextView>(Resource.Id.headerTv);
        }

        public void PopulateView(DettaglioFornituraModel model)
        {
            if (model != null)
            {
                // Only the first entry of model.list is used, and it is expected to be the chart
                // section.
                var sectionGrafico = model.list[0] as SectionGrafico;
                headerTv.Text = model.title;
                
                if (sectionGrafico.listaBolletta != null && sectionGrafico.listaBolletta.Count > 0)
                {
                    ProgressBar.Visibility = ViewStates.Gone;
                    BarGraficoFornituraView.Visibility = ViewStates.Visible;
                    BarGraficoFornituraView.SetData(sectionGrafico, sectionGrafico.tipoForniture == SectionGrafico.FornitureType.Rvc);
                }
                else
                {                    
                    // Empty data without isGraphDefault changes nothing, so the progress bar keeps
                    // showing.
                    if (sectionGrafico.isGraphDefault)
                    {
                        // The container's height switches to wrap content, so it sizes to the
                        // placeholder text rather than its earlier height.
                        RelativeLayoutGrafico.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                        PlaceholderTV.Visibility = ViewStates.Visible;
                        ProgressBar.Visibility = ViewStates.Gone;
                        BarGraficoFornituraView.Visibility = ViewStates.Gone;
                        PlaceholderTV.Text = sectionGrafico.message;
                    }
                }

            }
        }
    }
}
