/*
 * Wraps the Ore Free REST calls for a POD. Query calls fetch consumption, slot and feasibility
 * data and return the typed payload or null, while command calls change the slot and return an
 * alert model. Daily consumption results are cached in a static dictionary that every instance
 * shares until ClearCache runs. Each command passes its response to ErroreManager, which maps the
 * status code to a configured message and a success flag. On success the command refetches the
 * free slots into fasciaGiornaliera, and CheckUpdate copies today's slot to
 * Card.UpdateFasciaOdierna.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NewLoyalty.Enumerators;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.OreFree.Rest;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Proxy;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Utils;

namespace NewLoyalty.OreFree.Interactor
{
    public class InteractorOreFree
    {
        // mantengo i dati rilevati nella memoria fino alla chiusura dell app
        private static Dictionary<string, DailyConsumption> CacheDailyConsumption = new Dictionary<string, DailyConsumption>();
        /// <summary>
        /// Holds this instance's last free-slot fetch; the command methods assign it just before
        /// CheckUpdate reads it.
        /// </summary>
        FreeSlot fasciaGiornaliera;

        /// <summary>
        /// Selects the message ids that ErroreManager builds: defaulSlot and resetSlot share the
        /// same ids, while freeSlot has its own.
        /// </summary>
        public enum TipoServizio
        {
            defaulSlot,
            resetSlot,
            freeSlot
        }

        public static void ClearCache()
        {
            CacheDailyConsumption.Clear();
        }

        public InteractorOreFree () { }

        public async Task<DailyConsumptionLastSlot> DailyConsumptionLastSlot(string POD)
        {

            // The POD is inserted four characters before the end, which is just before "last".
            // With POD "P" the path becomes "gestione 2gv1/dailyconsumption/P/last"; mock mode
            // keeps the path without a POD.
            string baseAddUrlLast = "gestione 2gv1/dailyconsumption/last";
            int pointLast = baseAddUrlLast.Length;

            string endpointLast = Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock
                ? "gestione 2gv1/dailyconsumption/last"
                : baseAddUrlLast.Insert(pointLast - 4, POD + "/");


            var responseConsumptionLast = await Connector.Instance.GetRequestAsync<DailyConsumptionLastSlot>(null, endpointLast, MicroservicesNames.QUERY, TypeRequest.ManualShowAlert, 1000);
            // A missing response, missing data or a payload of another type all yield null, and
            // the caller has to handle that.
            if (responseConsumptionLast != null && 
                responseConsumptionLast.Data != null && 
                responseConsumptionLast.Data is DailyConsumptionLastSlot)
                {
                return responseConsumptionLast.Data as DailyConsumptionLastSlot;
            }
            else
            {
                return null;
            }
        }
        public async Task<DailyConsumption> DailyConsumption(string POD, string DATE, bool reset)
        {

            DailyConsumption daily = null;

            // Without reset, a cached entry keyed by POD followed by DATE is returned with no
            // request; a cache miss falls through to the fetch.
            if (CacheDailyConsumption != null && !reset)
            {
                CacheDailyConsumption.TryGetValue(POD + DATE, out daily);

                if (daily != null)
                    return daily;
            }

            // With reset the entry is removed first, so if the fetch then fails no stale value
            // remains and null is returned.
            if (reset)
            {
                // Removal drops the stale entry before the fetch.
                CacheDailyConsumption.Remove(POD + DATE);
            }

            Dictionary<string, string> dictionaryParams = new Dictionary<string, string> {
                { "date", DATE }
            };

			string endpoint = "gestione 2gv1/dailyconsumption" + (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "" : "/" + POD);
            var responseConsumption = await Connector.Instance.GetRequestAsync<DailyConsumption>(dictionaryParams, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlert, 5000);
            if (responseConsumption != null &&
                responseConsumption.Data != null &&
                responseConsumption.Data is DailyConsumption)
            {
                DailyConsumption consumption = responseConsumption.Data as DailyConsumption;
                // Only successful responses are cached, so a failure leaves the key absent and the
                // next call sends the request again.
                CacheDailyConsumption[POD + DATE] = consumption;
                return consumption;
            }
            else
            {
                return null;
            }
        }

        public async Task<FreeSlot> FreeSlot(string POD, string START_DATE, string END_DATE)
        {

            Dictionary<string, string> dictionaryParams = new Dictionary<string, string> {
                { "startdate", START_DATE },
                { "enddate", END_DATE },
            };

			string endpoint = "gestione 2gv1/freeslot" + (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "" : "/" + POD);
            var responseFreeSlot = await Connector.Instance.GetRequestAsync<FreeSlot>(dictionaryParams, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlert, 5000);
            if (responseFreeSlot != null &&
                responseFreeSlot.Data != null &&
                responseFreeSlot.Data is FreeSlot
               )
            {
                return responseFreeSlot.Data as FreeSlot;
            }
            else
            {
                return null;
            }

        }

        public async Task<bool> Fattibilita2G(string idAsset)
        {
            RequestEsitoFattibilita2G request = new RequestEsitoFattibilita2G
            {
                Content = new RequestEsitoFattibilita2G.DataContent
                {
                    idAsset = idAsset
                }
            };

            var responseFattibilita = await Connector.Instance.PostRequestAsync<EsitoFattibilita2G>("gestione 2gv1/checkfeasibility", request, MicroservicesNames.QUERY, TypeRequest.ManualShowAlert, 1000, null, null);
            if (responseFattibilita != null &&
                responseFattibilita.Data != null &&
            responseFattibilita.Data is EsitoFattibilita2G)
            {

                EsitoFattibilita2G resultFattibilita = responseFattibilita.Data as EsitoFattibilita2G;
                // Only a non-empty outcome that equals "OK" after upper-casing counts, so "ok" and
                // "Ok" also pass. Any other outcome, or no payload, gives false.
                return resultFattibilita != null && !string.IsNullOrEmpty(resultFattibilita.outcome) ? resultFattibilita.outcome.ToUpper().Equals("OK") : false;

            }
            else
            {
                return false;
            }
        }

        public async Task<OkSap> OkaySap(string POD)
        {
            var dictionaryParams = new Dictionary<string, string> {

                { "canale", "APP" },
                { "data", DateTime.Now.ToString("dd.MM.yyyy") },
            };

            // The "cf" value comes from shared settings and is sent with the channel and with
            // today's date formatted as dd.MM.yyyy.
            string CF = ServiceBoot.Instance.GetShareSettings.GetString("cf", true);
            dictionaryParams.Add("cf", CF);

            // The POD replaces the placeholder; unlike the other queries, this path does not
            // change in mock mode.
            string endpoint = "gestione 2gv1/checkoksap/***".Replace("***", POD);

            var responseOkSap = await Connector.Instance.GetRequestAsync<OkSap>(dictionaryParams, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlertWithStatus, 1000);
            if (responseOkSap != null)
                if (responseOkSap.Data != null)
                {
                    if (responseOkSap.Data is OkSap)
                    {
                        var okSap = responseOkSap.Data as OkSap;
                        // The response status is copied onto the payload so the caller can read
                        // both from one object. Null is returned when the response or data is
                        // missing or the type differs.
                        okSap.Status = responseOkSap.Status;
                        return okSap;
                    }
                }
            return null;

        }

        public async Task<DefaultSlot> DefaultSlot(string POD)
        {
            // No query parameters are sent; outside mock mode the POD travels in the path.
            Dictionary<string, string> dictionaryParams = new Dictionary<string, string> {
            };

			string endpoint = "gestione 2gv1/defaultslot" + (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock ? "" : "/" + POD);

            var responseDefaultSlot = await Connector.Instance.GetRequestAsync<DefaultSlot>(dictionaryParams, endpoint, MicroservicesNames.QUERY, TypeRequest.ManualShowAlert, 1000);
            if (responseDefaultSlot != null &&
                responseDefaultSlot.Data != null &&
                responseDefaultSlot.Data is DefaultSlot
               )
            {
                return responseDefaultSlot.Data as DefaultSlot;
            }
            else
            {
                return null;
            }

        }

		private async Task<bool> DailySlot(RequestDailySlot request)
        {
            var responseDailySlot = await Connector.Instance.PostRequestAsync<DailySlot>("gestione 2gv1/dailyslot", request, MicroservicesNames.INGESTIONS, TypeRequest.ManualShowAlert, 1000, null, null);
            // Success here means only that a response object came back; its content is not
            // inspected.
            return responseDailySlot != null ? true : false;
        }

        // costruisco il model dell alert da visualizzare
        private AlertOreFree CreateModel(string title, string desc, TypeAlertOreFree tipo, bool isOkResult)
        {

            // le fasce sono diverse se defaultSlot o custom
            // _ Id064_HC_Ore_Free_[numero di successo/insuccesso] se defaultSlot
            // _ Id064_HC_Ore_Free_freeSlot_[numero di successo/insuccesso] se customSlot
            // le condizioni:
            // -  _0 → il servizio ha avuto successo in maniera immediata
            // -  _tomorrow → il servizio verrà implementato nella giornata di domani
            // -  - → non è stato possibile completare l’operazione di cambio fascia, rischio 2G.

            return new AlertOreFree()
            {
                isVisibleFooter = false,
                TitleButton = tipo == TypeAlertOreFree.ThankYouPage ? "Chiudi" : "ok",
                TypeAlert = tipo,
                Title = title,
                Desc = desc,
                isOkResult = isOkResult
            };
        }

        // inizio gestioni dei due codici possibili: 0 o -...
        private AlertOreFree ErroreManager(BaseResponse response, TipoServizio tipoServizio)
        {

            // These defaults apply when the response or its status is null: message id "generic",
            // the built-in title and text, and a failed result, returned without consulting the
            // config.
            string idMessage = "generic";
            // ErroreManager only ever passes ThankYouPage, so CreateModel labels the button
            // "Chiudi" for every alert built here.
            TypeAlertOreFree type = TypeAlertOreFree.ThankYouPage;
            bool isOk = false;

            string titleError = "Operazione non riuscita!";
            string descError = "Siamo spiacenti ma non è stato possibile impostare la nuova fascia di Ore Free. Riprova più tardi. Ti ricordiamo che sarà comunque garantita l’ultima fascia in vigore.";

            if (response != null && response.Status != null)
            {

                // Full success needs code "0", result "OK" and description "SUCCESS" together.
                // Code "0" with any other result matches none of the branches, so the id stays
                // "generic" and the result is a failure.
                if (response.Status.code == "0" && response.Status.result == "OK" && response.Status.description == "SUCCESS")
                {
                    isOk = true;

                    if (tipoServizio == TipoServizio.defaulSlot || tipoServizio == TipoServizio.resetSlot)
                    {
                        idMessage = "0";
                    }
                    else if (tipoServizio == TipoServizio.freeSlot)
                    {
                        idMessage = "freeSlot_0";
                    }

                }
                else if (response.Status.code.Contains("-"))
                {
                    // Any code containing a minus is a failure. For freeSlot, exactly "-2" gets
                    // its own message, and every other such code uses "-".
                    isOk = false;

                    if (tipoServizio == TipoServizio.freeSlot && response.Status.code == "-2")
                    {
                        idMessage = "freeSlot_-2";
                    }
                    else if (tipoServizio == TipoServizio.defaulSlot || tipoServizio == TipoServizio.resetSlot || tipoServizio == TipoServizio.freeSlot)
                    {
                        idMessage = "-";
                    }

                }
                else if (!response.Status.code.Contains("-") && !response.Status.code.Equals("0"))
                {
                    // A non-zero code without a minus still counts as success. Default and reset
                    // map it to "tomorrow", while freeSlot keeps "generic".
                    isOk = true;

                    if (tipoServizio == TipoServizio.defaulSlot || tipoServizio == TipoServizio.resetSlot)
                    {
                        idMessage = "tomorrow";
                    }

                }

                // The config supplies a title and text pair for the id. When it has none, the
                // built-in failure wording is kept, even for a successful result.
                var message = SessionManager.Instance.AppConfig.app.GetMsgOreFree(idMessage);

                if (message != null)
                {
                    titleError = message.Item1;
                    descError = message.Item2;
                }

            }

            return CreateModel(titleError, descError, type, isOk);

        }
        // fine gestioni dei due codici possibili: 0 o -...

        /// <summary>
        /// cambia la fascia di ore free
        /// </summary>
        public async Task<AlertOreFree> CommandDefaultSlot(Request_SetDefaultSlot request)
        {
            // The response goes straight to ErroreManager, so a null response becomes a failed
            // alert.
            var response = await Connector.Instance.PostRequestAsync<Response_SetDefaultSlot>("gestione 2gv1/defaultslot", request, MicroservicesNames.COMMAND, TypeRequest.ManualShowAlertWithStatus, 1000, null, null);
             AlertOreFree result = ErroreManager(response, TipoServizio.defaulSlot);

            //Aggiornare le ore free se necessario
            if (result.isOkResult)
            {

                // After a successful change, the free slots from today to TodayPlus(Today, "8")
                // are refetched into the field before CheckUpdate reads it. A failed refetch
                // leaves null, and the card is not updated.
                fasciaGiornaliera = await FreeSlot(request.Content.pod,
                                                          DataFormatter.Today,
                                                            DataFormatter.TodayPlus(DataFormatter.Today, "8"));
                CheckUpdate();
            }
            return result;
        }

        /// <summary>
        /// riporto alla fascia di default
        /// </summary>
        public async Task<AlertOreFree> CommandResetSlot(RequestResetSlot request)
        {

            // Same flow as CommandDefaultSlot, with resetSlot selecting the message ids.
            var response = await Connector.Instance.PostRequestAsync<ResponseResetSlot>("gestione 2gv1/resetslot", request, MicroservicesNames.COMMAND, TypeRequest.ManualShowAlertWithStatus, 1000, null, null);
            AlertOreFree result = ErroreManager(response, TipoServizio.resetSlot);

            //Aggiornare le ore free se necessario
            if (result.isOkResult)
            {
                fasciaGiornaliera = await FreeSlot(request.Content.pod,
                                                          DataFormatter.Today,
                                                            DataFormatter.TodayPlus(DataFormatter.Today, "8"));
                CheckUpdate();
            }
            return result;
        }

        /// <summary>
        /// modifica fascia di ore free
        /// </summary>
        public async Task<AlertOreFree> CommandFreeSlot(SetFreeSlotRequest request)
        {

            // The freeSlot ids apply, so success and code "-2" get freeSlot-specific messages, and
            // a non-zero code without a minus keeps the generic text.
            var response = await Connector.Instance.PostRequestAsync<BaseResponse>("gestione 2gv1/freeslot", request, MicroservicesNames.COMMAND, TypeRequest.ManualShowAlertWithStatus, 1000, null, null);
            AlertOreFree result = ErroreManager(response, TipoServizio.freeSlot);

            //Aggiornare le ore free se necessario
            if (result.isOkResult)
            {
                fasciaGiornaliera = await FreeSlot(request.Content.pod,
                                                          DataFormatter.Today,
                                                            DataFormatter.TodayPlus(DataFormatter.Today, "8"));
                CheckUpdate();
            }
            return result;
        }




/// <summary>
/// Chek Update card and DB
/// </summary>
private void CheckUpdate()
        {
            // Only the first entry dated today is used: its slot goes to Card.UpdateFasciaOdierna
            // and the loop stops. If no entry is dated today, the card value is left unchanged.
            if (fasciaGiornaliera != null && fasciaGiornaliera.freeSlotList != null && fasciaGiornaliera.freeSlotList.Any())
            {
                foreach (ResponseFreeSlot _currentDay in fasciaGiornaliera.freeSlotList)
                {
                    if (_currentDay.date == DataFormatter.Today)
                    {
                        Card.UpdateFasciaOdierna = _currentDay.slot;
                        return;
                    }
                }
            }
        }
    }
}
