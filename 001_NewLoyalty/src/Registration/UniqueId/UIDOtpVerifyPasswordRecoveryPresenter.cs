/*
 * Runs the last step of password recovery, where the user types the PIN sent to their email or
 * phone. Bind sets up the view, CheckOTP enables confirm for 6 to 8 characters, and RequestNewOTP
 * clears the input and asks for a fresh RESET_PASSWORD code. ConfirmTap sends the stored contact,
 * the password given at construction and the last entered PIN to ResetPasswordRequest, then shows
 * an alert, a KO page or the thank-you page. ConfirmTap uses whatever PIN CheckOTP or ClearOTP
 * last stored.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Account;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using static NewLoyalty.Helper.ConstantAnalytics;

namespace NewLoyalty.Registration.UniqueId
{
    public class UIDOtpVerifyPasswordRecoveryPresenter
    {
        private InteractorRecoveryAndCompleteProfile interactorRecoveryPassword;
        private IUIDOtpVerifyPasswordRecovery iUIDOtpVerifyPasswordRecovery;
        /// <summary>
        /// Email or phone number the PIN goes to and the reset is made for; isPhoneUsername tells
        /// which.
        /// </summary>
        private string contact;
        /// <summary>
        /// New password chosen earlier, sent unchanged together with the PIN.
        /// </summary>
        private string password;
        /// <summary>
        /// Last PIN passed to CheckOTP; empty after ClearOTP.
        /// </summary>
        private string otp;
        private bool isPhoneUsername = false;
        public UIDOtpVerifyPasswordRecoveryPresenter(IUIDOtpVerifyPasswordRecovery iUIDOtpVerifyPasswordRecovery, string contact, string password, bool isPhoneUsername)
        {
            this.iUIDOtpVerifyPasswordRecovery = iUIDOtpVerifyPasswordRecovery;
            interactorRecoveryPassword = new InteractorRecoveryAndCompleteProfile();
            this.contact = contact;
            this.password = password;
            this.isPhoneUsername = isPhoneUsername;
        }

        public void Bind()
        {
            // Does nothing when no view was given.
            if (iUIDOtpVerifyPasswordRecovery == null)
            {
                return;
            }
            // The title depends on login state: recovery when logged out, change when logged in.
            if (!SessionManager.Instance.IsUserLoggedIn())
            {
                this.iUIDOtpVerifyPasswordRecovery.SetTitle("Recupera password");
            }
            else
            {
                this.iUIDOtpVerifyPasswordRecovery.SetTitle("Modifica Password");
            }
            this.iUIDOtpVerifyPasswordRecovery.SetHintPin(isPhoneUsername ? "Inserisci SMS PIN" : "Inserisci il codice PIN");

            // The config description has two placeholders: for phone they become SMS and
            // cellulare, for email the first is removed and the second becomes indirizzo e-mail.
            this.iUIDOtpVerifyPasswordRecovery.SetDescription(isPhoneUsername ? SessionManager.Instance.AppConfig.app.recoveryAccessData.descriptionOtpVerifyPage.Replace("{USERNAME_1}", "SMS").Replace("{USERNAME_2}", "cellulare") :
                                                                     SessionManager.Instance.AppConfig.app.recoveryAccessData.descriptionOtpVerifyPage.Replace("{USERNAME_1}", "").Replace("{USERNAME_2}", "indirizzo e-mail")
                );
            this.iUIDOtpVerifyPasswordRecovery.SetTitleButton("Continua");
            this.iUIDOtpVerifyPasswordRecovery.SetFooterLabel(isPhoneUsername ? "Non hai ancora ricevuto l’SMS? Invia di nuovo" : "Non hai ancora ricevuto il PIN? Invia di nuovo");
            // Confirm stays disabled until CheckOTP sees a PIN of acceptable length.
            this.iUIDOtpVerifyPasswordRecovery.EnableButton(false);
        }

        public void CheckOTP(string otp)
        {
            this.otp = otp;
            // Only length is checked, not digits: 12345 keeps the button off, 123456 and 12345678
            // enable it, 123456789 disables it again.
            if (!string.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8)
            {
                this.iUIDOtpVerifyPasswordRecovery.EnableButton(true);
            }
            else
            {
                this.iUIDOtpVerifyPasswordRecovery.EnableButton(false);
            }
        }

        public void RequestNewOTP(string token)
        {
            // The old PIN is cleared first so confirm is disabled while the new request runs
            // without being awaited.
            ClearOTP();
            OtpRequest(token).ContinueWith(arg => { });
        }

        async Task OtpRequest(string token)
        {
            iUIDOtpVerifyPasswordRecovery.Loader(true);
            string responde = await interactorRecoveryPassword.OtpRequest(contact, isPhoneUsername ? InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE : InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL,
                                                                           InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_PASSWORD, token);
            iUIDOtpVerifyPasswordRecovery.Loader(false);
            // In mock service mode the response is ignored and no alert is raised.
            if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                return;
            }
            // A null or empty response counts as failure; the generic alert appears only if no
            // other alert is already showing.
            if (string.IsNullOrEmpty(responde) && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
        }

        public void ClearOTP()
        {
            this.otp = string.Empty;
            // Running CheckOTP with the empty value disables the confirm button.
            this.CheckOTP(otp);
            iUIDOtpVerifyPasswordRecovery.ClearOTP();
        }
        public void ConfirmTap()
        {
            this.ResetPassword().ContinueWith(arg => { });
        }

        private async Task ResetPassword()
        {
            this.iUIDOtpVerifyPasswordRecovery.Loader(true);
            var resultModel = await interactorRecoveryPassword.ResetPasswordRequest(contact, password, otp);
            this.iUIDOtpVerifyPasswordRecovery.Loader(false);
            // Ko_not_mandatory shows an alert with the returned title and description without
            // navigating. Ko_mandatory logs KO analytics and opens the KO page. Every other result
            // is treated as success, logged, and sent to the thank-you page.
            if (resultModel.resetResult == InteractorRecoveryAndCompleteProfile.ResetResult.Ko_not_mandatory)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorRecoveryUsernameNotMandatory(resultModel.title, resultModel.description));
            }
            else if (resultModel.resetResult == InteractorRecoveryAndCompleteProfile.ResetResult.Ko_mandatory)
            {
                ActionRecoveryAccessDataKOP("recupero password:esito ko", "login", resultModel.analyticsMessage, "recupero password:esito ko");
                this.ShowKOPage(resultModel.title, resultModel.description);
            }
            else
            {
                ActionRecoveryAccessDataTYP("login screen", "login", "recuperoPassword");
                this.ShowThankYouPage();
            }
   
        }

        public async Task Logout()
        {
            // Logs out through a new AccountInteractor with the loader shown around the call.
            AccountInteractor interactor = new AccountInteractor();
            iUIDOtpVerifyPasswordRecovery.Loader(true);
            await interactor.Logout();
            iUIDOtpVerifyPasswordRecovery.Loader(false);
        }

        public void ShowThankYouPage()
        {
            // The title comes from config, while the description and button text switch to
            // post-login variants when a session is active. If the view reports biometrics, a note
            // is appended: logged-out users are told to type credentials at the next access and
            // that biometrics will be re-enabled, logged-in users only the latter.
            var titleShow = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPTitle;
            var descriptionShow = SessionManager.Instance.IsUserLoggedIn() ?
                SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryPasswordTYPDescriptionPostLogin :
                SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryPasswordTYPDescription;

            ThankYouModel model = new ThankYouModel();
            model.typeThankYouPage = TypeThankYouPage.OK_PAGE;
            model.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            model.FirstButton = SessionManager.Instance.IsUserLoggedIn() ? SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButtonPostLogin :
                SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButton;
            model.CloseTypeEvent = CloseEventType.RECOVERY_ACCESS_DATA;
            model.Title = titleShow;
            if (iUIDOtpVerifyPasswordRecovery.CheckBiometrics())
            { 
                if (!SessionManager.Instance.IsUserLoggedIn())
                {
                    model.SubTitle = descriptionShow + "<br><br>Ti ricordiamo che al prossimo accesso dovrai inserire manualmente le credenziali.<br>Il <b>riconoscimento biometrico sarà riattivato in automatico</b> all’accesso.";
                }
                else
                {
                    model.SubTitle = descriptionShow + "<br><br>Il <b>riconoscimento biometrico sarà riattivato in automatico</b> al prossimo accesso.";
                }
            }
            else
            {
                model.SubTitle = descriptionShow;
            }
            iUIDOtpVerifyPasswordRecovery.ShowTYPOrKOP(model);        

        }

        public void ShowKOPage(string title, string description)
        {
            // KO variant using the caller's title and description and the config KO button; both
            // pages go through ShowTYPOrKOP with the same close event.
            ThankYouModel model = new ThankYouModel();
            model.typeThankYouPage = TypeThankYouPage.KO_PAGE;
            model.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            model.FirstButton = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataKOButton;
            model.CloseTypeEvent = CloseEventType.RECOVERY_ACCESS_DATA;
            model.Title = title;
            model.SubTitle = description;
            iUIDOtpVerifyPasswordRecovery.ShowTYPOrKOP(model);
        }
        /// <summary>
        /// View contract; ShowThankYouPage asks CheckBiometrics whether to add the biometric note.
        /// </summary>
        public interface IUIDOtpVerifyPasswordRecovery : IBaseView
        {
            void SetTitle(string title);
            void SetHintPin(string hintPin);
            void SetDescription(string descr1);
            void SetTitleButton(string titleButton);
            void SetFooterLabel(string footerLabel);
            void EnableButton(bool enabled);
            void ClearOTP();
            void ShowTYPOrKOP(ThankYouModel thankYouModel);
            bool CheckBiometrics();
        }
    }
}
