/*
 * Fetches subscription data from a remote service (receipt document, money box balance and
 * history, active plan, plan detail, plan list, plan history, daily consumption) and submits plan
 * changes, all through the shared Connector singleton. Each method builds a query dictionary and
 * an endpoint path under "gestione 2gv1/subscription". When Constants.TYPE_SERVICE_POINTER is
 * Mock, the caller's identifiers are left out of the path, and some methods use fixed segments
 * such as "/storico" or "/dettaglio" instead. The returned BaseResponse is accepted only when its
 * Data has the expected response type; otherwise most methods pass the Status to
 * Connector.ManagementError and return a fallback. Reads go to MicroservicesNames.QUERY and the
 * plan change goes to COMMAND.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Proxy;
using NewLoyalty.Models.Rest.Responses;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Managers;
using NewLoyalty.Enumerators;
using System.Net.Http;
using NewLoyalty.Helper;
using System.Net.Http.Headers;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription
{
    public class InteractorSubscription
    {
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static InteractorSubscription instance;
        public static InteractorSubscription Instance
        {
            // Creates the object on first access, and every later read returns that same object;
            // the class keeps no other state.
            get
            {
                if (instance == null)
                {
                    instance = new InteractorSubscription();
                }
                return instance;
            }
        }
        /// <summary>
        /// metodo richiamato per ottenere la fattura
        /// </summary>
        /// <returns>The payment message.</returns>
        public async Task<string> GetRicevuta(string supplyCode, string documentId, string issueDate, string documentType)
        {
            // Stays empty on every failure path, so callers get an empty string rather than null
            // when no document is available.
            string result = string.Empty;

            Dictionary<string, string> query = new Dictionary<string, string>();

            string endpoint = "gestione 2gv1/subscription/faroML";

            if (Constants.TYPE_SERVICE_POINTER != BasePointerService.Mock)
            {
                // The incoming issueDate is reparsed through DataFormatter.TryParse and rewritten
                // as yyyy-MM-dd, so its input format can differ from the one placed in the path.
                issueDate = NewLoyalty.OreFree.Utilities.DataFormatter.TryParse(issueDate, "").ToString("yyyy-MM-dd");
                // In non-mock mode the path gains four segments in this order, e.g. supplyCode
                // "S1", documentId "D9", type "F" gives ".../faroML/S1/D9/<yyyy-MM-dd>/F".
                endpoint += "/" + supplyCode + "/" + documentId + "/" + issueDate + "/" + documentType;
            }

            BaseResponse payload = await Connector.Instance.GetRequestAsync<ResponseDownloadRicevuta>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus, 5000);
            if (payload != null && payload.Data != null && payload.Data is ResponseDownloadRicevuta)
            {
                ResponseDownloadRicevuta response = payload.Data as ResponseDownloadRicevuta;
                // Copies the envelope status onto the typed response object.
                response.Status = payload.Status;
                // Requires the envelope code and the inner code to both be "0" and htmlDoc to be
                // non-empty; the value returned is htmlDoc after SessionManager's Base64Decode.
                if (payload.Status.code == "0" && response.code == "0" && !string.IsNullOrEmpty(response.htmlDoc))
                {
                    result = response.htmlDoc;
                    result = SessionManager.Instance.Base64Decode(response.htmlDoc);

                }
            }
            else if (payload != null && payload.Status != null)
            {
                Connector.Instance.ManagementError(string.Empty, payload.Status, false, TypeRequest.ManualShowAlertWithStatus);
            }
            return result;
        }

        /// <summary>
        /// chiamata per sapere l'utilimo top Ebox
        /// </summary>
        /// <returns>The top ebox.</returns>
        public async Task<BaseResponse> GetTopEbox(string userNumber, string pod)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();


            // In mock mode the path is the bare "moneybox"; otherwise "/{userNumber}/{pod}/last"
            // is appended.
            string endpoint = "gestione 2gv1/subscription/moneybox" +
                (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "" : "/" + userNumber + "/" + pod + "/last");

            BaseResponse payload = await Connector.Instance.GetRequestAsync<ResponseTopEbox>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus, 5000);
            // Unlike GetRicevuta, this also requires IsResponseSuccess before the typed Data is
            // accepted.
            if (payload != null && payload.IsResponseSuccess() && payload.Data != null && payload.Data is ResponseTopEbox)
            {
                return payload.Data as ResponseTopEbox;
            }
            else if (payload != null && payload.Status != null)
            {
                Connector.Instance.ManagementError(string.Empty, payload.Status, false, TypeRequest.ManualShowAlertWithStatus);
            }
            //creo una risposta di default in caso di errore
            ResponseTopEbox fallback = new ResponseTopEbox();
            fallback.moneyBox = new ResponseTopEbox.MoneyBox();
            fallback.moneyBox.cumulativeTypeIsReal = true;
            fallback.moneyBox.cumulativeAmount = "0";
            return fallback;
        }

        /// <summary>
        /// il piano attivo
        /// </summary>
        /// <returns>The piano attivo.</returns>
        public async Task<BaseResponse> GetPianoAttivo(string userNumber, string pod)
        {



            Dictionary<string, string> query = new Dictionary<string, string>();

            // Same path rule as GetTopEbox but under "plan": bare in mock mode,
            // "/{userNumber}/{pod}/last" otherwise.
            string endpoint = "gestione 2gv1/subscription/plan" +
                (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "" : "/" + userNumber + "/" + pod + "/last");

            BaseResponse payload = await Connector.Instance.GetRequestAsync<ResponseLastPlan>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus, 5000);
            // Created before the call so that every failure path returns an empty ResponseLastPlan
            // instead of null.
            ResponseLastPlan fallback = new ResponseLastPlan();
            if (payload != null && payload.IsResponseSuccess() && payload.Data != null && payload.Data is ResponseLastPlan)
            {
                fallback = payload.Data as ResponseLastPlan;
                return fallback;
            }
            else if (payload != null && payload.Status != null)
            {
                Connector.Instance.ManagementError(string.Empty, payload.Status, false, TypeRequest.ManualShowAlertWithStatus);
            }
            return fallback;
        }

        /// <summary>
        /// detagli del piano
        /// </summary>
        /// <returns>The plan detail.</returns>
        /// <param name="planId">Plan identifier.</param>
        public async Task<BaseResponse> GetPlanDetail(string planId, string futurePsmSmart="")
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            string endpoint = "";
            // A non-empty futurePsmSmart selects the future-plan request. It adds a psmSmart query
            // value, and in mock mode it uses "/dettaglio/future" instead of "/dettaglio"; in
            // non-mock mode both branches use "/{planId}".
            if (!string.IsNullOrEmpty(futurePsmSmart))
            {
                
                endpoint = "gestione 2gv1/subscription/plan" +
                    (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "/dettaglio/future" : "/" + planId);
                query.Add("psmSmart", futurePsmSmart);
            }
            else {
                endpoint = "gestione 2gv1/subscription/plan" +
                    (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "/dettaglio" : "/" + planId);
            }

            // Uses AutomaticShowAlert and makes no ManagementError call afterwards. The final
            // argument is 1500 in mock mode and 5000 otherwise.
            BaseResponse payload = await Connector.Instance.GetRequestAsync<ResponsePlanDetail>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.AutomaticShowAlert, Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? 1500 : 5000);

            if (payload != null && payload.IsResponseSuccess() && payload.Data != null && payload.Data is ResponsePlanDetail)
            {
                return payload.Data as ResponsePlanDetail;
            }

            // Any failure, including a null payload, yields BaseResponse.DefaultResponse().
            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// riprendi piano storico piano
        /// </summary>
        /// <returns>The plan history.</returns>
        public async Task<BaseResponse> GetPlanHistory(string userNumber, string pod)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();

			// The "data" query value comes from SessionManager's dataAggiornamento, reduced to
			// year and month (yyyyMM), not from a caller argument.
			string date = DataFormatter.TryParse(SessionManager.Instance.dataAggiornamento, "").ToString("yyyyMM");
            query.Add("data", date);

            string endpoint = "gestione 2gv1"
                + "/subscription/plan" + (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "/storico" : "/" + userNumber + "/" + pod);


            // ManualShowAlert without status; this method does not call ManagementError on
            // failure.
            BaseResponse payload = await Connector.Instance.GetRequestAsync<PlanHistoryResponse>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlert, Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? 1500 : 5000);

            if (payload != null && payload.IsResponseSuccess() && payload.Data != null && payload.Data is PlanHistoryResponse)
            {
                return payload.Data as PlanHistoryResponse;
            }


            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// lista piani
        /// </summary>
        /// <returns>The all plans.</returns>
        public async Task<BaseResponse> GetAllPlans(string psmSmart)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            // The psmSmart value is sent as a query parameter on the bare "plan" path, with no
            // mock-specific segment.
            query.Add("psmSmart", psmSmart);

            string endpoint = "gestione 2gv1"
                + "/subscription/plan";

            BaseResponse payload = await Connector.Instance.GetRequestAsync<AllPlansResponse>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus, Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? 1500 : 5000);

            if (payload != null && payload.IsResponseSuccess() && payload.Data != null && payload.Data is AllPlansResponse)
            {
                return payload.Data as AllPlansResponse;
            }
            else if (payload != null && payload.Status != null)
            {
                Connector.Instance.ManagementError(string.Empty, payload.Status, false, TypeRequest.ManualShowAlertWithStatus);
            }
            return BaseResponse.DefaultResponse();
        }

        /// <summary>
        /// Get All EBOX Balances history
        /// </summary>
        /// <returns>The EBOX history.</returns>
        public async Task<BaseResponse> GetAllEBox(string pod, string userNumber)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();

			// The history always starts from Constants.ORIGIN_DATE, whatever the caller passes.
			string date = Constants.ORIGIN_DATE;
            query.Add("startDate", date);

            string endpoint = "gestione 2gv1"
                + "/subscription/moneybox" + (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "/storico" : "/" + userNumber + "/" + pod);


            BaseResponse payload = await Connector.Instance.GetRequestAsync<StoricoEBoxResponse>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlert, Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? 1500 : 5000);

            if (payload != null && payload.IsResponseSuccess() && payload.Data != null && payload.Data is StoricoEBoxResponse)
            {
                return payload.Data as StoricoEBoxResponse;
            }
            else if (payload == null)
            {
                return new StoricoEBoxResponse();
            }

            return BaseResponse.DefaultResponse();
        }
        /// <summary>
        /// richiesta cambio piano
        /// </summary>
        /// <returns>The plan.</returns>
        /// <param name="planId">Plan identifier.</param>
        public async Task<BaseResponse> ChangePlan(string pod, string userNumber, string date, string planId)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            // The plan change travels in the POST body inside content, not in the query
            // dictionary, which stays unused.
            ChangePlanRequest request = new ChangePlanRequest()
            {
                content = new ChangePlanRequest.DataContent()
                {
                    Pod = pod,
                    UserNumber = userNumber,
                    Date = date,
                    PlanId = planId
                }
            };
            // Mock mode appends "/esito"; otherwise the body is posted to the bare "plan" path.
            string endpoint = "gestione 2gv1/subscription/plan" + (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "/esito" : string.Empty);

            // Posts to COMMAND with 1000 as the numeric argument and null for the last two
            // arguments.
            BaseResponse payload = await Connector.Instance.PostRequestAsync<ChangePlanResponse>(endpoint, request, MicroservicesNames.COMMAND, TypeRequest.ManualShowAlertWithStatus, 1000, null, null);
            // Returns the whole envelope rather than Data, and does not check IsResponseSuccess,
            // so the caller must inspect Status to learn the outcome.
            if (payload != null && payload.Data != null && payload.Data is ChangePlanResponse)
            {
                return payload;
            }
            else if (payload != null && payload.Status != null)
            {
                Connector.Instance.ManagementError(string.Empty, payload.Status, false, TypeRequest.ManualShowAlertWithStatus);
            }
            // Returns null on failure, unlike the other methods here, so callers must null-check.
            return null;
        }
        /// <summary>
        /// chiamata per sapere un ultimo consumo girnaliero bolletta
        /// </summary>
        public async Task<BaseResponse> GetLastDailyConsumption(string pod, string userNumber, string startDate, string endDate)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            // The keys are lowercase "startdate" and "enddate", and the caller's strings are
            // passed on unchanged.
            query.Add("startdate", startDate);
            query.Add("enddate", endDate);

            string endpoint = "gestione 2gv1/subscription/dailyconsumption" +
                (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "" : "/" + userNumber + "/" + pod);

            BaseResponse payload = await Connector.Instance.GetRequestAsync<GetLastDailyConsumptionResponse>(query, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus, Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? 1500 : 5000);
            if (payload != null && payload.IsResponseSuccess() && payload.Data != null && payload.Data is GetLastDailyConsumptionResponse)
            {
                GetLastDailyConsumptionResponse response = payload.Data as GetLastDailyConsumptionResponse;
                // Replaces whatever status the typed object carried with a fresh one whose code is
                // "0", so callers see success.
                response.Status = new Models.Rest.Responses.Status();
                response.Status.code = "0";
                return response;
            }
            else if (payload != null && payload.Status != null)
            {
                Connector.Instance.ManagementError(string.Empty, payload.Status, false, TypeRequest.ManualShowAlertWithStatus);
                // The fallback carries the failing payload's Status, so the caller can read the
                // error code after the alert.
                BaseResponse fallBack = BaseResponse.DefaultResponse();
                fallBack.Status = payload.Status;

                return fallBack;
            }
            // Reached when the payload or its Status is null; no error is reported on this path.
            return BaseResponse.DefaultResponse();
        }
    }
}
