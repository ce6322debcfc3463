/*
 * Runs the password step of registration with a CheckPasswordPresenter for
 * EmailType.registrazione. Each change in the password or confirmation field goes to SetPassword
 * or SetConfirmPassword. The presenter replies through ICheckPasswordView with error texts, the
 * button state and navigation to the name step, the OTP step with a token, or a thank-you page.
 * The CTA sends both texts to Registrati. OnResume refills both fields from SessionManager's
 * pending RegisterRequest and closes the screen when either the CF_REGISTRATO or the
 * GOTO_NUMBERPHONE preference flag is set.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Commons.Ui;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using Android.Util;
using Android.Runtime;
using Android.Content.PM;
using Android.Views;
using NewLoyalty.Managers;

namespace NewLoyalty.Droid.Application.UID
{
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UIDPasswordActivity : BaseActivity, ICheckPasswordView, View.IOnClickListener
    {
        /// <summary>
        /// Extra key under which GoToOTP stores the token for UIDOTPActivity. It is public so other
        /// classes can use the same key.
        /// </summary>
        public static string TOKEN = "TOKEN";

        private CheckPasswordPresenter presenter;

        private ImageView backIv;

        private TextView titleTv;
        private TextInputLayout passwordIl;
        private TextInputEditText passwordEt;
        private InputValidationView passwordValidationView;
        private TextInputLayout confirmPasswordIl;
        private TextInputEditText confirmPasswordEt;
        private InputValidationView confirmPasswordValidationView;
        private Button ctaBt;
        private TextInputLayout surnameIl;
        private TextInputEditText surnameEt;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_password_uid);

            // The presenter is created before the views are bound, because PopulateView reads its
            // texts.
            presenter = new CheckPasswordPresenter(this, EmailType.registrazione);

            InitUiRefs();
            ConfigUiRefs();
            PopulateView();

            // Unlike the email and name screens, OnViewReady runs once here in OnCreate, after the
            // views are populated, and not on every resume.
            presenter.OnViewReady();

        }
        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
            var passwordReg = SessionManager.Instance.RegisterRequest.Content.password;

            // Both fields get the same stored password, and a null clears them. Setting them fires
            // the change handlers, so the presenter receives the value through SetPassword and
            // SetConfirmPassword.
            passwordEt.Text = passwordReg ?? "";
            confirmPasswordEt.Text = passwordReg ?? "";

            var prefs = Application.BaseContext.GetSharedPreferences("CF_REGISTRATO", FileCreationMode.Private);
            var prefsPhone = Application.BaseContext.GetSharedPreferences("GOTO_NUMBERPHONE", FileCreationMode.Private);

            // CF_REGISTRATO is checked first and cleared after closing. GOTO_NUMBERPHONE only
            // closes this screen and is left set, and UIDNomeCognomeActivity clears it in its own
            // OnResume.
            if (prefs.GetBoolean("CF_REGISTRATO", false))
            {
                Close();
                var prefsEdit = prefs.Edit();
                prefsEdit.PutBoolean("CF_REGISTRATO", false);
                prefsEdit.Commit();
            }
            else if (prefsPhone.GetBoolean("GOTO_NUMBERPHONE", false))
            {
                Close();
            }
        }

        private void InitUiRefs()
        {
            backIv = FindViewById<ImageView>(Resource.Id.back_btn);
            titleTv = FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_title);

            passwordIl = FindViewById<TextInputLayout>(Resource.Id.activity_password_et_password_il);
            passwordEt = FindViewById<TextInputEditText>(Resource.Id.activity_password_et_password);
            passwordValidationView = FindViewById<InputValidationView>(Resource.Id.activity_password_validation_view_password);

            confirmPasswordIl = FindViewById<TextInputLayout>(Resource.Id.activity_edit_password_et_conferma_password_il);
            confirmPasswordEt = FindViewById<TextInputEditText>(Resource.Id.activity_password_et_conferma_password);
            confirmPasswordValidationView = FindViewById<InputValidationView>(Resource.Id.activity_password_validation_view_confirm_password);

            passwordEt = FindViewById<TextInputEditText>(Resource.Id.activity_password_et_password);

            surnameIl = FindViewById<TextInputLayout>(Resource.Id.activity_termini_and_conditions_et_cognome_il);
            surnameEt = FindViewById<TextInputEditText>(Resource.Id.activity_nome_cognome_et_cognome);
            ctaBt = FindViewById<Button>(Resource.Id.cta_btn);

            // Both validation views are given black as their color before any tip or error is
            // shown.
            passwordValidationView.SetColor(Color.Black);
            confirmPasswordValidationView.SetColor(Color.Black);
        }

        private void ConfigUiRefs()
        {
            backIv.SetOnClickListener(this);
            Tools.ExpandTouchArea(backIv, Helper.Constants.EXPAND_TOUCH_AREA_PX);
            ctaBt.SetOnClickListener(this);

            passwordEt.TextChanged += PasswordEt_TextChanged;
            confirmPasswordEt.TextChanged += ConfirmPasswordEt_TextChanged;

            Tools.LayoutIfIsTablet(ctaBt);
        }

        private void PopulateView()
        {
            titleTv.Text = presenter.Title;
            passwordIl.Hint = presenter.HintPassword;
            confirmPasswordIl.Hint = presenter.HintConfermaPassword;

            ctaBt.Text = presenter.ButtonName;

            passwordValidationView.ResetView();
            // The password tip is the idle state of the first field. The confirmation view starts
            // reset with no tip.
            passwordValidationView.ShowTip(presenter.HintETPassword);
            confirmPasswordValidationView.ResetView();
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.back_btn:
                    // The back icon closes directly, without asking the presenter.
                    Close();
                    break;
                case Resource.Id.cta_btn:
                    OnCTAClick();
                    break;
            }
        }

        private void OnCTAClick()
        {
            HideKeyboard();
            // The keyboard is hidden first, and both field texts are passed so the presenter can
            // compare them when registering.
            presenter.Registrati(passwordEt.Text, confirmPasswordEt.Text);
        }

        #region Registrazione
        private void PasswordEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            presenter.SetPassword(e.Text.ToString());
        }

        private void ConfirmPasswordEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            presenter.SetConfirmPassword(e.Text.ToString());
        }

        public override void OnBackPressed()
        {
            // Close adds the slide-out transition after the default back handling.
            base.OnBackPressed();
            Close();
        }

        public void Close()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void EnableButton(bool enabled)
        {
            ctaBt.Enabled = enabled;
        }

        public void ErrorPassword(string msg)
        {
            // A null or empty message returns the view to its idle state: it is reset and the
            // password tip shown again. Any other text is shown as an error.
            if (string.IsNullOrEmpty(msg))
            {
                passwordValidationView.ResetView();
                passwordValidationView.ShowTip(presenter.HintETPassword);
                return;
            }

            passwordValidationView.ShowError(msg);
        }

        public void ErrorPasswordConfirm(string msg)
        {
            // The confirmation view only resets on an empty message, with no tip, matching its
            // state after PopulateView.
            if (string.IsNullOrEmpty(msg))
            {
                confirmPasswordValidationView.ResetView();
                return;
            }

            confirmPasswordValidationView.ShowError(msg);
        }

        public void GoToPageNameSurname()
        {
            var activityIntent = new Android.Content.Intent(this, typeof(UIDNomeCognomeActivity));
            StartActivity(activityIntent);

            // The name screen opens with a slide while this activity stays in the back stack.
            OverridePendingTransitionWithSlide();
        }

        public void GoToOTP(string token)
        {
            var activityIntent = new Android.Content.Intent(this, typeof(UIDOTPActivity));
            // The token from the presenter travels as a string extra under the TOKEN key.
            activityIntent.PutExtra(TOKEN, token);
            StartActivity(activityIntent);
            OverridePendingTransitionWithSlide();
        }

        public void ThankYouPage(ThankYouModel mode)
        {
            // The thank-you display is handed to the base class with the presenter's model.
            ShowThankYouWhiteActivity(mode);
        }
        #endregion
    }
}
