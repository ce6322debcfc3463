/*
 * Drives the PIN screen that finishes changing the account's email username, after the PIN has
 * been sent to the new address held in SessionManager.UserEmailNew. The view reports PIN edits to
 * CheckOTP, which enables the button only for 6 to 8 characters. On confirm, TapDone or CheckEmail
 * leads to CallResetUsername, which sends the current and new email with the session
 * verificationId and the PIN. The result then selects an alert, a KO page or a thank-you page.
 * TapNonRicevCod clears the field and asks for a new PIN, and Logout wraps the account logout in
 * the loader.
 */
using NewLoyalty.Account;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.Interface;
using NewLoyalty.ServiceError.Model;
using System;
using System.Threading.Tasks;
using NewLoyalty.Utils;

namespace NewLoyalty.Registration
{
	public class OtpUsernameRecoveryThroughEmailPresenter
	{
		IRecoveryUsernameOtpThroughEmailView view;
        InteractorRecoveryAndCompleteProfile interactor;

        public string TitlePage
        {
            get { return "Modifica email"; }

        }
        public string footerLabel
        {
            get { return "Non hai ancora ricevuto il PIN? Invia di nuovo"; }

        }
        public string button_Done
        {
            get { return "Continua"; }

        }
        public  string placeholder
        {
            get { return "Inserisci il codice PIN"; }
        }

        public OtpUsernameRecoveryThroughEmailPresenter(IRecoveryUsernameOtpThroughEmailView view)
		{
			this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }

        public string Informativa()
        {
            // Fills the [EMAIL] marker in the configured subtitle with the new address, so
            // UserEmailNew must be set before the view asks for this text.
            return SessionManager.Instance.AppConfig.app.recoveryAccessData.modifyEmailSubtileThroughEmail.Replace("[EMAIL]", SessionManager.Instance.UserEmailNew);
        }

        public void OnViewReady()
		{
			// The button stays off until CheckOTP sees a PIN of valid length.
			view.EnableButton(false);
		}

        /// <summary>
        /// Builds the request entirely from session state, so UserEmailReal, UserEmailNew and
        /// RegisterRequest.Content.verificationId must already be filled. The caller starts the
        /// task without awaiting it.
        /// </summary>
        async Task CallResetUsername(string otp)
        {
            ResetUsernameModelRequest resetUsernameModelRequest = new ResetUsernameModelRequest()
            {
                data = new DataContent()
                {
                    username = SessionManager.Instance.UserEmailReal,
                    newUsername = SessionManager.Instance.UserEmailNew,
                    usernameType = "EMAIL",
                    verificationId = SessionManager.Instance.RegisterRequest.Content.verificationId,
                    code = otp,
                    metadata = new Metadata()
                    {
                        language = "it_IT",
                        processChannel = "EVVANIX_ENERGIA_APP"
                    }
                }
            };

            view?.Loader(true);
            InteractorRecoveryAndCompleteProfile.ModelResultRecoveryAccessData modelResultRecoveryAccessData = await interactor.CallRecoveryUsername(resetUsernameModelRequest);
            view?.Loader(false);

            // A non-mandatory KO only shows an alert and leaves the user on this screen to try
            // again.
            if (modelResultRecoveryAccessData.resetResult == InteractorRecoveryAndCompleteProfile.ResetResult.Ko_not_mandatory)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorRecoveryUsernameNotMandatory(modelResultRecoveryAccessData.title, modelResultRecoveryAccessData.description), null);
                return;
            }

            // A mandatory KO logs the failure to analytics and replaces the screen with the KO
            // page, using the title and text returned by the interactor.
            if (modelResultRecoveryAccessData.resetResult == InteractorRecoveryAndCompleteProfile.ResetResult.Ko_mandatory)
            {
                ConstantAnalytics.ActionRecoveryAccessDataKOP("recupero username:modifica email:esito ko", "login", modelResultRecoveryAccessData.analyticsMessage, "recupero username:modifica email:esito ko");
                ShowKOPage(modelResultRecoveryAccessData.title, modelResultRecoveryAccessData.description);
                return;
            }


            // Every result other than the two KO cases counts as success here.
            ConstantAnalytics.ActionRecoveryAccessDataTYP("login screen", "login", "recuperoUsernameMail");
            ShowThankYouPage();
        }

        /// <summary>
        /// Chooses the description and button text by login state. When biometrics are on, it adds
        /// a note about biometric login. Logged-out users are also told to type their credentials
        /// at the next login.
        /// </summary>
        public void ShowThankYouPage()
        {
            string title_body_TYP = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPTitle;
            string description_body_TYP = SessionManager.Instance.IsUserLoggedIn() ? SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameTYPDescriptionPostLogin : SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameTYPDescription;

            ThankYouModel thankYouModel = new ThankYouModel();
            thankYouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
            thankYouModel.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            thankYouModel.FirstButton = SessionManager.Instance.IsUserLoggedIn() ? SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButtonPostLogin : SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButton;
            thankYouModel.CloseTypeEvent = CloseEventType.RECOVERY_ACCESS_DATA;
            thankYouModel.Title = title_body_TYP;

            if (view.CheckBiometrics())
            {
                if (!SessionManager.Instance.IsUserLoggedIn())
                {
                    thankYouModel.SubTitle = description_body_TYP + "<br><br>Ti ricordiamo che al prossimo accesso dovrai inserire manualmente le credenziali.<br>Il <b>riconoscimento biometrico sarà riattivato in automatico</b> all’accesso.";
                }
                else
                {
                    thankYouModel.SubTitle = description_body_TYP + "<br><br>Il <b>riconoscimento biometrico sarà riattivato in automatico</b> al prossimo accesso.";
                }
            }
            else
            {
                thankYouModel.SubTitle = description_body_TYP;
            }

            view.ShowTYOrKOPage(thankYouModel);
        }

        /// <summary>
        /// Builds the failure page from the title and description it receives. Only the button text
        /// comes from the app configuration.
        /// </summary>
        public void ShowKOPage(string title, string description)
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

        public void TapDone(string otp)
        {
            // The task is not awaited and its continuation is empty, so TapDone returns at once
            // and nothing here observes a failure of the task.
            CallResetUsername(otp).ContinueWith(arg =>
            {

            });
        }

        public async Task CheckEmail(string email, string otp)
        {
            view.Loader(true);
            InteractorAccount interactorAccount = new InteractorAccount();
            // Only the email argument is filled. The reply's match field decides the next step in
            // CheckCredentialResult.
            MatchResponse resp = await interactorAccount.Match(string.Empty, email, string.Empty, "0");
            view.Loader(false);
            CheckCredentialResult(resp, otp);
        }

        public void CheckCredentialResult(MatchResponse matchResponse, string otp)
        {
            // ERROR is the fallback. It stays in place when the match text does not parse, or when
            // the response or its data is missing, because those exceptions are caught and logged.
            ExistsResultEnum resultType = ExistsResultEnum.ERROR;
            try
            {
                // The parse ignores case, so "none" and "NONE" both become ExistsResultEnum.NONE.
                resultType = (ExistsResultEnum)Enum.Parse(typeof(ExistsResultEnum), matchResponse.data.match, true);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            // Only NONE, meaning the address is not in use, moves on to the reset. Any parsed
            // value other than NONE, EMAIL or ERROR has no effect.
            if (resultType == ExistsResultEnum.NONE)
            {
                CallResetUsername(otp).ContinueWith(arg =>
                {

                });
            }
            else if (resultType == ExistsResultEnum.EMAIL)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorEmailAlreadyExist(), null);
            }
            else if(resultType == ExistsResultEnum.ERROR)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);
            }
        }

        public void CheckOTP(string otp)
        {
            // For example, "12345" disables the button, "123456" and "12345678" enable it, and
            // "123456789" disables it again.
            view.EnableButton(!String.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8);
        }

        public void TapNonRicevCod(string token)
        {
            view?.ClearOtp();
            view?.EnableButton(false);
            CallOtpRequest(token).ContinueWith(arg => { });
        }

        async Task CallOtpRequest(string token)
        {
            view.Loader(true);
            // Sends the new PIN to the new address for the second step of the username reset. The
            // returned id is only checked for null and is not kept here.
            string verificationId = await interactor.OtpRequest(SessionManager.Instance.UserEmailNew, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME_STEP2, token);
            view.Loader(false);

            if (verificationId == null)
            {
                // The generic alert is skipped if another alert is already on screen, so two
                // alerts never stack.
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);

                return;
            }
        }

        public async Task Logout()
        {
            AccountInteractor account = new AccountInteractor();
            view.Loader(true);
            await account.Logout();
            view.Loader(false);
        }
    }
}
