/*
 * Shows the OTP field and forwards edits, the resend footer, link taps and the done tap to the
 * presenter, which answers through the ICheckOTP methods. The token read from the intent at
 * creation is kept for resend requests. Confirmation pages open through OpenConferma, which
 * records the model and, for already-registered pages, their type. OnActivityResult uses both to
 * choose where to go, and both survive recreation through the saved state. Going back to an
 * earlier step writes a shared-preferences flag that the screens below read when they resume.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.UID
{
    /// <summary>
    /// Last step of the registration (OTPPresenter): the SMS code sent to the phone creates the
    /// account. The TOKEN extra (X-EH-TOKEN of the account check) goes with each new code asked for.
    /// An email, tax code or phone already registered is offered for change or for recovery.
    /// </summary>
    [Activity(Theme = "@style/AppThemeWhite", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class UIDOTPActivity : BaseActivity, ICheckOTP, TextViewLinkHandler.IOnLinkListener
    {
        private OTPPresenter presenter;
        private string token;
        private TextInputEditText otpEt;
        private Button ctaBt;
        private ConfermaModel confermaModel;
        /// <summary>
        /// This is null for the exit confirmation and holds the kind of already-registered page
        /// otherwise. OnActivityResult branches on it.
        /// </summary>
        private TypeConfirmPage? existsType;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Restored before anything else, so a result arriving after the activity was recreated
            // still finds the model and type. Both keys are written only when a model exists.
            string savedModel = savedInstanceState?.GetString("KEY_CONFERMA_MODEL");
            if (savedModel != null)
                confermaModel = JsonConvert.DeserializeObject<ConfermaModel>(savedModel);
            string savedType = savedInstanceState?.GetString("KEY_EXISTS_TYPE");
            if (savedType != null)
                existsType = JsonConvert.DeserializeObject<TypeConfirmPage?>(savedType);
            SetContentView(Resource.Layout.activity_otp_uid);
            token = Intent.GetStringExtra(UIDPasswordActivity.TOKEN);
            presenter = new OTPPresenter(this);

            FindViewById<TextView>(Resource.Id.activity_termini_and_conditions_tv_title).Text = presenter.TitlePage;
            var informativaTv = FindViewById<TextView>(Resource.Id.activity_otp_tv_informativa);
            informativaTv.TextFormatted = Tools.GetSpannedFromHtml(presenter.Informativa());
            var linkHandler = new TextViewLinkHandler();
            linkHandler.SetLinkListener(this);
            // Links in the HTML text are routed through the handler to this activity's
            // OnLinkClick.
            informativaTv.MovementMethod = linkHandler;
            FindViewById<TextInputLayout>(Resource.Id.activity_otp_et_otp_il).Hint = presenter.placeholder;
            otpEt = FindViewById<TextInputEditText>(Resource.Id.activity_otp_et_otp);
            otpEt.TextChanged += (sender, e) => presenter.CheckOTP(otpEt.Text);
            var footerTv = FindViewById<TextView>(Resource.Id.activity_otp_tv_footer);
            footerTv.Text = presenter.footerLabel;
            footerTv.PaintFlags = PaintFlags.UnderlineText;
            // The footer is hidden when the presenter disables it, but its click handler is
            // attached either way.
            footerTv.Visibility = presenter.EnableFooter() ? ViewStates.Visible : ViewStates.Gone;
            footerTv.Click += (sender, e) => presenter.TapNonRicevCod(token);
            ctaBt = FindViewById<Button>(Resource.Id.cta_btn);
            ctaBt.Text = presenter.button_Done;
            ctaBt.Click += (sender, e) =>
            {
                HideKeyboard();
                presenter.TapDone(otpEt.Text);
            };
            FindViewById<ImageView>(Resource.Id.back_btn).Click += (sender, e) => BackPage();
            Tools.LayoutIfIsTablet(ctaBt);

            presenter.OnViewReady();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Nothing is saved without a model, so a recreation before any confirmation page
            // starts like a fresh launch.
            if (confermaModel != null)
            {
                outState.PutString("KEY_CONFERMA_MODEL", JsonConvert.SerializeObject(confermaModel));
                outState.PutString("KEY_EXISTS_TYPE", JsonConvert.SerializeObject(existsType));
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode != CONFERMA_REQUEST)
                return;
            // This is the exit confirmation. Ok closes the screen only when the model asks to
            // close on result; any other answer stays here.
            if (existsType == null)
            {
                if (resultCode == Result.Ok && confermaModel.CloseOnResult)
                    BackPage();
                return;
            }
            // First button: change the data already registered; second: recover the credentials.
            if (resultCode == Result.Ok)
            {
                // For example, Ok on the existing-email page returns to the email step. On the
                // existing tax-code page it sets CF_REGISTRATO and closes. For any other type it
                // goes back to the phone number.
                if (existsType == TypeConfirmPage.EMAIL_ESISTENTE)
                    GoToEmail();
                else if (existsType == TypeConfirmPage.CF_ESISTENTE)
                    BackToStep("CF_REGISTRATO");
                else
                    GoToNumberPage();
            }
            else if (data?.GetStringExtra(ConfermaActivity.KEY_SECOND_BUTTON) != null)
            {
                // This branch is reached only when the returned data carries the second-button
                // extra, so a plain back from the page does nothing. The tax-code case leads to
                // username recovery, and every other type to password recovery.
                if (existsType == TypeConfirmPage.CF_ESISTENTE)
                    NavigationManager.GoToRecoveryUsername(this);
                else
                    NavigationManager.GoToRecoveryPassword();
            }
        }

        public override void OnBackPressed()
        {
            BackPage();
        }

        public void OnLinkClick(string url)
        {
            presenter.ShouldInteractWithUrl(url);
        }

        /// <summary>
        /// Closes this screen with the flag that the screens below read on resume: the password step
        /// closes for CF_REGISTRATO (back to the tax code), and every step above the phone number for
        /// GOTO_NUMBERPHONE.
        /// </summary>
        private void BackToStep(string flag)
        {
            // The preference file and its key both use the flag's name. Commit writes
            // synchronously before BackPage, so the screen below can read the flag in its
            // OnResume.
            var prefs = Application.BaseContext.GetSharedPreferences(flag, FileCreationMode.Private).Edit();
            prefs.PutBoolean(flag, true);
            prefs.Commit();
            BackPage();
        }

        private void OpenConferma(ConfermaModel model, TypeConfirmPage? type, string flag)
        {
            confermaModel = model;
            existsType = type;
            var intent = new Intent(this, typeof(ConfermaActivity));
            // A null flag adds no extra: already-registered pages go without one, while the exit
            // confirmation sets KEY_CONFERMA_EXIT_REGISTRAZIONE to "1".
            if (flag != null)
                intent.PutExtra(flag, "1");
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, CONFERMA_REQUEST);
            OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.key_activityNoTranslate);
        }

        #region ICheckOTP

        public void GoToThankYouPage(ThankYouModel model)
        {
            ShowThankYouWhiteActivity(model);
        }

        public void GoToNumberPage()
        {
            BackToStep("GOTO_NUMBERPHONE");
        }

        public void ClearOtp()
        {
            otpEt.Text = "";
        }

        public void ShowExistsPage(ConfermaModel model, TypeConfirmPage type)
        {
            // Passing the type makes OnActivityResult treat the answer as change or recovery
            // rather than as exit.
            OpenConferma(model, type, null);
        }

        public void EnableButton(bool isEnable)
        {
            ctaBt.Enabled = isEnable;
        }

        public void GoToCodiceFiscale()
        {
            GoToStatiLegacy(StatiLegacy.CodFisc);
        }

        public void GoToNumeroDiCellulare()
        {
            GoToStatiLegacy(StatiLegacy.PhoneNumber);
        }

        public void GoToNomeCognome()
        {
            GoToStatiLegacy(StatiLegacy.Nome);
        }

        public void GoToEmail()
        {
            GoToStatiLegacy(StatiLegacy.Email);
        }

        public void BackPage()
        {
            Finish();
            OverridePendingTransitionWithSlideOnClosing();
        }

        public void GoToMerge(string url)
        {
            GoToMergeUID(url);
        }

        public void GoToHome(TypeGoToLogin street)
        {
            GoToStatiLegacy(StatiLegacy.Home, true);
        }

        public void ShowConfirmPage(ConfermaModel model)
        {
            // No type is passed, so existsType is reset to null and the answer is handled as the
            // exit confirmation.
            OpenConferma(model, null, "KEY_CONFERMA_EXIT_REGISTRAZIONE");
        }

        public void ThankYouPage(ThankYouModel model)
        {
            ShowThankYouWhiteActivity(model);
        }

        public void GoToNewPassOrVerifyOtpThroughEmail()
        {
        }

        #endregion
    }
}
