/*
 * Runs the PIN screen that completes a profile by confirming the new email username. Before
 * TapDone, the previous screen must pass the email, the legacy state and, for the case where both
 * email and tax code are missing, the tax code through the three setters. CallUpdateDataAccount
 * builds the update request with or without the tax code and sends it with the PIN. It then maps
 * the result to alerts, or to a thank-you page whose close event depends on merge need, legacy
 * state and user type. CheckOTP enables the button for 6 to 8 characters, and TapNonRicevCod asks
 * again for a PIN to the same email.
 */
using NewLoyalty.Account;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.Interface;
using NewLoyalty.ServiceError.Model;
using System;
using System.Threading.Tasks;
using NewLoyalty.Utils;

namespace NewLoyalty.Registration
{
	public class UsernameOtpThroughEmailCompleteProfilePresenter
	{
		IOtpThroughEmailCompleteProfileView view;
        InteractorRecoveryAndCompleteProfile interactor;
        string email;
        string cf;
          /// <summary>
          /// Decides both the request shape and the close event sent to the thank-you page.
          /// </summary>
          StatiLegacy stateLegacy;

        public string TitlePage
        {
            get { return "Completa profilo"; }

        }
        public string footerLabel
        {
            get { return "Non hai ancora ricevuto l’SMS? Invia di nuovo"; }

        }
        public string button_Done
        {
            get { return "Continua"; }

        }
        public string placeholder
        {
            get { return "Inserisci il codice PIN"; }
        }

        public UsernameOtpThroughEmailCompleteProfilePresenter(IOtpThroughEmailCompleteProfileView view)
		{
			this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }

        public string Informativa()
        {
            // The text names SessionManager.UserEmailNew, while requests from this screen use the
            // email field set through SetEmail.
            return SessionManager.Instance.AppConfig.app.completeProfile.otpThroughEmailDescription.Replace("[EMAIL]", SessionManager.Instance.UserEmailNew);
        }

        public void OnViewReady()
		{
			view.EnableButton(false);
		}

        public void SetEmail(string email)
        {
            this.email = email;
        }

        public void SetStateLegacy(StatiLegacy stateLegacy)
        {
            this.stateLegacy = stateLegacy;
        }

        public void SetCf(string cf)
        {
            this.cf = cf;
        }

        public void TapDone(string otp)
        {
            // The update task is not awaited, and its empty continuation does not observe the
            // result.
            CallUpdateDataAccount(otp).ContinueWith(arg => { });
        }

        async Task CallUpdateDataAccount(string otp)
        {
            // Stays NONE unless the update succeeds.
            CloseEventType close = CloseEventType.NONE;

            RegistrationAccountRequest registrationAccountRequest;

            // Only Case6 adds the tax code. All other states, Case7 included, send just the email,
            // PIN and verification id.
            if (stateLegacy == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound)
                registrationAccountRequest = CreateRequestWithCfAndEmail(otp);
            else
                registrationAccountRequest = CreateRequestWithEmail(otp);

            view?.Loader(true);
            OtpResult result = await interactor.UpdateDataAccount(registrationAccountRequest);
            view?.Loader(false);

            // In mock service mode the result is forced to success, so the thank-you path runs
            // without a backend.
            if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                result = OtpResult.otp_ok;
            }

            if (result == OtpResult.error)
            {
                // When an alert is already visible, both the analytics event and the new alert are
                // skipped.
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ConstantAnalytics.ActionRecoveryAccessDataKOP("completamento profilo unico:esito ko", "login", "ko generico", "completamento profilo unico:esito ko");
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);
                }
            }
            else if (result == OtpResult.otp_ko)
            {
                // A wrong PIN is logged to analytics with a reason separate from the generic
                // error, then shows the PIN error alert.
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ConstantAnalytics.ActionRecoveryAccessDataKOP("completamento profilo unico:esito ko", "login", "otp non corretto", "completamento profilo unico:esito ko");
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorOtp(), null);
                }
            }
            else if (result == OtpResult.otp_ok)
            {
                // A pending merge comes first: it marks the session's registration request as a
                // merge and uses the merge close event whatever the legacy state or user type.
                if (SessionManager.Instance.RegisterRequest.Content.HasToMerge)
                {
                    SessionManager.Instance.RegisterRequest.Content.tipoOperation = Models.Merge.TipoOperation.MERGE;
                    close = CloseEventType.COMPLETE_PROFILE_MERGE;
                }
                else
                {
                    // Compares both sides in upper case, so any casing of the prospect type
                    // matches. A null type counts as not a prospect.
                    bool userIsProspect = SessionManager.Instance.loginResponse.userType != null &&
                    SessionManager.Instance.loginResponse.userType.ToUpper() == "userProspectPuro".ToUpper();
                    
                    // The legacy state is checked before the user type, so a prospect in Case6 or
                    // Case7 still gets COMPLETE_PROFILE_LOGIN.
                    if (stateLegacy == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound || stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound)
                        close = CloseEventType.COMPLETE_PROFILE_LOGIN;
                    else
                    if (userIsProspect)
                        close = CloseEventType.COMPLETE_PROFILE_PROSPECT;
                    else
                        close = CloseEventType.COMPLETE_PROFILE;
                }
                // Success is logged to analytics once, after the close event is chosen and before
                // the page opens.
                ConstantAnalytics.ActionRecoveryAccessDataTYP("login screen", "login", "profiloUnicoCompleto");
                ShowThankYouPage(close);
            }
        }

        RegistrationAccountRequest CreateRequestWithCfAndEmail(string otp)
        {
            RegistrationAccountRequest.DataContent dataContent = new RegistrationAccountRequest.DataContent()
            {
                email = email,
                code = otp,
                verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId,
                attributes = new System.Collections.Generic.List<RegistrationAccountRequest.Attributes>
                                {
                            new RegistrationAccountRequest.Attributes()
                            {
                                // The tax code goes in a single personalId claim under country IT.
                                // It is converted to upper case, and a null tax code stays null.
                                country = "IT",
                                claims =
                                new System.Collections.Generic.List<RegistrationAccountRequest.Claims>()
                                { new RegistrationAccountRequest.Claims()
                                { name = "personalId", value = cf?.ToUpper() }}
                            }
                }
            };

            RegistrationAccountRequest request = new RegistrationAccountRequest()
            {
                Content = dataContent
            };

            return request;
        }

        /// <summary>
        /// Holds only the email, PIN and the session verificationId from the earlier PIN request.
        /// </summary>
        RegistrationAccountRequest CreateRequestWithEmail(string otp)
        {
            RegistrationAccountRequest.DataContent dataContent = new RegistrationAccountRequest.DataContent()
            {
                email = email,
                code = otp,
                verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId,
            };
            RegistrationAccountRequest request = new RegistrationAccountRequest()
            {
                Content = dataContent
            };

            return request;
        }


        /// <summary>
        /// Title and description come from the complete-profile configuration, but the button text
        /// comes from the recovery configuration. The close event given by the caller tells the
        /// page how to end the flow.
        /// </summary>
        public void ShowThankYouPage(CloseEventType closeEventType)
        {
            string title_body_TYP = SessionManager.Instance.AppConfig.app.completeProfile.titleTYPCompleteProfile;
            string description_body_TYP = SessionManager.Instance.AppConfig.app.completeProfile.descriptionTYPCompleteProfile;

            ThankYouModel thankYouModel = new ThankYouModel();
            thankYouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
            thankYouModel.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            thankYouModel.FirstButton = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButton;
            thankYouModel.CloseTypeEvent = closeEventType;
            thankYouModel.Title = title_body_TYP;
            thankYouModel.SubTitle = description_body_TYP;
            view?.ShowTYOrKOPage(thankYouModel);
        }

        public void CheckOTP(string otp)
        {
            // A PIN of 6 to 8 characters enables the button, so for example "123456" does and
            // "12345" does not.
            view.EnableButton(!String.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8);
        }

        public void TapNonRicevCod()
        {
            view?.ClearOtp();
            view?.EnableButton(false);
            CallOtpRequest().ContinueWith(arg => { });
        }

        async Task CallOtpRequest()
        {
            view.Loader(true);
            // Uses the same email, CHANGE_USERNAME process type and null token as the first
            // request from the email entry screen. Only a null id is acted on.
            string verificationId = await interactor.OtpRequest(email, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.CHANGE_USERNAME,null);
            view.Loader(false);

            if (verificationId == null)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);

                return;
            }
        }
    }
}
