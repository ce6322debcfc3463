/*
 * Drives the super-user login screen. The view pushes the email and UPN through SetEmail and
 * SetUpn, and each call revalidates and enables the button when either value is usable. Tapping
 * starts an asynchronous token request through InteractorSuperUser. A super user with a token gets
 * a new session and goes home, and a strongly authenticated super user without one goes to the
 * prospect screen. Anything else raises an alert unless one is already shown.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.ServiceError.Service;
using NewLoyalty.Proxy;
using NewLoyalty.Helper;

namespace NewLoyalty.SuperUser
{
    public class PresenterSuperUser
    {
        private InterfaceSuperUser Iview;
        private string email;
        private string upn;
        private InteractorSuperUser interactor;


        public readonly string Title = "Accedi come Superuser";
        public readonly string labelEmail = "Email";
        public readonly string labelUpn = "Upn";
        public readonly string button = "Accedi";

        public PresenterSuperUser(InterfaceSuperUser Iview)
        {
            this.Iview = Iview;
            this.interactor = new InteractorSuperUser();
        }

        public void OnViewReady()
        {
            Validate();
        }

        public void SetEmail(string email)
        {
            this.email = email;
            Validate();
        }

        public void Validate()
        {
            bool isEmailValid = false;
            bool isUpnValid = false;
            if (this.email != null)
            {
                Match match = Regex.Match(this.email, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,50})+)$");
                isEmailValid = match.Success;
            }

            if (this.upn != null)
            {
                isUpnValid = !string.IsNullOrEmpty(this.upn);
            }

            Iview.EnableButton(isEmailValid || isUpnValid);
        }

        public void SetUpn(string upn)
        {
            this.upn = upn;
            Validate();
        }

        /// <summary>
        /// Starts the check without awaiting it, so the view handler returns immediately.
        /// </summary>
        public void TapButton()
        {
            TapCheck().ContinueWith(task => { });
        }

        private async Task TapCheck()
        {
            Iview.Loader(true);
            // Both stored values are passed, and GetToken decides which one is sent.
            var result = await interactor.GetToken(email, upn);
            Iview.Loader(false);
            if (result != null && result.superUser == true && !string.IsNullOrEmpty(result.token))
            {
                ServiceBoot.Instance.GetShareSettings.Set("Set_SuperUser", true);
                Constants.SuperUser = true;
                // Token and loginResponse are set before the following lines because those lines
                // read the UPN back from the session.
                SessionManager.Instance.Token = result.token;
                SessionManager.Instance.loginResponse = result;
                var sharedSettingsService = ServiceBoot.Instance.GetShareSettings;
                if (!string.IsNullOrEmpty(SessionManager.Instance.loginResponse.userUPN))
                {
                    sharedSettingsService.Set("Login_userUPN",
                        SessionManager.Instance.loginResponse.userUPN, true);
                    ServiceBoot.Instance.GetCrashLytics.SetUserID(SessionManager.Instance.loginResponse.userUPN);
                }

                // Runs after the new token is stored in the session and before navigating home.
                Connector.Instance.ResetTokenForSuperUser();
                Iview.GoToHome();
            }
            else if (result != null && result.superUser == true && result.isStrongAuthenticated)
            {
                // if the user is a superuserAS
                Iview.GoToProspect();
            } 
            else
            {
                var err = ServiceBoot.Instance.GetErrorManager;
                if (!err.IsAlertVisible())
                {
                    // A non-null result shows the description from its status, and a null result
                    // shows the generic error.
                    if (result != null)
                    {
                        err.ShowAlert(ErrorService.CustomError("Attenzione", result.Status.description, "ok"), null, null, null);
                    }
                    else
                    {
                        err.ShowAlert(ErrorModel.ErrorGeneric(), null, null, null);
                    }
                }
            }
        }

    }
}
