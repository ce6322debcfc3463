/*
 * Shows the opening page of profile completion and sends the button tap to the presenter. The
 * presenter fills the page through the three setters and can call one of the three GoTo methods.
 * Each GoTo opens the next page with Next and passes the legacy state on as its enum name. The
 * next page therefore reads the same KEY_STATO_LEGACY extra that this page was opened with.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.RecoveryUSername_ModificaNumero;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// First page of the profile completion, opened with the state the log-in found
    /// (KEY_STATO_LEGACY, a StatiLegacy name): it leads to the page of what the profile misses.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StartFlowCompleteProfileActivity : RecoveryFlowActivity, StartFlowCompleteProfileView
    {
        private StartFlowCompleteProfilePresenter presenter;

        private TextView titleTv, descriptionTv;
        private Button startBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_start_complete_profile);
            titleTv = FindViewById<TextView>(Resource.Id.start_complete_profile_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.start_complete_profile_description_tv);
            startBt = FindViewById<Button>(Resource.Id.start_complete_profile_btn);
            presenter = new StartFlowCompleteProfilePresenter(this);
            // StatoLegacy comes from the RecoveryFlowActivity base. It is handed to the presenter
            // before OnViewReady, so the presenter already has it when the page is filled in.
            presenter.SetStateLegacy(StatoLegacy);
            startBt.Click += (sender, e) => presenter.TapDone();
            Tools.LayoutIfIsTablet(startBt);
            // This call comes last, once every view and the click handler exist, because the
            // presenter may call the setters from it.
            presenter.OnViewReady();
        }

        /// <summary>
        /// Title and description are parsed as HTML, so markup in the presenter's text is rendered.
        /// The button text is set as plain text.
        /// </summary>
        public void SetDescription(string description) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);

        public void SetTitleButton(string titleButton) => startBt.Text = titleButton;

        public void SetTitlePage(string titlePage) => titleTv.TextFormatted = Tools.GetSpannedFromHtml(titlePage);

        public void GoToSetUsernameEmailCompleteProfile(StatiLegacy stateLegacy)
        {
            Next(typeof(SetUsernameEmailCompleteProfileActivity), intent => intent.PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }

        public void GoToSetPhoneNumberCompleteProfile(StatiLegacy stateLegacy)
        {
            Next(typeof(InsertPhoneNumberCompleteProfileActivity), intent => intent.PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }

        public void GoToInsertCf(StatiLegacy stateLegacy, string email)
        {
            // Only this path also carries the e-mail, under KEY_EMAIL, for the tax-code page.
            Next(typeof(InsertCfCompleteProfileActivity), intent => intent.PutExtra(KEY_EMAIL, email).PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }
    }
}
