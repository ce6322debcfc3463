/*
 * Drives the credential login screen. It keeps the typed username and password and validates them
 * to enable the login button. On submit it normalises phone-style usernames and runs DoLogin
 * through LoginInteractor. DoLogin and SocialLoginAsync both map the interactor's
 * TypeResponseLogin to one outcome: an error alert, the wrong-credentials page, a business KO
 * page, prospect home, strong authentication, local biometric authentication, or the legacy step
 * in ManagerUniqueId. A presenter built with SecondoAccesso logs in silently from its constructor
 * and drops to PrimoAccesso after a failed attempt or an explicit tap. Recovery and registration
 * taps first consult per-OS remote configuration, which can close a service and show an alert
 * instead of navigating.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.PushNotification.Services;

namespace NewLoyalty.Login
{
    using Models;
    using Models.Alert;
    using Proxy;
    using Registration;
    using static Registration.UniqueId.PageUsernamePresenter;
    using Utils.Core;


    /// <summary>
    /// The login presenter provides logic for determining whether a user is
    /// able to complete a login request and what to do after login.
    /// </summary>
    public class LoginPresenter
    {
        // TitleHeader gets the specific loader title 
        public string TitleHeader => "Accedi a Evvanix Energia";

        // LabelUsername gets the localised string label used to describe the username field.
        public string LabelUsername => "Email o numero di telefono";

        // LabelPassword gets the localised string label used to describe the password field.
        public string LabelPassword => "Password";

        // ButtonAccedi gets the localised string label used to show that the user can
        // login (during V1 we can't determine which user and therefore 'login to continue'
        // is used as a starting point.
        public string ButtonAccedi => "Accedi";

        // LabelRecuperaPassword gets the localised string label used to 
        // denote to the user that they can request a reset password link.
        public string LabelRecuperaPassword => "Ho dimenticato la password";
        
        // LabelRecuperaUsername gets the localised string label used to show that
        // the user can request a link in case they have forgotten their username.
        public string LabelRecuperaUsername => "Ho dimenticato la username";
    
        // _view represents a view that adheres to the ILoginView protocol.
        private ILoginView view;
        // _iteractor represents an interactor responsible for making requests
        // to the API.
        private LoginInteractor interactor;

        /// <summary>
        /// Last credentials supplied; TapAccedi overwrites both, and CompletePhoneNumber may
        /// rewrite username before DoLogin sends it to the interactor.
        /// </summary>
        private string username;
        private string password;
        /// <summary>
        /// Shares this presenter's interactor and view, shows errors and runs the post-login legacy
        /// step; CheckSecondoAccesso keeps its ViewType equal to this.type.
        /// </summary>
        private Presenter.ManagerUniqueId managerUnique;
        /// <summary>
        /// Current access mode: SecondoAccesso makes DoLogin call SilentLogin, PrimoAccesso makes
        /// it call Login with the stored username and password.
        /// </summary>
        private ViewType type;

        /// <summary>
        /// Fallback alert for an ERROR response when LoginInteractor.ErrorMsg is empty.
        /// </summary>
        private NewLoyalty.ServiceError.Model.ErrorModel errorModel =  ServiceError.Model.ErrorModel.ErrorServiziNonDisponibile();
        

        /// <summary>
        /// viewType defaults to PrimoAccesso, so a presenter built with only a view never attempts
        /// the silent login below.
        /// </summary>
        public LoginPresenter(ILoginView view, ViewType viewType = ViewType.PrimoAccesso)
        {
            this.view = view;            
            this.type = viewType;
            this.interactor = new LoginInteractor(viewType);
            // The interactor is created first because ManagerUniqueId receives it and uses the
            // same instance.
            this.managerUnique = new Presenter.ManagerUniqueId(this.interactor, this.view, viewType);



            var check = false;
            var baseP = new BasePresenter();
            // Blocks on the asynchronous configuration check; its result gates the automatic
            // silent login below.
            check = baseP.CheckAppConfig().Result;
            // A second-access presenter logs in right away unless the super-user flag is set or
            // the config check returned false; otherwise the user is left on the empty form.
            if (viewType == ViewType.SecondoAccesso && !Constants.SuperUser && check)
            {
                GWLogInteractor.TragetLogging("LOGIN_PRESENTER_DOLOGIN_SA");
                // The continuation ignores the task's outcome, so the constructor returns before
                // the login finishes and results reach the user only through the view.
                this.DoLogin().ContinueWith((arg) => { });

            }
        }

        // SetPassword records the password string supplied by the user
        // we don't validate the password. this may be required in v2.
        public void SetPassword(string password)
        {
            this.password = password;
            // Re-evaluates the button after every change so it always reflects both fields
            // together.
            this.EnableButtonLogin();              
        }

        // SetUsername records the username string supplied by the user
        // and performs validation.
        public void SetUsername(string username)
        {
            this.username = username;
            var error = this.ValidateUsername() ? ValidationField.none : ValidationField.error;

            // A cleared field gets the neutral state instead of an error mark, while the button
            // state is still decided separately by EnableButtonLogin.
            if (String.IsNullOrEmpty(username))
            {
                view.ErrorUsername(ValidationField.none);
            }
            else
            {
                view.ErrorUsername(error);
            }
            this.EnableButtonLogin();
        }
        

        private void EnableButtonLogin()
        {
            // Enabled only when both the username and the password checks pass.
            view.EnableButtonLogin(ValidatePassword() && ValidateUsername());
        }

        private bool ValidateUsername()
        {
            // Delegates the email or phone-number rules to UtilityUniqueId; TapAccedi calls this
            // again before DoLogin is started.
            return UtilityUniqueId.ValidateUsernameNew(username);
                                       
        }

        // ValidatePassword performs a simple length and contents check
        // on the supplied password.
        // we could perform a regex check but the business logic is not
        // sufficiently specific.
        private bool ValidatePassword()
        {
            // Any non-empty string passes, including one made only of spaces.
            return password != null && password.Length > 0;          
        }

        // TapSocial is triggered by a user pressing either of the social
        // connectors and directs us to open the relevant view
        public void TapSocial(Social.TypeSocial type)
        {
            Social.ConfigSocialLogin config = new Social.ConfigSocialLogin();                        
            // The provider's URL comes from ConfigSocialLogin for the chosen type; the page title
            // is fixed.
            this.view.GoToSocial(config.GetUrl(type), "Accesso Social", type);
        }

        public void SocialLogin()
        {
            // The continuation ignores the outcome; every result is handled inside
            // SocialLoginAsync itself.
            this.SocialLoginAsync().ContinueWith((arg) => { });
        }

        private async Task SocialLoginAsync()
        {
            
            // Without a social token in SessionManager there is nothing to exchange, so the
            // generic unavailable-service error is shown and no request is made.
            if(String.IsNullOrEmpty(Managers.SessionManager.Instance.TokenSocial))
            {
                this.managerUnique.ShowError(NewLoyalty.ServiceError.Model.ErrorModel.ErrorServiziNonDisponibile());
                return;
            }                        
            TypeResponseLogin responseLogin = TypeResponseLogin.ERROR;
            // The loader wraps only the network call and is hidden before any branch runs.
            view.Loader(true);
            responseLogin = await interactor.LoginSocial(Managers.SessionManager.Instance.TokenSocial);
            view.Loader(false);
            NewLoyalty.Interface.ISharedSettingsManager boot = ServiceBoot.Instance.GetShareSettings;

            // The flag is reset first and set to true only when the response is neither ERROR nor
            // CREDENZIALI_ERRATE, so it records whether the latest social login got past those two
            // outcomes.
            boot.Set("Login_Social", false);

            if (responseLogin != TypeResponseLogin.ERROR && 
                responseLogin != TypeResponseLogin.CREDENZIALI_ERRATE)
                boot.Set("Login_Social", true);


            if (responseLogin == TypeResponseLogin.ERROR)
            {
                // Drops a second-access mode back to first access before the error is shown, as
                // DoLogin does.
                CheckSecondoAccesso();
                var error = errorModel;
                // A message left by the interactor replaces the generic error with an "Attenzione"
                // alert carrying that text and an "ok" button.
                if (!String.IsNullOrEmpty(LoginInteractor.ErrorMsg))
                    error = new ServiceError.Model.ErrorModel("Attenzione", LoginInteractor.ErrorMsg, "ok", "", "", ServiceError.Model.CodServiceError.ERROR_GENERIC);
                
                this.managerUnique.ShowError(error);
            }
            
            else if (responseLogin == TypeResponseLogin.CREDENZIALI_ERRATE)
            {
                CheckSecondoAccesso();
                CredenzialiErrate();
            }
            else if (responseLogin == TypeResponseLogin.PROSPECT_PURO)
            {
                // Prospect and strong-authentication outcomes register the push token before
                // navigating.
                RegPushNotification();
                view.GoToHomeProspect();
            }

            else if (responseLogin == TypeResponseLogin.AUTENTICAZIONE_FORTE)
            {
                RegPushNotification();
                view.GoToAutenticazioneForte();
            }
            else if (responseLogin == TypeResponseLogin.TOKEN || responseLogin == TypeResponseLogin.USER_ACTIVATION)
                await this.managerUnique.ManagerLecacy(Managers.SessionManager.Instance.MigrationToken, Managers.SessionManager.Instance.Token);
        }

        // TapAccedi is triggered when the user attempts to login to the system. We validate credentials
        // and direct them towards the homepage if successful.
        public void TapAccedi(string username, string password)
        {
            
            // Returns early only when ClickManager refuses the click for this presenter and the
            // view's local-auth check is also false; if either allows it, login proceeds.
            if (!NewLoyalty.Utils.ClickManager.CanClick(this.ToString())&&!view.CheckLocalAuth())
            {
                NewLoyalty.Utils.Logger.Log("wait");
                return;
            }
            // An explicit tap always leaves second-access mode, so DoLogin uses the typed
            // credentials instead of SilentLogin.
            this.CheckSecondoAccesso();
            // The arguments overwrite whatever SetUsername and SetPassword collected earlier.
            this.username = username;
            this.password = password;

            // If either check fails, an ErrorCampi alert is shown and no request is sent.
            if (this.ValidateUsername() && this.ValidatePassword())
            {
                // The username as typed, before phone normalisation, is kept in the session.
                Managers.SessionManager.Instance.UsernameTmp = this.username;
                // Must run after validation and before DoLogin, so the interactor receives the
                // prefixed number.
                CompletePhoneNumber();
                GWLogInteractor.TragetLogging("LOGIN_PRESENTER_DOLOGIN_ACCEDI");
                this.DoLogin().ContinueWith((arg) => { });
            }                                   
                else ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorCampi());
            
        }

        private void CompletePhoneNumber()
        {
            // The trimmed copy is used only for the checks; this.username is replaced only when a
            // prefix is added, so a value already starting with "+" keeps its original spacing.
            var userName = this.username.Trim();

            // Only usernames passing ValidatePhoneNumber are touched and emails stay as typed. A
            // number with neither "+" nor "00", such as "3331234567", becomes "+393331234567", and
            // one starting with "+" is left unchanged.
            if (UtilityUniqueId.ValidatePhoneNumber(userName))
            {
                // If a '+' is missing
                if (!userName.StartsWith("+") || userName.StartsWith("00"))
                {
                    // If there is a "00" at the beginning replace with a "+"
                    if (userName.StartsWith("00"))
                    {
                        // Example: "00393331234567" loses its "00" and becomes "+393331234567".
                        userName = userName.Substring(2);
                        this.username = "+" + userName;
                    }
                    else
                        this.username = "+39" + userName;
                }
            }
        }

        // TapForgotUsername triggers when the user taps the "Forgot username" button
        // and directs them to the relevant view.
        public void TapForgotUsername()
        {            
            // The analytics event is sent even when the recovery service turns out to be closed.
            ConstantAnalytics.RecuperaCredenzialiAction(ConstantAnalytics.Type.AvvioUsername);

            // The config key depends on the device OS: iOS reads the IOS key, every other OS reads
            // the Android key.
            var service = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                Models.AppConfig.Functionality.DisserviceRecoveryObj("recuperaUsernameIOS")
                : Models.AppConfig.Functionality.DisserviceRecoveryObj("recuperaUsernameAndroid");

            // A missing config entry counts as open, so only an explicitly closed service blocks
            // navigation.
            if (service != null && service.isClosed)
            {
                // The support button label and its action are set only when the config marks
                // support as visible; otherwise the label is empty and the handler null.
                var button1 = service.isVisibleSupport? Managers.SessionManager.Instance.AppConfig.app.CtaSupportAlert:string.Empty;
                EventHandler buttonAction1 = service.isVisibleSupport ? (object sender, EventArgs e) => this.view.GoToSupport() : null;

                var button2 = Managers.SessionManager.Instance.AppConfig.app.CtaChiudiAlert;

                // The alert replaces navigation, so the user stays on the login screen.
                ServiceBoot.Instance.GetErrorManager.ShowAlert(
                   new ServiceError.Model.ErrorModel(service.titleMessage, service.bodyMessage, button2, "", button1, ServiceError.Model.CodServiceError.ERROR_GENERIC)
                   ,null, null, buttonAction1 );
            }
            else
                this.view.GoToForgotUsername();
        }

        // TapForgotPassword triggers when the user taps the "Forgot password" button
        // and directs them to the relevant view.
        public void TapForgotPassword()
        {
            // Same closed-service check as TapForgotUsername, using the password recovery keys.
            ConstantAnalytics.RecuperaCredenzialiAction(ConstantAnalytics.Type.AvvioPassword);

            var service = ServiceBoot.Instance.GetDevice.OS == Constants.iOS?
               Models.AppConfig.Functionality.DisserviceRecoveryObj("recuperaPasswordIOS")
               : Models.AppConfig.Functionality.DisserviceRecoveryObj("recuperaPasswordAndroid");

            if (service != null && service.isClosed)
            {
                var button1 = service.isVisibleSupport ? Managers.SessionManager.Instance.AppConfig.app.CtaSupportAlert : string.Empty;
                EventHandler buttonAction1 = service.isVisibleSupport ? (object sender, EventArgs e) => this.view.GoToSupport() : null;

                var button2 = Managers.SessionManager.Instance.AppConfig.app.CtaChiudiAlert;

                ServiceBoot.Instance.GetErrorManager.ShowAlert(
                   new ServiceError.Model.ErrorModel(service.titleMessage, service.bodyMessage, button2, "", button1, ServiceError.Model.CodServiceError.ERROR_GENERIC)
                   , null, null, buttonAction1);
            }
            else
                this.view.GoToForgotPassword();
        }

        // DoLogin handles the process of Connecting to the API in order to
        // verify a users credentials in order to login.
        private async Task DoLogin()
        {
            // Static value, so it is cleared on every attempt; otherwise a message left by an
            // earlier attempt would be shown for this one.
            LoginInteractor.ErrorMsg = string.Empty;
            TypeResponseLogin responseLogin = TypeResponseLogin.ERROR;
            view.Loader(true);
            // Second-access mode logs in without credentials; first access sends the stored
            // username and password.
            if (this.type == ViewType.SecondoAccesso)
            {
                GWLogInteractor.TragetLogging("LP_AVVIO_INTERACTOR");
                responseLogin = await interactor.SilentLogin();
                GWLogInteractor.TragetLogging("LP_ESITO_INTERACTOR TypeResponseLogin."+ responseLogin.ToString());
            }
            else
            {
                GWLogInteractor.TragetLogging("LP_AVVIO_INTERACTOR_Login_Strong");
                responseLogin = await interactor.Login(username, password);
                GWLogInteractor.TragetLogging("LP_ESITO_INTERACTOR_Login_Strong" + responseLogin.ToString());
            }
            // The loader is hidden before branching, so it is removed for every outcome, including
            // errors.
            view.Loader(false);

            if (responseLogin == TypeResponseLogin.ERROR)
            {
                // After a failed silent login the presenter switches to first access, so the next
                // TapAccedi uses the form fields.
                this.CheckSecondoAccesso();
                var error = errorModel;
                if (!String.IsNullOrEmpty(LoginInteractor.ErrorMsg))
                    error = new ServiceError.Model.ErrorModel("Attenzione", LoginInteractor.ErrorMsg, "ok", "", "", ServiceError.Model.CodServiceError.ERROR_GENERIC);
                
                this.managerUnique.ShowError(error);

            }
            else if (responseLogin == TypeResponseLogin.CREDENZIALI_ERRATE)
            {
                this.CheckSecondoAccesso();
                this.CredenzialiErrate();

            }
            else if(responseLogin == TypeResponseLogin.LOGIN_BUSINESS_ERROR)
            {
                // A business-account error shows a KO page built entirely from configuration.
                this.ShowKOPageBusiness();

            }
            else if (responseLogin == TypeResponseLogin.PROSPECT_PURO)
            {
                RegPushNotification();
                view.GoToHomeProspect();
            }
            else if (responseLogin == TypeResponseLogin.AUTENTICAZIONE_FORTE)
            {
                RegPushNotification();
                view.GoToAutenticazioneForte();
            }
            else if (responseLogin == TypeResponseLogin.TOKEN || responseLogin == TypeResponseLogin.USER_ACTIVATION)
            {
                GWLogInteractor.FireLogging();
                // With biometrics available, a first-access login goes to local authentication and
                // stops here, and ContinueToHome later performs the same ManagerLecacy call. A
                // second access, or a device without biometrics, goes straight to ManagerLecacy
                // with the migration and session tokens.
                if (this.view.CheckBiometricsAvailability())
                {
                    if (type != ViewType.SecondoAccesso)
                        this.view.GoToLocalAuthentication();
                    else
                        await this.managerUnique.ManagerLecacy(Managers.SessionManager.Instance.MigrationToken, Managers.SessionManager.Instance.Token);
                }
                else
                    await this.managerUnique.ManagerLecacy(Managers.SessionManager.Instance.MigrationToken, Managers.SessionManager.Instance.Token);

            }           
        }


        /// <summary>
        /// Runs the legacy step with the migration and session tokens from SessionManager; because
        /// it is async void, callers cannot await it.
        /// </summary>
        public async void ContinueToHome() => await this.managerUnique.ManagerLecacy(Managers.SessionManager.Instance.MigrationToken, Managers.SessionManager.Instance.Token);

        /// <summary>
        /// Does nothing once type is PrimoAccesso. Otherwise the connector is invalidated and the
        /// interactor and ManagerUniqueId are moved to the new type together, so all three agree.
        /// </summary>
        private void CheckSecondoAccesso()
        {
            if (type == ViewType.SecondoAccesso)
            {
                this.type = ViewType.PrimoAccesso;
                Connector.Instance.InvalidateConnector();
                this.interactor.SetType(type);
                this.managerUnique.SetType(type);
            }
        }

        // CredenzialiErrate is presents us with an error page which tells the
        // user that either their username, password or both were incorrect.
        public void CredenzialiErrate()
        {            
            var thankYou = new ThankYouModel();

            // The texts are fixed here; the link targets are the keywords RECUPERA, PROFILOUNICO
            // and FAQ rather than URLs.
            thankYou.SubTitle = "Se non ricordi le tue credenziali o gestisci più indirizzi email, ti invitiamo a <b>"
                            +"<a href =\"RECUPERA\">"
							+ " Recuperare username e password."
                            + "</a></b> <br><br>"
                            + "Non sei ancora registrato? Registrati subito e <b><a href =\"PROFILOUNICO\"> Crea il tuo profilo unico."
                            + "</a></b> <br><br>"

                            + "Se hai già inserito più di 10 volte le tue credenziali senza riuscirci ti invitiamo ad attendere qualche minuto e riprovare. <br><br>"
                            + "Infine, se ti sei appena registrato, ricordati di attivare il tuo Profilo Unico, se non lo hai già fatto, cliccando sul link ricevuto sulla email inserita. Se il link è scaduto dovrai ripetere la registrazione. <br><br>"                            
                            + "Non riesci a risolvere? Trova subito la soluzione visitando la sezione <b><a href =\"FAQ\"> Domande frequenti.</a></b><br>";

			thankYou.Title = "Siamo spiacenti:<br> le credenziali che hai fornito non sono corrette.";
            // The close event and KO page type identify this as the wrong-credentials page; both
            // underline flags start false.
            thankYou.CloseTypeEvent = Models.Alert.CloseEventType.LOGIN_CREDENZIALI_ERRATE;
			thankYou.typTypeRecovery = NewLoyalty.Models.Alert.TypeTYPRecovery.LOGIN;
			thankYou.typeThankYouPage = NewLoyalty.Models.Alert.TypeThankYouPage.KO_PAGE;
            thankYou.FirstButton = "Riprova";
            thankYou.IsUnderlineClicked = false;
            thankYou.IsSubUnderlineClicked = false;

			
            this.view.AlertCustom(thankYou);
        }

        private void ShowKOPageBusiness()
        {
            var thankYou = new ThankYouModel();

            // Every text and the web URL of this page come from the login section of AppConfig, so
            // that configuration must already be loaded.
            thankYou.SubTitle = Managers.SessionManager.Instance.AppConfig.app.login.KOPageBusinessDescription;
																				 														

            thankYou.Title = Managers.SessionManager.Instance.AppConfig.app.login.KOPageBusinessTitle;

            thankYou.CloseTypeEvent = Models.Alert.CloseEventType.LOGIN_BUSINESS_ERROR;

            thankYou.typTypeRecovery = NewLoyalty.Models.Alert.TypeTYPRecovery.LOGIN;

			thankYou.typeThankYouPage = NewLoyalty.Models.Alert.TypeThankYouPage.KO_PAGE;
            thankYou.FirstButton = Managers.SessionManager.Instance.AppConfig.app.login.KOPageBusinessAccessWebButton;
            thankYou.SecondButton = Managers.SessionManager.Instance.AppConfig.app.login.KOPageBusinessCloseButton;

            var url = Managers.SessionManager.Instance.AppConfig.app.login.KOPageBusinessWebUrl;

            // The configured URL is tagged through AddAppCid with the business-login error type
            // and the "login_ko_errore_tipo_bsn" label before it is stored.
            thankYou.externalWebUrl = ConstantAnalytics.AddAppCid(
                url,
                ConstantAnalytics.TypeAddAppCid.AppCidErrorLoginBusiness,                
                "login_ko_errore_tipo_bsn"
                );

            this.view.AlertCustom(thankYou);
        }
        
        public void TapToCompleteConsents()
        {
            // Starts ManagerUniqueId.LegacyUser with the stored migration token and ignores its
            // outcome.
            this.managerUnique.LegacyUser(Managers.SessionManager.Instance.MigrationToken).ContinueWith(arg => { });
	}

		public void TapProseguiDatiMancanti()
        {
            // Resumes registration with the start value of the session's pending RegisterRequest.
            this.view.GoToDatiMancanti(Managers.SessionManager.Instance.RegisterRequest.Content.start);
        }

        /// <summary>
        /// After strong authentication, runs the same legacy step as ContinueToHome without
        /// awaiting it.
        /// </summary>
        public void FromStrongAuthentication() => 
            this.managerUnique.ManagerLecacy(Managers.SessionManager.Instance.MigrationToken, Managers.SessionManager.Instance.Token).ContinueWith(arg => 
            {

            });

        public void TapSupport() => this.view.GoToSupport();

        /// <summary>
        /// Registers the push token held in SessionManager; it is called before the prospect and
        /// strong-authentication navigations.
        /// </summary>
        void RegPushNotification() => PushNotification.Services.PushInteractor.Instance.RegPushNotification(Managers.SessionManager.Instance.PushRegistrationToken);


        // directs us towards the appropriate web page when a user clicks the underlined text on
        // the error screen.
        public void CheckUnderlineClickedOnThankYouPage(bool IsUnderlineClicked)
        {
            // A true flag runs the same closed-service check as TapForgotPassword before password
            // recovery is opened.
            if (IsUnderlineClicked)
            {
                var service = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                         Models.AppConfig.Functionality.DisserviceRecoveryObj("recuperaPasswordIOS")
                        : Models.AppConfig.Functionality.DisserviceRecoveryObj("recuperaPasswordAndroid");


                if (service != null && service.isClosed)
                {
                    var button1 = service.isVisibleSupport ? Managers.SessionManager.Instance.AppConfig.app.CtaSupportAlert : string.Empty;
                    EventHandler buttonAction1 = service.isVisibleSupport ? (object sender, EventArgs e) => this.view.GoToSupport() : null;
                    var button2 = Managers.SessionManager.Instance.AppConfig.app.CtaChiudiAlert;

                    ServiceBoot.Instance.GetErrorManager.ShowAlert(
                       new ServiceError.Model.ErrorModel(service.titleMessage, service.bodyMessage, button2, "", button1, ServiceError.Model.CodServiceError.ERROR_GENERIC)
                       , null, null, buttonAction1);

                }
                else
                    this.view.GoToForgotPassword();

            }
            else
            {
                // A false flag runs the updated-password action, but only when the view's
                // CheckTypeLogin returns true.
                if(this.view.CheckTypeLogin())
                {
                   this.view.PasswordAggiornata();
                }
            }
        }

        // directs us towards the appropriate web page when a user clicks the underlined text on
        // the error screen.
        public void CheckSubUnderlineClickedOnThankYouPage(bool IsSubUnderlineClicked)
        {
            // Only a true flag acts: it checks the per-OS registration keys and either shows the
            // closed-service alert or opens registration. A false flag does nothing.
            if (IsSubUnderlineClicked)
            {
                var service = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                     Models.AppConfig.Functionality.DisserviceRecoveryObj("registrazioneIOS")
                     : Models.AppConfig.Functionality.DisserviceRecoveryObj("registrazioneAndroid");

                if (service != null && service.isClosed)
                {
                    var button1 = service.isVisibleSupport ? Managers.SessionManager.Instance.AppConfig.app.CtaSupportAlert : string.Empty;
                    EventHandler buttonAction1 = service.isVisibleSupport ? (object sender, EventArgs e) => this.view.GoToSupport() : null;

                    var button2 = Managers.SessionManager.Instance.AppConfig.app.CtaChiudiAlert;

                    ServiceBoot.Instance.GetErrorManager.ShowAlert(
                       new ServiceError.Model.ErrorModel(service.titleMessage, service.bodyMessage, button2, "", button1, ServiceError.Model.CodServiceError.ERROR_GENERIC)
                       , null, null, buttonAction1);
                }
                else
                    this.view.GoToRegister();
            }
        }

        // OnViewReady triggers when the UI elements are available and sets
        // the username field to a saved username if one is available.
        public void OnViewReady(string email="")
        {
            // A saved "Login_email" value wins over the email argument; the argument, empty by
            // default, is used only when nothing is saved.
            string savedUsername = ServiceBoot.Instance.GetShareSettings.GetString("Login_email",true);
            var emailVariable = string.Empty;
            if (!String.IsNullOrEmpty(savedUsername))
            {
                emailVariable = savedUsername;
            }
            else
            {
                emailVariable = email;
            }
            ConstantAnalytics.LoginScreen();

            // The view field is filled first, then SetUsername runs validation, error state and
            // button enabling for the same value.
            this.view.SetUsername(emailVariable);
            // The trace is written only for second access without the super-user flag.
            if (type == ViewType.SecondoAccesso && !NewLoyalty.Helper.Constants.SuperUser)
                GWLogInteractor.TragetLogging("OnViewReady - SetUsername");
            SetUsername(emailVariable);
        }

    }
}
