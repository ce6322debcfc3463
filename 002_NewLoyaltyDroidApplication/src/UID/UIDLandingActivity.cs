/*
 * Shows the entry screen of account creation. Its texts come from a CreaAccountPresenter, and the
 * start button and footer taps are forwarded to that presenter, while the close icon and the back
 * key finish the activity with a slide. The presenter answers through ICreaAccountView. It either
 * opens UIDTerminiCondizioniActivity or hands off to NavigationManager.GoToHomeProspect.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Registration;
using NewLoyalty.Droid.Application.Utility;
using Android.Graphics;
using Android.Content.PM;

namespace NewLoyalty.Droid.Application.UID
{
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UIDLandingActivity : BaseActivity, ICreaAccountView
    {
        private Button nextButton;
        ImageView closeButton;
        private TextView titleTv;
        private TextView footerTv;
        private TextView descTv;
        private CreaAccountPresenter CreaAccountPresenter;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_landing_uid);

            // Built before initView, which reads Title, Description and the button texts from it.
            CreaAccountPresenter = new CreaAccountPresenter(this);

            initView();
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(this.GetType().FullName);
            // OnViewReady runs on every resume, not only once after creation.
            CreaAccountPresenter.OnViewReady();

        }

        private void initView()
        {
            nextButton = FindViewById<Button>(Resource.Id.activity_creaaccount_button_inizia);
            titleTv = FindViewById<TextView>(Resource.Id.activtity_creaaccount_TvTitle);
            closeButton = FindViewById<ImageView>(Resource.Id.activity_creaaccount_ImgClose);
            footerTv = FindViewById<TextView>(Resource.Id.activity_creaaccount_TvFooter);
            descTv = FindViewById<TextView>(Resource.Id.activity_creaaccount_TvDescription);
            // Title and description are HTML turned into spanned text, while the footer and button
            // get plain strings.
            titleTv.TextFormatted = Tools.GetSpannedFromHtml(CreaAccountPresenter.Title);
            descTv.TextFormatted = Tools.GetSpannedFromHtml(CreaAccountPresenter.Description);
            footerTv.Text = CreaAccountPresenter.ButtonNonSonoCliente;
            nextButton.Text = CreaAccountPresenter.ButtonInizia;

            // The handlers are anonymous delegates and cannot be detached. Since initView runs
            // only once, from OnCreate, each one is attached a single time.
            closeButton.Click += delegate
            {
                CloseActivity();
            };


            nextButton.Click += delegate
            {
                CreaAccountPresenter.OnIniziaClick();
            };

            footerTv.Click += delegate
            {
                CreaAccountPresenter.OnNonSonoClienteClick();
            };

            Tools.LayoutIfIsTablet(nextButton);
            // Assigning the property replaces all paint flags with UnderlineText alone.
            footerTv.PaintFlags = PaintFlags.UnderlineText;
            // Widens the close icon's hit area by the shared pixel constant.
            Tools.ExpandTouchArea(closeButton, Helper.Constants.EXPAND_TOUCH_AREA_PX);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // CloseActivity adds the slide-out transition after the default back handling.
            CloseActivity();
        }

        private void CloseActivity()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        #region ICreaccountview
        public void GoToHomeProspect()
        {
            // Navigation away from account creation is left to NavigationManager.
            NavigationManager.GoToHomeProspect(false);
        }

        public void GoToCheckPrivacy()
        {
            var activityIntent = new Android.Content.Intent(this, typeof(UIDTerminiCondizioniActivity));
            StartActivity(activityIntent);
            OverridePendingTransitionWithSlide();
        }
        #endregion
    }


}
