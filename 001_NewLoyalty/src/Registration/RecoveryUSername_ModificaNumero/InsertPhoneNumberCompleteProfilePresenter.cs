/*
 * Drives the screen where the user types a mobile number while completing the profile. Each edit
 * is validated, and the submit button is enabled or disabled to match. On submit, the presenter
 * asks the account match service whether the number already belongs to an account. The legacy
 * state set through SetStateLegacy decides what happens when there is no match: cases 3 and 4
 * request an OTP, and every other state moves on to the personal-ID screen. An existing number, or
 * a reply that cannot be parsed, raises an alert instead.
 */
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.UniqueId;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.Registration.RecoveryUSername_ModificaNumero
{
    public class InsertPhoneNumberCompleteProfilePresenter
    {
        /// <summary>
        /// Used only to request the OTP; the match check in CheckNumber creates its own
        /// InteractorAccount.
        /// </summary>
        InteractorRecoveryAndCompleteProfile interactor;
        IInsertPhoneNumberCompleteProfileView view;
        /// <summary>
        /// Holds the last raw value passed to SetNumber, which validation, the OTP request and
        /// navigation all read. The space-stripped value from CheckNumber goes only to the session.
        /// </summary>
        String telephoneNumber;
        /// <summary>
        /// Keeps the enum's default value until SetStateLegacy is called, so it should be set
        /// before CheckNumber runs.
        /// </summary>
        StatiLegacy stateLegacy;


        public InsertPhoneNumberCompleteProfilePresenter(IInsertPhoneNumberCompleteProfileView view)
        {
            this.view = view;
            interactor = new InteractorRecoveryAndCompleteProfile();
        }

        public void OnViewReady()
        {
            // Sets the button from the current number, which is still unset, so the first view
            // state follows the same validation rule as later edits.
            EnableButton();
            view.SetTitle("Qual è il tuo numero di<br> cellulare?");
            view.SetDescription(SessionManager.Instance.AppConfig.app.completeProfile.descriptionInsertPhoneNumberCompleteProfile);
            view.SetPrefixTitle("Prefisso");
            view.SetTelephoneTitle("Numero di cellulare");
            view.SetListPrefix(SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryUsernamePrefix);
            view.SetButtonTitle("Continua");
        }

        public void SetNumber(string telephoneNumber)
        {
            this.telephoneNumber = telephoneNumber;
            var errorValidation = ValidateNumber() ? ValidationField.success : ValidationField.error;
            // Empty input shows the neutral state rather than an error, so clearing the field does
            // not flag it. The button still follows validation.
            if (string.IsNullOrEmpty(telephoneNumber))
            {
                view.ErrorNumber(ValidationField.none);
            }
            else
            {
                view.ErrorNumber(errorValidation);
            }
            EnableButton();
        }

        private bool ValidateNumber()
        {
            return UtilityUniqueId.ValidatePhoneNumberNew(telephoneNumber);
        }

        public void SetStateLegacy(StatiLegacy stateLegacy)
        {
            this.stateLegacy = stateLegacy;
        }

        private void EnableButton()
        {
            view.EnableButton(ValidateNumber());
        }

        async public Task CheckNumber(string telephoneNumber)
        {
            // Removes inner spaces first and then trims, e.g. " 333 123 4567" becomes
            // "3331234567". That value is stored in the session, where the OTP presenters read it
            // for resends.
            telephoneNumber = telephoneNumber.Replace(" ", "");
            telephoneNumber = telephoneNumber.Trim();
            SessionManager.Instance.PhoneNumberlNew = telephoneNumber;
            view.Loader(true);
            InteractorAccount interactor = new InteractorAccount();
            // Only the phone number is filled in, with flag "0"; the personal-ID and username
            // lookup in UIPresenter passes "1" instead.
            var matchResponse = await interactor.Match(string.Empty, string.Empty, telephoneNumber, "0");
            view.Loader(false);
            CheckCredentialResult(matchResponse);
        }

        public void CheckCredentialResult(MatchResponse matchResponse)
        {
            // Starts as ERROR so that a null response, missing data or an unknown match string all
            // end in the service-unavailable alert. Parsing ignores case, so "notexist" maps to
            // NOTEXIST.
            var existResult = Enumerators.ExistsResultEnum.ERROR;
            try
            {
                existResult = (Enumerators.ExistsResultEnum)Enum.Parse(typeof(Enumerators.ExistsResultEnum), matchResponse.data.match, true);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            // Only NOTEXIST, PHONENUMBER and ERROR are handled; any other parsed value leaves the
            // screen unchanged.
            if (existResult == Enumerators.ExistsResultEnum.NOTEXIST)
            {
                if (stateLegacy == StatiLegacy.Case4_UsernamePhoneNumberNotFound || stateLegacy == StatiLegacy.Case3_UsernamePhoneNumberNotFound)
                {
                    CallOtpRequest();
                }
                else
                {     
                    view?.GoToInsertCF(telephoneNumber, stateLegacy);
                }
            }
            else if (existResult == Enumerators.ExistsResultEnum.PHONENUMBER)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorPhoneNumberAlreadyExistRecoveryUsername());
            }
            else if (existResult == Enumerators.ExistsResultEnum.ERROR)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
        }

        /// <summary>
        /// A null result means the OTP request failed, and the alert is skipped if one is already
        /// showing. Otherwise the view moves to the OTP screen with the number and the legacy
        /// state.
        /// </summary>
        async private Task CallOtpRequest()
        {
            view.Loader(true);
            String ris = await interactor.OtpRequest(telephoneNumber, InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.CHANGE_USERNAME);
            view.Loader(false);
            if (ris == null)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
            else
            {
                view?.GoToOtpThroughPhoneNumber(telephoneNumber,stateLegacy);
            }
        }
    }
}
