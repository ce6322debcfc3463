/*
 * Drives the fiber lead form. OnViewReady builds the consent, address and contact models for the
 * chosen lead type and pushes the title, header, fields, footer and button label to the view. Each
 * edit comes back through a listener, which stores the view's model and re-validates to enable or
 * disable submit. Tapping proceed sends the lead through the interactor and then opens a thank-you
 * page, or shows a generic error alert on failure. Submit reads the models that OnViewReady
 * creates, so it must follow that call.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using NewLoyalty.Fibra.leadACaldo.model;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils;
using System.Text;
using NewLoyalty.Models;
using static NewLoyalty.Registration.UniqueId.PageUsernamePresenter;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Fibra.leadACaldo
{
    public class PresenterLeadACaldoFibra
    {
        /// <summary>
        /// Every UI update from this presenter goes through this view, fixed at construction.
        /// </summary>
        readonly InterfaceLeadACaldoFibra Iview;

        /// <summary>
        /// Picks the header text, the fields shown and validated, and the thank-you subtitle.
        /// </summary>
        readonly TypeLeadFibra type;
        InteractorFibra Interactor;
        /// <summary>
        /// Form models created in OnViewReady and then replaced by whatever the view reports
        /// through the listeners, so validation and submit always read the latest instance.
        /// </summary>
        ConditionInfoFibra conditionInfo;
        model.CheckAddress checkAddress;
        InfoUserFibra infoUserFibra;
        public PresenterLeadACaldoFibra(InterfaceLeadACaldoFibra Iview, TypeLeadFibra type)
        {
            this.Iview = Iview;
            this.type = type;
            this.Interactor = InteractorFibra.Instance;
        }
        public void OnViewReady()
        {
            Iview.EnableButton(false); //Pulsante non attivo finchè i campi non sono stati inseriti
            conditionInfo = new ConditionInfoFibra();
            checkAddress = new model.CheckAddress();
            // InfoUserFibra reads session personal data and the interactor's consent contacts as
            // it is built, so those must already be loaded.
            infoUserFibra = new InfoUserFibra(type);
            Iview.SetTitlePage(SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.title);
            this.SetHeader();
            Iview.SetCenter(infoUserFibra);
            // The address section is only for RichiestaAggiornamentoIndirizzo; other types pass
            // null for both its title and its model, although a CheckAddress was still created.
            Iview.SetCheckAddressTitle(type == TypeLeadFibra.RichiestaAggiornamentoIndirizzo ? "Indirizzo da verificare" : null);
            Iview.SetCheckAddress(type == TypeLeadFibra.RichiestaAggiornamentoIndirizzo ? checkAddress : null);
            Iview.SetRequiredFieldsLabel("*Campi obbligatori");
            Iview.SetFooter(conditionInfo);
            Iview.SetButton(SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.button);
        }
        public void OnAppear()
        {
            
        }
        /// <summary>
        /// Sends the analytics event for the lead type and sets the header title and description
        /// from configuration.
        /// </summary>
        void SetHeader()
        {
            switch (type)
            {
                case TypeLeadFibra.RichiestaAggiornamentoCopertura:
                    ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.IndirizzoNonCoperto);
                    string mgs = SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.descPage1;
                    // The placeholders are filled from the session fiber address: with street "Via
                    // Roma" and number "10", "Copertura per #INDIRIZZO# #CIVICO#" becomes
                    // "Copertura per Via Roma 10".
                    mgs = mgs.Replace("#INDIRIZZO#", SessionManager.Instance.indirizzoFibra.descStrada);
                    mgs = mgs.Replace("#CIVICO#", SessionManager.Instance.NumeroCivicoFibra.descCivico);
                    Iview.SetHeader(SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.titlePag1, mgs);
                    break;
                case TypeLeadFibra.RichiestaAggiornamentoIndirizzo:
                    ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.IndirizzoNonPresente);
                    Iview.SetHeader(SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.titlePag2, SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.descPage2);
                    break;
                case TypeLeadFibra.RichiestaAttivazione:
                    ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.RichiestaDiAdesione);
                    Iview.SetHeader(SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.titlePag3, SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.descPage3);
                    break;
                // Any other type sends no event and leaves the header unset.
                default:
                    break;
            }
        }
        public void TapBack()
        {
            this.Iview.GoToBack();
        }
        /// <summary>
        /// Sends the privacy analytics event and opens the privacy page with its configured title
        /// and button. The link here is fetched with true as the second argument, whereas
        /// ConditionInfoFibra passes false.
        /// </summary>
        public void TapInformativa()
        {
            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.PrivacyEconsensi);
            var link = Models.AppConfig.Link.GetUrl("privacyFibra", true);
            this.Iview.GoToRegolamento(SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.titlePrivacy, link,SessionManager.Instance.AppConfig.app.fibra.leadConfFibra.buttonPrivacy);
        }

        /// <summary>
        /// Submits the lead. It shows the loader, collects name, surname and phone from the contact
        /// model, and takes the address from the form for RichiestaAggiornamentoIndirizzo or from
        /// the session fiber selection otherwise. It then calls the interactor and, on true, opens
        /// the thank-you page. Every exception is logged and hides the loader, so the method never
        /// throws to TapProsegui.
        /// </summary>
        async Task LeadConsensati()
        {
            try
            {
                Iview.Loader(true);
                // Read from the model last reported by the view, not the one built in OnViewReady.
                string nome = infoUserFibra.nome.value;
                string cognome = infoUserFibra.cognome.value;
                string cellulare = infoUserFibra.cellulare.value;
                string indirizzo = string.Empty;
                string civico = string.Empty;
                string comune = string.Empty;
                // A failure reading the address, for example a missing session fiber object, is
                // only logged. Fields read before the failure keep their values and the rest stay
                // empty, so the lead is still sent.
                try
                {
                    indirizzo = type == TypeLeadFibra.RichiestaAggiornamentoIndirizzo ? checkAddress.indirizzo.value : SessionManager.Instance.indirizzoFibra.descStrada;
                    civico = type == TypeLeadFibra.RichiestaAggiornamentoIndirizzo ? checkAddress.civico.value : SessionManager.Instance.NumeroCivicoFibra.descCivico;
                    comune = type == TypeLeadFibra.RichiestaAggiornamentoIndirizzo ? checkAddress.comune.value : SessionManager.Instance.comuneFibra.descComune;

                }
                catch (Exception er)
                {
                    Logger.Log(er);
                }
                // The email field is not passed; the interactor receives name, surname,
                // municipality, street, number and phone.
                var booresult = await Interactor.LeadConsensati(nome, cognome, comune, indirizzo, civico, cellulare);
                // The loader is hidden before branching, so both the success and the failure path
                // leave it off.
                Iview.Loader(false);
                ThankYouModel model = new ThankYouModel();
                model.typeThankYouPage = TypeThankYouPage.OK_PAGE;
                model.FirstButton = SessionManager.Instance.AppConfig.app.fibra.typageFibra.button;
                model.CloseTypeEvent = CloseEventType.FIBRA;
                model.Title = SessionManager.Instance.AppConfig.app.fibra.typageFibra.title;
                // The shared title, button and close event were set above; only the subtitle and
                // the analytics event depend on the type.
                if (booresult)
                {
                    switch (type)
                    {
                        case TypeLeadFibra.RichiestaAttivazione:
                            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.FibraAdesioneDatiRicevuti);
                            model.SubTitle = SessionManager.Instance.AppConfig.app.fibra.typageFibra.descAttivazione;
                            break;
                        case TypeLeadFibra.RichiestaAggiornamentoCopertura:
                            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.FibraIndirizzoDatiRicevuti_nonCoperto);
                            // Both update types show the descNonPresente subtitle but report
                            // different analytics events.
                            model.SubTitle = SessionManager.Instance.AppConfig.app.fibra.typageFibra.descNonPresente;
                            break;
                        case TypeLeadFibra.RichiestaAggiornamentoIndirizzo:
                            ConstantAnalytics.TracciaFibra(ConstantAnalytics.FibraType.FibraIndirizzoDatiRicevuti_nonPresente);
                            model.SubTitle = SessionManager.Instance.AppConfig.app.fibra.typageFibra.descNonPresente;
                            break;
                    }
                    Iview.GoToThankYouPage(model);
                    // Returning here keeps the success path out of the error branch below.
                    return;
                }
                else if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare(), null, null, null);
                }
            }
            catch (Exception er)
            {
                Logger.Log(er);
                Iview.Loader(false);
            }
        }
        /// <summary>
        /// Each listener stores the model the view sends and re-runs validation, so the button
        /// tracks every edit.
        /// </summary>
        public void ListenerAddress(CheckAddress item)
        {
            this.checkAddress = item;
            CheckEnableButton();
        }
        public void ListenerContactInfo(InfoUserFibra item)
        {
            this.infoUserFibra = item;
            CheckEnableButton();
        }
        public void TapConditionInfo(ConditionInfoFibra conditionInfo)
        {
            this.conditionInfo = conditionInfo;
            CheckEnableButton();
        }
        /// <summary>
        /// Entry point for the proceed button.
        /// </summary>
        public void TapProsegui()
        {
            // The click key is the presenter's full type name, because ToString() is not
            // overridden here; every instance of this presenter therefore shares one key.
            if (!ClickManager.CanClick(ToString())) return;
            // Fire-and-forget: the empty continuation only detaches the task, and errors are
            // already handled inside LeadConsensati.
            LeadConsensati().ContinueWith((arg) =>
            {
            });
        }

        /// <summary>
        /// RichiestaAggiornamentoIndirizzo needs valid contacts, a filled address and consent. The
        /// other two known types need contacts and consent. Any other type never changes the
        /// button, so it stays disabled from OnViewReady.
        /// </summary>
        void CheckEnableButton()
        {
            switch (this.type)
            {
                case TypeLeadFibra.RichiestaAggiornamentoIndirizzo:
                    {
                        Iview.EnableButton(this.CheckContactInfoFields() && this.CheckAddressFields() && CheckConsensi());
                    }
                    break;
                case TypeLeadFibra.RichiestaAttivazione:
                case TypeLeadFibra.RichiestaAggiornamentoCopertura:
                    {
                        Iview.EnableButton(this.CheckContactInfoFields() && this.CheckConsensi());
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the accept and give-consent flags count; flagNonAccetta is not checked.
        /// </summary>
        bool CheckConsensi()
        {
            return conditionInfo != null && conditionInfo.flagAccetta && conditionInfo.flagPrestaIlConsenso;
        }

        /// <summary>
        /// False when there is no model or its list is empty. Otherwise true unless some editable,
        /// mandatory field is null or empty. The loop does not stop early, but the result is the
        /// same.
        /// </summary>
        bool CheckAddressFields()
        {
            bool result = false;
            if (checkAddress != null)
            {
                if (checkAddress.center.Any())
                {
                    result = true;
                    foreach (var item in checkAddress.center)
                    {
                        if (item.isEdit && item.isMandatory)
                        {
                            if (String.IsNullOrEmpty(item.value))
                            {
                                result = false;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false at the first editable, mandatory field that is empty or fails its rule.
        /// Otherwise it returns the result of the last field validated by type. Because result
        /// starts false, a list with no tax-code, email, phone, name or surname field to check also
        /// returns false.
        /// </summary>
        bool CheckContactInfoFields()
        {
            bool result = false;
            if (infoUserFibra != null)
            {
                if (infoUserFibra.center.Any())
                {
                    foreach (var item in infoUserFibra.center)
                    {
                        // Non-editable items, such as the prefilled name and tax code of the
                        // update types, are skipped entirely.
                        if (item.isEdit && item.isMandatory)
                        {
                            if (String.IsNullOrEmpty(item.value))
                            {
                                return false;
                            }
                            switch (item.type)
                            {
                                case TypeInfoUserFibra.codice_fiscale:
                                    // The trimmed, upper-cased code is written back into the item,
                                    // so the view's model is changed as a side effect of
                                    // validation.
                                    string cod = item.value.Trim();
                                    cod = cod.ToUpper();
                                    item.value = cod;
                                    // The tax-code pattern comes from the link configuration as
                                    // Base64 and is decoded to UTF-8 text before matching.
                                    var base64EncodedBytes = Convert.FromBase64String(Models.AppConfig.Link.GetUrl("regexCF", false));
                                    string regex = System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                                    result = Regex.Match(cod, regex).Success;
                                    if (!result)
                                    {
                                        return result;
                                    }
                                    break;
                                case TypeInfoUserFibra.email:
                                    const string emailRegex = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,50})+)$";
                                    result = Regex.Match(item.value, emailRegex).Success;
                                    if (!result)
                                    {
                                        return result;
                                    }
                                    break;
                                case TypeInfoUserFibra.telefono_cellulare:
                                    // Phone format rules live in
                                    // UtilityUniqueId.ValidatePhoneNumber.
                                    result = UtilityUniqueId.ValidatePhoneNumber(item.value);
                                    if (!result)
                                    {
                                        return result;
                                    }
                                    break;
                                case TypeInfoUserFibra.nome:
                                case TypeInfoUserFibra.cognome:
                                    // The value is lower-cased, and the pattern is anchored only
                                    // at the end. It needs a letter followed by 1 to 100 further
                                    // characters, so a one-letter name such as "a" fails.
                                    result = Regex.Match(item.value.ToLower(), @"[a-zA-Z][^0123456789/\\#&*[\]<>!:£$&'§°ç~;$¶+-_°§ç%&€()]{1,100}$").Success;
                                    if (!result)
                                    {
                                        return result;
                                    }
                                    break;
                                // Other field types pass without changing result.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
