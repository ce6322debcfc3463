/*
 * Handles the OTP entry step of username recovery, where the code is sent by SMS to the phone
 * stored in the session. CheckOTP enables the button for 6 to 8 characters, TapDone verifies the
 * code through the interactor using the session's verification id, and an ok result moves the view
 * to the next step. Error and wrong-code results raise an alert only if none is already visible.
 * TapNonRicevCod clears the input and requests a new code for
 * SessionManager.Instance.PhoneNumberReal, which RecoveryUsername fills in.
 */
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Registration.Interface;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Registration
{
	public class OtpUsernameRecoveryPresenter
	{
        private IRecoveryUsernameOtpView view;
		private InteractorRecoveryAndCompleteProfile interactor;

		public string TitlePage { get { return "Modifica email"; } }
		public string footerLabel { get { return "Non hai ancora ricevuto l’SMS? Invia di nuovo"; } }
		public string button_Done { get { return"Continua"; } }
		public string placeholder { get { return "Inserisci SMS PIN"; } }
		public System.Action callbackTapContinue { get; set; }

		public OtpUsernameRecoveryPresenter(IRecoveryUsernameOtpView view)
		{
			this.view = view;
			interactor = new InteractorRecoveryAndCompleteProfile();
			callbackTapContinue = callbackTapContinue;
		}

		public string Informativa()
		{
				// Fills the [NUMBER] placeholder with the masked phone number that
				// RecoveryUsername stores only when it adds a phone item.
				return SessionManager.Instance.AppConfig.app.recoveryAccessData.modifyEmailSubtileThroughNumber.Replace("[NUMBER]", SessionManager.Instance.RegisterRequest.Content.phoneNumberHide);
		}

		public void OnViewReady()
		{
			view.EnableButton(false);
		}

        private async Task OtpVerify(string otp)
        {
            view.Loader(true);
            var result = await interactor.OtpVerify(otp);
            view.Loader(false);

			// With the mock service pointer, every verification is treated as successful, whatever
			// the server replied.
			if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
			{
				result = OtpResult.otp_ok;
			}

            if (result == OtpResult.error)
            {
                if (ServiceBoot.Instance.GetErrorManager.IsAlertVisible() == false)
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
                }
            }
            else if (result == OtpResult.otp_ko)
            {
                if (ServiceBoot.Instance.GetErrorManager.IsAlertVisible() == false)
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorOtp());
                }
            }
			else if (result == OtpResult.otp_ok)
            {
				view?.GoToNextStep();
            }
        }

		public void TapDone(string otp)
		{
			// Fire-and-forget; results and navigation are handled inside OtpVerify.
			OtpVerify(otp).ContinueWith(_ => {
                });


		}

		public void CheckOTP(string otp)
		{
			// Checks length only, not digits: "12345" disables, "123456" and "12345678" enable,
			// "123456789" disables.
			view.EnableButton(!string.IsNullOrEmpty(otp) && otp.Length >= 6 && otp.Length <= 8);
		}


		public void TapNonRicevCod( string token)
		{
			view?.ClearOtp();
			view?.EnableButton(false);
			CallOtpRequest(token).ContinueWith(a => { });
		}

		             
		private async Task CallOtpRequest(string token)
		{
			view.Loader(true);
			// On success the interactor overwrites the session verification id, so the next
			// TapDone verifies against the new code; no other UI change happens.
			var verificationId = await interactor.OtpRequest(SessionManager.Instance.PhoneNumberReal, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME, token);
			view.Loader(false);
			if (verificationId == null)
			{
				if (ServiceBoot.Instance.GetErrorManager.IsAlertVisible() == false)
				{
					ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
				}
			}
		}

	}
}
