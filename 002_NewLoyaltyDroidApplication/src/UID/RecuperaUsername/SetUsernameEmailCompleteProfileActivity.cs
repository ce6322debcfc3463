/*
 * Asks for the e-mail the profile lacks, building its own form rather than using a shared base.
 * OnCreate finds the views, creates the presenter, gives it the legacy state from the intent, then
 * wires the field and the button. The presenter receives each edit through SetEmail and checks the
 * address on continue. It answers through the setters and one of the two navigation methods.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Registration;
using NewLoyalty.Registration.Interface;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// Completing the profile: the e-mail it misses; one not in use gets a code, or first the tax
    /// code when that is missing too.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class SetUsernameEmailCompleteProfileActivity : RecoveryFlowActivity, ISetUsernameEmailCompleteProfileView
    {
        private SetUsernameEmailCompleteProfilePresenter presenter;

        private TextView titleTv, descriptionTv, errorTv;
        private TextInputLayout emailIl;
        private TextInputEditText emailEt;
        private Button continueBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_set_username_email);
            titleTv = FindViewById<TextView>(Resource.Id.set_email_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.set_email_description_tv);
            emailIl = FindViewById<TextInputLayout>(Resource.Id.set_email_il);
            emailEt = FindViewById<TextInputEditText>(Resource.Id.set_email_et);
            errorTv = FindViewById<TextView>(Resource.Id.set_email_error_tv);
            continueBt = FindViewById<Button>(Resource.Id.set_email_continue_btn);
            FindViewById<ImageView>(Resource.Id.set_email_back_iv).Click += (sender, e) => OnBackPressed();

            presenter = new SetUsernameEmailCompleteProfilePresenter(this);
            // Set before OnViewReady so the presenter starts with the state; without the extra,
            // the state is StatiLegacy.Default.
            presenter.SetStateLegacy(StatoLegacy);
            // Every edit, not only the continue tap, reaches the presenter with the full field
            // text.
            emailEt.TextChanged += (sender, e) => presenter.SetEmail(e.Text.ToString());
            continueBt.Click += (sender, e) =>
            {
                HideKeyboard();
                // The check runs asynchronously and the returned task is not awaited; the page
                // moves on only when the presenter calls a navigation method.
                presenter.CheckEmail(emailEt.Text).ContinueWith(arg => { });
            };
            Tools.LayoutIfIsTablet(continueBt);
            presenter.OnViewReady();
        }

        public void EnableButton(bool enabled) => continueBt.Enabled = enabled;

        /// <summary>
        /// Only ValidationField.error shows the message; other values hide it.
        /// </summary>
        public void ErrorEmail(ValidationField validation) => errorTv.Visibility = validation == ValidationField.error ? ViewStates.Visible : ViewStates.Gone;

        public void SetTitle(string title) => titleTv.TextFormatted = Tools.GetSpannedFromHtml(title);

        public void SetDescription(string description) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);

        public void SetTextFieldTitle(string title) => emailIl.Hint = title;

        public void SetButtonTitle(string title) => continueBt.Text = title;

        public void GoToOtpThroughEmail(string email, StatiLegacy stateLegacy)
        {
            // The e-mail goes on as KEY_EMAIL and the state as its name, which the next page
            // parses back through StatoLegacy.
            Next(typeof(UsernameOtpThroughEmailCompleteProfileActivity), intent => intent.PutExtra(KEY_EMAIL, email).PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }

        public void GoToInsertCF(string email, StatiLegacy stateLegacy)
        {
            // The tax-code page is shared with the number page, which hands it KEY_PHONE instead
            // of KEY_EMAIL.
            Next(typeof(InsertCfCompleteProfileActivity), intent => intent.PutExtra(KEY_EMAIL, email).PutExtra(KEY_STATO_LEGACY, stateLegacy.ToString()));
        }
    }
}
