/*
 * Drives the PIN step that checks the user's identity by email before the mobile number changes.
 * The presenter asks for a PIN to the current address held in SessionManager.UserEmailReal and
 * verifies what the user types. The view sends edits to CheckOTP and confirmations to TapDone. A
 * correct PIN makes OtpVerify send the view to its next step, while failures raise alerts.
 * TapNonRicevCod clears the field and requests a new PIN.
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
	public class RecUsernameOtpModifyNumberThroughEmailPresenter
	{
		IRecoveryUsernameOtpView view;
        InteractorRecoveryAndCompleteProfile interactor;

        public string TitlePage
        {
            get { return "Modifica cellulare"; }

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

        public RecUsernameOtpModifyNumberThroughEmailPresenter(IRecoveryUsernameOtpView view)
		{
			this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }

        public string Informativa()
        {
            // Shows the masked email taken from the registration request, not the full address the
            // PIN is sent to.
            return SessionManager.Instance.AppConfig.app.recoveryAccessData.modifyEmailSubtileThroughEmail.Replace("[EMAIL]", SessionManager.Instance.RegisterRequest.Content.emailHide);
        }
           

        public void OnViewReady()
		{
			view.EnableButton(false);
		}

        async Task CallOtpRequest(string token)
        {
            view.Loader(true);
            // Uses the plain RESET_USERNAME process type with the real address. The returned id is
            // checked only for null.
            string verificationId = await interactor.OtpRequest(SessionManager.Instance.UserEmailReal, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME, token);
       
            view.Loader(false);
            if ( verificationId == null)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);

                return;
            }
        }

        async Task OtpVerify(string otp)
        {
            view.Loader(true);
            OtpResult otpResult = await interactor.OtpVerify(otp);
            view.Loader(false);

            // In mock service mode any verification result is treated as correct, so the flow can
            // run without a backend.
            if (Helper.Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                otpResult = OtpResult.otp_ok;
            }

            // Both failure alerts are skipped when an alert is already visible. Any result other
            // than error, otp_ko or otp_ok does nothing.
            if (otpResult == OtpResult.error)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);
            }
            else if (otpResult == OtpResult.otp_ko)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorOtp(), null);
            }
            else if (otpResult == OtpResult.otp_ok)
            {
                view?.GoToNextStep();
            }
        }

       
        public void TapDone(string otp)
        {
            // The verification runs without being awaited, and the empty continuation observes
            // nothing about its outcome.
            OtpVerify(otp).ContinueWith(arg =>
            {

            });
       
        }

        public void CheckOTP(string otp)
        {
            // Enables the button only for 6 to 8 characters, so for example "1234567" is accepted
            // and "12345" is not.
            view.EnableButton(!String.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8);
        }

        public void TapNonRicevCod(string token)
        {
            view?.ClearOtp();
            view?.EnableButton(false);
            CallOtpRequest(token).ContinueWith(arg => { });
        }
    }
}
