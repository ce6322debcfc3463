/*
 * Collects the new password and its confirmation and pushes each change of either field into the
 * presenter. The presenter drives the button state, the field errors and the texts through the
 * setters below. The contact, phone flag and token arrive as extras written by PutExtras. Contact
 * and flag go to the presenter at construction, while the token is passed only on the confirm tap.
 * GoToOTP reuses PutExtras to forward the same three values plus the password, so the OTP page
 * reads the same keys.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Registration.UniqueId;

namespace NewLoyalty.Droid.Application.UID.RecuperaUsername
{
    /// <summary>
    /// The new password, typed twice; the confirmation sends a code to the contact and opens its page.
    /// Opened with the contact, whether it is a mobile number and the token of the account check
    /// (PutExtras), as PasswordRecoveryPresenter and ProfiloUnicoPresenter hand them over.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UIDChoiceNewPasswordActivity : RecoveryFlowActivity, UIDChoiceNewPasswordPresenter.IUIDChoiceNewPassword
    {
        private UIDChoiceNewPasswordPresenter presenter;

        private TextView titleTv, descriptionTv;
        private TextInputLayout passwordIl, confirmIl;
        private TextInputEditText passwordEt, confirmEt;
        private Button continueBt;

        /// <summary>
        /// This is the single place where the three extras are written. It is used by the page that
        /// opens this one and by GoToOTP, so the keys always match what OnCreate and the OTP page
        /// read.
        /// </summary>
        public static Intent PutExtras(Intent intent, string contact, bool isPhoneUsername, string token)
        {
            return intent.PutExtra(KEY_CONTACT, contact).PutExtra(KEY_IS_PHONE, isPhoneUsername).PutExtra(KEY_TOKEN, token);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_choice_new_password);
            titleTv = FindViewById<TextView>(Resource.Id.choice_password_title_tv);
            descriptionTv = FindViewById<TextView>(Resource.Id.choice_password_description_tv);
            passwordIl = FindViewById<TextInputLayout>(Resource.Id.choice_password_il);
            passwordEt = FindViewById<TextInputEditText>(Resource.Id.choice_password_et);
            confirmIl = FindViewById<TextInputLayout>(Resource.Id.choice_password_conferma_il);
            confirmEt = FindViewById<TextInputEditText>(Resource.Id.choice_password_conferma_et);
            continueBt = FindViewById<Button>(Resource.Id.choice_password_continue_btn);
            FindViewById<ImageView>(Resource.Id.choice_password_back_iv).Click += (sender, e) => OnBackPressed();

            // A missing KEY_IS_PHONE extra is read as false, so the contact is then not treated as
            // a mobile number.
            presenter = new UIDChoiceNewPasswordPresenter(this, Intent.GetStringExtra(KEY_CONTACT), Intent.GetBooleanExtra(KEY_IS_PHONE, false));
            passwordEt.TextChanged += (sender, e) => presenter.SetPassword(e.Text.ToString());
            confirmEt.TextChanged += (sender, e) => presenter.SetConfirmPassword(e.Text.ToString());
            continueBt.Click += (sender, e) =>
            {
                HideKeyboard();
                // Token comes from the RecoveryFlowActivity base and is read at tap time, not when
                // the presenter is built.
                presenter.ConfrimTap(Token);
            };
            Tools.LayoutIfIsTablet(continueBt);
            // Bind runs last so that the presenter can call the setters and EnableButton on views
            // that already exist.
            presenter.Bind();
        }

        public void SetTitle(string title) => titleTv.Text = title;

        public void SetDescription(string subtitle) => descriptionTv.TextFormatted = Tools.GetSpannedFromHtml(subtitle);

        public void SetHintPassword(string hintPassword) => passwordIl.Hint = hintPassword;

        public void SetHintPasswordConfirm(string hintPasswordConfirm) => confirmIl.Hint = hintPasswordConfirm;

        public void SetTitleButton(string titleButton) => continueBt.Text = titleButton;

        public void EnableButton(bool enabled) => continueBt.Enabled = enabled;

        /// <summary>
        /// A null or empty message sets the error to null, which removes the error text from the
        /// TextInputLayout. Any other message is shown as the error.
        /// </summary>
        public void ErrorPassword(string msg) => passwordIl.Error = string.IsNullOrEmpty(msg) ? null : msg;

        public void ErrorPasswordConfirm(string msg) => confirmIl.Error = string.IsNullOrEmpty(msg) ? null : msg;

        public void GoToOTP(string password, string contact, bool isPhoneNumber, string token)
        {
            Next(typeof(UIDOtpVerifyPasswordRecoveryActivity), intent => PutExtras(intent, contact, isPhoneNumber, token).PutExtra(KEY_PASSWORD, password));
        }
    }
}
