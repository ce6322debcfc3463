/*
 * Runs the OTP confirmation step of profile completion by phone. Before the user submits, the view
 * supplies the phone number, the legacy state and, when needed, a personal ID through the setters.
 * Submitting builds an account update request from the number, the code and the verificationId
 * stored in the session's RegisterRequest. The interactor's result chooses between an alert and,
 * on success, a close event type for the thank-you page. That type depends on the merge flag, the
 * legacy state and the logged-in user type. Resending a code uses the session's new phone number,
 * not the field set here.
 */
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.Interface;
using NewLoyalty.ServiceError.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NewLoyalty.Registration.RecoveryUSername_ModificaNumero
{
    public class OtpThroughPhoneNumberCompleteProfilePresenter
    {
        IOtpThroughPhoneNumberCompleteProfileView view;
        InteractorRecoveryAndCompleteProfile interactor;
        /// <summary>
        /// Sent, uppercased, as the personalId claim, and only when the state is Case7.
        /// </summary>
        String cf;
        StatiLegacy stateLegacy;
        /// <summary>
        /// Used only in the update request; CallOtpRequest sends resends to
        /// SessionManager.Instance.PhoneNumberlNew.
        /// </summary>
        String phoneNumber;
        public OtpThroughPhoneNumberCompleteProfilePresenter(IOtpThroughPhoneNumberCompleteProfileView view)
        {
            this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }

        /// <summary>
        /// The title, footer, button and placeholder labels are fixed; only the description text in
        /// Informativa comes from app config.
        /// </summary>
        public string TitlePage
        {
            get
            {
                return "Completa profilo";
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

        public string placeholder
        {
            get
            {
                return "Inserisci SMS PIN";
            }
        }

        public string Informativa()
        {
            return SessionManager.Instance.AppConfig.app.completeProfile.otpThroughPhoneNumberDescription;
        }

        public void OnViewReady()
        {
            // The button stays disabled until CheckOTP sees a code of valid length.
            view.EnableButton(false);
        }

        public void SetPhoneNumber(String phoneNumber)
        {
            this.phoneNumber = phoneNumber;
        }

        public void SetStateLegacy(StatiLegacy stateLegacy)
        {
            this.stateLegacy = stateLegacy;
        }

        public void SetCf(String cf)
        {
            this.cf = cf;
        }

        /// <summary>
        /// The returned task is not awaited, so TapDone returns at once; all result handling
        /// happens inside CallUpdateDataAccount.
        /// </summary>
        public void TapDone(String otp)
        {
            CallUpdateDataAccount(otp);
        }

        private async Task CallUpdateDataAccount(String otp)
        {
            // Stays NONE on the error paths; a real value is chosen only when the result is
            // otp_ok.
            CloseEventType closeEventType = CloseEventType.NONE;
           RegistrationAccountRequest registrationAccountRequest;
            // Case7 is the only state that adds the personal-ID attribute to the request.
            if (stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound)
            {
                registrationAccountRequest = CreateRequestWithPhoneNumberAndCf(otp);
            }
            else {
                registrationAccountRequest = CreateRequestWithPhoneNumber(otp);
            }
          
            view?.Loader(true);
            var result = await interactor.UpdateDataAccount(registrationAccountRequest);
            view?.Loader(false);
            // When the service pointer is Mock, any result is replaced with otp_ok, so the flow
            // reaches the thank-you page whatever the backend returned.
            if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                result = OtpResult.otp_ok;
            }
            if (result == OtpResult.error)
            {
                // Both the analytics event and the alert are skipped when an alert is already
                // visible, so a second failure neither stacks alerts nor logs twice.
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ConstantAnalytics.ActionRecoveryAccessDataKOP("completamento profilo unico:esito ko", "login", "ko generico", "completamento profilo unico:esito ko");
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
                }
            }
            else if (result == OtpResult.otp_ko)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ConstantAnalytics.ActionRecoveryAccessDataKOP("completamento profilo unico:esito ko", "login", "otp non corretto", "completamento profilo unico:esito ko");
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorOtp());
                }
            }
            else if (result == OtpResult.otp_ok)
            {
                // The merge flag is checked before the legacy state and the user type. When it is
                // set, it marks the shared session request as MERGE, and no other close type is
                // considered.
                if (SessionManager.Instance.RegisterRequest.Content.HasToMerge)
                {
                    SessionManager.Instance.RegisterRequest.Content.tipoOperation = Models.Merge.TipoOperation.MERGE;
                    closeEventType = CloseEventType.COMPLETE_PROFILE_MERGE;
                }
                else
                {

                    // The comparison ignores case through ToUpper on both sides; a null userType
                    // counts as not prospect.
                    var isUserProspectPuro = SessionManager.Instance.loginResponse.userType != null && SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper();
                    // Case6 and Case7 are checked before the prospect test, so a prospect user in
                    // Case7 still gets COMPLETE_PROFILE_LOGIN.
                    if (stateLegacy == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound || stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound)
                    {
                        closeEventType = CloseEventType.COMPLETE_PROFILE_LOGIN;
                    }
                    else if (isUserProspectPuro)
                    {
                        closeEventType = CloseEventType.COMPLETE_PROFILE_PROSPECT;
                    }
                    else
                    {
                        closeEventType = CloseEventType.COMPLETE_PROFILE;
                    }
                }
                ConstantAnalytics.ActionRecoveryAccessDataTYP("login screen", "login", "profiloUnicoCompleto");
                ShowThankYouPage(closeEventType);
            }
        }

        private RegistrationAccountRequest CreateRequestWithPhoneNumberAndCf(String otp)
        {
            // Builds one attribute entry with country "IT" and a single personalId claim. If cf is
            // null, the claim value is null rather than an exception being thrown.
            List<NewLoyalty.Registration.RegistrationAccountRequest.Attributes> attributesList = new List<NewLoyalty.Registration.RegistrationAccountRequest.Attributes>() { new Registration.RegistrationAccountRequest.Attributes() { country = "IT", claims = new List<Registration.RegistrationAccountRequest.Claims>() { new Registration.RegistrationAccountRequest.Claims() { name = "personalId", value = cf?.ToUpper() } } } };
            return new RegistrationAccountRequest() { Content = new RegistrationAccountRequest.DataContent() { phoneNumber = phoneNumber, code = otp, verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId, attributes = attributesList } };
        }

        private RegistrationAccountRequest CreateRequestWithPhoneNumber(String otp)
        {
            // The same request without attributes, for every state except Case7.
            return new RegistrationAccountRequest() { Content = new RegistrationAccountRequest.DataContent() { phoneNumber = phoneNumber, code = otp, verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId } };
        }


        public void ShowThankYouPage(CloseEventType closeEventType)
        {

            // The title and subtitle come from the completeProfile config, while the button text
            // comes from the recoveryAccessData config. The close event passed in tells the page
            // how to exit.
            String title = SessionManager.Instance.AppConfig.app.completeProfile.titleTYPCompleteProfile;
            String subTitle = SessionManager.Instance.AppConfig.app.completeProfile.descriptionTYPCompleteProfile;
            ThankYouModel thankYouModel = new ThankYouModel();
            thankYouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
            thankYouModel.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            thankYouModel.FirstButton = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButton;
            thankYouModel.CloseTypeEvent = closeEventType;
            thankYouModel.Title = title;
            thankYouModel.SubTitle = subTitle;
            view.ShowTYOrKOPage(thankYouModel);
        }

        public void CheckOTP(string otp)
        {
            // Only the length is checked, 6 to 8 inclusive, not whether the characters are digits.
            // For example, "12345" disables the button, "123456" enables it, and a 9-character
            // code disables it.
            if (!string.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8)
            {
                view.EnableButton(true);
            }
            else
            {
                view.EnableButton(false);
            }
        }

        public void TapNonRicevCod()
        {
            // Clears the field and disables the button before resending, so an old code cannot be
            // submitted. CheckOTP re-enables the button once new input arrives.
            view?.ClearOtp();
            view?.EnableButton(false);
            CallOtpRequest();
        }

        async private Task CallOtpRequest()
        {
            view.Loader(true);
            // Uses the RESET_USERNAME process type. A successful response changes nothing on
            // screen; only a null response triggers an alert.
            String ris = await interactor.OtpRequest(SessionManager.Instance.PhoneNumberlNew, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME);
            view.Loader(false);
            if (ris == null && !ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
        }
    }
}
