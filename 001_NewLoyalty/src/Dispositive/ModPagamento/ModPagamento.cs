/*
 * Builds the payment-method screen for one supply card. The presenter asks the interactor whether
 * a change of payment method is feasible (v1/fattibilitammp), then fills a ModPagModel with the
 * current method and up to three alternative buttons plus a modify button, and hands it to the
 * view. A tapped button either starts the SIA domiciliation flow with the stored feasibility
 * response or opens a Salesforce web view. OnViewReady must run first, because it stores the card
 * that the later steps read. The request and response types map to JSON through Newtonsoft
 * property names.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Enumerators;
using NewLoyalty.Forniture.Model;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface;
using NewLoyalty.Models;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;
using NewLoyalty.Utils.Core;
using System.Threading.Tasks;

namespace NewLoyalty.Dispositive.ModPagamento
{
    /// <summary>
    /// View model filled by CreaPagMod and SetValue; a button property stays null when SetValue
    /// does not build it for the current payment type and feasibility result.
    /// </summary>
    public class ModPagModel
    {
        public string titolo { get; set; }
        public string valoreModalitaDiPagamento { get; set; }
        public string titoloCambiaModalitaDiPagamento { get; set; }
        public PaymentModeButton button1 { get; set; }
        public PaymentModeButton button2 { get; set; }
        public PaymentModeButton button3 { get; set; }
        public PaymentModeButton modifica { get; set; }
    }

    /// <summary>
    /// TapCta reads only some fields, depending on action: for DOMICILIAZIONE_SIA it uses
    /// trackingModel, IsModificaDom and paymentType; for OPEN_SALES_FORCE it uses SFCBarTitle,
    /// SFDCOpType and trackingModel.
    /// </summary>
    public class PaymentModeButton
    {
        public string name { get; set; }
        public ActionPayment action { get; set; }
        public string SFDCOpType { get; set; }
        public string SFCBarTitle { get; set; }
        public string SiaBarTitle { get; set; }
        public TrackingModel trackingModel { get; set; }
        public bool IsModificaDom { get; set; }
        public PaymentType paymentType { get; set; }
    }

    public class FattibilitaMMPModel
    {
        public bool fattibilitaMMP { get; set; }
        public PaymentModeButton button1 { get; set; }
        public PaymentModeButton button2 { get; set; }
        public PaymentModeButton button3 { get; set; }
        public string description { get; set; }
        public PaymentModeBank paymentModeBank { get; set; }
        public List<FattibilitaMMPResponse.CodiceErrore> listCodeErrors { get; set; }
    }

    public class PaymentModeBank
    {
        public string[] titlesLeft { get; set; }
        public string[] valuesRight { get; set; }
    }

    public class ModPagPresenter
    {
        private readonly IModPag iview;
        private ModPagInteractor interactor;
        /// <summary>
        /// Set by OnViewReady. SetValue, RemoveSectionForCardSubscription and TapCta read it, so
        /// they need OnViewReady to have run.
        /// </summary>
        private Card card;
        /// <summary>
        /// Last feasibility response stored by CreaPagMod, null if the call failed. TapCta writes
        /// the tapped button's tracking model onto it before passing it to the SIA flow.
        /// </summary>
        FattibilitaMMPResponse _responseFattMMP;

        public ModPagPresenter(IModPag iview)
        {
            this.iview = iview;
            interactor = new ModPagInteractor();
        }

        /// <summary>
        /// The card is stored before the async call starts, because GetFattibilitaMMP reads its
        /// TipoPagamento and codiceFornitura.
        /// </summary>
        public void OnViewReady(Card card)
        {
            this.card = card;
            ConstantAnalytics.LandingPageModalitaDiPagamento();
            // Not awaited; the empty continuation lets the view finish loading while the request
            // runs.
            GetFattibilitaMMP().ContinueWith(_ => { });
        }

        /// <summary>
        /// The loader is hidden before the model is built. CreaPagMod runs even when the response
        /// is null, so the screen still renders, with feasibility treated as false.
        /// </summary>
        async Task GetFattibilitaMMP()
        {
            iview.Loader(true);
            FattibilitaMMPResponse response = await interactor.GetFattibilitaMMP(card.TipoPagamento,card.codiceFornitura);
            iview.Loader(false);
            CreaPagMod(response, card.TipoPagamento);
        }

        /// <summary>
        /// Il contenuto da visualizzare in "Modalità di pagamento" è in base alla risposta del WS 
        ///“Get Fattibilità MMP” e dal tipo pagamento ( conto_corrente/carta_di_credito/bollettin/
        /// paypal) della fornitura, ad eccezione della voce “Modifica modalità di pagamento” che 
        /// rimane sempre invariata ed è sempre visualizzata in tutti i tipi pagamento.
        /// In base alla modalità di pagamento vengono visualizzate le voci in figura 
        /// </summary>
        void SetValue(ModPagModel model, PaymentType paymentType, bool fattibilitaMMP)
        {
            // Each case sets the label of the current method and fills the buttons for switching
            // away from it. For a payment type not listed here, the model keeps only the two
            // titles set by CreaPagMod.
            switch (paymentType)
            {
                // For the postal slip, the bank-account button opens Salesforce whatever the
                // feasibility result, while card and PayPal need fattibilitaMMP. No modify button
                // is built, and the subscription rule is not applied in this case.
                case PaymentType.BOLLETTINO:
                    model.valoreModalitaDiPagamento = "Bollettino postale";
                    var trackingModelBoll = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_RID, card.commodity);
                    model.button1 = new PaymentModeButton { name = "Addebito su conto corrente", action = ActionPayment.OPEN_SALES_FORCE, SFDCOpType = "Attivazione", SFCBarTitle = "ATTIVA ADDEBITO SU C/C", trackingModel = trackingModelBoll };
                    var trackingModelBolCarta = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_CARTA, card.commodity);
                    model.button2 = fattibilitaMMP ? new PaymentModeButton { name = "Addebito su carta di pagamento", action = ActionPayment.DOMICILIAZIONE_SIA, SiaBarTitle = "ATTIVA ADDEBITO SU CdC", paymentType = PaymentType.CARTA_CREDITO, trackingModel = trackingModelBolCarta } : null;
                    var trackingModelBolPaypal = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_PAYPAL, card.commodity);
                    model.button3 = fattibilitaMMP ? new PaymentModeButton { name = "Addebito su Conto Paypal", action = ActionPayment.DOMICILIAZIONE_SIA, SiaBarTitle = "ATTIVA ADDEBITO SU CONTO PAYPAL", paymentType = PaymentType.PAYPAL, trackingModel = trackingModelBolPaypal } : null;
                    break;
                // Example: a card payment with fattibilitaMMP true and flagElight "N" gets the
                // bank-account, PayPal and postal-slip buttons plus the card modify button, before
                // the subscription rule runs.
                case PaymentType.CARTA_CREDITO:
                    var trackingModelCartaBoll = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_RID, card.commodity);
                    model.valoreModalitaDiPagamento = "Addebito su carta di pagamento";
                    model.button1 = new PaymentModeButton { name = "Addebito su conto corrente", action = ActionPayment.OPEN_SALES_FORCE, SFDCOpType = "Attivazione", SFCBarTitle = "ATTIVA ADDEBITO SU C/C", paymentType = PaymentType.CONTO_BANCARIO, trackingModel = trackingModelCartaBoll };
                    var trackingModelCartaCarta = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_PAYPAL, card.commodity);
                    model.button2 = fattibilitaMMP ? new PaymentModeButton { name = "Addebito su Conto Paypal", action = ActionPayment.DOMICILIAZIONE_SIA, SiaBarTitle = "ATTIVA ADDEBITO SU CONTO PAYPAL", paymentType = PaymentType.PAYPAL, trackingModel = trackingModelCartaCarta } : null;
                    var trackingModelCartaBoll2 = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.REVOCA_CARTA, card.commodity);
                    // The revoke-to-postal-slip button is dropped only when flagElight equals "Y"
                    // exactly; Equals is case-sensitive, so "y" or a null flag keep the button.
                    model.button3 = card.flagElight != null && card.flagElight.Equals("Y") ? null :
                        new PaymentModeButton { name = "Bollettino postale", action = ActionPayment.OPEN_SALES_FORCE, SFDCOpType = "Revoca", SFCBarTitle = "REVOCA ADDEBITO SU CdC", paymentType = PaymentType.BOLLETTINO, trackingModel = trackingModelCartaBoll2 };
                    var trackingModelCarta = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.MODIFICA_CARTA, card.commodity);
                    model.modifica = fattibilitaMMP ? new PaymentModeButton
                    {
                        name = "Modifica i dati della carta",
                        action = ActionPayment.DOMICILIAZIONE_SIA,
                        SiaBarTitle = "MODIFICA ADDEBITO SU CdC",
                        trackingModel = trackingModelCarta,
                        paymentType = PaymentType.CARTA_CREDITO,
                        IsModificaDom = true
                    } : null;
                    // Called after all buttons are built, because it may null out button2 and the
                    // change-method title that were set above.
                    RemoveSectionForCardSubscription(fattibilitaMMP, model);
                    break;
                // For a bank account, the card and PayPal buttons both need fattibilitaMMP.
                case PaymentType.CONTO_BANCARIO:
                    var trackingModelContoBoll = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_CARTA, card.commodity);
                    model.valoreModalitaDiPagamento = "Addebito su conto corrente";
                    model.button1 = fattibilitaMMP ? new PaymentModeButton { name = "Addebito su carta di pagamento", action = ActionPayment.DOMICILIAZIONE_SIA, SiaBarTitle = "ATTIVA ADDEBITO SU CdC", paymentType = PaymentType.CARTA_CREDITO, trackingModel = trackingModelContoBoll } : null;
                    var trackingModelContoCarta = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_PAYPAL, card.commodity);
                    model.button2 = fattibilitaMMP ? new PaymentModeButton { name = "Addebito su Conto Paypal", action = ActionPayment.DOMICILIAZIONE_SIA, SiaBarTitle = "ATTIVA ADDEBITO SU CONTO PAYPAL", paymentType = PaymentType.PAYPAL, trackingModel = trackingModelContoCarta } : null;
                    var trackingModelContoBoll2 = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.REVOCA_RID, card.commodity);
                    model.button3 = card.flagElight != null && card.flagElight.Equals("Y") ? null :
                        new PaymentModeButton { name = "Bollettino postale", action = ActionPayment.OPEN_SALES_FORCE, SFCBarTitle = "REVOCA ADDEBITO SU C/C", SFDCOpType = "Revoca", paymentType = PaymentType.BOLLETTINO, trackingModel = trackingModelContoBoll2 };
                    var trackingModelConto = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.MODIFICA_RID, card.commodity);
                    // Unlike the card and PayPal cases, this modify button does not depend on
                    // fattibilitaMMP, because it goes through Salesforce with the "Variazione"
                    // operation rather than through SIA.
                    model.modifica = new PaymentModeButton { name = "Modifica i dati del conto", action = ActionPayment.OPEN_SALES_FORCE, SFDCOpType = "Variazione", SFCBarTitle = "MODIFICA ADDEBITO SU C/C", paymentType = PaymentType.CONTO_BANCARIO, trackingModel = trackingModelConto };
                    RemoveSectionForCardSubscription(fattibilitaMMP, model);
                    break;
                // Mirrors the card case, with PayPal as the current method and the card button as
                // the feasibility-dependent alternative.
                case PaymentType.PAYPAL:
                    var trackingModelPaypalBoll = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_RID, card.commodity);
                    model.valoreModalitaDiPagamento = "Addebito su Conto Paypal";
                    model.button1 = new PaymentModeButton { name = "Addebito su conto corrente", action = ActionPayment.OPEN_SALES_FORCE, SFDCOpType = "Attivazione", SFCBarTitle = "ATTIVA ADDEBITO SU C/C", paymentType = PaymentType.CONTO_BANCARIO, trackingModel = trackingModelPaypalBoll };
                    var trackingModelPaypalCarta = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.ATTIVA_CARTA, card.commodity);
                    model.button2 = fattibilitaMMP ? new PaymentModeButton { name = "Addebito su carta di pagamento", action = ActionPayment.DOMICILIAZIONE_SIA, SiaBarTitle = "ATTIVA ADDEBITO SU CdC", paymentType = PaymentType.CARTA_CREDITO, trackingModel = trackingModelPaypalCarta } : null;
                    var trackingModelPaypal = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.REVOCA_PAYPAL, card.commodity);
                    model.button3 = card.flagElight != null && card.flagElight.Equals("Y") ? null :
                          new PaymentModeButton { name = "Bollettino postale", action = ActionPayment.OPEN_SALES_FORCE, SFDCOpType = "Revoca", SFCBarTitle = "REVOCA ADDEBITO SU CONTO PAYPAL", paymentType = PaymentType.BOLLETTINO, trackingModel = trackingModelPaypal };
                    var trackingModelPaypalConto = new TrackingModel(TrackingModel.SectionEnum.MYEE, TrackingModel.PageName.MODALITA_DI_PAGAMENTO, TrackingModel.CTA.MODIFICA_CONTO_PAYPAL, card.commodity);
                    model.modifica = fattibilitaMMP ? new PaymentModeButton
                    {
                        name = " Modifica conto Paypal",
                        action = ActionPayment.DOMICILIAZIONE_SIA,
                        SiaBarTitle = "MODIFICA ADDEBITO SU CONTO PAYPAL",
                        paymentType = PaymentType.PAYPAL,
                        trackingModel = trackingModelPaypalConto,
                        IsModificaDom = true
                    } : null;
                    RemoveSectionForCardSubscription(fattibilitaMMP, model);
                    break;
            }
        }

        /// <summary>
        /// SE IL SERVIZIO DAL WS E' STATO CHIAMATO CORRETTAMENTE E FATTIBILITAMMP == "OK" VENGONO VISUALIZZATE LE CTA DI DOMICILIAZIONE
        /// </summary>
        void CreaPagMod(FattibilitaMMPResponse response, PaymentType paymentType)
        {
            // Defaults to false, so a null response leaves only the buttons that do not depend on
            // feasibility.
            bool fattibilitaMMP = false;
            _responseFattMMP = response;
            // The comparison upper-cases the service value, so "ok" and "OK" both count as
            // feasible; any other text counts as not feasible.
            if (response != null)
                fattibilitaMMP = response != null && response.FattibilitaMMP.ToUpper().Equals("OK");
            ModPagModel model = new ModPagModel();
            model.titoloCambiaModalitaDiPagamento = "Cambia modalità di pagamento";
            model.titolo = "Hai scelto di pagare le bollette con";
            // SetValue runs after the titles are assigned, so RemoveSectionForCardSubscription can
            // still clear titoloCambiaModalitaDiPagamento.
            SetValue(model, paymentType, fattibilitaMMP);
            iview.UpdateView(model);
        }


        /// <summary>
        /// Per la falutazione della prima condizione, fattibilita MMP e Card.IsSuscription
        /// </summary>
        void RemoveSectionForCardSubscription(bool fattibilitaMMP, ModPagModel model)
        {
            // Trace: with a subscription and fattibilitaMMP false, the title becomes null; with a
            // subscription and fattibilitaMMP true, the title is kept. Without a subscription,
            // both fields stay unchanged.
            model.titoloCambiaModalitaDiPagamento = (card.isSubscription && !fattibilitaMMP) ? null : model.titoloCambiaModalitaDiPagamento;
            // For a subscription, button2 is cleared whatever the feasibility result.
            model.button2 =  (card.isSubscription) ? null : model.button2 ;
        }

        public string GetTitle()
        {
            return "Modalità di pagamento";
        }

        public void TapCta(PaymentModeButton button)
        {
            // The key is ToString(), which this class does not override, so it is the type name
            // and all presenter instances share it. When CanClick returns false, the tap is
            // ignored.
            if (!ClickManager.CanClick(ToString()))
                return;

            if (button != null)
            {
                ConstantAnalytics.TracciaModalitaPagamento(button.trackingModel);
                // The tracking model is copied onto the stored response first, so the SIA flow
                // receives it along with the feasibility data.
                if (button.action.Equals(ActionPayment.DOMICILIAZIONE_SIA))
                {
                    /// traking
                    _responseFattMMP.trackingModel = button.trackingModel;
                    iview.StartSiaDomiciliazione(card, _responseFattMMP, ActionPayment.DOMICILIAZIONE_SIA, button.IsModificaDom, button.paymentType);
                }
                else if (button.action.Equals(ActionPayment.OPEN_SALES_FORCE))
                {
                    // The bar title and operation type ("Attivazione", "Revoca" or "Variazione")
                    // come from the button; the supply code comes from the stored card.
                    var settings = new SFWebViewSettings(Enumerators.Dispositive.SectionColor.MAGENTA, button.SFCBarTitle);
                    var container = new SalesForceContainer(1, settings);
                    container.ConfigModalPagamento(card.codiceFornitura, button.SFDCOpType, button.trackingModel);
                    iview.StartSaleforce(container);
                }
            }
        }
    }

    /// <summary>
    /// Service result for the feasibility check. TapCta sets trackingModel before passing the
    /// response on.
    /// </summary>
    public class FattibilitaMMPResponse : BaseResponse
    {
        /// <summary>
        /// Compared case-insensitively with "OK", both here in the presenter and in the interactor.
        /// </summary>
        public string FattibilitaMMP { get; set; }

        public List<CodiceErrore> codiceErrore { get; set; }

        public TrackingModel trackingModel { get; set; }

        public class CodiceErrore
        {
            public string codice { get; set; }
            public string descrizione { get; set; }

        }
    }

    /// <summary>
    /// Serialised with the payload under "data", holding appVer, codiceFornitura and
    /// specificaAttivita.
    /// </summary>
    public class RequestFattibilitaMMP : HerokuBaseRequest
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public DataContent content { get; set; }

        public class DataContent
        {
            [Newtonsoft.Json.JsonProperty("appVer")]
            public string AppVer { get; set; }

            [Newtonsoft.Json.JsonProperty("codiceFornitura")]
            public string CodiceFornitura { get; set; }

            [Newtonsoft.Json.JsonProperty("specificaAttivita")]
            public string[] SpecificaAttivita { get; set; }
        }
    }

    /// <summary>
    ///Servizio FattibilitaMMP che 
    ///Riceve come parametro il valore “ATTIVA” oppure “MODIFICA” per le forniture con carta di credito
    ///Controlla se la fornitura, a cui è associata, sia domiciliabile o meno
    ///Se il servizio ritorna  *KO* significa non è possibile eseguire l’operazione. 
    ///Se il servizio ritorna  ‘OK’ allora significa che è possibile l’attivazione delle modalità
    /// </summary>
    public class ModPagInteractor
    {
        /// <summary>
        /// Static arrays, shared by every request built from them, since CreateRequest puts the
        /// same array instance into each request.
        /// </summary>
        static string[] ATTIVA_MMP = new string[] { "ATTIVA" };
        static string[] MODIFICA_MMP = new string[] { "MODIFICA" };

        public ModPagInteractor()
        {
        
        }

        /// <summary>
        /// The app version is resolved on every call from the ServiceBoot singleton.
        /// </summary>
        RequestFattibilitaMMP CreateRequest(string[] attivita, string codiceFornitura)
        {
            IAppVersionManager _device= ServiceBoot.Instance.GetVersionManager;
            return new RequestFattibilitaMMP()
            {
                content = new RequestFattibilitaMMP.DataContent()
                {
                    AppVer = _device.GetVersion(),
                    CodiceFornitura = codiceFornitura,
                    SpecificaAttivita = attivita
                }
            };
        }

        public async Task<FattibilitaMMPResponse> GetFattibilitaMMP(PaymentType paymentType, string codiceFornitura)
        {
            bool fattibilitaMMP = false;
            // Card supplies ask about "MODIFICA"; every other payment type asks about "ATTIVA".
            // For example, CONTO_BANCARIO sends ["ATTIVA"].
            string[] attivita = paymentType == PaymentType.CARTA_CREDITO ? MODIFICA_MMP : ATTIVA_MMP;
            var response = await Connector.Instance.PostRequestAsync<FattibilitaMMPResponse>("v1/fattibilitammp", CreateRequest(attivita, codiceFornitura), MicroservicesNames.SUPPLY, TypeRequest.ManualShowAlert);
            // Only a payload of type FattibilitaMMPResponse is returned; otherwise the method
            // returns null, which the presenter treats as not feasible.
            if (response != null && response.Data is FattibilitaMMPResponse)
            {
                var obj = (FattibilitaMMPResponse)response.Data;
                fattibilitaMMP = obj != null && obj.FattibilitaMMP.ToUpper().Equals("OK");
                return obj;
            }
            // Reached only when no usable payload arrived, so the logged flag is false there.
            Logger.Log("**** fattibilitaMMP :" + fattibilitaMMP);
            return null;
        }
    }
}
