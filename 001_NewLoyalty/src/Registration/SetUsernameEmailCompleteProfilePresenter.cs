/*
 * Runs the screen where a user completing the profile enters an email to use as the username.
 * SetEmail stores and validates every edit, updates the error state and enables the button.
 * CheckEmail cleans the typed address, stores it as SessionManager.UserEmailNew and asks the
 * account service whether it is already taken. CheckCredentialResult then uses the legacy state
 * set by SetStateLegacy to choose between sending a PIN to the email and moving to the tax-code
 * step.
 */
using NewLoyalty.Account;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.UniqueId;
using NewLoyalty.Utils;
using NewLoyalty.ServiceError.Model;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Registration
{
    public class SetUsernameEmailCompleteProfilePresenter
    {
        ISetUsernameEmailCompleteProfileView view;
        string email;
        InteractorRecoveryAndCompleteProfile interactor;
        /// <summary>
        /// Must be set through SetStateLegacy before the credential check, because it decides which
        /// route follows a free address.
        /// </summary>
        StatiLegacy stateLegacy;

        public SetUsernameEmailCompleteProfilePresenter(ISetUsernameEmailCompleteProfileView view)
        {
            this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }

        public void OnViewReady()
        {
            // Runs before any SetEmail call, so validation first sees the field still unset.
            EnableButton();
            view.SetTitle("Qual è il tuo indirizzo e-mail?");
            view.SetDescription(SessionManager.Instance.AppConfig.app.completeProfile.setUsernameEmailTitlePage);

            view.SetTextFieldTitle("Email");

            view.SetButtonTitle("Continua");
        }

        public void SetStateLegacy(StatiLegacy stateLegacy)
        {
            this.stateLegacy = stateLegacy;
        }

        public void SetEmail(string email)
        {
            this.email = email;

            ValidationField result = ValidateEmail() ? ValidationField.none : ValidationField.error;

            // An empty field never shows an error, whatever the validation returns. The button
            // state still follows the validation alone.
            if (string.IsNullOrEmpty(email))
            {
                view.ErrorEmail(ValidationField.none);
            }
            else
            {
                view.ErrorEmail(result);
            }

            EnableButton();
        }

        void EnableButton()
        {
            view.EnableButton(ValidateEmail());
        }

        bool ValidateEmail()
        {
            return PageUsernamePresenter.UtilityUniqueId.ValidateUsernameEmail(email);
        }

        async Task CallOtpRequest()
        {
            view.Loader(true);
            // Sends the PIN for a username change to the stored address with no token. Only a
            // non-null verification id lets the flow go on to the PIN screen.
            string verificationId = await interactor.OtpRequest(email, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.CHANGE_USERNAME,null);

            view.Loader(false);
            if (verificationId == null)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);

                return;
            }

            // The email and legacy state go to the next screen, which needs them to send the PIN
            // again and to build its request.
            view.GoToOtpThroughEmail(email, stateLegacy);
        }

        public async Task CheckEmail(string email)
        {
            email = email.Replace(" ", "");
            email = email.Trim();

            // Stored before the lookup, so it is set even when the address later proves taken.
            SessionManager.Instance.UserEmailNew = email;

            view.Loader(true);
            InteractorAccount interactorAccount = new InteractorAccount();
            MatchResponse resp = await interactorAccount.Match(string.Empty, email, string.Empty, "0");
            view.Loader(false);
            CheckCredentialResult(resp);
        }

        public void CheckCredentialResult(MatchResponse matchResponse)
        {
            ExistsResultEnum resultType = ExistsResultEnum.ERROR;
            try
            {
                // Parsing ignores case. A bad value or a missing response leaves the default
                // ERROR, because the exception is caught and logged.
                resultType = (ExistsResultEnum)Enum.Parse(typeof(ExistsResultEnum), matchResponse.data.match, true);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            // Unlike the email-recovery presenter, NOTEXIST is treated as a free address here too.
            // The OTP request and the navigation both use the email field set by SetEmail, not the
            // cleaned value in CheckEmail.
            if (resultType == ExistsResultEnum.NONE || resultType == ExistsResultEnum.NOTEXIST)
            {
                if (stateLegacy == StatiLegacy.Case5_UsernameEmailNotFound)
                {
                    CallOtpRequest().ContinueWith(arg =>
                    {

                    });
                }
                else
                {
                	view?.GoToInsertCF(email, stateLegacy);
				}
            }
            else if (resultType == ExistsResultEnum.EMAIL)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorEmailAlreadyExist(), null);
            }
            else if (resultType == ExistsResultEnum.ERROR)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), null);
            }
        }
    }

}
