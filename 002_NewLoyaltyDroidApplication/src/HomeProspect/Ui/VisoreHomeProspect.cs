/*
 * A header view that inflates its own layout into itself on a transparent background, then fills a
 * title and a subtitle text view. Both constructors go through Initialize, so the view works
 * whether it is created in code or from XML, and PopulateView sets both texts in one call.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;


namespace NewLoyalty.Droid.Application.HomeProspect.Ui
{
    public class VisoreHomeProspect : LinearLayout
    {

        #region UiRef
        private TextView titleTv;
        private TextView subTitleTv;


        #endregion



        public VisoreHomeProspect(Context context) : base(context)
        {
            Initialize(context);
        }

        public VisoreHomeProspect(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflating with attachToRoot true makes the layout's children children of this
            // LinearLayout. That is what lets InitUiRefs find them with FindViewById.
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.visore_home_prospect, this, true);

            SetBackgroundResource(Android.Resource.Color.Transparent);

            InitUiRefs();
            ConfigUiRefs();
        }

        private void InitUiRefs()
        {
            titleTv = FindViewById<TextView>(Resource.Id.titleTv);
            subTitleTv = FindViewById<TextView>(Resource.Id.subTitleTv);
        }

        private void ConfigUiRefs()
        {

        }

        /// <summary>
        /// Both values are assigned exactly as given, so the activity must pass the text it wants
        /// displayed.
        /// </summary>
        public void PopulateView(string title, string subtitle)
        {
            titleTv.Text = title;
            subTitleTv.Text = subtitle;
        }
    }
}
