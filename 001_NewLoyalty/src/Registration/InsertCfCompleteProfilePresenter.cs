/*
 * Drives the screen where a user completing a profile enters a personal identifier (codice
 * fiscale) next to the name and surname loaded from the account service. When the view is ready,
 * the presenter clears the session's cf, fills the labels and starts a profile lookup. That lookup
 * either locks the name and surname into the fields or raises an alert. TapContinue asks
 * InteractorAccount whether the identifier is already taken. Depending on the legacy state, it
 * then requests a one-time code and moves to the code page, or it updates the account and shows a
 * thank-you page. Those branches read plain fields, so SetStateLegacy, SetEmail and SetPhoneNumber
 * are expected to run before TapContinue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Proxy;
using NewLoyalty.Registration.Interface;
using NewLoyalty.Registration.UniqueId;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;

namespace NewLoyalty.Registration
{
    public class InsertCfCompleteProfilePresenter
    {
        IInsertCfCompleteProfileView view;
        string email;
        string phoneNumber;
        /// <summary>
        /// name and surname start empty rather than null. SetCf validation and NonRicordoCFClick
        /// therefore get empty strings until the profile lookup overwrites them.
        /// </summary>
        string name = string.Empty;
        string surname = string.Empty;
        string cf;
        /// <summary>
        /// Chooses the branch in TapContinue and the contact used by the code request. It is set
        /// only through SetStateLegacy.
        /// </summary>
        StatiLegacy stateLegacy;
        InteractorRecoveryAndCompleteProfile interactor;

        public InsertCfCompleteProfilePresenter(IInsertCfCompleteProfileView view)
		{
            this.view = view;
            this.interactor = new InteractorRecoveryAndCompleteProfile();
		}

        public void OnViewReady()
        {
            // Clears any identifier left in the shared session request, so GetCF returns an empty
            // string until something writes it again.
            SessionManager.Instance.RegisterRequest.Content.cf = string.Empty;
            // The button stays disabled until SetCf receives an identifier that validates against
            // the loaded name and surname.
            view?.EnableButton(false);
            view?.SetTitle("Qual è il tuo codice<br>fiscale?");
            view?.SetDescription(SessionManager.Instance.AppConfig.app.completeProfile.subTitleInsertCfCompleteProfile);
            view?.SetTextFieldsTitle("Nome", "Cognome", "Codice Fiscale");
            view?.SetButtonTitle("Continua");
            view?.SetFooterTitle("Non ricordo il mio codice fiscale");
            // Started without awaiting. The empty continuation only discards the finished task,
            // and the lookup updates the view on its own when it completes.
            CallProfileAccount().ContinueWith((arg) => { });
            view?.SetLimitLenghtCF(UniqueId.PageUsernamePresenter.UtilityUniqueId.LimitCF);
        }

        public void SetStateLegacy(StatiLegacy stateLegacy)
        {
            this.stateLegacy = stateLegacy;
        }

        public void SetEmail(string email)
		{
            this.email = email;
		}

        public void SetCf(string cf)
        {
            this.cf = cf;
            // Each edit re-validates the identifier against the current name and surname. Before
            // the lookup finishes, the check runs against the initial empty strings.
            view.EnableButton(UniqueId.PageUsernamePresenter.UtilityUniqueId.ValidateCfWithNameAndSurname(cf,name,surname));
        }
        public void SetPhoneNumber(string phoneNumber)
        {
            this.phoneNumber = phoneNumber;
        }

        /// <summary>
        /// Looks up accounts for the session username. It keeps the first account whose phoneNumber
        /// or email, depending on the contact type, equals that username. If that account has both
        /// names, they become read-only and cf input is enabled. If no account matches, a name is
        /// missing or the list is empty, the invalid-name alert appears and cf input is disabled. A
        /// null response, null data or null account list shows the unavailable-service alert
        /// instead.
        /// </summary>
        private async Task CallProfileAccount()
        {
            view?.Loader(true);
            string identifier = SessionManager.Instance.Username;
            var contactType = string.IsNullOrEmpty(phoneNumber) ? InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE : InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL;

            var response = await interactor.CallProfileAccount(identifier, contactType);

            view?.Loader(false);
            if (response != null && response.data != null && response.data.accounts != null && response.data.accounts.Count > 0)
            {
                Account account = null;
                if (contactType == InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE)
                {
                    account = response.data.accounts.Where(content => content.phoneNumber == SessionManager.Instance.Username).FirstOrDefault();
                }
                else 
                {
                    account = response.data.accounts.Where(content => content.email == SessionManager.Instance.Username).FirstOrDefault();
                }
                // Reset on every lookup so that names from an earlier call cannot survive when no
                // account matches.
                name = string.Empty;
                surname = string.Empty;
                if (account != null) {
                    name = !string.IsNullOrEmpty(account.firstName) ? account.firstName : "";
                    surname = !string.IsNullOrEmpty(account.lastName) ? account.lastName : "";
                }
                else
                {
                    name = string.Empty;
                    surname = string.Empty;
                }
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(surname))
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorInvalidNameSurnameCompleteProfile());
                    view?.EnabledCf(false);
                }
                else
                {
                    view?.EnabledCf(true);
                    view?.SetTextFieldsNotEditable(name, surname);
                }
            }
            else if(response != null && response.data != null && response.data.accounts != null && response.data.accounts.Count == 0)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorInvalidNameSurnameCompleteProfile());
                view?.EnabledCf(false);
            }else{
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }
        }

        /// <summary>
        /// Requests a one-time code for the change-username process. In Case7 the code goes to the
        /// phone number with the PHONE contact type. In any other state it goes to the email with
        /// EMAIL.
        /// </summary>
        private async Task CallOtpRequest(string cf)
		{
            view.Loader(true);
            var ris = await interactor.OtpRequest(stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound ? this.phoneNumber : email, stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound?InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE:InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL, InteractorRecoveryAndCompleteProfile.PROCESS_TYPE.CHANGE_USERNAME);
            view.Loader(false);
            // A null result stops here; the alert is shown only when none is already visible.
            if (ris == null)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
                }
			}
			else
			{
                GoToOtpOrCallUpdateDataAccount(cf);
			}
		}

        /// <summary>
        /// Only Case7 and Case6 navigate, carrying the contact, the identifier and the state to the
        /// code page. Any other state does nothing here.
        /// </summary>
        private void GoToOtpOrCallUpdateDataAccount(string cf)
		{
            if (stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound)
            {
                view.GoToOtpThroughPhoneNumber(phoneNumber,cf,stateLegacy);
                return;
            }
            if (stateLegacy == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound)
            {
                view.GoToOtpThroughEmail(email, cf, stateLegacy);
                return;
            }
		}

        /// <summary>
        /// Sends the identifier as a personalId claim and acts on the result. error shows the
        /// unavailable alert and otp_ko shows the code alert, each only when no alert is already
        /// visible. otp_ok chooses the close event and opens the thank-you page.
        /// </summary>
        async Task CallUpdateDataAccount()
        {
            CloseEventType typeAlert = CloseEventType.NONE;
            var request = CreateRequestWithCf();
            view?.Loader(true);
            var res = await interactor.UpdateDataAccount(request);
            view?.Loader(false);
            // With the mock service pointer the result is forced to otp_ok, so the thank-you path
            // runs whatever the interactor returned.
            if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock)
            {
                res = OtpResult.otp_ok;
            }
            if (res == OtpResult.error)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
                }
            }
            else if (res == OtpResult.otp_ko)
            {
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorOtp());
                }
            }
            else if (res == OtpResult.otp_ok)
            {
                // When the session request has HasToMerge set, it is marked as a MERGE operation
                // and the page closes with the merge event instead of the login event.
                if (SessionManager.Instance.RegisterRequest.Content.HasToMerge)
                {
                    SessionManager.Instance.RegisterRequest.Content.tipoOperation = Models.Merge.TipoOperation.MERGE;
                    typeAlert = CloseEventType.COMPLETE_PROFILE_MERGE;
                }
                else
                {
                    typeAlert = CloseEventType.COMPLETE_PROFILE_LOGIN;
                }

                ShowThankYouPage(typeAlert);
            }
        }

        /// <summary>
        /// Builds one attribute with country IT holding one personalId claim. The value is
        /// upper-cased, so "abc" becomes "ABC", and a null cf gives a null value.
        /// </summary>
        RegistrationAccountRequest CreateRequestWithCf()
        {
            List<RegistrationAccountRequest.Attributes> listAttributes = new List<RegistrationAccountRequest.Attributes> { new RegistrationAccountRequest.Attributes { country = "IT", claims = new List<RegistrationAccountRequest.Claims> { new RegistrationAccountRequest.Claims { name = "personalId", value = cf?.ToUpper()} } } };
            return new RegistrationAccountRequest { Content = new RegistrationAccountRequest.DataContent { attributes = listAttributes } };
        }

        /// <summary>
        /// Builds an OK thank-you model from the complete-profile config texts and the recovery
        /// button label. The close event passed in travels on the model as CloseTypeEvent.
        /// </summary>
        public void ShowThankYouPage(CloseEventType closeEventType)
        {
            var titoloPagina = SessionManager.Instance.AppConfig.app.completeProfile.titleTYPCompleteProfile;
            var textTYP = SessionManager.Instance.AppConfig.app.completeProfile.descriptionTYPCompleteProfile;
            var ThankYouModel = new ThankYouModel();
            ThankYouModel.typeThankYouPage = TypeThankYouPage.OK_PAGE;
            ThankYouModel.typTypeRecovery = TypeTYPRecovery.RECOVERY_OR_COMPLETE_ACCESS_DATA;
            ThankYouModel.FirstButton = SessionManager.Instance.AppConfig.app.recoveryAccessData.recoveryAccessDataTYPButton;
            ThankYouModel.CloseTypeEvent = closeEventType;
            ThankYouModel.Title = titoloPagina;
            ThankYouModel.SubTitle = textTYP;
            view?.ShowTYOrKOPage(ThankYouModel);
        }

        /// <summary>
        /// Matches on the identifier alone, with empty email and phone and match type "0", then
        /// dispatches on the result and the legacy state.
        /// </summary>
        public async Task TapContinue(string cf)
		{
            view?.Loader(true);
            var interactorMatch = new InteractorAccount();
            var response = await interactorMatch.Match(cf, string.Empty, string.Empty, "0");
			view?.Loader(false);

            ExistsResultEnum credential = ExistsResultEnum.ERROR;
            // A null response from Match makes response.data throw. The exception is logged and
            // credential stays ERROR, so the unavailable alert appears. Parsing ignores case, and
            // any unknown match string also ends as ERROR.
            try
            {
                credential = (ExistsResultEnum)Enum.Parse(typeof(ExistsResultEnum), response.data.match, true);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            if (credential == ExistsResultEnum.ERROR)
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare());
            }else if (credential == ExistsResultEnum.PERSONALID) {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorPersonalIdAlreadyExistCompleteProfile());
            }
            else
            {
                // Any other result, for example NOTEXIST, continues. Case7 and Case6 go through
                // the code request, Case8 updates the account directly, and other states do
                // nothing.
                if (this.stateLegacy == StatiLegacy.Case7_UsernamePhoneNumberAndPersonalIdNotFound || this.stateLegacy == StatiLegacy.Case6_UsernameEmailAndPersonalIdNotFound)
                {
                    CallOtpRequest(cf).ContinueWith((arg) => { });
                }
                else if(this.stateLegacy == StatiLegacy.Case8_UsernamePersonalIdNotFound)
				{
                    CallUpdateDataAccount().ContinueWith((arg) => { });
				}
            }
        }

        public void NonRicordoCFClick()
        {
            // Passes the loaded name and surname to the identifier-building page. Both are empty
            // if the lookup found no usable account.
            view.GoToCreaCF(name, surname);
        }

        public string GetCF() {
            // Reads the session copy, not the field that SetCf writes. It returns the value
            // upper-cased, or null when the session value is null.
            return SessionManager.Instance.RegisterRequest.Content.cf?.ToUpper();
        }
    }

    /// <summary>
    /// Response shape of the profile-account lookup. data.accounts holds the candidates that
    /// CallProfileAccount filters.
    /// </summary>
    public class ProfileAccountResponse : NewLoyalty.Models.REST.Responses.BaseResponse
    {
        public int code { get; set; }

        public string message { get; set; } 

        public ProfileAccount data{ get; set; }
    }

    public class ProfileAccount : NewLoyalty.Models.REST.Responses.BaseResponse
    { 
       public List<Account> accounts{ get; set; }
    }

    public class Account : NewLoyalty.Models.REST.Responses.BaseResponse
    {

        public string evvanixId { get; set; }
        public string email { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string countryCode { get; set; }
        public string phoneNumber { get; set; }
        public bool enabled {get;set;}

        public List<Attributes> attributes { get; set; }
    }

    /// <summary>
    /// Attribute group of a returned account: a country plus name/value claims. It is separate from
    /// the nested request types built in CreateRequestWithCf.
    /// </summary>
    public class Attributes
    {
        public string country { get; set; }
        public List<Claims> claims { get; set; }
    }

    public class Claims
    {
        public string name { get; set; }

        public string value { get; set; }
    }
}
