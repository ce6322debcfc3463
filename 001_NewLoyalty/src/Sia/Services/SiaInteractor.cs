/*
 * Drives the SIA payment and direct-debit flows for one view. Each async method builds a request
 * from its arguments and SessionManager data, posts it through Connector.Instance to a payment,
 * supply or integration microservice, and checks the reply. GetUrlPaga and GetUrlDomiciliazione
 * handle their own failures: a reply with a status code shows a KO thank-you page whose text comes
 * from SiaHelper, and anything else shows one generic alert that closes the view. The other
 * service calls only log failures and return null, a default response or nothing, so the caller
 * decides what to show. The view passed to the constructor is the instance's only state and is
 * always used null-safely.
 */
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Enumerators;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Models.Rest;
using NewLoyalty.Models.Sia;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NewLoyalty.Sia.Services
{
    public class SiaInteractor : BaseInteractor
    {
        /// <summary>
        /// Receives KO pages and close requests; it may be null, so every use goes through ?.
        /// </summary>
        private Interface.Sia.InterfaceSia iview; 
        

        public SiaInteractor(Interface.Sia.InterfaceSia iview)
        {
            this.iview = iview;
        }

        /// <summary>
        /// Returns the raw envelope when its Data is a GetURLPagamentiResponse. An exception gives
        /// null, while a missing or unusable reply gives BaseResponse.DefaultResponse(), so callers
        /// can tell the two cases apart.
        /// </summary>
        public async Task<BaseResponse> GetUrlPagamenti(string numeroCliente)
        {
            try
            {
                // The user must be logged in, because loginResponse.userUPN is dereferenced and
                // sent lower-cased. A missing value throws, the catch logs it, and the method
                // returns null.
                var request = new GetURLPagamentiRequest
                {
                    Data = new GetURLPagamentiRequest.DataContent
                    {
                        AppVersion = ServiceBoot.Instance.GetVersionManager.GetVersion(),
                        UserUPN = SessionManager.Instance.loginResponse.userUPN.ToLower(),
                        NumeroUtente = numeroCliente
                    }
                };

                var response = await Connector.Instance.PostRequestAsync<GetURLPagamentiResponse>(
                    "v1/geturlpagamenti", request, MicroservicesNames.SUPPLY,
                    TypeRequest.ManualShowAlert);
                if (response != null && response.Data != null && response.Data is GetURLPagamentiResponse)
                {
                    return response;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return null;
            }

            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// Annulla operazione SIA con tracciatura
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task TracciaAnnullamentoSia(AnnullaOperazioneSiaRequest request)
        {
            try
            {
                Dictionary<string, string> body = new Dictionary<string, string>();
                body.Add("processo", request.processo);
                body.Add("tipoOperazione", request.tipoOperazione);
                body.Add("paginaDestinazione", request.paginaDestinazione);
                body.Add("numeroOrdine", request.numeroOrdine);
                body.Add("idPagamento", request.idPagamento);
                body.Add("tipoPagamento", request.tipoPagamento);
                // Success means Status.result is exactly "OK" (case-sensitive); any other reply,
                // including a null one, is only logged as KO.
                var response = await Connector.Instance.PostRequestAsync<AnnullaOperazioneSiaResponse>(
                    "gestione webv1/payDomWrong", request, MicroservicesNames.PAYMENT,
                    TypeRequest.ManualShowAlertWithStatus);
                if (response != null && response.Status != null && response.Status.result != null && response.Status.result.Equals("OK"))
                {
                    // On success the per-user "paymentData" setting, whose key ends with the
                    // username, is emptied.
                    ServiceBoot.Instance.GetShareSettings.Set("paymentData" + SessionManager.Instance.Username, string.Empty, true);
                    Logger.Log("TracciaAnnullamentoSia - OK");
                }
                else
                {
                    Logger.Log("TracciaAnnullamentoSia - KO");
                }
            }
            catch(Exception e)
            {
                // Errors are swallowed and the Task still completes normally, so callers cannot
                // see whether the tracing worked.
                Logger.Log(e);
                Logger.Log("TracciaAnnullamentoSia - KO");
            }
        }


        /// <summary>
        /// Requests a payment page URL for one bill and returns the PaymentModeResponse only when
        /// IsResponseOk holds. On any failure it tells the user and returns null: a reply with a
        /// status code shows the payment KO page for that code, while a reply with no code, no
        /// reply at all, or an exception shows the generic alert.
        /// </summary>
        public async Task<PaymentModeResponse> GetUrlPaga(SiaPagamentiModel _pagamentiModel, ActionPayment tipo)
        {
            try
            {
                var request = new PagamentiRequest();
                request.backPage = "https://www.energy-portal.example/app/callback.html";
                request.canale = "M";
                // QR_CODE_SIA selects one payment type code, and every other ActionPayment value
                // uses the other.
                request.tipoPagamento = tipo == ActionPayment.QR_CODE_SIA ? "ACCAPQ" : "ACCAPP";
                request.urlBack = "https://www.energy-portal.example/app/callback.html";
                request.urlDone = "https://www.energy-portal.example/app/calldone.html";
                // codiceFiscale tolerates missing personal data through the null-conditional, but
                // idUtente requires loginResponse.
                request.codiceFiscale = SessionManager.Instance.datiAnagraficiResponse?.cf;
                request.email = _pagamentiModel.paymentMail;
                request.idUtente = SessionManager.Instance.loginResponse.evvanixId;
                // The list always holds exactly this one bill.
                var listInput = new List<DataPagamenti>();
                var input = new DataPagamenti();
                input.numeroUtente = _pagamentiModel.CodiceFornitura;
                input.idFattura = _pagamentiModel.IdFattura;
                listInput.Add(input);
                request.inputList = listInput;
                // Only QR payments send the due date, residual amount and document type. The due
                // date is reparsed and sent as yyyy-MM-dd, and the amount is formatted by
                // BolletteHelper.GetFormatImportDouble.
                if (tipo == ActionPayment.QR_CODE_SIA)
                {
                    var data = DataFormatter.TryParse(_pagamentiModel.DataScadenza, "");
                    input.dataScadenza = data.ToString("yyyy-MM-dd");
                    input.importoResiduo = NewLoyalty.Bollette.Helper.BolletteHelper.GetFormatImportDouble(_pagamentiModel.ImportoResiduo);
                    input.tipoDocumento = _pagamentiModel.TipoDocumento;
                }

                var response = await Connector.Instance.PostRequestAsync<PaymentModeResponse>("gestione webv2/paga",
                    request, MicroservicesNames.PAYMENT, TypeRequest.ManualShowAlertWithStatus);
                if (response != null && IsResponseOk(response))
                {
                    return response.Data as PaymentModeResponse;
                }
                else
                {

                    // response may be null here, hence the null-conditional chain; a null reply
                    // has no code and falls through to the alert.
                    var code = response?.Status?.code;
                    if (!string.IsNullOrEmpty(code))
                    {
                        ShowKOPage(code, true);
                        return null;
                    }


                    AlertError();
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                AlertError();
            }

            return null;
        }

        /// <summary>
        /// Title and subtitle come from SiaHelper.GetTitleAndDescriptionForKOPage, which chooses
        /// the payment or the direct-debit outcome table according to isPayment. The page closes as
        /// a SIA web view event and has a single CHIUDI button.
        /// </summary>
        public void ShowKOPage(string codiceEsito, bool isPayment)
        {
            var thankYouModel = new ThankYouModel();
            thankYouModel.CloseTypeEvent = CloseEventType.SIAWEBVIEW;
            thankYouModel.typeThankYouPage = TypeThankYouPage.KO_PAGE;
            var msgThankYou = SiaHelper.GetTitleAndDescriptionForKOPage(codiceEsito, isPayment);
            thankYouModel.Title = msgThankYou.Item1;
            thankYouModel.SubTitle = msgThankYou.Item2;
            thankYouModel.FirstButton = "CHIUDI";
            iview?.ShowThankYouPage(thankYouModel);
        }


        /// <summary>
        /// The service-unavailable alert is shown only when no alert is already on screen, so
        /// repeated failures do not stack alerts. Dismissing it closes the view through
        /// HandleEventHandler.
        /// </summary>
        private void AlertError()
        {
            if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
            {
                ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile(),
                                                               HandleEventHandler);
            }
        }

        private void HandleEventHandler(object sender, EventArgs e)
        {
            iview?.CloseView();
        }

        /// <summary>
        /// A payment reply is usable only when Data is a PaymentModeResponse, Status.code is
        /// exactly "0" and url is set. A code of "0" with no url still fails, and in GetUrlPaga
        /// that case shows the KO page for code "0".
        /// </summary>
        private bool IsResponseOk(BaseResponse response)
        {
            var code = response?.Status?.code;
            return response != null
                && response.Data != null
                && response.Data is PaymentModeResponse
                && code != null
                && code.Equals("0")
                && (response.Data as PaymentModeResponse).url != null;
        }

        /// <summary>
        /// Applies the same rules as IsResponseOk to direct-debit replies, checking for a
        /// DomiciliationModeResponse and its URL property.
        /// </summary>
        private bool IsDomiciliationResponseOk(BaseResponse response)
        {
            var code = response?.Status?.code;
            return response != null
                   && response.Data != null
                   && response.Data is DomiciliationModeResponse
                   && code != null
                   && code.Equals("0")
                   && (response.Data as DomiciliationModeResponse).URL != null;
        }

        /// <summary>
        /// Requests the direct-debit page for a supply card. Failure handling mirrors GetUrlPaga
        /// but uses the direct-debit KO texts (isPayment false).
        /// </summary>
        public async Task<DomiciliationModeResponse> GetUrlDomiciliazione(CardResponse.Card card, bool isModificaDom, PaymentType paymentType)
        {
            try
            {
                var request = new DomiciliazioneRequest();
                request.canale = "M";
                request.commodity = card.commodity;
                // Name and surname require datiAnagraficiResponse; if it is null, the exception is
                // caught and the generic alert is shown.
                request.cognome = SessionManager.Instance.datiAnagraficiResponse.surname;
                request.nome = SessionManager.Instance.datiAnagraficiResponse.name;
                request.numeroUtente = card.codiceFornitura;
                request.tipoRichiesta = isModificaDom ? "DOMAPP-M" : "DOMAPP-I";
                request.urlBack = "https://www.energy-portal.example/app/callback.html";
                request.urlDone = "https://www.energy-portal.example/app/calldone.html";
                request.cf = SessionManager.Instance.datiAnagraficiResponse?.cf;
                // Only CARTA_CREDITO maps to "carta"; every other PaymentType is sent as "paypal".
                request.tipoDom = paymentType == PaymentType.CARTA_CREDITO ? "carta" : "paypal";

                var response = await Connector.Instance.PostRequestAsync<DomiciliationModeResponse>("gestione webv2/dom",
                    request, MicroservicesNames.PAYMENT, TypeRequest.ManualShowAlertWithStatus);
                if (response != null && IsDomiciliationResponseOk(response))
                {
                    return response.Data as DomiciliationModeResponse;
                }
                else
                {
                    var code = response?.Status?.code;
                    if (!string.IsNullOrEmpty(code))
                    {
                        ShowKOPage(code, false);
                        return null;
                    }


                    AlertError();
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                AlertError();
            }

            return null;
        }

        /// <summary>
        /// Builds a RID payment-mode request for an IBAN, with the account holder given as name + "
        /// " + surname from session data, and delegates to the overload below. The request is built
        /// outside any try block, so a missing session object throws to the caller instead of being
        /// logged.
        /// </summary>
        public async Task<PaymentModeResponse> GetPaymentMode(string iban, string commodity, string codiceFornitura, string specificaAttivita, bool isSavedSession = false)
        {
            var request = new PaymentModeModelRequest
            {
                Data = new PaymentModeModelRequest.DataContent
                {
                    AppVer = ServiceBoot.Instance.GetVersionManager.GetVersion(),
                    SpecificaAttivita = specificaAttivita,
                    MetodoPagamento = "RID",
                    IBAN = iban,
                    TitolareConto = SessionManager.Instance.datiAnagraficiResponse.name + " " +
                                    SessionManager.Instance.datiAnagraficiResponse.surname,
                    Comodity = commodity,
                    CodFiscTitConto = SessionManager.Instance.loginResponse.cf,
                    CodiceUtenza = codiceFornitura,
                    Login = SessionManager.Instance.Username
                }
            };
            return await GetPaymentMode(request, true);
        }


        /// <summary>
        /// Sends the order number, transaction id and esito of a direct-debit operation back to the
        /// payment service. It returns the reply's Data with the envelope Status copied onto it, or
        /// null when there is no reply or any exception occurs.
        /// </summary>
        public async Task<PaymentModeResponse> ConfermaDomiciliazione(string iban, string numeroOrdine, string codiceFornitura,string idTrans, string esito)
        {
            var request = new ConfermaDomiciliazioneRequest
            {
                codFiscale = SessionManager.Instance.loginResponse.cf,
                numeroUtente = codiceFornitura,
                numOrd = numeroOrdine,
                canale = "M",
                idTrans = idTrans,
                esito = esito
            };

            try
            {
                var response = await Connector.Instance.PostRequestAsync<PaymentModeResponse>(
                    "gestione webv1/domBack", request, MicroservicesNames.PAYMENT,
                    TypeRequest.ManualShowAlert);
                if (response != null)
                {
                    // Copying Status onto the data object gives the shape
                    // SiaHelper.CreateThankYouModelForResponse reads, where the status code is
                    // taken from the data object alone.
                    var dataResponse = response.Data as PaymentModeResponse;
                    dataResponse.Status = response.Status;
                    return dataResponse;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            return null;
        }

        /// <summary>
        /// Posts a prepared payment-mode request to the FEINTEGRATION service. Like
        /// ConfermaDomiciliazione, it returns Data with Status attached, or null.
        /// </summary>
        public async Task<PaymentModeResponse> GetPaymentMode(PaymentModeModelRequest request, bool isSaveSession = false)
        {
            try
            {
                var response = await Connector.Instance.PostRequestAsync<PaymentModeResponse>(
                    "v1/modalitapagamento", request, MicroservicesNames.FEINTEGRATION,
                    TypeRequest.ManualShowAlert);
                if (response != null)
                {
                    var dataResponse = response.Data as PaymentModeResponse;
                    dataResponse.Status = response.Status;
                    return dataResponse;
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            return null;
        }
        
        /// <summary>
        /// Maps a commodity name to its SIA tag. "elettrico" in any letter case gives "ELE", any
        /// other non-empty value gives "GAS", and null or empty gives an empty string; for example
        /// "Elettrico" gives "ELE" and "acqua" gives "GAS".
        /// </summary>
        public string GetCommodityTagSIA(string commodity)
        {
            if (string.IsNullOrEmpty(commodity)) return string.Empty;
            if (commodity.ToLower().Equals("elettrico"))
            {
                return "ELE";
            }
            else
            {
                return "GAS";
            }
        }
        
        /// <summary>
        /// Replaces every apostrophe with a space, so "l'utente" becomes "l utente"; null is
        /// returned unchanged.
        /// </summary>
        public string Sanitize(string stringValue)
        {
            if (stringValue is object)
            {
                stringValue = stringValue.Replace("'", " ");
            }

            return stringValue;
        }
     }
}
