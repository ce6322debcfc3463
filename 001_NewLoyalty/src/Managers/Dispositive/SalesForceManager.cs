/*
 * Drives a web-view flow for a numbered dispositive operation. It loads the server configuration,
 * fills the SalesForceContainer, starts the page through JavaScript, then handles the JSON
 * requests the page posts back. The expected order is GetDispositiveConfigurations, InitContainer,
 * then ProcessTheJsonMessage per message. TimeOutFinished, CheckAbortProcess and
 * ActionCloseWebview are the other exits. UI calls go through a static, lock-guarded
 * InterfaceSalesForce that is cleared when the flow ends, so later calls do nothing. Stopwatches
 * time the page-ready, navigation, loading and abort phases for server logs.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using NewLoyalty.Models.Rest;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Dispositive.Services;
using NewLoyalty.Helper.Dispositive;
using NewLoyalty.Utils;
using NewLoyalty.Enumerators;
using NewLoyalty.Enumerators.Dispositive;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using Newtonsoft.Json;
using NewLoyalty.Interface.Salesforce;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Models.AppConfig;

namespace NewLoyalty.Managers.Dispositive
{
    public class SalesForceManager
    {
        /// <summary>
        /// Guards only the reads and writes of the static interfacesf reference, not the calls made
        /// on it.
        /// </summary>
        static object lockerSFInterface = new object();
        /// <summary>
        /// Static, so it is shared by every SalesForceManager instance. Building a new manager
        /// replaces the view used by earlier ones, and setting it to null stops UI output for all
        /// of them.
        /// </summary>
        private static InterfaceSalesForce interfacesf;
        private SalesForceContainer container;
        /// <summary>
        /// Static flags shared across instances. The start flag is set when the page reports
        /// startProcess, and the abort flag is set when the app sends abortProcess. Both are reset
        /// whenever a configuration is loaded.
        /// </summary>
        private static bool isStartProcess;
        private static bool isAppAbortProcess;
        /// <summary>
        /// Per instance. Set by endProcess and cleared at the end of TimeOutFinished.
        /// </summary>
        private bool isEndProcess;
        private ConfigurationSalesForce csf;
        /// <summary>
        /// Last valid message from the page. Its FlowData supplies the process id and name for the
        /// timing log lines. Whether it is set decides if ShowThankYouPage tracks the real page
        /// type or KO.
        /// </summary>
        private MessageJson model;
        /// <summary>
        /// True while the exit confirmation is open. A thank-you page produced in that time is held
        /// in TYPageInCoda instead of being shown.
        /// </summary>
        private bool isShowAlertSiNo;
        /// <summary>
        /// Page-ready timer, started by InitContainer just before the page is initialised and
        /// stopped on startProcess.
        /// </summary>
        private Stopwatch watchPaginaPronta = null;
        /// <summary>
        /// Navigation timer, started on startProcess and stopped on endProcess or by WatchStop on
        /// timeout.
        /// </summary>
        private Stopwatch watchDurataNavigazione = null;
        private Stopwatch watchDurataAbort = null;
        private Stopwatch watchDurataLoading = null;
        private ThankYouModel TYPageInCoda = null;

        public SalesForceManager(InterfaceSalesForce interfacesf)
        {
            SetInterfaceSFInstance(interfacesf);
        }

        /// <summary>
        /// Static variant that fetches the configuration without touching a container or view. It
        /// still resets the shared start and abort flags. Returns null when the payload is missing
        /// or of another type, or on any exception, which is logged.
        /// </summary>
        public static async Task<GetDispositivesConfResponse> GetDispositivesConfigurations(string chiaveServizio, string codiceFornitura)
        {
            try
            {
                isStartProcess = false;
                isAppAbortProcess = false;
                GetDispositivesConfResponse response = null;
                DispositiveInteractor interactor = new DispositiveInteractor();
                var res = await interactor.GetDispositivesConfigurations(chiaveServizio, codiceFornitura, false);
                if (res != null && res.Data is GetDispositivesConfResponse)
                {
                    response = res.Data as GetDispositivesConfResponse;
                }
                return response;
            }
            catch(Exception e)
            {
                Logger.Log(e);
            }
            return null;
        }

        /// <summary>
        /// Decides whether the next stopLoading is logged as the first loading phase. Cleared after
        /// the first one.
        /// </summary>
        private bool isPrimoLoading = true;
        private DispositiveInteractor interactor;


        /// <summary>
        /// Get App Configurations from server
        /// </summary>
        /// <param name="container">Container.</param>
        public async Task GetDispositiveConfigurations(SalesForceContainer container)
        {
            // The container is shared with the caller and filled in place, and later steps read
            // it.
            this.container = container;
            isStartProcess = false;
            isAppAbortProcess = false;

            // The loader stays visible until the page sends startProcess or stopLoading, or until
            // the error branch below hides it.
            GetInterfaceSFInstance()?.ShowLoader(true,120);

            var chiaveServizio = SalesForceHelper.GetChiaveServizio(container.idDispositiva);
            // A response already cached on the container is reused, and the server is called only
            // when none is present.
            GetDispositivesConfResponse response = container.getDispConfResponse;
            this.interactor = new DispositiveInteractor();

            // Awaited before BuildConfiguration rewrites the HTML for this service key.
            await ConfigurationSalesForce.GetPropertyAsync();
            
            if (response == null)
            {
                var res = await interactor.GetDispositivesConfigurations(chiaveServizio, container.fornitura, container.contoTerzi);
                if (res != null && res.Data is GetDispositivesConfResponse)
                {
                    response = res.Data as GetDispositivesConfResponse;
                }
                // Stored back even when null, so a failed fetch is retried on the next call.
                container.getDispConfResponse = response;

            }        


            if (response != null)
            {
                response.HTML = ConfigurationSalesForce.BuildConfiguration(chiaveServizio, response.HTML);
            }
            
            // Raised whether or not a usable response arrived.
            interfacesf?.OnGetConfigurationFinished();
            csf = new ConfigurationSalesForce();

            // The web view opens only when the response has HTML, a non-blank AccountId and
            // TokenSFDC, and idDispositiva is between 0 and 7. Otherwise the loader is hidden and
            // an exit page with a single Ok button and the default error text is shown.
            if(response != null && !string.IsNullOrEmpty(response.HTML) && CheckGetDispositeConfResponse(response,container.idDispositiva))
            {
                csf.listErrori = response.CodiceErrore;
                csf.html =response.HTML;
                container.idUtente = response.AccountId;
                container.fornitura = response.AssetId;
                container.TokenSFDC = response.TokenSFDC;
                container.emailAnag = response.IndirizzoEmail;
                container.cellAnag = response.Cellulare;
                container.idReferente = response.IdContactTitolare;
                // Uses the transaction id from the response metadata and falls back to the
                // session's process id.
                container.idProcesso = response.Meta?.tid ?? SessionManager.Instance.IdProcesso.ToString();
                container.CfUtente = response.CfUtente;
                container.TokenApplicativo = response.TokenApplicativo;

                GetInterfaceSFInstance()?.ConfigurationWebView(csf);
            }
            else
            {
                GetInterfaceSFInstance()?.ShowLoader(false, 120);
                string[] str = new string[1];
                str[0] = "Ok";
                GetInterfaceSFInstance()?.ShowPageExitPage(SalesForceGestioneErrori.titleDefault, SalesForceGestioneErrori.msgDefaultSfdc, str);

            }
        }

        /// <summary>
        /// Has no side effects. For example, idDispositiva 8 or -1 fails even when both tokens are
        /// present.
        /// </summary>
        public bool CheckGetDispositeConfResponse(GetDispositivesConfResponse response, int idDispositiva)
        {
            if(response != null && 
            !string.IsNullOrWhiteSpace(response.AccountId)
            && !string.IsNullOrWhiteSpace(response.TokenSFDC)
            && idDispositiva >=0  && idDispositiva <= 7
            )
            {
                return true;
            }
            return false;
        }
        public void ViewOnReady()
        {
        }

        /// <summary>
        /// Builds the outcome page from the result code through SearchMsg, using the server error
        /// list held in csf. Any esito other than exactly "KO" gives an OK page with the FATTO
        /// button. KO gives the CHIUDI button.
        /// </summary>
        private void TYPage(string esito, string codiceEsito, string title, bool IsCloseDispositiva = false)
        {
            TYPageInCoda = null;
            TYPageInCoda = new ThankYouModel();

            Tuple<string, string> msgCodeTuple = SalesForceGestioneErrori.SearchMsg(codiceEsito, csf.listErrori);
            TYPageInCoda.SubTitle = msgCodeTuple.Item2;
            TYPageInCoda.Title = msgCodeTuple.Item1;
            TYPageInCoda.CloseTypeEvent = CloseEventType.DISPOSITIVA;
            
            bool isKOMessage = esito == "KO";

            TYPageInCoda.typeThankYouPage =isKOMessage ? TypeThankYouPage.KO_PAGE : TypeThankYouPage.OK_PAGE;
            TYPageInCoda.FirstButton = isKOMessage ? "CHIUDI" : "FATTO";

            // A successful outcome for idDispositiva 6 clears cached account-state data through
            // the interactor.
            if (TYPageInCoda.typeThankYouPage == TypeThankYouPage.OK_PAGE && 6 == container.idDispositiva)
            {
                new InteractorServiziStatoConti().EliminaCacheForRateizzaEPullToRefresch();
            }

            // While the exit confirmation is open the page is only queued. ClickedNoButtonAlert
            // shows it later, and ActionCloseWebview or CheckAbortProcess discard it.
            if (isShowAlertSiNo == false)
            {
                ConstantAnalytics.EeMotivoKoValue = codiceEsito;
                ShowThankYouPage(TYPageInCoda);
            }
            else
            {
                Logger.Log("TYPAGE wait for showalert SI NO");
            }
		}

        /// <summary>
        /// Called when the user declines to leave. Clears the alert flag and shows any outcome that
        /// arrived while the alert was open.
        /// </summary>
        public void ClickedNoButtonAlert()
        {
            isShowAlertSiNo = false;
            if (TYPageInCoda != null) {
                ShowThankYouPage(TYPageInCoda);
            }
        }

        /// <summary>
        /// Dispatches one page message by RequestAction. Messages without message, FlowData or an
        /// action are logged as errors and the loader is hidden. Unknown actions are ignored.
        /// Exceptions are logged and swallowed, so one bad message does not break the bridge.
        /// </summary>
        public void ProcessTheJsonMessage(MessageJson model)
        {
            try
            {
                if (model != null && model.message != null && model.message.FlowData != null && !string.IsNullOrEmpty(model.message.RequestAction))
                {
                    // Stored before dispatch so later timeout and error logs can reuse its process
                    // id and name.
                    this.model = model;
                    Logger.Log("SFDC Request:\n" + SalesForceHelper.ModelToJs(model));
                    switch (model.message.RequestAction)
                    {
                        case "startProcess":
                            // Timed only when InitContainer started the page-ready watch.
                            // Navigation timing begins at this point.
                            if (watchPaginaPronta != null)
                            {
                                watchPaginaPronta.Stop();
                                var m = $"processId[{model.message.FlowData.ID_PROCESSO}] dispositive[{model.message.FlowData.NOME_PROCESSO}] phase[{SFDCPhase.PAGE_LOADED}] millis[{watchPaginaPronta.ElapsedMilliseconds}]";
                                watchDurataNavigazione = Stopwatch.StartNew();
                                GWLogInteractor.LogToServer(m, GWLogTypes.TIMETRACK);
                            }
                            // Marks the flow as started, so CheckAbortProcess sends abortProcess
                            // instead of just closing the view.
                            isStartProcess = true;
                            GetInterfaceSFInstance()?.ShowLoader(false, 120);
                            break;

                        case "endProcess":
                            isEndProcess = true;

                            // Navigation time is logged only if startProcess started the timer.
                            if (watchDurataNavigazione != null )
                            {
                                watchDurataNavigazione?.Stop();
                                GWLogInteractor.LogToServer($"processId[{model.message.FlowData.ID_PROCESSO}] dispositive[{model.message.FlowData.NOME_PROCESSO}] phase[{SFDCPhase.NAV_DURATION}] millis[{watchDurataNavigazione?.ElapsedMilliseconds}]", GWLogTypes.TIMETRACK);
                            }

                            //lo spinner potrebbe rimanere attivo per la rotazione dell'utente
                            if(watchDurataLoading != null && watchDurataLoading.IsRunning)
                            {
                                watchDurataLoading?.Stop();
                                GWLogInteractor.LogToServer($"processId[{model.message.FlowData.ID_PROCESSO}] dispositive[{model.message.FlowData.NOME_PROCESSO}] phase[{SFDCPhase.LOADING_DURATION}] millis[{watchDurataLoading.ElapsedMilliseconds}]", GWLogTypes.TIMETRACK);
                            }

                            // After an abort started by the app no outcome page is shown. The view
                            // is closed and the shared interface is cleared.
                            if (isAppAbortProcess == true)
                            {
                                if(watchDurataAbort != null )
                                {
                                    watchDurataAbort?.Stop();
                                    GWLogInteractor.LogToServer($"processId[{model.message.FlowData.ID_PROCESSO}] dispositive[{model.message.FlowData.NOME_PROCESSO}] phase[{SFDCPhase.ABORT_DURATION}] millis[{watchDurataAbort.ElapsedMilliseconds}]", GWLogTypes.TIMETRACK);
                                    Logger.Log("isAppAbortProcess && REQUEST_ACTION_END_PROCESS : closeWebview");
                                }
                                
                                GetInterfaceSFInstance()?.CloseWebView();
                                SetInterfaceSFInstance(null);
                            }
                            else
                            {
                                // Cancellation codes close the view without an outcome page. Any
                                // other code goes to the thank-you page.
                                if (IsCanceledTapCTA(model.message.FlowData.CODICE_ESITO))
                                {
                                    GetInterfaceSFInstance()?.CloseWebView();
                                    SetInterfaceSFInstance(null);
                                }
                                else
                                {
                                    //double check fronte back
                                    if (isAppAbortProcess == false)
                                    {
                                        TYPage(model.message.FlowData.ESITO, model.message.FlowData.CODICE_ESITO, container.SFWebViewSettings.headerTitle, true);
                                    }
                                }
                            }
                            break;

                        case "startLoading":
                            // Each startLoading restarts the loading timer. stopLoading, or
                            // endProcess if it is still running, logs its duration.
                            watchDurataLoading = Stopwatch.StartNew();
                            GetInterfaceSFInstance()?.ShowLoader(true, 120);
                            break;

                        case "stopLoading":
                            if (watchDurataLoading != null)
                            {
                                watchDurataLoading?.Stop();
                                // The first completed loading is logged as FIRST_LOADING_DURATION,
                                // and later ones as LOADING_DURATION.
                                var dphase = (isPrimoLoading) ? SFDCPhase.FIRST_LOADING_DURATION : SFDCPhase.LOADING_DURATION;
                                GWLogInteractor.LogToServer($"processId[{model.message.FlowData.ID_PROCESSO}] dispositive[{model.message.FlowData.NOME_PROCESSO}] phase[{dphase}] millis[{watchDurataLoading.ElapsedMilliseconds}]", GWLogTypes.TIMETRACK);
                                isPrimoLoading = false;
                            }
                            GetInterfaceSFInstance()?.ShowLoader(false, 120);
                            break;

                        case "trackAnalytics":
                            // The section name comes from idDispositiva through
                            // IndividuaSezioneApp.
                            TrackAnalyticsDTM(new SalesforceTrackAnalystics(model, IndividuaSezioneApp()));
                            break;

                        case "logProcess":
                            Logger.Log("LOG_PROCESS>" + model.message.LogSFDC?.CONTENT);
                            break;

                        // Both actions share the promo code carried in FlowData.
                        case "requestGenMGM": // fallthrough
                        case "shareProcess":
                            ShareMGMCode(model.message.FlowData.CODICE_PROMO);
                            break;

                        case "showMoge":
                            GetInterfaceSFInstance()?.OpenMoge();
                            break;
                    }
                }
                else
                {
                    Logger.Log("SFDC Request Error:\n");
                    GetInterfaceSFInstance()?.ShowLoader(false, 120);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        //se arriva un certo codice response arrivato dalla SF non apparirai una page alert di esito, ma si dovrà chiudere la webview del dispositiva attuiale..
        public bool IsCanceledTapCTA(string code_esito)
        {
            // True only for the two cancellation codes. Null gives false.
            return code_esito != null && (code_esito.Equals(Constants.SFDC_CODE_CANC_DIS_BW_MASTER) || code_esito.Equals(Constants.SFDC_CODE_CANC_MMP_MASTER));
        }

        /// <summary>
        /// Builds share text for a promo code. A null code becomes empty. The link points to the
        /// presentation page with the code as a query parameter. Subject and body templates come
        /// from the server list by key, with built-in Italian fallbacks. The template receives the
        /// code, the link and the regulation link as {0}, {1} and {2}. The same text is passed for
        /// both message parameters.
        /// </summary>
        private void ShareMGMCode(string promoCode)
        {
            // if not found, it should be empty string
            promoCode = string.IsNullOrEmpty(promoCode) ? string.Empty : promoCode;

            // build link to portaituoiamici presentation page
            string reconstructedPromoCodeLink = UrlKeys.BaseServiceUrl + "/it/portaituoiamici-codiceamico?mgmcode=" + promoCode;

            var regulationLink = Link.GetUrl("regolamentoMGM");

            string mgmTitle = SalesForceGestioneErrori.GetMessageFromKey("PromoShareMgmSubject", csf.listErrori);
            string mgmEmailMsgTemplate = SalesForceGestioneErrori.GetMessageFromKey("PromoShareMgmMessageEmail", csf.listErrori);
            string mgmMessageText = String.Format(
                !string.IsNullOrEmpty(mgmEmailMsgTemplate) ? mgmEmailMsgTemplate : "Ciao, utilizzando il codice amico {0} riceverai un bonus di 30 euro per ogni contratto di fornitura di energia elettrica/gas che concluderai con Evvanix Energia. Clicca qui {1} e approfittane subito! Per maggiori informazioni visita la sezione dedicata {2}.",
                promoCode,
                reconstructedPromoCodeLink,
                regulationLink
            );

            string fallbackSubject = "Il tuo Codice Amico";

            GetInterfaceSFInstance()?.ShareMGMCode(!string.IsNullOrEmpty(mgmTitle) ? mgmTitle : fallbackSubject, mgmMessageText, mgmMessageText);
        }

        private void TrackAnalyticsDTM(SalesforceTrackAnalystics analystics)
        {
             // Null fields are dropped so the page receives only populated values. The JSON is
             // embedded as an object literal in a DTMTrack call and is also logged to the server.
             var json = JsonConvert.SerializeObject(analystics, Formatting.None,
                            new JsonSerializerSettings
                            {
                                NullValueHandling = NullValueHandling.Ignore
                            });             
             var jscall = String.Format("javascript:DTMTrack({0});", json);

            Logger.Log("SFDC Request TrackAnalyticsDTM: [" + jscall + "]");
            GWLogInteractor.LogToServer(json, GWLogTypes.DTM_ANALYTICS);
            GetInterfaceSFInstance()?.EvaluateJavascript(jscall);
        }

        /// <summary>
        /// Maps idDispositiva to an analytics section. Id 0 depends on contoTerzi. A null container
        /// or an unlisted id gives the default.
        /// </summary>
        private string IndividuaSezioneApp()
        {
            string sezioneOrigine = "non previsto"; //default

            if (container != null)
            {
                switch (container.idDispositiva)
                {
                    case 7: sezioneOrigine = "forniture"; break;
                    case 3: sezioneOrigine = "account"; break;
                    case 0: sezioneOrigine = container.contoTerzi ? "novita" : "forniture"; break;
                    case 2: sezioneOrigine = "forniture"; break;
                    case 1: sezioneOrigine = "forniture"; break;
                    case 4: sezioneOrigine = "novita"; break;
                    default: sezioneOrigine = "non previsto"; break;
                }
            }
            return sezioneOrigine;
        }

		/// <summary>
		/// Chooses the thank-you analytics type per idDispositiva. Ids not listed keep
		/// ThankPage_Moge. Id 3 also records an action on OK. Id 7 tracks a subscription event and
		/// returns before the generic call. Ids 4, 5 and 6 override the label. Runs only with a
		/// live interface, container and tracking model. Exceptions are logged by message only.
		/// </summary>
		private void TrackAnalytics(TypeThankYouPage status)
		{
			try
			{
				if(GetInterfaceSFInstance() != null && container != null && container.trackingModel != null)
                {
                    string app_ee_disp = container.trackingModel.GetEEDispositiva();
                    ConstantAnalytics.Type type = ConstantAnalytics.Type.ThankPage_Moge;
                    switch (container.idDispositiva)
                    {
                        case 3:
                            type = ConstantAnalytics.Type.ThankPage_Moge;
                            if (status == TypeThankYouPage.OK_PAGE)
                                ConstantAnalytics.ActionThankYouPage(type, status, app_ee_disp);
                            break;
                        case 0:
                            type = (container.trackingModel.Action == TrackingModel.CTA.AUTOLETTURA_CONTO_TERZI) 
                            ? ConstantAnalytics.Type.ThankPage_AutoletturaContoTerzi : ConstantAnalytics.Type.ThankPage_Autolettura;
                            break;
                        case 7:
                            ConstantAnalytics.TracciaSubscription(status == TypeThankYouPage.OK_PAGE
                                ? ConstantAnalytics.Subscription.actionNuovaEmailOk : ConstantAnalytics.Subscription.actionNuovaEmailko, "", "", false);
                            return;
                        case 2:
                            type = ConstantAnalytics.Type.ThankPage_BollettaWeb;
                            break;
                        case 1:
                            type = ConstantAnalytics.Type.ThankPage_ModPag;
                            break;
                        case 4:
                            type = ConstantAnalytics.Type.ThankPage_ModPag_mgm;
                            app_ee_disp = "porta i tuoi amici";
                            break;
                        case 5:
                            type = ConstantAnalytics.Type.ThankPage_Rettifica;
                            app_ee_disp = "rettifica bolletta";
                            break;
                        case 6:
                            type = ConstantAnalytics.Type.ThankPage_Rateizza;
                            app_ee_disp = "rateizza bolletta";
                            break;
                    }

                    ConstantAnalytics.TrackThankYouPage(type, status, app_ee_disp);
                }
            }
			catch (Exception e)
			{
				Logger.Log(e.Message);
			}
			
		}

        private void ShowInAppReview(ThankYouModel modeltyp)
        {
            var app = SessionManager.Instance.AppConfig?.app;
            // The in-app review flag is set only when the app configuration has an inappreview
            // section.
            if (app?.inappreview != null)
            {
                modeltyp.showInAppReview = true;
            }
        }

        /// <summary>
        /// Final step of a flow. For a successful idDispositiva 0 it may mark the verification
        /// cache for deletion and enables in-app review. It then tracks analytics and shows the
        /// page. Last, it clears the shared interface so further UI calls do nothing. Needs a
        /// non-null container.
        /// </summary>
        private void ShowThankYouPage(ThankYouModel modeltyp)
        {
            bool isOk = modeltyp.typeThankYouPage == TypeThankYouPage.OK_PAGE;

            // The cache flag is skipped for the third-party reading action.
            if (isOk && container.idDispositiva == 0 && container.trackingModel.Action != TrackingModel.CTA.AUTOLETTURA_CONTO_TERZI)
            {
                ServiceBoot.Instance.GetShareSettings.Set("DELETE_CACHE_VERIFICA", "DELETE_CACHE_VERIFICA", true);
            }

            if (container.idDispositiva == 0 && isOk)
            {
                ShowInAppReview(modeltyp);
            }

            // If no page message has been received, tracking records KO whatever the page type.
            TrackAnalytics(model != null ? modeltyp.typeThankYouPage : TypeThankYouPage.KO_PAGE);
            GetInterfaceSFInstance()?.ShowThankYouPage(modeltyp);
            SetInterfaceSFInstance(null);
        }

        /// <summary>
        /// Opens the confirmation unless skipConfirm is set. In both cases any queued outcome is
        /// dropped and the alert flag is set, so an outcome that arrives next waits for
        /// ClickedNoButtonAlert.
        /// </summary>
        public void ActionCloseWebview(bool skipConfirm = false)
        {
            isShowAlertSiNo = true;
            TYPageInCoda = null;

            if (!skipConfirm)
            {
                GetInterfaceSFInstance()?.ShowPageExitConfermation(SalesForceGestioneErrori.ConfermaModel());
            }
            else
            {
                GetInterfaceSFInstance()?.CloseWebView();
            }
        }

        /// <summary>
        /// Sends the container to the page as a JSON initContainer call, starting the page-ready
        /// timer just before. A null container is logged and turned into a KO outcome.
        /// </summary>
        public void InitContainer(SalesForceContainer container)
        {
            this.container = container;
            var jscall = string.Empty;
            if (container == null)
            {
                jscall = "ManagerSalesForce - Container NULL";
                Logger.Log("                                           ");
                Logger.Log(jscall);
                Logger.Log("                                           ");
                GWLogInteractor.LogToServer(jscall, GWLogTypes.SFDC_INIT_COMP);
                TYPage("KO", "INT_000", "");
                return;
            }

            jscall = container.ToString();

            Logger.Log("                                           ");
            Logger.Log($"SFDC: InitContainer: {jscall}");
            Logger.Log("                                           ");
            var javascript = CreateJsInitComponentSingleObj();

            watchPaginaPronta = Stopwatch.StartNew();
            GetInterfaceSFInstance()?.EvaluateJavascript(javascript);
            GWLogInteractor.LogToServer(jscall, GWLogTypes.SFDC_INIT_COMP);
        }

        /// <summary>
        /// Builds an initContainer call that passes twelve container fields as separate string
        /// arguments, in this fixed order.
        /// </summary>
        private string CreateJsInitComponentPlusObj()
        {
            return string.Format("javascript:initContainer('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}');",
                container.idProcesso, container.idUtente, container.emailUtente, container.fornitura, container.emailAnag, container.cellAnag,
                container.idReferente, container.gammaProd, container.tipoOp, container.alias, container.TokenSFDC, container.VisitorId);
        }

        /// <summary>
        /// Detaches the web-view settings and the cached configuration response so they are not
        /// serialised, then puts them back. The container is incomplete while this runs.
        /// </summary>
        private string CreateJsInitComponentSingleObj()
        {
            var swvs = container.SFWebViewSettings;
            var dicResp = container.getDispConfResponse;

            container.SFWebViewSettings = null;
            container.getDispConfResponse = null;

            var json = JsonConvert.SerializeObject(container, Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
            // Backslashes are doubled before quotes are escaped so the JSON fits inside a
            // single-quoted JavaScript string. The other order would double the backslashes added
            // for the quotes. Example: a value a'b is sent as a\'b.
            var returnCall = string.Format("javascript:initContainer('{0}')", json.Replace("\\", "\\\\").Replace("'", "\\'"));

            container.SFWebViewSettings = swvs;
            container.getDispConfResponse = dicResp;

            return returnCall;
        }

        /// <summary>
        /// Shows the WEBVIEW_0000 outcome and logs the elapsed page-ready time with the error
        /// message appended. Any exception is logged.
        /// </summary>
        public void ShowWebViewError(SalesForceContainer container, string message)
        {
            this.container = container;
            try
            {
                TYPage("KO", "WEBVIEW_0000", container.SFWebViewSettings.headerTitle);
                GWLogInteractor.LogToServer($"processId[{model?.message?.FlowData?.ID_PROCESSO}] dispositive[{model?.message?.FlowData?.NOME_PROCESSO}] phase[{SFDCPhase.PAGE_LOADED}] millis[{watchPaginaPronta.ElapsedMilliseconds}]" + message, GWLogTypes.GENERIC_ERROR);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        /// <summary>
        /// Stops every running timer and returns an elapsed time. Page-ready is checked last, so it
        /// wins over navigation. When neither is running, the input value is returned unchanged.
        /// </summary>
        private long WatchStop(long millis)
        {
            try
            {
                if(watchDurataLoading != null && watchDurataLoading.IsRunning)
                {
                    watchDurataLoading.Stop();
                }

                if(watchDurataAbort != null && watchDurataAbort.IsRunning)
                {
                    watchDurataAbort.Stop();
                }           

                if (watchDurataNavigazione != null && watchDurataNavigazione.IsRunning)
                {
                    millis = watchDurataNavigazione.ElapsedMilliseconds;
                    watchDurataNavigazione.Stop();
                }

                if(watchPaginaPronta != null && watchPaginaPronta.IsRunning)
                {
                    millis =  watchPaginaPronta.ElapsedMilliseconds;
                    watchPaginaPronta.Stop();
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
            return millis;
        }

        /// <summary>
        /// Handles the client timeout. It stops the timers, logs the elapsed time when a page
        /// message exists, shows the INT_0000 KO outcome and records KO analytics. The branches
        /// differ only in their log line. It then resets the end flag.
        /// </summary>
        public void TimeOutFinished(SalesForceContainer container)
        {
            Logger.Log("TIMEOUT");
            var codiceErrore = "INT_0000";

            this.container = container;
 
            long millis = 0;
            millis = WatchStop(millis);

            if (model != null && model.message != null && model.message.FlowData != null)
            {
                GWLogInteractor.LogToServer($"processId[{model.message.FlowData.ID_PROCESSO}] dispositive[{model.message.FlowData.NOME_PROCESSO}] phase[{SFDCPhase.TIMEOUT}] millis[{millis}]", GWLogTypes.TIMETRACK);
            }

			if (!isStartProcess && !isEndProcess)
			{
                Logger.Log("TIMEOUT isStartProcess false isEndProcess false");
                TYPage("KO", "INT_0000", container.SFWebViewSettings.headerTitle,true);
			}
			else if (isEndProcess)
			{
                Logger.Log("TIMEOUT isEndProcess true");
                TYPage("KO", codiceErrore, container.SFWebViewSettings.headerTitle, true);
			}
			else
			{
                Logger.Log("TIMEOUT else ");
                TYPage("KO", codiceErrore, container.SFWebViewSettings.headerTitle, true);
			}

         
            ConstantAnalytics.EeMotivoKoValue = codiceErrore;
            TrackAnalytics(TypeThankYouPage.KO_PAGE);

            isEndProcess = false;
        }

        /// <summary>
        /// Called when the user confirms leaving. A started flow is asked to abort through the
        /// page, and the page's endProcess reply then closes the view. Otherwise the view closes at
        /// once and the interface is cleared.
        /// </summary>
        public void CheckAbortProcess()
        {
            isShowAlertSiNo = false;
            TYPageInCoda = null;

            if (isStartProcess)
            {
               CreateAbortProcess(container?.idProcesso);
            }
            else
            {
                GetInterfaceSFInstance()?.CloseWebView();
                SetInterfaceSFInstance(null);
            }
        }

        public void CreateAbortProcess(string idProcesso)
        {
            // Set before sending, so the endProcess reply is handled as an abort. The abort timer
            // started below is logged on that reply.
            isAppAbortProcess = true;
            var json = SalesForceHelper.CreateRequestMessage("abortProcess", idProcesso, "funzionale");
            GWLogInteractor.LogToServer(json, GWLogTypes.SFDC_OUTBOUND);

            Logger.Log(string.Format("javascript:sendToSF('{0}');", json));

            watchDurataAbort = Stopwatch.StartNew();
            GetInterfaceSFInstance()?.EvaluateJavascript(string.Format("javascript:sendToSF('{0}');", json));
        }

        /// <summary>
        /// Callers take this snapshot and use ?. because the reference can be cleared at any point.
        /// </summary>
        public InterfaceSalesForce GetInterfaceSFInstance()
        {
            lock (lockerSFInterface)
            {
                return interfacesf;
            }
        }
        public void SetInterfaceSFInstance(InterfaceSalesForce interfacesf)
        {
            lock (lockerSFInterface)
            {
                SalesForceManager.interfacesf = interfacesf;
            }
        }
    }
}
