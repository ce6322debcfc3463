/*
 * Handles the screen where a user recovering a username enters a new mobile number. SetNumber
 * validates each edit: an invalid non-empty number is marked, and the button is enabled only for
 * valid numbers. CheckNumber cleans the number, stores it in the session and asks
 * InteractorAccount whether it is already taken. CheckCredentialResult then either requests a
 * one-time code with the returned token and opens the code page, or shows an alert or a
 * confirmation page.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.UniqueId;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Registration.RecoveryUSername_ModificaNumero
{
    public class RecoveryUsernameModifyNumberPresenter
	{
        InteractorRecoveryAndCompleteProfile interactor;
        IRecoveryUsernameModifyNumberView view;
        /// <summary>
        /// Last value passed to SetNumber. It is used both for validation and as the destination of
        /// the code request.
        /// </summary>
        string telephoneNumber;
        public RecoveryUsernameModifyNumberPresenter(IRecoveryUsernameModifyNumberView view)
        {
            this.view = view;
            this.interactor = new InteractorRecoveryAndCompleteProfile();
		}

        public void OnViewReady()
		{
            this.EnableButton();
            this.view.SetTitle("Modifica cellulare");
            this.view.SetDescription(SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernameTelephoneDescription);
            this.view.SetPrefixTitle("Prefisso");
            this.view.SetTelephoneTitle("Numero di cellulare");
            this.view.SetListPrefix(SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernamePrefix);
            this.view.SetButtonTitle("Continua");
		}

        public void SetNumber(string telephoneNumber)
        {
            this.telephoneNumber = telephoneNumber;

            ValidationField err = ValidateNumber() ? ValidationField.none : ValidationField.error;
            // An empty field shows no error even though validation fails, so the button is
            // disabled without marking the field.
            if (string.IsNullOrEmpty(telephoneNumber))
            {
                view.ErrorNumber(ValidationField.none);
            }
            else
            {
                view.ErrorNumber(err);
            }
            EnableButton();
        }

        bool ValidateNumber()
        {
            return PageUsernamePresenter.UtilityUniqueId.ValidatePhoneNumberNew(this.telephoneNumber);
        }

        void EnableButton()
        {
            this.view.EnableButton(ValidateNumber());
        }

		async Task CallOtpRequest(string token)
        {
            view.Loader(true);
			// Requests the code for the second reset-username step with the match token. The
			// number sent is the one held from SetNumber, not the one cleaned in CheckNumber.
			var ris = await interactor.OtpRequest(this.telephoneNumber, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.RESET_USERNAME_STEP2, token);
            view.Loader(false);
            // A null result never navigates to the code page; the unavailable alert is shown
            // unless one is already visible.
            if (ris == null)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
			}
			else
			{
				view.GoToOtpThroughPhoneNumber(token);
			}
		}

        public async Task CheckNumber(string telephoneNumber)
        {
            // Removes every space, so "12 34" becomes "1234". Trim then strips any remaining outer
            // whitespace, such as tabs.
            telephoneNumber = telephoneNumber.Replace(" ", "");
            telephoneNumber = telephoneNumber.Trim();
            // The cleaned number is stored in the session before the lookup, whatever the lookup
            // returns.
            SessionManager.Instance.PhoneNumberlNew = telephoneNumber;
            this.view.Loader(true);
            var interactorMatch = new InteractorAccount();
            var response = await interactorMatch.Match(string.Empty, string.Empty, telephoneNumber, "0");
            this.view.Loader(false);
            this.CheckCredentialResult(response);
        }

        /// <summary>
        /// NOTEXIST means no account uses the number, so that is the path that proceeds to the
        /// one-time code.
        /// </summary>
        public void CheckCredentialResult(MatchResponse matchResponse)
        {
            // A null response or an unknown match string makes the access or the parse throw. The
            // exception is logged and the ERROR alert follows. Any other parsed value, such as
            // PERSONALID, has no branch, so nothing is shown.
            ExistsResultEnum credential = ExistsResultEnum.ERROR;
            try
            {
                credential = (ExistsResultEnum)Enum.Parse(typeof(ExistsResultEnum), matchResponse.data.match, true);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            if (credential == ExistsResultEnum.NOTEXIST)
            {
                this.CallOtpRequest(matchResponse.data.token).ContinueWith((arg) => { });
            }
            else if (credential == ExistsResultEnum.PHONENUMBER)
            {
                // A number already in use stops a logged-out user with an alert. A logged-in user
                // instead sees the confirmation page asking for another number.
                if (!SessionManager.Instance.IsUserLoggedIn())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorPhoneNumberAlreadyExistRecoveryUsername());
                }
                else
                {
                    this.ConfirmPage();
                }
            }
			else if (credential == ExistsResultEnum.EMAIL)
			{
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorEmailAlreadyExist());
			}
			else if (credential == ExistsResultEnum.ERROR)
			{
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
			}
        }
		public void ConfirmPage()
		{
			// Fixed text with a single button to edit the number and no cancel option.
			ConfermaModel model = new ConfermaModel();
			model.Title = "C'è qualcosa che non va!";
			model.SubTitle = "Il numero di cellulare digitato risulta già associato ad un altro account. Per proseguire è necessario inserirne uno nuovo.";
			model.FirstButton = "Modifica cellulare";
			model.ShowCancelButton = false;
			view.ShowConfirmPage(model);
		}
    }
}
