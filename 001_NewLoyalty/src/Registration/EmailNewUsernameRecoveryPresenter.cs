/*
 * Drives the screen where a user types and confirms a new email during username recovery, then
 * checks whether that email is already taken. SetEmail and SetConfirmEmail re-validate as the user
 * types and share the email and confirmEmail fields, so a change to either field updates the match
 * state of the other. The continue button is enabled only when the email passes validation and the
 * confirmation is exactly equal to it. CheckEmail normalizes the address, stores it in the session
 * and calls the account match service; CheckCredentialResult then requests an OTP for a free
 * address or shows an alert or confirm page for a taken one.
 */
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Merge;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.UniqueId;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Registration
{
	public class EmailNewUsernameRecoveryPresenter
	{
		private IRecoveryUsernameEmailView view;
		/// <summary>
		/// Latest typed values; SetEmail re-runs the confirmation check against confirmEmail, which
		/// stays null until SetConfirmEmail is first called.
		/// </summary>
		string email, confirmEmail;
		private InteractorRecoveryAndCompleteProfile interactor;
		public EmailNewUsernameRecoveryPresenter
			(IRecoveryUsernameEmailView view)
		{
			this.view = view;
			interactor = new InteractorRecoveryAndCompleteProfile();
		}
	       
		public string HintETEmailWrong { get { return ""; } }
		public string HintETEmailWrongConferma { get { return ""; } }

		/// <summary>
		/// Runs before any text is entered, so the initial button state comes from validating the
		/// email field as it currently stands.
		/// </summary>
		public void OnViewReady()
		{
			EnableButton();
			view.SetTitle("Modifica email");
			view.SetDescription(SessionManager.Instance.AppConfig.app.recoveryAccessData.insertNewEmailTitle);
			view.SetTextFieldTitle("Email");
			view.SetTextFieldTitleConferma("Conferma email");
			view.SetButtonTitle("Continua");

		}
        
		public void SetEmail(string email)
		{
			this.email = email;
			// Computed before the empty check; for empty input the state is ignored and the field
			// shows no error.
			var state = ValidateEmail() ? ValidationField.success : ValidationField.error;
			if (string.IsNullOrEmpty(email))
			{
				view.ErrorEmail(ValidationField.none);
				view.EnableButton(false);
				view.ErrorEmailText("");
			}
			else
			{
				view.ErrorEmail(state);
				if (state == ValidationField.error)
				{
					view.EnableButton(false);
					
					// Both error branches pick a message and return early without touching the
					// confirmation field: if NewValidateEmail passes, the generic invalid-email
					// text is shown, otherwise the disallowed-characters text.
					if (NewValidateEmail())
					{
						view.ErrorEmailText("L'email inserita non risulta valida.");
						return;
					}
					else
					{
						view.ErrorEmailText("L'email contiene caratteri non ammessi.");
						return;
					}
				}
				view.ErrorEmailText(string.Empty);

				// Re-checks the confirmation so that editing the email after the confirmation
				// updates the match state; a null confirmEmail is turned into "" by
				// SetConfirmEmail.
				SetConfirmEmail(confirmEmail);
			}

		}
        
		public void SetConfirmEmail(string confirmEmail)
		{
			// Stores "" for null, but the checks below test the raw parameter.
			this.confirmEmail = confirmEmail ?? "";

			if (string.IsNullOrEmpty(confirmEmail))
			{
				view.EnableButton(false);
				view.ErrorEmailConferma(ValidationField.none);
				view.ErrorEmailTextConferma("");
			}
			else
			{
				if (confirmEmail.Length > 0 && !this.confirmEmail.Equals(email))
				{
					view.EnableButton(false);
					view.ErrorEmailConferma(ValidationField.error);
					view.ErrorEmailTextConferma("Le email inserite non coincidono");
				}

				if (!this.confirmEmail.Equals(email))
				{
					view.ErrorEmailConferma(ValidationField.error);
					view.EnableButton(false);
				}
				else
				{
					// On a match the button still depends on email validation, so a matching but
					// invalid pair stays disabled.
					view.ErrorEmailConferma(ValidationField.success);
					view.ErrorEmailTextConferma(string.Empty);
					view.EnableButton(ValidateEmail());
				}  
			}
		}

		private void EnableButton()
		{
			view.EnableButton(ValidateEmail());
		}

		private bool ValidateEmail()
		{
			return UtilityUniqueId.ValidateUsernameEmail(email);
		}
		private bool NewValidateEmail()
		{
			return UtilityUniqueId.NewValidateUsernameEmail(email);
		}


		/// <summary>
		/// A null id shows a generic alert only if no alert is already on screen. If one is
		/// visible, the flow stays on this page.
		/// </summary>
		private async Task CallOtpRequest(string token)
		{
			view.Loader(true);
			// Sends the OTP to the new address with the token returned by the match call.
			var verificationId = await interactor.OtpRequest(email, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME_STEP2, token);
			view.Loader(false);

			if (verificationId == null && Helper.Boot.ServiceBoot.Instance.GetErrorManager.IsAlertVisible() == false)
			{
				Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
			}
			else if (verificationId != null)
			{
				view.GoToOtpThroughEmail( token );
			}
		}

		public async Task CheckEmail(string email)
		{
			email = email.Replace(" ","");
			email = email.Trim();
			// Saved before the match call, so the session holds the new address whatever the
			// outcome.
			SessionManager.Instance.UserEmailNew = email;
			view.Loader(true);
			var interactorAccount = new InteractorAccount();
			MatchResponse response = await interactorAccount.Match(string.Empty, email, string.Empty, "0");
			view.Loader(false);
			CheckCredentialResult(response);



		}

		public void CheckCredentialResult(MatchResponse matchResponse)
		{
			ExistsResultEnum result = ExistsResultEnum.ERROR;
			try
			{
				// Parsing ignores case; a null response or data, or an unknown value, throws
				// inside the try, is logged, and leaves the result as ERROR, which leads to the
				// generic alert.
				result = (ExistsResultEnum)System.Enum.Parse(typeof(ExistsResultEnum), matchResponse.data.match, true);
			}
			catch (System.Exception ex)
			{
				Logger.Log(ex);
			}


			if (result == ExistsResultEnum.NOTEXIST)
			{
				// Fire-and-forget; the empty continuation only consumes the task, and the outcome
				// is handled inside CallOtpRequest.
				CallOtpRequest(matchResponse.data.token).ContinueWith(a =>
				{
				});
			}
			else if (result == ExistsResultEnum.EMAIL)
			{
				
			// A taken address gives logged-out users an "email already exists" alert and logged-in
			// users the confirm page.
			if (!SessionManager.Instance.IsUserLoggedIn()) {
					Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorEmailAlreadyExist());
					return;
				} 
				else {
					ConfirmPage ();
					return;
				}
			}
			else if (result == ExistsResultEnum.ERROR)
			{
				Helper.Boot.ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
			}
		}

		/// <summary>
		/// Builds a one-button dialog (no cancel) that tells the user the email belongs to another
		/// account and lets them edit it.
		/// </summary>
		public void ConfirmPage()
		{
			var result = new Models.Alert.ConfermaModel();

			result.Title = "C'è qualcosa che non va!";
			result.SubTitle = "L'email digitata risulta già associata ad un altro account. Se vuoi procedere inseriscine una nuova.";
			result.FirstButton = "Modifica email";
			result.ShowCancelButton = false;

			view.ShowConfirmPage(result);
		}
	}
}
