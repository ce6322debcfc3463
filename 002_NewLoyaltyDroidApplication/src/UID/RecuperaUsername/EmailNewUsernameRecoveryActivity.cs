/*
 * Both e-mail fields forward every change to the presenter, which drives the button state, texts,
 * hints and field errors through the view methods below. Continue hides the keyboard and asks the
 * presenter to check the e-mail in the first field. GoToOtpThroughEmail then carries the token it
 * is given to the e-mail OTP screen.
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
    /// Changing the e-mail username: the new e-mail typed twice; one not in use gets a code.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class EmailNewUsernameRecoveryActivity : RecoveryFlowActivity, IRecoveryUsernameEmailView
    {
        private EmailNewUsernameRecoveryPresenter presenter;

        private TextView titleTv, descriptionTv;
        private TextInputLayout emailIl, confirmIl;
        private TextInputEditText emailEt, confirmEt;
        private Button continueBt;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_email_recovery);
            titleTv = FindViewById<TextView>(Resource.Id.email_recovery_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.email_recovery_description_tv);
            emailIl = FindViewById<TextInputLayout>(Resource.Id.email_recovery_il);
            emailEt = FindViewById<TextInputEditText>(Resource.Id.email_recovery_et);
            confirmIl = FindViewById<TextInputLayout>(Resource.Id.email_recovery_conferma_il);
            confirmEt = FindViewById<TextInputEditText>(Resource.Id.email_recovery_conferma_et);
            continueBt = FindViewById<Button>(Resource.Id.email_recovery_continue_btn);
            // The back arrow behaves like the system back button.
            FindViewById<ImageView>(Resource.Id.email_recovery_back_iv).Click += (sender, e) => OnBackPressed();

            // The presenter must exist before the listeners below can fire, since each of them
            // calls into it.
            presenter = new EmailNewUsernameRecoveryPresenter(this);
            // Each change passes the whole current text, not just the edit.
            emailEt.TextChanged += (sender, e) => presenter.SetEmail(e.Text.ToString());
            confirmEt.TextChanged += (sender, e) => presenter.SetConfirmEmail(e.Text.ToString());
            continueBt.Click += (sender, e) =>
            {
                HideKeyboard();
                // Only the first field's text goes with the check; the confirmation reaches the
                // presenter only through SetConfirmEmail. The task is not awaited: the handler
                // returns at once and the outcome arrives through the view methods.
                presenter.CheckEmail(emailEt.Text).ContinueWith(arg => { });
            };
            Tools.LayoutIfIsTablet(continueBt);
            // OnViewReady runs last, once the views, listeners and presenter are in place, so its
            // callbacks find every field.
            presenter.OnViewReady();
        }

        public void EnableButton(bool enabled) => continueBt.Enabled = enabled;

        /// <summary>
        /// The message itself comes with ErrorEmailText; any other state clears it.
        /// </summary>
        public void ErrorEmail(ValidationField validation)
        {
            if (validation != ValidationField.error)
                emailIl.Error = null;
        }

        public void ErrorEmailConferma(ValidationField validation)
        {
            // As for the first field, only a non-error state clears the message here.
            if (validation != ValidationField.error)
                confirmIl.Error = null;
        }

        /// <summary>
        /// An empty message is turned into null, which removes the field's error; the same holds
        /// for the confirmation field below.
        /// </summary>
        public void ErrorEmailText(string msg) => emailIl.Error = string.IsNullOrEmpty(msg) ? null : msg;

        public void ErrorEmailTextConferma(string msgConferma) => confirmIl.Error = string.IsNullOrEmpty(msgConferma) ? null : msgConferma;

        public void SetTitle(string title) => titleTv.Text = title;

        public void SetDescription(string description) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(description);

        public void SetTextFieldTitle(string title) => emailIl.Hint = title;

        public void SetTextFieldTitleConferma(string title) => confirmIl.Hint = title;

        public void SetButtonTitle(string title) => continueBt.Text = title;

        /// <summary>
        /// The token travels as the KEY_TOKEN extra, which the lambda given to Next adds to the
        /// intent.
        /// </summary>
        public void GoToOtpThroughEmail(string token) => Next(typeof(OtpUsernameRecoveryThroughEmailActivity), intent => intent.PutExtra(KEY_TOKEN, token));
    }
}
