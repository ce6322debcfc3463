/*
 * Runs the sign-in screen: the views forward text and taps to a LoginPresenter, whose access type
 * is chosen from KEY_SECONDO_ACCESSO, and the presenter drives navigation back through the
 * ILoginView methods. The credentials-error page, the missing-data confirmation, the completed
 * profile and social sign-in are opened for a result, and OnActivityResult matches each Ok answer
 * by its request code and hands it back to the presenter. The biometricLogin field records whether
 * the last attempt came from the biometric prompt; CheckTypeLogin and GoToLocalAuthentication read
 * it to decide whether to store the typed credentials or to offer turning biometrics on.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Droid.Application.Snodo;
using NewLoyalty.Droid.Application.Supporto;
using NewLoyalty.Droid.Application.UID;
using NewLoyalty.Droid.Application.UID.RecuperaUsername;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using AndroidX.Biometric;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Social;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Login
{
    /// <summary>
    /// Sign-in with username (email or phone) and password. Started with KEY_SECONDO_ACCESSO the
    /// presenter logs in silently with the stored token.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class LoginActivity : BaseActivity, ILoginView, View.IOnClickListener
    {
        /// <summary>
        /// When the extra is true the presenter gets SecondoAccesso, and the biometric prompt is
        /// not offered at start.
        /// </summary>
        public const string KEY_SECONDO_ACCESSO = "KEY_SECONDO_ACCESSO";
        /// <summary>
        /// Set by the recovery pages when the screen opens after the username or password changed.
        /// </summary>
        public const string KEY_CREDENZIALI_AGGIORNATE = "KEY_CREDENZIALI_AGGIORNATE";
        /// <summary>
        /// Request codes that OnActivityResult uses to tell which opened screen answered.
        /// </summary>
        private const int THANK_YOU_REQUEST = 903;
        private const int COMPLETE_PROFILE_REQUEST = 904;
        private const int SOCIAL_REQUEST = 905;

        private LoginPresenter presenter;

        private TextView titleTv, errorUsernameTv, recuperaPasswordTv, recuperaUsernameTv;
        private TextInputLayout usernameIl, passwordIl;
        private TextInputEditText usernameEt, passwordEt;
        private Button accediBt, facebookBt, googleBt, appleBt;
        /// <summary>
        /// True only while the current attempt came from the biometric prompt; a tap on the login
        /// button resets it.
        /// </summary>
        private bool biometricLogin;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_login);
            // The presenter is built before the views are filled, because PopulateView reads its
            // labels.
            presenter = new LoginPresenter(this, Intent.GetBooleanExtra(KEY_SECONDO_ACCESSO, false) ? ViewType.SecondoAccesso : ViewType.PrimoAccesso);
            InitUiRefs();
            ConfigUiRefs();
            PopulateView();
            presenter.OnViewReady();
            // Opened by the result page of a recovery, with its footer flags.
            if (Intent.HasExtra(ThankYouActivity.KEY_THANK_YOU_UNDERLINE_CLICKED))
                presenter.CheckUnderlineClickedOnThankYouPage(Intent.GetBooleanExtra(ThankYouActivity.KEY_THANK_YOU_UNDERLINE_CLICKED, false));
            // For example, a first access with the stored flag true and a sensor available opens
            // the prompt; a second access never does.
            if (!Intent.GetBooleanExtra(KEY_SECONDO_ACCESSO, false) && CheckLocalAuth() && CheckBiometricsAvailability())
                SignInWithBiometrics();
        }

        /// <summary>
        /// Biometric sign-in: the platform's prompt, then the log-in with the credentials it keeps.
        /// Locked out after too many unknown fingers, it is turned off until the account turns it on.
        /// </summary>
        private void SignInWithBiometrics()
        {
            var credentials = LocalAuthentication.Credentials(this);
            // No stored credentials means no prompt, and the form stays for manual entry.
            if (credentials == null)
                return;
            LocalAuthentication.Prompt(this, () =>
            {
                biometricLogin = true;
                // Index 0 is the username and index 1 the password; the username is also shown in
                // the field before the log-in.
                usernameEt.Text = credentials[0];
                presenter.TapAccedi(credentials[0], credentials[1]);
            }, error =>
            {
                // Only lockout is handled; any other error, a cancel included, leaves the manual
                // form as it is.
                if (error == BiometricPrompt.ErrorLockout)
                {
                    LocalAuthentication.SetActive(this, false);
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.TentativiErratiLogin());
                }
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            CheckFabPreLogin(GetType().FullName);
        }

        /// <summary>
        /// Strong authentication brings this screen back on top (ClearTop, SingleTop) once it has
        /// stored the token: the login goes on from there.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            presenter.FromStrongAuthentication();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Needs an Ok result with data; a missing flag reads as false.
            if (requestCode == THANK_YOU_REQUEST && resultCode == Result.Ok && data != null)
            {
                presenter.CheckUnderlineClickedOnThankYouPage(data.GetBooleanExtra(ThankYouActivity.KEY_THANK_YOU_UNDERLINE_CLICKED, false));
                presenter.CheckSubUnderlineClickedOnThankYouPage(data.GetBooleanExtra(ThankYouActivity.KEY_THANK_YOU_SUB_UNDERLINE_CLICKED, false));
            }
            else if (requestCode == CONFERMA_REQUEST && resultCode == Result.Ok)
            {
                // The confirmation's Ok result starts the missing-data flow in the presenter.
                presenter.TapProseguiDatiMancanti();
            }
            else if (requestCode == COMPLETE_PROFILE_REQUEST && resultCode == Result.Ok)
            {
                GoToHome(TypeGoToLogin.HOME);
            }
            else if (requestCode == SOCIAL_REQUEST && resultCode == Result.Ok)
            {
                presenter.SocialLogin();
            }
        }

        private void InitUiRefs()
        {
            titleTv = FindViewById<TextView>(Resource.Id.activity_login_title_tv);
            usernameIl = FindViewById<TextInputLayout>(Resource.Id.activity_login_username_il);
            usernameEt = FindViewById<TextInputEditText>(Resource.Id.activity_login_username_et);
            errorUsernameTv = FindViewById<TextView>(Resource.Id.activity_login_error_username_tv);
            passwordIl = FindViewById<TextInputLayout>(Resource.Id.activity_login_password_il);
            passwordEt = FindViewById<TextInputEditText>(Resource.Id.activity_login_password_et);
            accediBt = FindViewById<Button>(Resource.Id.activity_login_accedi_btn);
            recuperaPasswordTv = FindViewById<TextView>(Resource.Id.activity_login_recupera_password_tv);
            recuperaUsernameTv = FindViewById<TextView>(Resource.Id.activity_login_recupera_username_tv);
            facebookBt = FindViewById<Button>(Resource.Id.activity_login_facebook_btn);
            googleBt = FindViewById<Button>(Resource.Id.activity_login_google_btn);
            appleBt = FindViewById<Button>(Resource.Id.activity_login_apple_btn);
        }

        private void ConfigUiRefs()
        {
            // Each keystroke sends the field's whole text to the presenter.
            usernameEt.TextChanged += (sender, e) => presenter.SetUsername(e.Text.ToString());
            passwordEt.TextChanged += (sender, e) => presenter.SetPassword(e.Text.ToString());
            accediBt.SetOnClickListener(this);
            recuperaPasswordTv.SetOnClickListener(this);
            recuperaUsernameTv.SetOnClickListener(this);
            facebookBt.SetOnClickListener(this);
            googleBt.SetOnClickListener(this);
            appleBt.SetOnClickListener(this);
            Tools.LayoutIfIsTablet(accediBt);
        }

        private void PopulateView()
        {
            titleTv.Text = presenter.TitleHeader;
            usernameIl.Hint = presenter.LabelUsername;
            passwordIl.Hint = presenter.LabelPassword;
            accediBt.Text = presenter.ButtonAccedi;
            recuperaPasswordTv.Text = presenter.LabelRecuperaPassword;
            // Assigning replaces any other paint flags with underline only.
            recuperaPasswordTv.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
            recuperaUsernameTv.Text = presenter.LabelRecuperaUsername;
            recuperaUsernameTv.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;
            facebookBt.Text = UtilitySocial.convertSocialToString(TypeSocial.facebook);
            googleBt.Text = UtilitySocial.convertSocialToString(TypeSocial.google);
            appleBt.Text = UtilitySocial.convertSocialToString(TypeSocial.apple_dordefen);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.activity_login_accedi_btn:
                    HideKeyboard();
                    // Cleared so that a manual log-in is never taken for the biometric one.
                    biometricLogin = false;
                    presenter.TapAccedi(usernameEt.Text, passwordEt.Text);
                    break;
                case Resource.Id.activity_login_recupera_password_tv:
                    presenter.TapForgotPassword();
                    break;
                case Resource.Id.activity_login_recupera_username_tv:
                    presenter.TapForgotUsername();
                    break;
                case Resource.Id.activity_login_facebook_btn:
                    presenter.TapSocial(TypeSocial.facebook);
                    break;
                case Resource.Id.activity_login_google_btn:
                    presenter.TapSocial(TypeSocial.google);
                    break;
                case Resource.Id.activity_login_apple_btn:
                    presenter.TapSocial(TypeSocial.apple_dordefen);
                    break;
            }
        }

        public override void OnBackPressed()
        {
            // The slide-out transition is set after the base back handling.
            base.OnBackPressed();
            OverridePendingTransitionWithSlideOnClosing();
        }

        /// <summary>
        /// Started for a result (SnodoActivity, LOGIN_REQUEST) the screen hands the result back and
        /// the caller opens the next one; otherwise it opens that screen itself.
        /// </summary>
        private void CloseTo(Type screen, Intent result)
        {
            // CallingActivity is non-null only when the screen was started for a result, so the
            // caller decides what comes next.
            if (CallingActivity != null)
                SetResult(Result.Ok, result);
            else
                StartActivity(new Intent(this, screen));
            // Runs on both paths, so this screen never stays under the next one.
            Finish();
            OverridePendingTransitionWithSlide();
        }

        #region ILoginView

        public void SetUsername(string username)
        {
            // Null becomes an empty field.
            usernameEt.Text = username ?? "";
        }

        public void ErrorUsername(ValidationField validation)
        {
            // Only the error value shows the message; every other value hides it.
            errorUsernameTv.Visibility = validation == ValidationField.error ? ViewStates.Visible : ViewStates.Gone;
        }

        public void EnableButtonLogin(bool enabled)
        {
            accediBt.Enabled = enabled;
        }

        /// <summary>
        /// Opened for its result: the credentials-error page comes back with the footer flags.
        /// </summary>
        public void AlertCustom(ThankYouModel thankYouModel)
        {
            var intent = new Intent(this, typeof(ThankYouActivity));
            intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(thankYouModel));
            StartActivityForResult(intent, THANK_YOU_REQUEST);
            OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeOut);
        }

        public void GoToHome(TypeGoToLogin street)
        {
            // A pure prospect goes to the prospect home; any other route goes to HomeActivity, or
            // back to the caller as an Ok result.
            if (street == TypeGoToLogin.PROSPECT_PURO)
                GoToHomeProspect();
            else
                CloseTo(typeof(HomeActivity), new Intent());
        }

        public void GoToHomeProspect()
        {
            // This screen finishes after the service has started the prospect home.
            new LoginActivityService().GoToHomeProspect(false);
            Finish();
        }

        /// <summary>
        /// The super user chooses on its own screen the customer to act for.
        /// </summary>
        public void GoToSuperUser()
        {
            StartActivity(new Intent(this, typeof(SuperUserActivity)));
            Finish();
            OverridePendingTransitionWithSlide();
        }

        public void GoToAutenticazioneForte()
        {
            new LoginActivityService().GoToAutenticazioneForte(this);
        }

        public void GoToForgotPasswordExternalLink(string urlString, string titleSection)
        {
            OpenWebView(urlString, titleSection, ColorApp.MAGENTA);
        }

        public void GoToForgotPassword()
        {
            NavigationManager.GoToRecoveryPassword();
        }

        public void GoToForgotUsername()
        {
            NavigationManager.GoToRecoveryUsername(this);
        }

        /// <summary>
        /// SnodoActivity opens account creation when the result carries the sub-underline flag.
        /// </summary>
        public void GoToRegister()
        {
            // Through CloseTo: a caller that started this screen gets Ok with the flag, while
            // otherwise UIDLandingActivity opens directly.
            CloseTo(typeof(UIDLandingActivity), new Intent().PutExtra(ThankYouActivity.KEY_THANK_YOU_SUB_UNDERLINE_CLICKED, true));
        }

        public void GoToSupport()
        {
            StartActivity(new Intent(this, typeof(SupportoLoginActivity)));
            OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// The sign-in page answers Ok once it holds the social token: the log-in goes on with it.
        /// </summary>
        public void GoToSocial(string url, string titlePage, TypeSocial social)
        {
            var intent = new Intent(this, typeof(SocialActivity));
            intent.PutExtra(SocialActivity.KEY_URL, url);
            intent.PutExtra(SocialActivity.KEY_TITLE, titlePage);
            intent.PutExtra(Constants.UI_TYPE_SOCIAL, UtilitySocial.convertSocialToString(social));
            StartActivityForResult(intent, SOCIAL_REQUEST);
            OverridePendingTransitionWithSlide();
        }

        public void GoToMerge(string url)
        {
            GoToMergeUID(url);
        }

        public void GoToDatiMancanti(StatiLegacy start)
        {
            GoToStatiLegacy(start);
        }

        /// <summary>
        /// The completed profile answers with the home.
        /// </summary>
        public void GoToStartFlowCompleteProfile(StatiLegacy statoLegacy)
        {
            var intent = new LoginActivityService().GetStartFlowCompleteProfileActivityIntent(this);
            // The legacy state travels as its enum name.
            intent.PutExtra(RecoveryFlowActivity.KEY_STATO_LEGACY, statoLegacy.ToString());
            StartActivityForResult(intent, COMPLETE_PROFILE_REQUEST);
            OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// The confirmation has only "Inizia": its positive result starts the missing-data flow.
        /// </summary>
        public void AlertAvvisoDatiMancanti(ConfermaModel model)
        {
            var intent = new Intent(this, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, CONFERMA_REQUEST);
            OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.key_activityNoTranslate);
        }

        /// <summary>
        /// Reads the "localauthattivato" flag from the "biometricsAbilitato" preferences, as the
        /// entry screen does; false when never stored.
        /// </summary>
        public bool CheckLocalAuth()
        {
            return Application.BaseContext.GetSharedPreferences("biometricsAbilitato", FileCreationMode.Private).GetBoolean("localauthattivato", false);
        }

        public bool CheckBiometricsAvailability() => LocalAuthentication.IsAvailable(this);

        /// <summary>
        /// True when the last log-in was the biometric one, or when the screen opens after the
        /// username or password changed (KEY_CREDENZIALI_AGGIORNATE).
        /// </summary>
        public bool CheckTypeLogin() => biometricLogin || Intent.GetBooleanExtra(KEY_CREDENZIALI_AGGIORNATE, false);

        /// <summary>
        /// After a log-in with the password on a device with a sensor: biometric sign-in, once turned
        /// on through the platform's prompt, keeps these credentials; then the log-in goes on.
        /// </summary>
        public void GoToLocalAuthentication()
        {
            RunOnUiThread(() =>
            {
                // Already biometric or already turned on: after a password log-in the typed
                // credentials are stored again so that they stay current, and the log-in continues
                // without a prompt.
                if (biometricLogin || CheckLocalAuth())
                {
                    if (!biometricLogin)
                        LocalAuthentication.SaveCredentials(this, usernameEt.Text, passwordEt.Text);
                    presenter.ContinueToHome();
                    return;
                }
                // Otherwise the prompt offers to turn biometrics on; success stores the flag and
                // the credentials, and an error continues the log-in without storing anything.
                LocalAuthentication.Prompt(this, () =>
                {
                    LocalAuthentication.SetActive(this, true);
                    LocalAuthentication.SaveCredentials(this, usernameEt.Text, passwordEt.Text);
                    presenter.ContinueToHome();
                }, error => presenter.ContinueToHome());
            });
        }

        public void PasswordAggiornata()
        {
            // Shown through the shared error manager as an alert.
            ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.PasswordAggiornata());
        }

        #endregion
    }
}
