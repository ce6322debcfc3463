/*
 * Runs the OTP step for changing the phone number used as username. It resends codes, enables
 * submit only for codes of valid length, and on submit sends a reset-username request. That
 * request replaces the session's PhoneNumberReal with PhoneNumberlNew. The interactor's result
 * leads to one of three outcomes: an alert for a non-mandatory KO, a KO page for a mandatory KO,
 * or a thank-you page for anything else. Page texts vary with login status and with whether the
 * view reports biometrics.
 */
using NewLoyalty.Account;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.UniqueId;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Registration.RecoveryUSername_ModificaNumero
{
    public class OtpUsernameRecoveryThroughPhoneNumberPresenter
    {
        IRecoveryUsernameOtpThroughPhoneNumberView view;
        InteractorRecoveryAndCompleteProfile interactor;
        public OtpUsernameRecoveryThroughPhoneNumberPresenter(IRecoveryUsernameOtpThroughPhoneNumberView view)
        {
            this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }

        public string TitlePage
        {
            get
            {
                return "Modifica cellulare";
            }
        }

        public string footerLabel
        {
            get
            {
                return "Non hai ancora ricevuto l’SMS? Invia di nuovo";
            }
        }

        public string button_Done
        {
            get
            {
                return "Continua";
            }
        }

        public string placeholder {
            get
            {
                return "Inserisci SMS PIN";
            }
        }

        public string Informativa()
        {
            // Replaces the [NUMBER] placeholder in the configured text with the new phone number
            // stored in the session.
            return SessionManager.Instance.AppConfig.app.recoveryAccessData.modifyEmailSubtileThroughNumber.Replace("[NUMBER]", SessionManager.Instance.PhoneNumberlNew); ;
        }

        public void OnViewReady()
        {
            // The button starts disabled; CheckOTP is what enables it.
            view.EnableButton(false);
        }

        private async Task CallResetUsername(String otp)
        {
            // The current number is the username and the new number is newUsername, with type
            // "PHONE". The verificationId comes from the session's RegisterRequest, and the
            // metadata values are fixed.
            var resetUsernameModelRequest = new ResetUsernameModelRequest() {data = new DataContent() {username = SessionManager.Instance.PhoneNumberReal, newUsername = SessionManager.Instance.PhoneNumberlNew, usernameType = "PHONE", verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId, code = otp,  metadata = new Metadata(){language = "it_IT", processChannel = "EVVANIX_ENERGIA_APP" } } };
            view?.Loader(true);
            InteractorRecoveryAndCompleteProfile.ModelResultRecoveryAccessData resultRecoveryNumber = await interactor.CallRecoveryUsername(resetUsernameModelRequest);
            view?.Loader(false);
            // A non-mandatory KO shows only an alert, with the server's title and description. No
            // analytics are logged, and the user stays on the OTP screen.
            if (resultRecoveryNumber.resetResult == InteractorRecoveryAndCompleteProfile.ResetResult.Ko_not_mandatory)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorRecoveryUsernameNotMandatory(resultRecoveryNumber.title, resultRecoveryNumber.description));
            }
            else if (resultRecoveryNumber.resetResult == InteractorRecoveryAndCompleteProfile.ResetResult.Ko_mandatory)
            {
                // A mandatory KO logs analytics using the interactor's analyticsMessage and
                // replaces the screen with a KO page.
                ConstantAnalytics.ActionRecoveryAccessDataKOP("recupero username:modifica cellulare:esito ko", "login", resultRecoveryNumber.analyticsMessage, "recupero username:modifica cellulare:esito ko");
              ShowKOPage(resultRecoveryNumber.title, resultRecoveryNumber.description);
            }
            else
            {
                ConstantAnalytics.ActionRecoveryAccessDataTYP("login screen", "login", "recuperoUsernameCellulare");
                ShowThankYouPage();
            }

        }

        public void ShowThankYouPage()
        {
            String title = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPTitle;
            // A logged-in user gets the post-login description here and the post-login button text
            // below.
            String subTitle = SessionManager.Instance.IsUserLoggedIn() ? SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameTYPDescriptionPostLogin : SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameTYPDescription;
            ThankYouModel thankYouModel = new ThankYouModel();
            thankYouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
            thankYouModel.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            thankYouModel.FirstButton = SessionManager.Instance.IsUserLoggedIn() ? SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButtonPostLogin : SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButton;
            thankYouModel.CloseTypeEvent = CloseEventType.RECOVERY_ACCESS_DATA;
            thankYouModel.Title = title;


            // When the view reports biometrics, an HTML note is appended to the subtitle. A user
            // who is not logged in also gets a sentence about entering credentials manually.
            if (view.CheckBiometrics())
            {
                if (!SessionManager.Instance.IsUserLoggedIn())
                {
                    thankYouModel.SubTitle = subTitle + "<br><br>Ti ricordiamo che al prossimo accesso dovrai inserire manualmente le credenziali.<br>Il <b>riconoscimento biometrico sarà riattivato in automatico</b> all’accesso.";
                }
                else
                {
                    thankYouModel.SubTitle = subTitle + "<br><br>Il <b>riconoscimento biometrico sarà riattivato in automatico</b> al prossimo accesso.";
                }
            }
            else
            {
                thankYouModel.SubTitle = subTitle;
            }
            view.ShowTYOrKOPage(thankYouModel);
         
        }

        /// <summary>
        /// Same close event as the success page, but with KO styling and the KO button text from
        /// config.
        /// </summary>
        public void ShowKOPage(String title,String description)
        {    
            ThankYouModel thankYouModel = new ThankYouModel();
            thankYouModel.typeThankYouPage = TypeThankYouPage.KO_PAGE;
            thankYouModel.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            thankYouModel.FirstButton = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataKOButton;
            thankYouModel.CloseTypeEvent = CloseEventType.RECOVERY_ACCESS_DATA;
            thankYouModel.Title = title;
            thankYouModel.SubTitle = description;
            view.ShowTYOrKOPage(thankYouModel);
        }

        public void TapDone(String otp)
        {
            // Not awaited; all results are handled inside CallResetUsername.
            CallResetUsername(otp);
        }

        public void CheckOTP(string otp)
        {
            // Same 6 to 8 character rule as the profile-completion OTP screen.
            if (!string.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8)
            {
                view.EnableButton(true);
            }
            else
            {
                view.EnableButton(false);
            }
        }

        /// <summary>
        /// The token the view provides is forwarded as an extra argument to OtpRequest.
        /// </summary>
        public void TapNonRicevCod(string token)
        {
            view?.ClearOtp();
            view?.EnableButton(false);
            CallOtpRequest(token);
        }

        async private Task CallOtpRequest(String token)
        {
            view.Loader(true);
            // Uses the RESET_USERNAME_STEP2 process type. Only a null result raises an alert, and
            // only when no other alert is visible.
            String ris = await interactor.OtpRequest(SessionManager.Instance.PhoneNumberlNew, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME_STEP2,token);
            view.Loader(false);
            if (ris == null && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
        }

        /// <summary>
        /// Shows the loader around the logout call; the outcome is not inspected.
        /// </summary>
        async public Task Logout()
        {
            AccountInteractor ai = new AccountInteractor();
            view.Loader(true);
            await ai.Logout();
            view.Loader(false);
        }
    }
}
