/*
 * Drives the contacts-and-consents screen. OnViewReady logs an analytics event and starts the load
 * without awaiting it. GetContactAsync fetches the contact through the interactor, then the
 * dispositive configuration for service key 3. It merges both into newContact through
 * CreateContactFromGetDispositive and passes the result to the view; if loading fails, it shows an
 * alert whose handler closes the page. ModificaContatti, gated by ClickManager, builds a
 * SalesForceContainer from the stored configuration and newContact, so editing has effect only
 * after a load has stored that configuration.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Account.Model;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Helper.Dispositive;
using NewLoyalty.Loyalty.Iscrizione.Interactor;
using NewLoyalty.Managers.Dispositive;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.Rest;
using NewLoyalty.Utils;

namespace NewLoyalty.Account.ContattiEConsensi
{
    public class ContattiEConsensiPresenter
    {
        /// <summary>
        /// Display labels for the view; within this class only titolo and NON_ESPRESSO are read.
        /// </summary>
        public const string tf = "Telefono fisso";
        public const string tc = "Telefono cellulare";
        public const string email = "Email";
        public const string cpd = "Consenso Evvanix Energia per finalità di profilazione";
        public const string cmarketingee = "Consenso per attività di Marketing Evvanix Energia";
        public const string cmarket3 = "Consenso per attività di Marketing Società del Gruppo Evvanix indicate in pagina Modifica Consensi";
        public const string titolo = "Contatti e consensi";
        /// <summary>
        /// Placeholder put into every merged field that has no usable value;
        /// IsNullOrEmptyOrNonEspresso compares against it after ToUpper, so any casing counts as
        /// empty.
        /// </summary>
        public const string NON_ESPRESSO = "NON ESPRESSO";
        private readonly IContattiEConsensi iview;
        private readonly ContattiEConsensiInteractor interactor;
        private GetContactResponse getContactResponse;
        public GetContactResponse Response { get => getContactResponse; set => getContactResponse = value; }
        /// <summary>
        /// Null until GetContactAsync succeeds; GetDispositiveConf does nothing while it is null.
        /// </summary>
        private GetDispositivesConfResponse getDispositivesConfResponse;
        /// <summary>
        /// Merged contact built by CreateContactFromGetDispositive; its email and landline values
        /// are passed to the edit container.
        /// </summary>
        private GetContactResponse.Contact newContact;
        public ContattiEConsensiPresenter(IContattiEConsensi iview)
        {
            this.iview = iview;
            this.interactor = new ContattiEConsensiInteractor();
        }

        public void OnViewReady()
        {
            NewLoyalty.Helper.ConstantAnalytics.ContattiEConsensi();
            // The task is not awaited, so OnViewReady returns at once, and the empty continuation
            // does not rethrow any exception the load faults with.
            GetContactAsync().ContinueWith((arg) => { });
        }

        public string GetTitleSection()
        {
            return titolo;
        }

        private async Task GetContactAsync()
        {
            // The loader is hidden again at the end on every path that completes without an
            // exception.
            iview.Loader(true);
            var result = await interactor.GetContact();

            // A null result or Data of another type falls to the error branch, which shows an
            // alert only when none is already visible.
            if (result != null && result.Data is GetContactResponse)
            {
                getContactResponse = result.Data as GetContactResponse;
                // Second request, made only after the contact arrives; index 3 is the same service
                // index used later by SalesForceContainer in GetDispositiveConf.
                getDispositivesConfResponse = await SalesForceManager.GetDispositivesConfigurations(SalesForceHelper.GetChiaveServizio(3), null);
                newContact = CreateContactFromGetDispositive(getContactResponse?.contatti, getDispositivesConfResponse);
                iview.GetContact(newContact);
            }
            else if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                iview.Loader(false);
                // HandleEventHandler is attached as the alert's handler and closes the page.
                ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorServiziNonDisponibile(), HandleEventHandler);
            }
            iview.Loader(false);
        }

        private void HandleEventHandler(object sender, EventArgs e)
        {
            iview.ClosePage();
        }

        /// <summary>
        /// Builds a new Contact instead of returning the fetched one. For each channel, the shown
        /// value comes from the configuration, except the mobile number, which is built from the
        /// contact's prefix and number. Marketing and third-party consents are copied from the
        /// contact only if they are set and that channel's value matches between the two sources.
        /// Example: configuration Cellulare "3331234567", contact numeroTelefono "3331234567",
        /// consensoCellulare "SI" keeps "SI"; if the numbers differ, it becomes NON ESPRESSO.
        /// </summary>
        private GetContactResponse.Contact CreateContactFromGetDispositive(GetContactResponse.Contact contact, GetDispositivesConfResponse response)
        {
            GetContactResponse.Contact responsePT = new GetContactResponse.Contact();

            // Each comparison ignores case and is false if either side is null, so a missing value
            // on either side resets that channel's consents.
            bool isFissoGetDispositiveFissoContactSame = response?.TelefonoFisso?.ToLower().Equals(contact?.telefonoFisso?.ToLower()) ?? false;
            bool isCellGetDispositiveCellContactSame = response?.Cellulare?.ToLower().Equals(contact?.numeroTelefono?.ToLower()) ?? false;
            bool isMailGetDispositiveMailContactSame = response?.IndirizzoEmail?.ToLower().Equals(contact?.email?.ToLower()) ?? false;

            //TF
            responsePT.telefonoFisso = !IsNullOrEmptyOrNonEspresso(response?.TelefonoFisso) ? response?.TelefonoFisso : NON_ESPRESSO;
            responsePT.consensoFisso = !IsNullOrEmptyOrNonEspresso(contact?.consensoFisso) && isFissoGetDispositiveFissoContactSame
                ? contact?.consensoFisso
                : NON_ESPRESSO;
            responsePT.terziFisso = !IsNullOrEmptyOrNonEspresso(contact?.terziFisso) && isFissoGetDispositiveFissoContactSame
                ? contact?.terziFisso
                : NON_ESPRESSO;

            // Defaults the prefix to "+39" when a number exists without one; this changes the
            // passed contact, which is the object held in getContactResponse.
            if (string.IsNullOrEmpty(contact?.prefisso))
            {
                if (!string.IsNullOrEmpty(contact?.numeroTelefono))
                {
                    contact.prefisso = "+39";
                }
            }
            //TC
            responsePT.telefonoCellulare = !IsNullOrEmptyOrNonEspresso(response?.Cellulare) ? (contact?.prefisso + " " + contact?.numeroTelefono) : NON_ESPRESSO;
            responsePT.consensoCellulare = !IsNullOrEmptyOrNonEspresso(contact?.consensoCellulare) && isCellGetDispositiveCellContactSame
                ? contact?.consensoCellulare
                : NON_ESPRESSO;
            responsePT.terziCellulare = !IsNullOrEmptyOrNonEspresso(contact?.terziCellulare) && isCellGetDispositiveCellContactSame
                ? contact?.terziCellulare
                : NON_ESPRESSO;
            //MAIL
            responsePT.email = !IsNullOrEmptyOrNonEspresso(response?.IndirizzoEmail) ? response?.IndirizzoEmail : NON_ESPRESSO;
            responsePT.consensoEmail = !IsNullOrEmptyOrNonEspresso(contact?.consensoEmail) && isMailGetDispositiveMailContactSame
                ? contact?.consensoEmail
                : NON_ESPRESSO;
            responsePT.terziEmail = !IsNullOrEmptyOrNonEspresso(contact?.terziEmail) && isMailGetDispositiveMailContactSame
                ? contact?.terziEmail
                : NON_ESPRESSO;
            // The profiling consent belongs to no channel, so no match check is applied.
            responsePT.consensoProfilazione = !IsNullOrEmptyOrNonEspresso(contact?.consensoProfilazione)
                ? contact?.consensoProfilazione
                : NON_ESPRESSO;

            if (string.IsNullOrEmpty(contact?.prefisso))
            {
                if (string.IsNullOrEmpty(contact?.numeroTelefono))
                {
                    responsePT.telefonoCellulare = NON_ESPRESSO;
                }
            }

            return responsePT;
        }

        /// <summary>
        /// True for null, "", or "non espresso" in any casing; whitespace-only text counts as a
        /// value.
        /// </summary>
        public bool IsNullOrEmptyOrNonEspresso(string text)
        {
            if (string.IsNullOrEmpty(text) || text.ToUpper().Equals(NON_ESPRESSO))
            {
                return true;
            }
            return false;
        }

        public void ModificaContatti()
        {
            // ClickManager decides per this presenter's ToString() whether the tap proceeds.
            if (!ClickManager.CanClick(ToString()))
            {
                return;
            }
            GetDispositiveConf();
        }

        public void GetDispositiveConf()
        {
            try
            {
                // While the configuration is not loaded, nothing happens and no alert is shown.
                if (getDispositivesConfResponse != null && getDispositivesConfResponse != null)
                {
                    SFWebViewSettings webViewSettings = new SFWebViewSettings(
                       NewLoyalty.Enumerators.Dispositive.SectionColor.PINK,
                       "CONTATTI E CONSENSI"
                    );

                    TrackingModel trackingModel = new TrackingModel(TrackingModel.SectionEnum.MOGE, TrackingModel.PageName.CONTATTI, TrackingModel.CTA.MODIFICA_CONTATTI, string.Empty);

                    var serviceContainer = new SalesForceContainer(3, webViewSettings);
                    // The values passed may be NON_ESPRESSO when the merge found nothing usable.
                    serviceContainer.ConfigContact(newContact?.email, newContact?.telefonoFisso, getDispositivesConfResponse, trackingModel);

                    iview.ModificaContatti(serviceContainer);
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged and shown as a retry alert; unlike a load failure, the
                // page stays open.
                NewLoyalty.Utils.Logger.Log(ex);
                if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(NewLoyalty.ServiceError.Model.ErrorModel.ErrorServiziNonDisponibileRiprovare());
                }
            }
        }
    }
}
