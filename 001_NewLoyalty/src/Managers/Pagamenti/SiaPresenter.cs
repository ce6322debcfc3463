/*
 * Drives the in-app web view for Sia payments, QR-code payments and domiciliation. It asks
 * SiaInteractor for gateway data, posts that data to the view as a form, then reads the gateway's
 * redirect URLs to choose between a thank-you page, a back-out or a confirmation call. A started
 * payment is recorded in shared settings under "paymentData" plus the username, so a later start
 * can first report that payment as cancelled. Two flags track whether the loader is shown, so
 * navigation events and service calls do not show or hide it twice. The card constructor supplies
 * what domiciliation uses, and the SiaPagamentiModel constructor supplies what payments use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Enumerators;
using NewLoyalty.Forniture.Model;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface.Sia;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.Rest;
using NewLoyalty.Models.Sia;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.Sia;
using NewLoyalty.Sia.Services;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Managers.Pagamenti
{
    public class SiaPresenter
    {
        private readonly SiaInteractor interactor;

        /// <summary>
        /// Selects the flow: it decides the cancellation process, the payment type sent to the
        /// server, the analytics branch and the navigation title.
        /// </summary>
        private ActionPayment _action;

        private InterfaceSia _iview;

        private Card _card;

        private bool _isModifica;

        private PaymentModeResponse _paymentModeResponse;

        private DomiciliationModeResponse domiciliationModeResponse;

        private SiaPagamentiModel _pagamentiModel;

        private string _commodity;

        private FattibilitaMMPResponse _responseFattMMP;

        private List<CodiceCopy> _listaCopy;

        /// <summary>
        /// Static, so one lock guards the view reference of every presenter instance.
        /// </summary>
        private static object lockerSiaInterface = new object();

        /// <summary>
        /// Set to true only when the done callback reports a successful outcome, and never reset
        /// here.
        /// </summary>
        public bool paymentWasSuccessful { get; set; }

        /// <summary>
        /// loaderIsShown stops repeated Loader calls. While serviceIsCallingLoader is true, hide
        /// requests from navigation events are ignored, so the loader stays up during the
        /// confirmation call.
        /// </summary>
        private bool loaderIsShown, serviceIsCallingLoader;

        internal ServiziStatoConti.InteractorServiziStatoConti interactorServiziStatoConti;

        /// <summary>
        /// Filled by CheckPayDomWrongIsRequired from the saved record and read by
        /// CallPayDomWrongFromAppKilledOrCrashed, so the check must run before the cancellation
        /// call.
        /// </summary>
        private string idPaymentFromShared;
        private string actionPayTypeFromShared;

        /// <summary>
        /// The interactor stays null with this constructor, since it is readonly and only the other
        /// two constructors assign it.
        /// </summary>
        public SiaPresenter()
        {
        }

        /// <summary>
        /// For domiciliation: the card supplies the supply code sent on confirmation, and the
        /// feasibility response feeds the thank-you page and analytics.
        /// </summary>
        public SiaPresenter(InterfaceSia interfaceSia, Card card, FattibilitaMMPResponse responseFattMMP, ActionPayment action)
        {
            this._commodity = card.commodity;
            this._card = card;
            this._responseFattMMP = responseFattMMP;
            this._iview = interfaceSia;
            this._action = action;
            this.SetInterfaceSiaInstance(interfaceSia);
            this.interactor = new SiaInteractor(this._iview);
        }

        /// <summary>
        /// With a null model it returns before setting anything, which leaves the view, interactor
        /// and action unset.
        /// </summary>
        public SiaPresenter(InterfaceSia interfaceSia, SiaPagamentiModel pagamentiModel, ActionPayment action)
        {
            if (pagamentiModel == null)
            {
                return;
            }
            this._iview = interfaceSia;
            this.interactor = new SiaInteractor(this._iview);
            this._action = action;
            this._pagamentiModel = pagamentiModel;
            this.SetInterfaceSiaInstance(interfaceSia);
        }

        /// <summary>
        /// Order matters. A leftover record is first reported as cancelled; then a new payment is
        /// requested, and its id and type are saved over the old record before the form opens.
        /// Example: idPagamento P1 is saved as "P1/M", or as "P1/QRCODE" for QR_CODE_SIA. A null
        /// response saves nothing and leaves the loader shown.
        /// </summary>
        public async Task CallGetUrlPagamenti(ActionPayment tipo)
        {
            this.ShowLoaderIfAllowed();
            
            if (this.CheckPayDomWrongIsRequired())
            {
                await this.CallPayDomWrongFromAppKilledOrCrashed();
            }

            this._paymentModeResponse = await this.interactor.GetUrlPaga(this._pagamentiModel, tipo);
            if (this._paymentModeResponse != null)
            {
                ServiceBoot.Instance.GetShareSettings.Set("paymentData" + SessionManager.Instance.Username, this._paymentModeResponse.idPagamento + "/" + (this._action == ActionPayment.QR_CODE_SIA ? AnnullaOperazioneSiaRequest.TipoPagamento.QRCODE : AnnullaOperazioneSiaRequest.TipoPagamento.M).ToString(), true);
                this.OpenPagamentiWebView(this._paymentModeResponse);
            }
        }

        /// <summary>
        /// Returns true only when the saved value splits on '/' into exactly two parts, and stores
        /// the id and type in the fields. An empty or cleared value, or an id that itself contains
        /// '/', returns false and leaves the fields unchanged.
        /// </summary>
        private bool CheckPayDomWrongIsRequired()
        {
            string keys = ServiceBoot.Instance.GetShareSettings.GetString("paymentData" + SessionManager.Instance.Username, true);

            if (!string.IsNullOrEmpty(keys))
            {
                var splitKeys = keys.Split('/');
                if (splitKeys != null && splitKeys.Length == 2)
                {
                    idPaymentFromShared = splitKeys[0];
                    actionPayTypeFromShared = splitKeys[1];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keeps the response because its NUMORD is needed later by the confirmation and
        /// cancellation calls.
        /// </summary>
        public async Task CallGetUrlDomiciliazione(bool isModifica, PaymentType paymentType)
        {
            ShowLoaderIfAllowed();

            this._isModifica = isModifica;
            this.domiciliationModeResponse = await this.interactor.GetUrlDomiciliazione(this._card, this._isModifica, paymentType);
            if (this.domiciliationModeResponse != null)
            {
                this.OpenDomicilazioneWebView(this.domiciliationModeResponse, paymentType);
            }
        }

        /// <summary>
        /// Confirms a domiciliation after the done callback, using the NUMORD from the earlier
        /// domiciliation response and the card's supply code. A null result shows the page
        /// SiaHelper builds for null responses. Exceptions are only logged, and no thank-you page
        /// is shown for them.
        /// </summary>
        public async Task UpdatePaymentModeAsync(string iban, string idTrans, string esito, string numeroOrdine)
        {
            try
            {
                this.ShowLoaderIfAllowed();
                // Blocks hides driven by navigation until the call returns.
                serviceIsCallingLoader = true;
                PaymentModeResponse paymentMode = await this.interactor.ConfermaDomiciliazione(iban, domiciliationModeResponse.NUMORD, this._card.codiceFornitura, idTrans, esito);
                this.HideLoaderIfAllowed();
                serviceIsCallingLoader = false;

                ThankYouModel thankYouModel = paymentMode == null ? SiaHelper.CreateThankModelForNullResponse() : SiaHelper.CreateThankYouModelForResponse(paymentMode, this._card, this._responseFattMMP, numeroOrdine);

                showPage(thankYouModel);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            finally
            {
                // Clears the flag and hides the loader whether the call completed or threw.
                this.HideLoaderIfAllowed();
                serviceIsCallingLoader = false;
            }
        }

        /// <summary>
        /// Shows the loader once; further calls do nothing until it is hidden. The flag is set even
        /// when no view is attached.
        /// </summary>
        void ShowLoaderIfAllowed()
        {
            if (!loaderIsShown)
            {
                _iview?.Loader(true);
                loaderIsShown = true;
            }
        }

        void HideLoaderIfAllowed()
        {
            if (loaderIsShown && !serviceIsCallingLoader)
            {
                _iview?.Loader(false);
                loaderIsShown = false;
            }
        }

        public void FirstPageLoaded()
        {
            HideLoaderIfAllowed();
        }

        /// <summary>
        /// Reads under the same static lock that SetInterfaceSiaInstance uses.
        /// </summary>
        public InterfaceSia GetInterfaceSiaInstance()
        {
            lock (lockerSiaInterface)
            {
                return this._iview;
            }
        }

        public void SetInterfaceSiaInstance(InterfaceSia interfaceSia)
        {
            lock (lockerSiaInterface)
            {
                this._iview = interfaceSia;
            }
        }

        /// <summary>
        /// Overload that loads a raw URL instead of a POST form.
        /// </summary>
        private void OpenDomicilazioneWebView(string url)
        {
            GWLogInteractor.LogToServer("flow=domiciliazione;fase=avvio;" + url, GWLogTypes.NEPOS_OUTBOUND);
            this._iview?.LoadHtml(url);
        }

        /// <summary>
        /// Builds the POST form for the domiciliation gateway, putting each response field under
        /// its own key.
        /// </summary>
        private void OpenDomicilazioneWebView(DomiciliationModeResponse response, PaymentType paymentType)
        {
            ConfigWebView configWebView = new ConfigWebView();
            configWebView.SetMethod(ConfigWebView.HttpMethodEnum.POST);
            configWebView.SetUrl(response.URL);
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "NUMORD", response.NUMORD },
                { "IDNEGOZIO", response.IDNEGOZIO },
                { "REQREFNUM", response.REQREFNUM },
                { "URLDONE", response.URLDONE },
                { "URLBACK", response.URLBACK },
                { "EMAIL", response.EMAIL },
                { "TIPORICHIESTA", response.TIPORICHIESTA },
            };

            // Saved in the session so the request type stays available after this method returns.
            SessionManager.Instance.TipoRichiestaDomiciliazione = response.TIPORICHIESTA;

            parameters.Add("CODUTENZA", response.CODUTENZA);
            parameters.Add("DESCRSOTT", response.DESCRSOTT);
            parameters.Add("CODIND", response.CODIND);
            parameters.Add("CODUTENTE", response.CODUTENTE);
            parameters.Add("MAC", response.MAC);

            // The DSDATA value is posted only for credit-card domiciliation, under the key
            // THREEDSDATA.
            if (paymentType == PaymentType.CARTA_CREDITO)
            {
                parameters.Add("THREEDSDATA", response.DSDATA);
            }

            configWebView.SetParameters(parameters);

            // Wrapped so that a failure while logging the form does not stop the web view from
            // loading.
            try
            {
                GWLogInteractor.LogToServer("flow=domiciliazione;fase=avvio;" + configWebView, GWLogTypes.NEPOS_OUTBOUND);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            this._iview?.LoadHtml(configWebView);
        }

        /// <summary>
        /// Posts the payment response to its URL as a form. PAGE is always MASTER, and DSDATA goes
        /// under the key 3DSDATA here.
        /// </summary>
        private void OpenPagamentiWebView(PaymentModeResponse response)
        {
            ConfigWebView configWebView = new ConfigWebView();

            configWebView.SetMethod(ConfigWebView.HttpMethodEnum.POST);

            configWebView.SetUrl(response.url);

            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "VALUTA", response.VALUTA },
                { "LINGUA", response.LINGUA },
                { "IMPORTO", response.IMPORTO },
                { "IDNEGOZIO", response.IDNEGOZIO },
                { "NUMORD", response.NUMORD },
                { "URLDONE", response.URLDONE },
                { "URLBACK", response.URLBACK },
                { "URLMS", response.URLMS },
                { "TCONTAB", response.TCONTAB },
                { "TAUTOR", response.TAUTOR },
                { "OPTIONS", response.OPTIONS },
                { "EMAIL", response.EMAIL },
                { "EMAILESERC", response.EMAILESERC },
                { "TAXID", response.TAXID },
                { "NOME", response.NOME },
                { "COGNOME", response.COGNOME },
                { "DESCRORD", response.DESCRORD },
                { "URLMSHEADER", response.URLMSHEADER },
                { "MAC", response.MAC },
                { "3DSDATA", response.DSDATA },
                { "PAGE", "MASTER"}
            };

            configWebView.SetParameters(parameters);

            try
            {
                GWLogInteractor.LogToServer("flow=pagamenti;fase=avvio;" + configWebView, GWLogTypes.NEPOS_OUTBOUND);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            this._iview?.LoadHtml(configWebView);
        }

        /// <summary>
        /// Reports the payment recorded in shared settings as cancelled, using the id and type
        /// captured by CheckPayDomWrongIsRequired. Errors are logged and not rethrown, so a new
        /// payment still starts.
        /// </summary>
        public async Task CallPayDomWrongFromAppKilledOrCrashed()
        {
            try
            {
                AnnullaOperazioneSiaRequest request = new AnnullaOperazioneSiaRequest() { processo = AnnullaOperazioneSiaRequest.Processo.pagamento.ToString(), tipoOperazione = AnnullaOperazioneSiaRequest.TipoOperazione.Annulla.ToString(), paginaDestinazione = string.Empty, idPagamento = idPaymentFromShared, tipoPagamento = actionPayTypeFromShared };
                Logger.Log("CallPayDomWrongFromAppKilledOrCrashed - In Avvio");
                await interactor.TracciaAnnullamentoSia(request);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Logger.Log("CallPayDomWrongFromAppKilledOrCrashed - Non Avviato");
            }
        }

        /// <summary>
        /// Reports a cancellation for the current flow: domiciliation sends the order number, and
        /// other flows send the payment id. annullatoInApp true sends Annulla; false sends Back, as
        /// the back callback does. The request is fired without waiting. A missing response object
        /// throws inside the try and is logged as not started.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "NewLoyalty.Utils.Logger.Log(System.String)", Justification = "Logging non deputato alla localizzazione")]
        public void TracciaAnnullamentoSia(bool annullatoInApp = true)
        {
            try
            {
                AnnullaOperazioneSiaRequest request = new AnnullaOperazioneSiaRequest();
                string processo = AnnullaOperazioneSiaRequest.Processo.pagamento.ToString();

                if (_action == ActionPayment.DOMICILIAZIONE_SIA)
                {
                    processo = AnnullaOperazioneSiaRequest.Processo.domiciliazione.ToString();
                    request.numeroOrdine = this.domiciliationModeResponse.NUMORD;
                }
                else
                {
                    request.idPagamento = this._paymentModeResponse.idPagamento;
                }

                request.processo = processo;
                request.tipoOperazione = (annullatoInApp ? AnnullaOperazioneSiaRequest.TipoOperazione.Annulla : AnnullaOperazioneSiaRequest.TipoOperazione.Back).ToString();
                request.paginaDestinazione = string.Empty;
                // QR_CODE_SIA maps to QRCODE and every other action to M, matching the value saved
                // when the payment started.
                request.tipoPagamento = _action == ActionPayment.QR_CODE_SIA ? AnnullaOperazioneSiaRequest.TipoPagamento.QRCODE.ToString() : AnnullaOperazioneSiaRequest.TipoPagamento.M.ToString();
                Logger.Log("TracciaAnnullamentoSia - In Avvio");
                this.interactor.TracciaAnnullamentoSia(request).ContinueWith(arg => { });
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Logger.Log("TracciaAnnullamentoSia - Non Avviato");
            }
        }

        /// <summary>
        /// Handles the URL the web view reaches after the gateway. The back URL traces a Back and
        /// closes the view; the done URL is parsed for the outcome; any other URL does nothing.
        /// </summary>
        public void OnCheckCallBack(string urlWidhParams)
        {
            ThankYouModel model = new ThankYouModel();
            model.CloseTypeEvent = CloseEventType.SIAWEBVIEW;
            urlWidhParams = urlWidhParams == null ? "" : urlWidhParams;

            // Decoded first, so the callback markers and query values match even when the whole
            // URL arrives percent-encoded.
            urlWidhParams = WebUtility.UrlDecode(urlWidhParams);

            if (urlWidhParams.Contains("https://www.utility.example/app/callback.html"))
            {
                Logger.Log("SIA-WEBVIEW->CALLBACK URLBACK:");
                GWLogInteractor.LogToServer("flow=" + _action.ToString() + ";userAction=back", GWLogTypes.NEPOS_INBOUND);
                this.TracciaAnnullamentoSia(false);
                // Closes without showing any thank-you page.
                this._iview?.CloseImmediately();
                return;
            }

            if (urlWidhParams.Contains("https://www.utility.example/app/calldone.html"))
            {
                // Removes the literal text urlDone before the query is split.
                urlWidhParams = urlWidhParams.Replace("urlDone", "");

                var dictionary = CreateDictionary(urlWidhParams);

                // Masks every iban value in the logged URL, case-insensitively, keeping only the
                // "iban=" prefix.
                Logger.Log("SIA-WEBVIEW->CALLBACK URLDONE - START - Parameter:" + System.Text.RegularExpressions.Regex.Replace(urlWidhParams, "(?i)(iban=)[^&]+", "$1***"));

                if (urlWidhParams != null)
                {
                    bool isOk = IsEsitoOk(GetParameter("esito", dictionary));
                    string codiceEsito = GetParameter("codiceEsito", dictionary);
                    string idTrans = GetParameter("IDTRANS", dictionary);
                    string numord = GetParameter("NUMORD", dictionary);
                    string iban = GetParameter("iban", dictionary);
                    bool isDomiciliazione = _action.Equals(ActionPayment.DOMICILIAZIONE_SIA);
                    string copyFlagEsito = GetParameter("esito", dictionary);

                    // The raw esito value decides success: only "00" or "09" count as OK, and any
                    // other value, including a missing one, is KO. That same value becomes the
                    // code used to pick the page copy. Example: esito=09 gives an OK page.
                    isOk = copyFlagEsito == "00" || copyFlagEsito == "09";
                    codiceEsito = copyFlagEsito;

                    // Logs only whether an IBAN was present, never its value.
                    string ibanLog = string.IsNullOrEmpty(iban) ? string.Empty : "***";
                    Logger.Log("SIA-WEBVIEW->CALLBACK URLDONE(flow=" + _action.ToString() + ";esito=ESITO_" + isOk.ToString() + ";codiceEsito=" + codiceEsito + ";IDTRANS=" + idTrans + ";IBAN=" + ibanLog + ";NUMORD=" + numord);
                    GWLogInteractor.LogToServer("flow=" + _action.ToString() + ";esito=ESITO_" + isOk.ToString() + ";codiceEsito=" + codiceEsito + ";IDTRANS=" + idTrans + ";IBAN=" + ibanLog + ";NUMORD=" + numord, GWLogTypes.NEPOS_INBOUND);

                    codiceEsito = codiceEsito ?? string.Empty;
                    // The copy lookup runs for both outcomes; the second argument is true for
                    // payments and false for domiciliation.
                    var copyTitleSub = SiaHelper.GetTitleAndDescriptionForKOPage(codiceEsito.ToUpper(), !isDomiciliazione);

                    if (isOk)
                    {
                        this.paymentWasSuccessful = true;
                        model.typeThankYouPage = TypeThankYouPage.OK_PAGE;
                        model.Title = copyTitleSub.Item1;
                        model.SubTitle = copyTitleSub.Item2;
                        model.FirstButton = "CHIUDI";
                        model.SubTitle += GetInfoTransaction(idTrans, numord).ToString();

                        // Domiciliation still needs a server confirmation, which shows its own
                        // thank-you page when it finishes. Payments clear the saved record so the
                        // next start does not report them as cancelled.
                        if (_action.Equals(ActionPayment.DOMICILIAZIONE_SIA))
                        {
                            this.UpdatePaymentModeAsync(iban, idTrans, codiceEsito, numord).ContinueWith(arg => { });
                        }
                        else
                        {
                            model.IsPagamentoOK = true;
                            ServiceBoot.Instance.GetShareSettings.Set("paymentData" + SessionManager.Instance.Username, string.Empty, true);
                            this.showPage(model);
                        }
                        return;

                    }
                    else
                    {
                        // On failure the StatoConti entry is removed: by instalment plan number
                        // for instalments, otherwise by invoice id. Without a payment model
                        // nothing is removed.
                        this.interactorServiziStatoConti = new ServiziStatoConti.InteractorServiziStatoConti();

                        if (this._pagamentiModel != null && this._pagamentiModel.IsRata)
                        {
                            this.interactorServiziStatoConti.EliminaStatoConti(null, null, this._pagamentiModel.numPianoRata);
                        }
                        else if (this._pagamentiModel != null)
                        {
                            this.interactorServiziStatoConti.EliminaStatoConti(null, this._pagamentiModel.IdFattura, null);
                        }

                        model.typeThankYouPage = TypeThankYouPage.KO_PAGE;
                        model.Title = copyTitleSub.Item1;
                        model.SubTitle = copyTitleSub.Item2;
                        model.FirstButton = "CHIUDI";
                        model.SubTitle += GetInfoTransaction(idTrans, numord).ToString();

                        // Rereads the saved record so the cancellation uses its id and type. It
                        // runs only when SiaHelper classifies the code, and it is not awaited.
                        if (CheckPayDomWrongIsRequired() && SiaHelper.IsPayDomWrongCode(codiceEsito))
                        {
                            CallPayDomWrongFromAppKilledOrCrashed();
                        }
                    }

                    // Reached only for KO outcomes, since the OK paths return earlier.
                    this.showPage(model);
                }
            }

        }

        /// <summary>
        /// Sends analytics by flow before showing the page. Payments with a model are tracked as
        /// instalment or bill, other non-QR flows by the CTA in the feasibility tracking model, and
        /// QR payments as OK or KO. The page is shown even when no branch matches.
        /// </summary>
        private void showPage(ThankYouModel model)
        {
            if (_action != ActionPayment.QR_CODE_SIA && _pagamentiModel != null)
            {
                ConstantAnalytics.TrackThankYouPage(ConstantAnalytics.Type.ThankPage_Sia_PagaOra, model.typeThankYouPage, string.Empty, _pagamentiModel.IsRata ? "pagamento rata:" : "pagamento bolletta:");

                if (model.typeThankYouPage == TypeThankYouPage.OK_PAGE)
                {
                    string label = _pagamentiModel.IsRata ? "pagamento rata:" : "pagamento bolletta:";
                    ConstantAnalytics.ActionThankYouPage(ConstantAnalytics.Type.ThankPage_Sia_PagaOra, TypeThankYouPage.OK_PAGE, label);
                }
            }
            else if (_action != ActionPayment.QR_CODE_SIA && _responseFattMMP != null && _responseFattMMP.trackingModel != null)
            {
                string label = string.Empty;

                // A CTA not listed here leaves the label empty.
                switch (this._responseFattMMP.trackingModel.Action)
                {
                    case TrackingModel.CTA.ATTIVA_CARTA:
                        label = "attiva carta";
                        break;
                    case TrackingModel.CTA.ATTIVA_PAYPAL:
                        label = "attiva paypal";
                        break;
                    case TrackingModel.CTA.MODIFICA_CARTA:
                        label = "modifica carta";
                        break;
                    case TrackingModel.CTA.MODIFICA_CONTO_PAYPAL:
                        label = "modifica paypal";
                        break;
                    case TrackingModel.CTA.REVOCA_CARTA:
                        label = "revoca carta";
                        break;
                    case TrackingModel.CTA.REVOCA_PAYPAL:
                        label = "revoca paypal";
                        break;

                }

                ConstantAnalytics.TrackThankYouPage(ConstantAnalytics.Type.ThankPage_ModalitaPagamento_Operazione, model.typeThankYouPage, label, "modalita di pagamento:");

            }
            else if (_action == ActionPayment.QR_CODE_SIA)
            {
                ConstantAnalytics.QrCode qrCodeAction = model.typeThankYouPage == TypeThankYouPage.OK_PAGE ? ConstantAnalytics.QrCode.Esito_ok : ConstantAnalytics.QrCode.Esito_ko;
                ConstantAnalytics.TracciaQrCode(qrCodeAction);
            }
            _iview?.ShowThankYouPage(model);
        }

        /// <summary>
        /// Builds the generic KO page from an empty code for the current flow.
        /// </summary>
        public void ShowKOPage()
        {
            ThankYouModel model = new ThankYouModel();
            model.CloseTypeEvent = CloseEventType.SIAWEBVIEW;
            model.typeThankYouPage = TypeThankYouPage.KO_PAGE;

            bool isDomiciliazione = _action.Equals(ActionPayment.DOMICILIAZIONE_SIA);
            var copyTitleSub = SiaHelper.GetTitleAndDescriptionForKOPage(string.Empty, !isDomiciliazione);

            model.Title = copyTitleSub.Item1;
            model.SubTitle = copyTitleSub.Item2;
            model.FirstButton = "CHIUDI";

            showPage(model);
        }

        /// <summary>
        /// Unlike the other view calls, this one does not check the view for null.
        /// </summary>
        public void ShowExitDialog(bool isChoice)
        {
            Logger.Log("LOG SIA-WEBVIEW->ShowExitDialog");
            var model = CreateConfermaModel(isChoice);
            GWLogInteractor.LogToServer("fase=ShowExitDialog;", GWLogTypes.NEPOS_INBOUND);
            _iview.ShowExitDialog(model);
        }

        /// <summary>
        /// Checks the URL as received and, only if no marker is found, checks it again after
        /// URL-decoding.
        /// </summary>
        public bool IsCallBackSIA(string urlWidhParams)
        {
            var result = urlWidhParams.Contains("https://www.utility.example/app/callback.html") || urlWidhParams.Contains("https://www.utility.example/app/calldone.html");

            Logger.Log("SIA-WEBVIEW->IS_CALLBACK(" + result + ") - URL:" + urlWidhParams);

            if (!result)
            {
                urlWidhParams = WebUtility.UrlDecode(urlWidhParams);

                result = urlWidhParams.Contains("https://www.utility.example/app/callback.html") || urlWidhParams.Contains("https://www.utility.example/app/calldone.html"); ;
            }

            return result;
        }

        /// <summary>
        /// isChoice adds the Annulla button and shows the cancel option; otherwise only Esci is
        /// offered.
        /// </summary>
        public static ConfermaModel CreateConfermaModel(bool isChoice)
        {
            var model = new ConfermaModel();

            model.Title = "Solo un attimo...";
            model.SubTitle = "Se annulli le modifiche perderai i dati non salvati. Confermi di voler uscire?";
            model.FirstButton = "Esci";

            if (isChoice)
            {
                model.SecondButton = "Annulla";
            }

            model.ShowCancelButton = isChoice;
            return model;
        }

        /// <summary>
        /// Paired with NavigationEnded; the hide is skipped while the confirmation call is running.
        /// </summary>
        public void NavigationStarted()
        {
            this.ShowLoaderIfAllowed();
        }

        public void NavigationEnded()
        {
            this.HideLoaderIfAllowed();
        }

        #region Private Methods
        /// <summary>
        ///     Valorizzazione dei titoli e della descrizione nella thank you page.
        /// </summary>
        private string GetDefaultTitle(bool isOk, ActionPayment action)
        {
            // Picks the copy by outcome and flow, then fills in the customer name. ReplaceCopyTag
            // returns an empty string when no name is known, so the title is empty in that case.
            var result = string.Empty;

            if (!isOk)
            {
                result = action.Equals(ActionPayment.DOMICILIAZIONE_SIA) ? "Ops! La richiesta non è andata a buon fine" : "Ops! Il pagamento non è andato a buon fine";
            }
            else
            {
                result = action.Equals(ActionPayment.DOMICILIAZIONE_SIA) ? "La domiciliazione è stata attivata con successo" : "Il pagamento è stato effettuato con successo";
            }

            result = this.ReplaceCopyTag(result);

            return result;
        }

        private string GetDefaultSubTitle(bool isOk, ActionPayment action)
        {
            // Same selection as GetDefaultTitle, with longer texts that contain the name tag.
            var result = string.Empty;

            if (!isOk)
            {
                result = action.Equals(ActionPayment.DOMICILIAZIONE_SIA) ? "Ciao <name>, ti comunichiamo che la richiesta di domiciliazione non è andata a buon fine. Ti consigliamo di verificare le informazioni inserite e di riprovare." : "Grazie <name>, il pagamento non è andato a buon fine, ti chiediamo di riprovare.";
            }
            else
            {
                result = action.Equals(ActionPayment.DOMICILIAZIONE_SIA) ? "Grazie <name>,  ti comunichiamo che la domiciliazione è stata effettuata con successo. D'ora in poi i pagamenti verranno addebitati direttamente sul tuo conto corrente." : "Grazie <name>, il pagamento è andato a buon fine, riceverai per email la ricevuta di pagamento.";
            }

            result = this.ReplaceCopyTag(result);

            return result;
        }

        /// <summary>
        /// Strips comma and dot separators, then drops one leading zero at length three and again
        /// at length two. Example: "0,50" becomes "050" and then "50"; "0,05" becomes "005", then
        /// "05", then "5".
        /// </summary>
        private string GetNoDecimal(string importo)
        {
            string noDecimal = importo.Replace(",", "").Replace(".", "");

            if (noDecimal.Length == 3 && noDecimal.Substring(0, 1).Contains("0")) noDecimal = noDecimal.Substring(1, 2);

            if (noDecimal.Length == 2 && noDecimal.Substring(0, 1).Contains("0")) noDecimal = noDecimal.Substring(1, 1);

            return noDecimal;
        }

        /// <summary>
        /// Parses the done query into a dictionary keyed by upper-cased names. Example:
        /// "esito=00&amp;IDTRANS=77" gives ESITO=00 and IDTRANS=77. A token without '=' is stored
        /// under "other". The duplicate check uses the key before upper-casing, and anything after
        /// a second '=' in a token is dropped.
        /// </summary>
        private Dictionary<string, string> CreateDictionary(string urlResponse)
        {
            var result = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(urlResponse))
            {
                return result;
            }

            urlResponse = urlResponse.Replace("https://www.utility.example/app/calldone.html?", "");

            var splittedParams = urlResponse.Split('&');

            if (splittedParams != null)
            {
                foreach (var param in splittedParams)
                {
                    var splittedParam = param.Split('=');
                    if (splittedParam[0] != null && !result.ContainsKey(splittedParam[0]))
                    {
                        if (splittedParam.Length == 1)
                        {
                            result.Add("other", splittedParam[0]);
                        }
                        else if (splittedParam.Length > 1)
                        {
                            result.Add(splittedParam[0].ToUpper(), splittedParam[1]);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Matches by upper-casing the key, as CreateDictionary does. Returns an empty string for
        /// an empty key or dictionary, but null when the key is absent, so callers must allow for
        /// null.
        /// </summary>
        private string GetParameter(string paramKey, Dictionary<string, string> dictionary)
        {
            var result = string.Empty;

            if (string.IsNullOrEmpty(paramKey) || (dictionary == null) || ((dictionary != null) && (dictionary.Count == 0)))
            {
                return result;
            }

            dictionary.TryGetValue(paramKey.ToUpper(), out result);
            return result;
        }

        private bool IsEsitoOk(string esito)
        {
            // Case-insensitive: "ok" and "00" pass, and null fails.
            if (esito == null)
            {
                return false;
            }

            return esito.ToUpper().Equals("OK") || esito.ToUpper().Equals("00");
        }

        private string ReplaceCopyTag(string copy)
        {
            // Replaces the name tag with the customer name from the session, upper-cased.
            if (!string.IsNullOrEmpty(copy) && SessionManager.Instance.datiAnagraficiResponse != null && SessionManager.Instance.datiAnagraficiResponse.name != null)
            {
                return NewLoyalty.Utils.TagManager.ReplaceString(copy, TAG.TAG_NAME, SessionManager.Instance.datiAnagraficiResponse.name.ToUpper());
            }
            else
            {
                return string.Empty;
            }
        }

        public string GetNavigationTitle()
        {
            // Payment and QR flows share one title; any other action gets an empty title.
            if (_action.Equals(ActionPayment.PAGAMENTO_SIA) || _action.Equals(ActionPayment.QR_CODE_SIA))
            {
                return "Paga Ora";
            }
            else if (_action.Equals(ActionPayment.DOMICILIAZIONE_SIA))
            {
                return "Addebito diretto";
            }
            else
            {
                return string.Empty;
            }
        }

        private string GetInfoTransaction(string idTrans, string numord)
        {
            // Example: IDTRANS T1 and NUMORD N1 give "(IDTRANS:T1-NUMORD:N1)". The closing
            // parenthesis is added only when a NUMORD is present.
            var result = "(";

            if (!string.IsNullOrEmpty(idTrans))
            {
                result +="IDTRANS:" + idTrans + "-";
            }

            if (!string.IsNullOrEmpty(numord))
            {
                result+= "NUMORD:" + numord + ")";
            }

            return result;
        }
        #endregion

    }
}
