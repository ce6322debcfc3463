/*
 * Runs a form where the user leaves a name, surname and mobile number to be contacted about an
 * offer. The presenter creates three rows once, prefilled from the session, and hands them to the
 * view. It loads mobile prefixes from a service, using "+39" when that fails, and re-validates on
 * every edit to enable or disable the submit button. The rows and the privacy flag are state
 * shared across view callbacks, so OnViewReady (directly or via
 * CallProfileAccount/ProspectNonCensito) should run before edits arrive. On confirmation the lead
 * is posted with "+" turned into "00", and the view moves to an OK or KO thank-you page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.Proxy;
using NewLoyalty.Managers;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Rest;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using static NewLoyalty.Models.AppConfig;
using Newtonsoft.Json;
using NewLoyalty.Registration;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Account.Model;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;
using NewLoyalty.Interface;
using NewLoyalty.Utils.Core;
namespace NewLoyalty.Forniture.Assistenza
{
    public class PresenterAssistenza
    {
        /// <summary>
        /// PREFIX marks the row that also carries a prefix value and title in
        /// valuePrefix/titlePrefix; TEXT rows leave those empty.
        /// </summary>
        public enum RowType
        {
            TEXT,
            PREFIX
        }

        public interface IAssistenza : IBaseView
        {
            void SetHeader(string titleSection, string titlePage);
            void SetCenter(List<AssistenzaRow> list);
            void SetFooter(string info, string accettaItermini, string accetta, string button);
            void SetEnableButton(bool enable);
            void SetCheck(bool check);
            void GoToInformativa(string titleInformativa, string url);
            void GoToThankYouPage(ThankYouModel model);
            void ShowPicker(bool visible);
            void SetMobilePrefixList(List<string> list);
            void ErrorNumber(ValidationField validationField);
            /// <summary>
            /// Receives the index of "+39" in the list last passed to SetMobilePrefixList, which is
            /// -1 when a non-empty service list lacks "+39".
            /// </summary>
            void SetPrefixDefultInList(int position);
        }

        /// <summary>
        /// Mutable row model shared with the view; its id ("1", "2", "3") is how CheckAssistenza
        /// maps an edited row back to the presenter's own field.
        /// </summary>
        public class AssistenzaRow
        {
            public string title { get; set; }
            public string placeholder { get; set; }
            public string value { get; set; }
            public string valuePrefix { get; set; }
            public string titlePrefix { get; set; }
            public string id { get; set; }
            public RowType TypeRow { get; set; }
            public AssistenzaRow(string id, string title, string placeholder, string value, RowType type = RowType.TEXT, string valuePrefix = "", string titlePrefix = "")
            {
                this.id = id;
                this.title = title;
                this.placeholder = placeholder;
                this.value = value;
                this.valuePrefix = valuePrefix;
                TypeRow = type;
                this.titlePrefix = titlePrefix;
            }
        }

        public class RequestAssistenza : HerokuBaseRequest
        {
            /// <summary>
            /// The form values are serialized under a "data" object, next to whatever fields
            /// HerokuBaseRequest adds.
            /// </summary>
            [JsonProperty("data")]
            public DataContent content { get; set; }

            public class DataContent
            {
                [JsonProperty("numeroTelefono")]
                public string numeroTelefono { get; set; }
                [JsonProperty("nome")]
                public string nome { get; set; }
                [JsonProperty("cognome")]
                public string cognome { get; set; }
                [JsonProperty("url")]
                public string url { get; set; }
                [JsonProperty("descrizioneOfferta")]
                public string descrizioneOfferta { get; set; }
            }
        }

        public class ResponseAssistenza : BaseResponse
        {
        }

        public class InteractorAssistenza
        {
            /// <summary>
            /// Parameter order is number, surname, name; url and descrizioneOfferta are both fixed
            /// to "app_forniture". Returns true only for a non-null response that reports success.
            /// </summary>
            public async Task<bool> SetAssistenza(string num, string cogn, string nome)
            {
                var request = new RequestAssistenza
                {
                    content = new RequestAssistenza.DataContent
                    {
                        numeroTelefono = num,
                        nome = nome,
                        cognome = cogn,
                        url = "app_forniture",
                        descrizioneOfferta = "app_forniture"
                    }
                };
                BaseResponse response = await Connector.Instance.PostRequestAsync<ResponseAssistenza>("v1/leadconsensati", request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlertWithStatus, 1000, null, null);
                return response != null && response.IsResponseSuccess();
            }

            /// <summary>
            /// Returns the typed payload, or null when the response, its Data, or the payload type
            /// doesn't match; SetMobilePrefixListAsync treats null as failure.
            /// </summary>
            public async Task<MobilePrefixesResponse> GetMobilePrefixes()
            {
                BaseResponse response = await Connector.Instance.GetRequestAsync<MobilePrefixesResponse>(new Dictionary<string, string>(), "v2/getmobileprefix", MicroservicesNames.ORDER_FIBRA_WITH_DASH, TypeRequest.AutomaticShowAlert, 1000);
                if (response != null && response.Data != null && response.Data is MobilePrefixesResponse)
                {
                    return (MobilePrefixesResponse)response.Data;
                }
                return null;
            }
        }

        private readonly IAssistenza iview;

        public int LimiteNumber
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// CheckName/CheckSurname reject values longer than this, so exactly 50 characters still
        /// passes.
        /// </summary>
        public int LimiteNomeCognome
        {
            get
            {
                return 50;
            }
        }

        /// <summary>
        /// Filled by CallProfileAccount; they stay null when the profile call returns no accounts,
        /// and are then passed on to ProspectNonCensito as they are.
        /// </summary>
        private string name;
        private string surname;

        /// <summary>
        /// Privacy acknowledgement; VerifyAllFields requires it, and only SetCheck and
        /// TapInformativa change it.
        /// </summary>
        private bool check = false;

        public const string Title_numero = "Inserisci il tuo numero";

        /// <summary>
        /// Created once in the constructor and re-added by each OnViewReady, so values typed
        /// earlier survive a reload of the view.
        /// </summary>
        private AssistenzaRow nome_;
        private AssistenzaRow cognome_;
        private AssistenzaRow numero_;
        /// <summary>
        /// Name and surname come from the session's personal data, lowercased and then passed to
        /// CapitalizeFirstLetter. A null or empty source gives "". The number row starts with
        /// prefix "+39".
        /// </summary>
        public PresenterAssistenza(IAssistenza iview)
        {
            var id = "1";
            var titleNome = "Nome*";
            var placeholderNome = "Inserisci il tuo nome";
            var valueNome = string.IsNullOrEmpty(SessionManager.Instance.datiAnagraficiResponse?.name) ? string.Empty : SessionManager.Instance.datiAnagraficiResponse?.name.ToLower().CapitalizeFirstLetter();
            nome_ = new AssistenzaRow(id, titleNome, placeholderNome, valueNome);

            var id1 = "2";
            var titleCognome = "Cognome*";
            var placeholderCognome = "Inserisci il tuo cognome";
            var valueCognome = string.IsNullOrEmpty(SessionManager.Instance.datiAnagraficiResponse?.surname) ? string.Empty : SessionManager.Instance.datiAnagraficiResponse?.surname.ToLower().CapitalizeFirstLetter();
            cognome_ = new AssistenzaRow(id1, titleCognome, placeholderCognome, valueCognome);

            this.iview = iview;
            numero_ = new AssistenzaRow("3", "Numero di telefono*", Title_numero, GetPreCompilationValueNumber(), RowType.PREFIX, "+39", "Prefisso*");
        }

        /// <summary>
        /// Returns the session mobile only when it has no international prefix ("00" or "+"),
        /// because valuePrefix is added in front of it later; a number stored as "0039..." yields
        /// "" instead.
        /// </summary>
        private string GetPreCompilationValueNumber()
        {
            if (!string.IsNullOrEmpty(SessionManager.Instance.contatti?.telefonoCellulare) &&
                !SessionManager.Instance.contatti.telefonoCellulare.StartsWith("00") &&
                !SessionManager.Instance.contatti.telefonoCellulare.StartsWith("+"))
            {
                return SessionManager.Instance.contatti.telefonoCellulare;
            }
            return string.Empty;
        }
        #region "UINavigationFunctions"
        /// <summary>
        /// The row list must be set before the awaited prefix load, which shows the loader and then
        /// sets the default prefix. The button is forced off, and VerifyAllFields runs last for its
        /// side effect: through CheckNumber it shows the number field's error state for prefilled
        /// values, and its result is ignored. Because &amp;&amp; short-circuits, that happens only
        /// when name and surname are already valid.
        /// </summary>
        public async Task OnViewReady()
        {
            iview.SetHeader("Assistenza Offerta", SessionManager.Instance.AppConfig.app.assistenzaDescription);
            var listAssistenza = new List<AssistenzaRow>();
            listAssistenza.Add(nome_);
            listAssistenza.Add(cognome_);
            listAssistenza.Add(numero_);
            iview.SetCenter(listAssistenza);
            await SetMobilePrefixListAsync();
            iview.SetEnableButton(false);
            iview.SetFooter("Campi obbligatori*", "Accetta i termini", "<b>Ho preso visione dell'<u>informativa privacy</u></b>", "Prosegui");
            ConstantAnalytics.LeadACaldo(ConstantAnalytics.Type.LeadACaldo_Inserisci_dati);
            VerifyAllFields();
        }

        /// <summary>
        /// Only rows still equal to "" are filled, so values prefilled from the session win.
        /// OnViewReady then runs without being awaited.
        /// </summary>
        public void ProspectNonCensito(string name, string surname)
        {
            if (nome_.value == string.Empty)
            {
                nome_.value = name;
            }
            if (cognome_.value == string.Empty)
            {
                cognome_.value = surname;
            }

            OnViewReady();
        }

        /// <summary>
        /// Case-insensitive match through ToUpper; a null userType gives false, but loginResponse
        /// itself must be set.
        /// </summary>
        public bool CheckIfNonCensito()
        {
            return SessionManager.Instance.loginResponse.userType != null &&
                SessionManager.Instance.loginResponse.userType.ToUpper() ==
                    "UserProspectPuroNonCensito".ToUpper();
        }

        private async Task SetMobilePrefixListAsync()
        {
            var interactor = new InteractorAssistenza();
            iview?.Loader(true);
            MobilePrefixesResponse response = await interactor.GetMobilePrefixes();
            iview?.Loader(false);
            if (response != null)
            {
                ManageResponse(response);
            }
            else
            {
                // On failure the list falls back to "+39", and the generic error is shown only if
                // no alert is already visible, so a second alert is not stacked on an existing
                // one.
                DefaultValuePrefix();
                ErrorModel errore = ErrorModel.ErrorGeneric();
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(errore);
                }
            }
        }

        public async Task CallProfileAccount()
        {
            iview?.Loader(true);
            var username = SessionManager.Instance.Username;
            // A username containing "@" is treated as an email, anything else as a phone number.
            InteractorRecoveryAndCompleteProfile.CONTACT_TYPE contactType = username.Contains("@") ? InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL : InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE;
            var interactor = new InteractorRecoveryAndCompleteProfile();
            ProfileAccountResponse response = await interactor.CallProfileAccount(username, contactType);
            iview?.Loader(false);
            if (response != null && response.data != null &&
                response.data.accounts != null && response.data.accounts.Count > 0)
            {
                NewLoyalty.Registration.Account account = null;
                if (contactType == InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.PHONE)
                {
                    // An account is picked only on an exact match with the session username; with
                    // no match, name and surname stay "".
                    account = response.data.accounts.Where(content => content.phoneNumber == SessionManager.Instance.Username).FirstOrDefault();
                }
                else if (contactType == InteractorRecoveryAndCompleteProfile.CONTACT_TYPE.EMAIL)
                {
                    account = response.data.accounts.Where(content => content.email == SessionManager.Instance.Username).FirstOrDefault();
                }
                name = string.Empty;
                surname = string.Empty;
                if (account != null)
                {
                    name = !string.IsNullOrEmpty(account.firstName) ? account.firstName : "";
                    surname = !string.IsNullOrEmpty(account.lastName) ? account.lastName : "";
                }
            }
            ProspectNonCensito(name, surname);
        }

        /// <summary>
        /// Set by ManageResponse or DefaultValuePrefix before SetValueDefaultPrefix reads it.
        /// </summary>
        private List<string> prefixList;

        private void ManageResponse(MobilePrefixesResponse response)
        {
            // A missing prefix list becomes a new empty list, and an empty one gets "+39", so the
            // view always receives at least one entry.
            prefixList = response.data?.prefix == null ? new List<string>() : response.data.prefix;
            if (prefixList?.Count == 0)
            {
                prefixList.Add("+39");
            }
            iview?.SetMobilePrefixList(prefixList);
            SetValueDefaultPrefix();
        }
        #endregion
        #region "MobilePrefixConfigure"
        private void DefaultValuePrefix()
        {
            prefixList = new List<string>();
            prefixList.Add("+39");
            iview?.SetMobilePrefixList(prefixList);
            SetValueDefaultPrefix();
        }
        /// <summary>
        /// IndexOf returns -1 when "+39" is absent, and that value is passed to the view unchanged.
        /// </summary>
        private void SetValueDefaultPrefix()
        {
            int position = prefixList.IndexOf("+39");
            if (this != null)
            {
                iview.SetPrefixDefultInList(position);
            }
        }
        public void OnPrefixTouched()
        {
            iview.ShowPicker(true);
        }
        #endregion
        #region "GestisceFlussoAssistenzaOfferta"

        /// <summary>
        /// Rows are matched by id, so a row with an unknown id changes nothing but still triggers
        /// re-validation. The prefix is updated only for the number row, and the default ""
        /// replaces any prefix already set.
        /// </summary>
        public void CheckAssistenza(AssistenzaRow assistenzaRow, string newValue, string prefix = "")
        {
            if (assistenzaRow.id == nome_.id)
            {
                nome_.value = newValue;
            }
            else if (assistenzaRow.id == cognome_.id)
            {
                cognome_.value = newValue;
            }
            else if (assistenzaRow.id == numero_.id)
            {
                numero_.value = newValue;
                numero_.valuePrefix = prefix;
            }
            Check();
        }

        /// <summary>
        /// Validation runs on the whole string, but empty input shows the neutral state while still
        /// returning the validator's result. From VerifyAllFields the input is prefix plus number,
        /// e.g. "+39" + "" = "+39", which is not empty, so an empty number there shows the
        /// validator's verdict.
        /// </summary>
        public bool CheckNumber(string telephoneNumber)
        {
            ValidationField validationField = ValidateNumber(telephoneNumber) ? ValidationField.success : ValidationField.error;
            if (string.IsNullOrEmpty(telephoneNumber))
            {
                iview.ErrorNumber(ValidationField.none);
            }
            else
            {
                iview.ErrorNumber(validationField);
            }
            return validationField == ValidationField.success;
        }

        private bool ValidateNumber(string telephoneNumber)
        {
            return UtilityUniqueId.ValidatePhoneNumberNew(telephoneNumber);
        }

        /// <summary>
        /// Recomputes validity after every change and pushes it to the submit button.
        /// </summary>
        private void Check()
        {
            bool valid = VerifyAllFields();
            iview.SetEnableButton(valid);
        }

        private bool VerifyAllFields()
        {
            return CheckName() && CheckSurname() && CheckNumber(numero_.valuePrefix + numero_.value) && check;
        }

        private bool CheckName()
        {
            return !string.IsNullOrEmpty(nome_.value) && !(nome_.value.Length > LimiteNomeCognome);
        }

        private bool CheckSurname()
        {
            return !string.IsNullOrEmpty(cognome_.value) && !(cognome_.value.Length > LimiteNomeCognome);
        }

        public void SetCheck(bool check)
        {
            this.check = check;
            Check();
        }

        /// <summary>
        /// Opening the privacy notice counts as acceptance. It sets the flag, refreshes the button
        /// and checkbox, then navigates to the terms page.
        /// </summary>
        public void TapInformativa()
        {
            check = true;
            Check();
            iview.SetCheck(true);
            var url = Link.GetUrl("terminiEcondizioniLeadACaldo", true);
            ConstantAnalytics.LeadACaldo(ConstantAnalytics.Type.LeadACaldo_Visua_Privacy);
            iview.GoToInformativa("Informativa privacy", url);
        }

        /// <summary>
        /// The analytics event fires before the call. Both outcomes share the Home button and the
        /// ASSISTENZA close event; only the titles and the confirmation event differ. The loader is
        /// hidden before navigating.
        /// </summary>
        private async Task SetAssistenza()
        {
            ConstantAnalytics.LeadACaldo(ConstantAnalytics.Type.LeadACaldo_Invio_Dati);
            iview.Loader(true);
            var interactor = new InteractorAssistenza();
            bool isSuccess = await interactor.SetAssistenza(GetCompleteNumber(), cognome_.value, nome_.value);
            var thankyoupage = new ThankYouModel();
            thankyoupage.typeThankYouPage = isSuccess ? TypeThankYouPage.OK_PAGE : TypeThankYouPage.KO_PAGE;
            thankyoupage.FirstButton = "Home";
            thankyoupage.CloseTypeEvent = CloseEventType.ASSISTENZA;

            if (isSuccess)
            {
                ConstantAnalytics.LeadACaldo(ConstantAnalytics.Type.LeadACaldo_Conferma);
                thankyoupage.CloseTypeEvent = CloseEventType.ASSISTENZA;
                thankyoupage.Title = "<b>Grazie per aver lasciato i tuoi dati</b>";
                thankyoupage.SubTitle = "Operazione conclusa correttamente. Un nostro operatore ti contatterà a breve.";
            }
            else
            {
                thankyoupage.Title = "<b>Attenzione</b>";
                thankyoupage.SubTitle = "Servizio temporaneamente non disponibile, si prega di riprovare piu' tardi";
            }
            iview.Loader(false);
            iview.GoToThankYouPage(thankyoupage);
        }

        /// <summary>
        /// Every "+" in the prefix becomes "00"; e.g. prefix "+39" with value "123456789" gives
        /// "0039123456789".
        /// </summary>
        private string GetCompleteNumber()
        {
            var prefix = numero_.valuePrefix.Replace("+", "00");
            var number = numero_.value;
            return prefix + number;
        }

        /// <summary>
        /// Starts the submission without waiting for it, and the empty continuation ignores the
        /// outcome. No validation runs here; it depends on Check having disabled the button.
        /// </summary>
        public void TapConferma()
        {
            SetAssistenza().ContinueWith(arg =>
            {
            });
        }

        #endregion
    }
}
