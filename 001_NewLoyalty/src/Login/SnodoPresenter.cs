using System;
using System.Net;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Login.Interface;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Login
{
    using Helper;
    using Managers;
    using Utils.Core;


    /// <summary>
    /// Snodo Presenter provides a few front-end helpers and links the
    /// UI with the backend API class.
    /// </summary>
    public class SnodoPresenter
    {
        // BtnCreaAccount gets the localised string label used to determine 
        // the change in state that occurs when a user taps the 'Create an Account' button      
        public string ButtonCreaAccount => SessionManager.Instance.AppConfig.app.login.registratiButtonLabel;

        // BtnLogin gets the localised string used to label the 'Login' button
        public string ButtonAccedi => SessionManager.Instance.AppConfig.app.login.accediButtonLabel;

        // labelDownLogo gets the localised string used to label the image panel located
        // on the lower part of the screen.
        public string labelDownLogo => SessionManager.Instance.AppConfig.app.login.downLogoLabel;

        // labelUpAccedi gets the localised string used to label the top logo
        public string labelUpAccedi => SessionManager.Instance.AppConfig.app.login.loginTitleUp;

        // labelUpEntra gets the localised string used to label the left logo
        public string labelUpEntra => SessionManager.Instance.AppConfig.app.login.notRegisteredLabel;

        /// <summary>
        /// This value is read from the configuration on every access, like the other labels.
        /// </summary>
        public string FooterSupporto => SessionManager.Instance.AppConfig.app.login.footerSupportoLabel;

        // labelUnderAccedi gets the localised string used to label the bottom logo
        public string labelUnderAccedi => SessionManager.Instance.AppConfig.app.login.loginTitleBottom;

        // buttonUnderAccedi gets the localised string used at the lower CTA
        public string buttonUnderAccedi => SessionManager.Instance.AppConfig.app.login.loginButtonWeb;

        public string externalUrlWeb => SessionManager.Instance.AppConfig.app.login.loginActionButtonUrl;


        // _view represents a view that conforms to the interface 'ISnodoView'
        private readonly ISnodoView view;

        private readonly ISharedSettingsManager shareSetting = ServiceBoot.Instance.GetShareSettings;
        private readonly IAppVersionManager versioneManager = ServiceBoot.Instance.GetVersionManager;

        /// <summary>
        /// The app icon badge is reset as soon as the start screen is built.
        /// </summary>
        public SnodoPresenter(ISnodoView view) 
        {
            this.view = view;
            this.view.ResetIconBadge();
        }

        // OnViewReady triggers when the UI layout is ready to work on. Here we set
        // text to match the localisation text and manage the layouts.
        public void OnViewReady()
        {
            ConstantAnalytics.OnboardingScreen();

            // Opening this screen records that the tour has started.
            shareSetting.Set("tour_init", true);
            
            
            // The version text is set only when the configuration has loaded. Without it the label
            // stays as it was.
            if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app !=null)
            { 
                // The result looks like "v. <app version> (v. <config version>)". Builds that are
                // not production also append the build number and the service pointer type.
                string versioneApp = "v. " + versioneManager.GetVersion()+" (v. "+ SessionManager.Instance.AppConfig.app.versionNumber.ToString() + ")";
                if (!Constants.IsProd())
                {
                    versioneApp = versioneApp + " - " + versioneManager.GetBuild();
                    versioneApp = versioneApp + " - " + Constants.TYPE_SERVICE_POINTER.ToString();
                }
                this.view.SetVersione(versioneApp);

            }

        }
               

        // ActionCreaAccount presents us with the desired view which is the
        // registration view.
        public void ActionCreaAccount()
        {
            //Verifica se il profilo è chiuso prima di procedere con la navigazione
            var service = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                     Models.AppConfig.Functionality.DisserviceRecoveryObj("registrazioneIOS")
                     : Models.AppConfig.Functionality.DisserviceRecoveryObj("registrazioneAndroid");

            
            if (service != null && service.isClosed)
            {
                var button1 = service.isVisibleSupport ? SessionManager.Instance.AppConfig.app.CtaSupportAlert : string.Empty;
                EventHandler buttonAction1 = service.isVisibleSupport ? (object sender, EventArgs e) => this.view.GoToSupport() : null;

                var button2 = SessionManager.Instance.AppConfig.app.CtaChiudiAlert;

                ServiceBoot.Instance.GetErrorManager.ShowAlert(
                   new ServiceError.Model.ErrorModel(service.titleMessage, service.bodyMessage, button2, "", button1, ServiceError.Model.CodServiceError.ERROR_GENERIC)
                   ,null,null,buttonAction1);
            }
            else
                this.view.GoToCreaAccount();

        }

        // ActionLogin presents us with the desired view to login
        public void ActionAccedi() => this.view.GoToLogin();

        // ActionNonRiescoAdAccedere directives us to the support view when
        // a user needs assistance
        public void ActionNonRiescoAdAccedere() => this.view.GoToSupport();

        // directives us towards the support screen.
        public void ActionOpenSupport() => this.view.GoToSupport();

        // a method to compose the options url to open
        private string ComposeUrl(string url)
        {
            // Both enabled branches add the same three parameters: the operating system, the
            // device name and the prelogin channel, each URL-encoded. The code appends with "&",
            // so the incoming url must already contain a query string.
            if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersEnabled)
            {
                string formSO = SessionManager.Instance.AppConfig.app.formSupporto.formSO;
                string formDeviceType = SessionManager.Instance.AppConfig.app.formSupporto.formDeviceType;
                string channel = SessionManager.Instance.AppConfig.app.formSupporto.channel;
                string formPrelogin = SessionManager.Instance.AppConfig.app.formSupporto.formPrelogin;
                return url + "&" + formSO + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS) + "&" + formDeviceType + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName()) + "&" + channel + "=" + WebUtility.UrlEncode(formPrelogin);
            }
            else if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersSimpleParamsEnabled)
            {
                string formSO = SessionManager.Instance.AppConfig.app.formSupporto.formSO;
                string formDeviceType = SessionManager.Instance.AppConfig.app.formSupporto.formDeviceType;
                string channel = SessionManager.Instance.AppConfig.app.formSupporto.channel;
                string formPrelogin = SessionManager.Instance.AppConfig.app.formSupporto.formPrelogin;
                return url + "&" + formSO + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS) + "&" + formDeviceType + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName()) + "&" + channel + "=" + WebUtility.UrlEncode(formPrelogin);
            }
            else
                return url;
        }
    }
}
