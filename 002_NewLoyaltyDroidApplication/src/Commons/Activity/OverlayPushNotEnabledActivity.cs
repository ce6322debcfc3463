/*
 * Full-screen overlay that shows a notice built by a PushNotificationOverlayPresenter and forwards
 * user actions back to it. OnCreate assigns the views before calling presenter.OnViewReady, so
 * CreatePage can fill them whenever the presenter calls it. Taps on the close icon or the footer
 * label, and the back button, are reported to the presenter. The presenter can also end the screen
 * through ClosePage.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Subscription.Disservice;

namespace NewLoyalty.Droid.Application.Commons.Activity
{

    [global::Android.App.Activity(Theme = "@style/AppTheme.Transparent")]
    public class OverlayPushNotEnabledActivity : BaseActivity,IPushNotificationOverlay, View.IOnClickListener
    {

        private PushNotificationOverlayPresenter presenter;
        private TextView titleTv, descTv,footerLabelTv;
        private ImageView closeIcn;
        private LinearLayout container;

        protected override bool SecureActivity
        {
            get { return false; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.activity_overlay_push_notification_enabled);

            presenter = new PushNotificationOverlayPresenter(this);

            titleTv = FindViewById<TextView>(Resource.Id.title_tv);
            descTv = FindViewById<TextView>(Resource.Id.desc_tv);
            footerLabelTv = FindViewById<TextView>(Resource.Id.footerLabelTv);
            closeIcn = FindViewById<ImageView>(Resource.Id.closeIcn);
            container = FindViewById<LinearLayout>(Resource.Id.container);


            presenter.OnViewReady();
        }

        public  void ClosePage()
        {
            this.Finish();
        }

        /// <summary>
        /// Title and description are rendered from HTML markup through Tools.GetSpannedFromHtml.
        /// </summary>
        public void CreatePage(string title, string desc, string footer)
        {
            titleTv.TextFormatted = NewLoyalty.Droid.Application.Utility.Tools.GetSpannedFromHtml(title);
            descTv.TextFormatted = NewLoyalty.Droid.Application.Utility.Tools.GetSpannedFromHtml(desc);
            footerLabelTv.TextFormatted = NewLoyalty.Droid.Application.Utility.Tools.GetSpannedFromHtml(footer);

            // The HTML footer set just above is replaced by the raw footer string, underlined from
            // index 0 to footer.Length with no span flags. For "Non mostrare" that is 0 to 12.
            SpannableString spannableString = new SpannableString(footer);
            spannableString.SetSpan(new UnderlineSpan(), 0, footer.Length, 0);
            footerLabelTv.TextFormatted = spannableString;

            // The click listeners are attached only here, so taps have no effect until the
            // presenter has called CreatePage.
            footerLabelTv.SetOnClickListener(this);
            closeIcn.SetOnClickListener(this);

        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.closeIcn:
                    presenter.TapClose();
                    break;
                case Resource.Id.footerLabelTv:
                    presenter.TapNotVisualizeButton();
                    break;
              }
        }

        /// <summary>
        /// The base call runs first, then the presenter is notified, so it learns of the back press
        /// after the activity has begun closing.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            presenter.OnBackPressed();
        }

    }


}
