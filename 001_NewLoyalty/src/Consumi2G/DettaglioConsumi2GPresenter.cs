/*
 * Presents monthly, daily and hourly consumption for one card. Bind builds a 13-month calendar,
 * fetches aggregated consumption from the first day of the current month to today, and sorts the
 * response into not available, error, updating or valid; it then gives the view either the daily
 * entries or a 31-bar placeholder. The field CTACalendarValue decides what the CTA and the arrows
 * do: with NONE the arrows change month and fetch again, with DAY or DAY_HOUR they jump to the
 * nearest day with positive consumption, and with HOUR to the nearest such hour. Results live in
 * shared fields rebuilt step by step: the fetch fills responseAggregateConsumption and
 * consumi2GMensile, GetInvoiceCosumptions pads them into resultDays, and
 * GetListHourCosumptionsFromDaySelected fills hourResultForDay and resultHour, so the day and hour
 * handlers rely on those calls having run first. Session expiry is detected in IsSuccessResponse,
 * which resets the session and shows an alert whose handler closes the page.
 */
using System;
using System.Threading.Tasks;
using NewLoyalty.Consumi2G.Model;
using NewLoyalty.Consumi2G.Rest;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Proxy;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Newtonsoft.Json;

namespace NewLoyalty.Consumi2G
{
    /// <summary>
    /// The presenter keeps the whole screen state in fields instead of passing it between calls, so
    /// the order of view callbacks matters. Bind and the month handlers set startDate and endDate,
    /// the month handlers and ManageBarClick set month, year and monthInt, bar taps and arrows set
    /// indexDay and indexHour, and later handlers read them back.
    /// </summary>
    public class DettaglioConsumi2GPresenter
    {
        /// <summary>
        /// Both strings are read once, when the presenter is constructed, so AppConfig must already
        /// be loaded in SessionManager at that point; later config changes do not reach these two
        /// readonly fields.
        /// </summary>
        readonly string title = SessionManager.Instance.AppConfig.app.consumi2G.titoloDettaglioConsumiMese;
        readonly string description = SessionManager.Instance.AppConfig.app.consumi2G.descrizioneDettaglioConsumiMese;
        /// <summary>
        /// Number of bars in the daily chart, as returned by GeMonthDays: 31 after
        /// GetFakeInvoiceCosumptions, or the day count of the data's month after
        /// GetInvoiceCosumptions, e.g. 30 for a 30-day month.
        /// </summary>
        int monthDays;
        /// <summary>
        /// Number of hourly slots built by GetHourCosumptions; set once in the constructor from
        /// GetHours, so it is 24.
        /// </summary>
        int hourDay;
        Card card;

        /// <summary>
        /// Selected day as "dd" + "MM" + "yyyy" with no separators; day 5 of month 3 gives "0503"
        /// followed by the four-digit year. GetListHourCosumptionsFromDaySelected compares it as-is
        /// with each hourly result's date.
        /// </summary>
        string currentDayStringSeleceted;
        /// <summary>
        /// Screen mode read by CTACalendarTapped and both arrow handlers: NONE is the month view,
        /// DAY a selected day bar in the month chart, DAY_HOUR the hourly chart of a day, and HOUR
        /// a selected hour bar in that chart.
        /// </summary>
        CTACalendarValue CTACalendarValue = CTACalendarValue.NONE;
        IDettaglioConsumi2GView view;
        InteractorConsumi2G interactorConsumi2G;

        /// <summary>
        /// Built by GetCalendario: index 0 is the current month and index 12 the month twelve
        /// months earlier, so increasing indexMonth moves back in time.
        /// </summary>
        List<CalendarModel> months;

        /// <summary>
        /// Parsed data of the last response that carried it. A response whose Data is missing or of
        /// another type leaves the previous value in place, and before the first such response it
        /// is null.
        /// </summary>
        ResponseAggregateConsumption responseAggregateConsumption;
        /// <summary>
        /// Raw last response, read by InErrorData for its Status code and result.
        /// </summary>
        BaseResponse baseResponseResponseAggregateConsumption;

        /// <summary>
        /// One entry per daily result of the last valid response, in response order and with no
        /// missing days filled in; resultDays is the padded one-per-day version.
        /// </summary>
        List<Consumi2GMensile> consumi2GMensile;
        List<Consumi2GMensile> resultDays;
        /// <summary>
        /// resultHour holds one slot per hour of the selected day.
        /// </summary>
        List<Consumi2GOrari> resultHour;
        /// <summary>
        /// hourResultForDay holds only the raw hourly bins found for the selected day.
        /// </summary>
        List<Consumi2GOrari> hourResultForDay;
        int numberOfDays;
        string startDate;
        string endDate;
        int day;
        string month;
        string nominalDay;

        int year;
        int monthInt;

        string hour;
        /// <summary>
        /// Position in months of the displayed month.
        /// </summary>
        int indexMonth;
        /// <summary>
        /// Zero-based index into resultDays of the selected day; day holds this value plus one.
        /// </summary>
        int indexDay;
        /// <summary>
        /// Index into resultHour of the selected hour.
        /// </summary>
        int indexHour;
        /// <summary>
        /// Counts fetches for the mock mode in GetBinValuesConsumption; starting at 1 makes the
        /// first call keep the interactor's own result.
        /// </summary>
        int countMock = 1;

        /// <summary>
        /// Label of the displayed month as built by GetCalendario: the capitalized it-IT month
        /// name, a space and the year.
        /// </summary>
        string currenthMonth;
        /// <summary>
        /// Becomes true the first time a real daily chart is shown and then stays true, which makes
        /// OnBackPressed ask the view for the review prompt.
        /// </summary>
        bool IsGraphShowed = false;

        /// <summary>
        /// Resets the session-wide selected-day index to -1, the value CTACalendarTapped reads as
        /// "no day selected", so a value already stored in the session does not carry over into
        /// this screen.
        /// </summary>
        public DettaglioConsumi2GPresenter(IDettaglioConsumi2GView view, Card card)
        {
            this.view = view;
            this.card = card;
            interactorConsumi2G = new InteractorConsumi2G();
            hourDay = GetHours();
            SessionManager.Instance.IndexDayConsumi2GSelected = -1;
        }

        /// <summary>
        /// Call and await this once after construction. The month, arrow and tooltip handlers read
        /// months, startDate and endDate, which are first set here.
        /// </summary>
        public async Task Bind()
        {
            view.ShowMonthCalendarButton(false);
            view.OnBindReady();
            view.SetTitle(title);
            view.SetCardVisibility(false);
            view.SetDescription(description);
            // months must exist before CheckMonthForStartingCalendar runs at the end of a
            // successful fetch, because it indexes the list.
            months = GetCalendario();

            view.SetVisibilityHourLabel(string.Empty, false);
            DateTime currentDate = DateTime.Now;
            // The first request runs from the first day of the current month to today, both as
            // ddMMyyyy. On day 17 it asks for days 1 to 17 only, so this endDate differs from
            // months[0].endDate unless today is the month's last day.
            string endDateString = currentDate.ToString("ddMMyyyy");
            string startDateString = currentDate.GetFirstDayOfMonth().ToString("ddMMyyyy");
            startDate = startDateString;
            endDate = endDateString;
            // The loader stays on and input stays off across the await; both are restored at the
            // end of the method.
            view.Loader(true);
            view.EnableView(false);
            BaseResponse result = await interactorConsumi2G.AggregateConsumption(card.pod, card.codiceFornitura, startDate, endDate);
            // Stored before parsing so that InErrorData can check the status even when Data is
            // missing.
            baseResponseResponseAggregateConsumption = result;
            if (IsSuccessResponse(result))
            {
                // Only a Data of the expected type replaces the parsed field. Otherwise the null
                // from construction stays, NotAvailableConsumption ends in its catch and returns
                // true, and the not-available chart is shown.
                if (result.Data != null && result.Data is ResponseAggregateConsumption)
                {
                    responseAggregateConsumption = baseResponseResponseAggregateConsumption.Data as ResponseAggregateConsumption;
                }

                // Not-available is tested before CheckResponse because CheckValidData does not
                // look at it, and this case has its own view: no graph and no month button.
                if (NotAvailableConsumption())
                {
                    view.ShowMonthCalendarButton(false);
                    view.LoadGraphNotAvailable();
                    ConstantAnalytics.TracciaConsumi2G(
                        ConstantAnalytics.DueGTrackType.DueGAppState,
                        ConstantAnalytics.DueGType.datinondisponibili);
                }
                else
                {
                    CheckResponse();
                }
                // These run on any response that IsSuccessResponse accepts, KO results included,
                // but not on session expiry, where the alert handler closes the page.
                SetCardVisibility();
                // Places the month label and arrows for the current month; see
                // CheckMonthForStartingCalendar for why this range falls back to index 0.
                CheckMonthForStartingCalendar(months, startDate, endDate);
                OpenOverlay();
            }
            view.Loader(false);
            view.EnableView(true);
        }

        /// <summary>
        /// Gestisce la sessione scaduta chiudendo la pagina.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleEventHandler(object sender, EventArgs e)
        {
            view.ClosePage();
        }
        /// <summary>
        /// Unlike IsSuccessResponse this only reports expiry, with no side effects, so InErrorData
        /// can call it as often as needed. Results "OK" and "KO" are not expiry; any other result
        /// goes to ErrorModel.ManagementResponse and counts as expiry only when its cod is
        /// ERROR_SESSION_EXPIRED.
        /// </summary>
        private bool IsSessionExpired(BaseResponse response)
        {
            if (!response.Status.result.Equals("KO") && !response.Status.result.Equals("OK"))
            {

                ErrorModel error = ErrorModel.ManagementResponse("Consumi 2G", response.Status, false);
                if (error.cod == CodServiceError.ERROR_SESSION_EXPIRED)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only on session expiry. "OK", "KO" and every other non-expired result
        /// count as success here, so error responses go on to be classified by InErrorData. On
        /// expiry it resets the session, invalidates the connector and shows an alert whose handler
        /// closes the page.
        /// </summary>
        private bool IsSuccessResponse(BaseResponse response)
        {
            if (!response.Status.result.Equals("KO") && !response.Status.result.Equals("OK"))
            {

                ErrorModel error = ErrorModel.ManagementResponse("Consumi 2G", response.Status, false);
                if (error.cod == CodServiceError.ERROR_SESSION_EXPIRED)
                {
                    SessionManager.Instance.ResetSession(false);
                    Connector.Instance.InvalidateConnector();
                    // The check keeps a second alert from being stacked on one already on screen;
                    // the method returns false either way.
                    if (!ServiceBoot.Instance.GetErrorManager.IsAlertVisible())
                    {
                        ServiceBoot.Instance.GetErrorManager.ShowAlert(
                            error,
                            new EventHandler(HandleEventHandler),
                            null,
                            null
                        );
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Imposta la visibilità della Card in base alla configurazione
        /// e, se visibile, ne imposta i contenuti.
        /// </summary>
        public void SetCardVisibility()
        {
            view.SetCardVisibility(SessionManager.Instance.AppConfig.app.consumi2G.cardVisibility);
            if (SessionManager.Instance.AppConfig.app.consumi2G.cardVisibility)
            {
                // Every value comes from the same config section. Nothing is set when
                // cardVisibility is false, so the view keeps whatever card content it already had.
                view?.SetCardComponent(
                    SessionManager.Instance.AppConfig.app.consumi2G.cardDescription,
                    SessionManager.Instance.AppConfig.app.consumi2G.cardCTA,
                    SessionManager.Instance.AppConfig.app.consumi2G.gradientStart,
                    SessionManager.Instance.AppConfig.app.consumi2G.gradientEnd,
                    SessionManager.Instance.AppConfig.app.consumi2G.cardTitle
                    );
            }
        }

        /// <summary>
        /// Apre l'overlay se la visibilità è su true e l'utente non l'ha già chiuso.
        /// </summary>
        private void OpenOverlay()
        {
            // The dismiss flag is stored under the username followed by "closeOverlay2G", so it is
            // per user. When the key is absent it reads as false, and the overlay opens as long as
            // novitaConsumiVisibility is true; analytics is tracked before the navigation.
            if (!ServiceBoot.Instance.GetShareSettings.GetBoolean(SessionManager.Instance.Username + "closeOverlay2G", false) &&
                SessionManager.Instance.AppConfig.app.consumi2G.novitaConsumiVisibility)
            {
                ConstantAnalytics.TracciaConsumi2G(
                    ConstantAnalytics.DueGTrackType.DueGAppState,
                    ConstantAnalytics.DueGType.popupnuovasezione);
                view.GoToOverlayDisservice();
            }
        }

        /// <summary>
        /// Controlla la risposta.
        /// </summary>
        void CheckResponse()
        {
            // Valid data builds the chart from the response; error and updating data fall through
            // to the placeholder chart and the not-available title.
            if (CheckValidData())
            {
                // CheckValidData returning true means InUpdateData was false, which requires a
                // dailyConsumption aggregation with at least one result, so the lookup below finds
                // data. consumi2GMensile is replaced, not appended to.
                consumi2GMensile = new List<Consumi2GMensile>();
                //Prende le singole risposte che matchano con 'dailyConsumption'
                var output = responseAggregateConsumption.aggregationResult.aggregations
                   .Where(x => x.referenceID.Equals("dailyConsumption"))
                   .FirstOrDefault()
                   .results;

                foreach (ResponseAggregateConsumption.Results item in output)
                {
                    // Only the first bin value of each daily result is used; isReal is true when
                    // measureType equals "RN" and false for any other value.
                    Consumi2GMensile consumption = new Consumi2GMensile(item.date, item.binValues[0].value, item.measureType.Equals("RN"));
                    consumi2GMensile.Add(consumption);
                }
                ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppState, ConstantAnalytics.DueGType.consumomensile);
                IsGraphShowed = true;
                view.SetMonthlyConsumption(consumi2GMensile);
                view.EnableArrowLeft(true);
                view.EnableArrowRight(true);
                view.EnableMonthButton(true);
                // Returning here limits the not-available title and the placeholder chart below to
                // the error and updating cases.
                return;
            }
            else if (InErrorData())
            {
                // Error data disables both arrows and the month button, so the chart offers no way
                // to change month. Updating data keeps them enabled.
                view.EnableArrowLeft(false);
                view.EnableArrowRight(false);
                view.EnableMonthButton(false);
                ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppState, ConstantAnalytics.DueGType.datierrore);
            }
            else if (InUpdateData())
            {
                view.EnableArrowLeft(true);
                view.EnableArrowRight(true);
                view.EnableMonthButton(true);
                ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppState, ConstantAnalytics.DueGType.datiaggiornamento);
            }
            // Reached in the error and updating cases. The title switches to the not-available
            // section title, and the chart gets 31 equal placeholder bars, which also sets
            // monthDays to 31.
            view.SetTitle(SessionManager.Instance.AppConfig.app.consumi2G.notAvailableConsumptionSectionTitle);
            view.SetMonthlyConsumption(GetFakeInvoiceCosumptions());
        }
        /// <summary>
        /// Controlla se il mese passato come parametro è presente nella lista.
        /// </summary>
        /// <param name="calendarModels"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        public void CheckMonthForStartingCalendar(List<CalendarModel> calendarModels, string startDate, string endDate)
        {
            // Falls back to the first entry, the current month, when no entry matches both dates.
            // After Bind the endDate is today, so the current month matches only on its last day
            // and otherwise lands here anyway; after month navigation startDate and endDate come
            // from months and match exactly.
            CalendarModel calendarModel = calendarModels[0];
            foreach (CalendarModel item in calendarModels)
            {
                if (item.startDate.Equals(startDate) && item.endDate.Equals(endDate))
                {
                    calendarModel = item;
                    break;
                }
            }
            currenthMonth = calendarModel.consumptionDetailLabel;
            view.SetCalendarModel(currenthMonth);
            // indexMonth is looked up again by label; since GetCalendario gives 13 distinct
            // month-year labels, the match is the entry found above.
            indexMonth = 0;
            for (int i = 0; i < months.Count; i++)
            {
                if (months[i].consumptionDetailLabel.Equals(calendarModel.consumptionDetailLabel))
                {
                    indexMonth = i;
                    break;
                }
            }

            view.SetVisibilityCTACalendar(false);
            // Left goes to older months and stays enabled while an older entry exists; right goes
            // to newer ones. Example: index 0 enables left and disables right, and index 12 does
            // the reverse.
            view.EnableArrowLeft(indexMonth < months.Count - 1);
            view.EnableArrowRight(indexMonth > 0);

            // Not-available data hides the month button and skips the error handling below,
            // leaving the arrows as set just above.
            if (NotAvailableConsumption())
            {
                view.ShowMonthCalendarButton(false);
                return;
            }
            // Error data overrides the arrow state set above and also disables the month button.
            if (InErrorData())
            {
                view.EnableMonthButton(false);
                view.EnableArrowRight(false);
                view.EnableArrowLeft(false);
            }
        }

        /// <summary>
        /// Tap sull'info. 
        /// </summary>
        public void TapInfo()
        {
            // These locals shadow the title and description fields. The popup shows only the
            // informational texts, with the first button hidden and no cancel button.
            string title = SessionManager.Instance.AppConfig.app.consumi2G.titoloPopupInformativa;
            string description = SessionManager.Instance.AppConfig.app.consumi2G.descrizionePopupInformativa;

            ConfermaModel model = new ConfermaModel
            {
                UniqueId = false,
                Title = title,
                SubTitle = description,
                FirstButton = string.Empty,
                SecondButton = string.Empty,
                HiddenCloseButton = false,
                HiddenFirstButton = true,
                ShowCancelButton = false,
                CloseOnResult = false
            };
            view.ShowAlert(model);
            ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppState, ConstantAnalytics.DueGType.alertinformativo);
        }

        /// <summary>
        /// Controlla se si è in fase di aggiornamento dati.
        /// True se i dati sono in aggiornamento, false in caso contrario
        /// </summary>
        /// <returns></returns>
        public bool InUpdateData()
        {
            // True when the data is neither not-available nor in error and the response has either
            // no aggregations or an empty dailyConsumption result list. When aggregations exist
            // but none is dailyConsumption, FirstOrDefault returns null and the .results access
            // throws; the catch logs this, like any other exception, and returns true.
            try
            {
                return !NotAvailableConsumption()
                   && !InErrorData()
                   && (responseAggregateConsumption?.aggregationResult?.aggregations == null
                   || responseAggregateConsumption
                   .aggregationResult
                   .aggregations
                   .Where(x => x.referenceID.Equals("dailyConsumption"))
                   .FirstOrDefault()
                   .results
                   .Count() == 0);
            }
            catch (Exception e) {
                Logger.Log(e);
                return true;
            }
        }

        /// <summary>
        /// Controlla se c'è un errore sui dati.
        /// True se c'è un errore, false in caso contrario
        /// </summary>
        /// <returns></returns>
        public bool InErrorData()
        {

            try
            {
                // The status part holds when the code is "-1" and the result is "KO" or anything
                // that is not an expired session, so code "-1" with result "OK" counts as an error
                // too.
                bool errorStatus =
                baseResponseResponseAggregateConsumption != null &&
                baseResponseResponseAggregateConsumption?.Status != null && baseResponseResponseAggregateConsumption.Status.code.Equals("-1") &&
                (baseResponseResponseAggregateConsumption.Status.result.Equals("KO") ||
                !IsSessionExpired(baseResponseResponseAggregateConsumption));

                // The data part holds when esitoRichiesta is "1" with a non-empty codiceRitorno
                // outside the three codes that NotAvailableConsumption treats as not available.
                // For example, "1" with "WS2G067" is not an error here but is not available there.
                bool errorData =
                !string.IsNullOrEmpty(responseAggregateConsumption.esitoRichiesta) &&
                responseAggregateConsumption.esitoRichiesta.Equals("1") &&
                !string.IsNullOrEmpty(responseAggregateConsumption.codiceRitorno) &&
                !responseAggregateConsumption.codiceRitorno.Equals("WS2G067") &&
                !responseAggregateConsumption.codiceRitorno.Equals("WS2G072") &&
                !responseAggregateConsumption.codiceRitorno.Equals("2403");

                // Both parts are already computed, so | gives the same result as || here. Any
                // exception, such as a null responseAggregateConsumption while the data part is
                // built, is logged and reported as an error.
                return errorStatus | errorData;
            }
            catch (Exception e) {
                Logger.Log(e);
                return true;
            }
        }

        /// <summary>
        /// Controlla se ci sono dai non disponibili.
        /// </summary>
        /// <returns></returns>
        public bool NotAvailableConsumption()
        {
            try
            {
                // True when esitoRichiesta is "1" and codiceRitorno is one of the three codes
                // listed. When no response has been parsed, reading esitoRichiesta throws and the
                // catch returns true; this is how a response without data ends up on the
                // not-available chart.
                return !string.IsNullOrEmpty(responseAggregateConsumption.esitoRichiesta) &&
                responseAggregateConsumption.esitoRichiesta.Equals("1") &&
                (responseAggregateConsumption.codiceRitorno != null && responseAggregateConsumption.codiceRitorno.Equals("WS2G067") ||
                responseAggregateConsumption.codiceRitorno.Equals("WS2G072") ||
                responseAggregateConsumption.codiceRitorno.Equals("2403"));
            }
            catch (Exception e) {
                Logger.Log(e);
                return true;
            }
        }

        /// <summary>
        /// Tap sulla card.
        /// </summary>
        public void TapCard()
        {
            view?.GoToSupporto();
        }

        /// <summary>
        /// Verifica la validità dei dati ricevuti.
        /// </summary>
        /// <returns></returns>
        public bool CheckValidData()
        {
            // It does not consult NotAvailableConsumption; both fetch paths test that first and
            // call CheckResponse only when it is false.
            if (InUpdateData() || InErrorData())
            {
                return false;
            }
            return true;
        }

        public List<CalendarModel> GetMonths()
        {
            return months;
        }

        /// <summary>
        /// Public entry used by the month handlers; it only forwards to the private fetch.
        /// </summary>
        public async Task CallGetBinValuesConsumption(Card card, string validityFrom, string validityTo)
        {
            await GetBinValuesConsumption(card, validityFrom, validityTo);
        }

        /// <summary>
        /// Same fetch-and-classify path as Bind for any date range, but it leaves the card, the
        /// month label and the overlay alone; the month handlers call SetCalendarModel after
        /// awaiting it. In mock mode it may swap the interactor's result for a local mock file.
        /// </summary>
        async Task GetBinValuesConsumption(Card card, string validityFrom, string validityTo)
        {
            try
            {
                view?.Loader(true);
                view.EnableView(false);
                BaseResponse result = await interactorConsumi2G?.AggregateConsumption(card.pod, card.codiceFornitura, validityFrom, validityTo);
                // The mock swap is skipped on the call where countMock is 1. Trace: the first call
                // keeps the interactor's result and the counter becomes 2; the next three load
                // mocks 2, 3 and 4; at 4 the counter resets to 0, and the increment below makes it
                // 1, so the cycle restarts.
                if (Constants.TYPE_SERVICE_POINTER == BasePointerService.Mock && countMock != 1)
                {
                    var baseResponse = BaseResponse.DefaultResponse();
                    var jsonRequest = HelperConnector.GetMock("v1_aggregateConsumption" + countMock.ToString(), ".json");
                    baseResponse = JsonConvert.DeserializeObject<BaseResponse>(jsonRequest);
                    // Data comes back from JSON untyped, so its ToString text is deserialized
                    // again into ResponseAggregateConsumption. When Data is absent, an empty
                    // instance takes its place, so the type check below accepts it.
                    baseResponse.Data = baseResponse.Data != null ? JsonConvert.DeserializeObject<ResponseAggregateConsumption>(baseResponse.Data.ToString()) :
                        (ResponseAggregateConsumption)Activator.CreateInstance(typeof(ResponseAggregateConsumption));
                    result = baseResponse;
                    // The stored raw response is a separate deserialization whose Data stays
                    // untyped; InErrorData reads only its Status.
                    baseResponseResponseAggregateConsumption = JsonConvert.DeserializeObject<BaseResponse>(jsonRequest);

                    if (countMock >= 4)
                    {
                        countMock = 0;
                    }
                }
                else
                {
                    baseResponseResponseAggregateConsumption = result;
                }
                // Incremented on every call, mock or not, so the mock cycle counts all fetches
                // made through this method.
                countMock++;

                // On session expiry nothing is drawn; only the loader and input state below are
                // restored.
                if (IsSuccessResponse(result))
                {
                    if (result.Data != null && result.Data is ResponseAggregateConsumption)
                    {
                        responseAggregateConsumption = result.Data as ResponseAggregateConsumption;
                    }

                    if (NotAvailableConsumption())
                    {
                        // Not-available shows the empty graph and hides the month button;
                        // otherwise CheckResponse chooses between the real chart and the
                        // placeholder.
                        view.LoadGraphNotAvailable();
                        view.ShowMonthCalendarButton(false);
                        ConstantAnalytics.TracciaConsumi2G(
                            ConstantAnalytics.DueGTrackType.DueGAppState,
                            ConstantAnalytics.DueGType.datinondisponibili);
                    }
                    else
                    {
                        CheckResponse();
                    }
                }
                // These two lines sit inside the try, so an exception above skips them and the
                // catch only logs it.
                view?.Loader(false);
                view.EnableView(true);
            }
            catch (Exception e){
                Logger.Log(e);
            }
        }
        /// <summary>
        /// Restituisce il colore esadecimale relativo alla barra delle API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetBarExadecimal()
        {
            // Fixed colour in #RRGGBB form, not taken from config.
            return "#55BE5A";
        }

        /// <summary>
        /// Restituisce il colore esadecimale relativo alla barra oraria delle API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetHourBarExadecimal()
        {
            return "#008757";
        }

        /// <summary>
        /// Ruturn della descrizione del grafico relativo ai consumi
        /// </summary>
        /// <returns></returns>
        public string GetGraphDescription()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.descrizioneGraficoMese;
        }

        public string GetHourGraphDescription()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.hourGraphDescription;
        }

        /// <summary>
        /// Restituisce la lista dei consumi fintizi da usare quando c'è un errore sui dati oppure sono in aggiornamento.
        /// </summary>
        /// <returns></returns>
        public List<Consumi2GMensile> GetFakeInvoiceCosumptions()
        {
            // Builds as many entries as GetFakeConsumprion returns, 31, each marked isReal with
            // numeric 50 and text "50" and no day set. monthDays is set to 31 so GeMonthDays
            // matches the placeholder length.
            List<Consumi2GMensile> consumo2G = new List<Consumi2GMensile>();

            monthDays = 31;
            // The string list is indexed by this list's positions, so both helpers must return the
            // same number of items.
            List<float> fakeConsumption = GetFakeConsumprion();
            List<string> stringFakeConsumptionList = GetStringListFakeConsumption();

            for (int i = 0; i < fakeConsumption.Count; i++)
            {
                Consumi2GMensile consumption = new Consumi2GMensile();
                consumption.consumption = stringFakeConsumptionList[i];
                consumption.floatConsumption = fakeConsumption[i];
                consumption.isReal = true;
                consumo2G.Add(consumption);
            }
            return consumo2G;
        }

        /// <summary>
        /// Restituisce una lista di 31 valori settati a 50 cosi da avere il grafico vuoto sia nella percentuale e nel font
        /// </summary>
        /// <returns></returns>
        List<float> GetFakeConsumprion()
        {
            // Thirty-one entries of 50, matching the count of GetStringListFakeConsumption.
            List<float> result = new List<float>();

            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            result.Add(50);
            return result;
        }

        /// <summary>
        /// Restituisce una lista di 31 valori valori settati tutti a 50 cosi da avere una percentuale al 100% 
        /// em oscurare il grigio quando c'è un errore sui dati.
        /// Sui dati viene settato a 50 ma la generaizone del bar ne modifica il valore.
        /// </summary>
        /// <returns></returns>
        public List<string> GetStringListFakeConsumption()
        {
            // Enumerable.Repeat yields 31 copies of "50".
            return new List<string>(Enumerable.Repeat("50", 31));
        }

        /// <summary>
        /// Restituisce la lunghezza della lista dei giorni del mese corrente 
        /// </summary>
        /// <returns></returns>
        public int GeMonthDays()
        {
            // Holds whatever the last call to GetFakeInvoiceCosumptions or GetInvoiceCosumptions
            // stored; it is 0 before either runs.
            return monthDays;
        }

        /// <summary>
        /// Pads the raw daily entries to one entry per day of their month, taken from the first
        /// entry's date in dd.MM.yyyy form, and keeps the result in resultDays for day taps and
        /// arrows. Example: entries for days 1 and 3 of a 30-day month give 30 items, with days 2
        /// and 4 to 30 set to 0, "0" and isReal false. An empty input throws at index 0, leaves
        /// monthDays unchanged and returns an empty list.
        /// </summary>
        public List<Consumi2GMensile> GetInvoiceCosumptions(List<Consumi2GMensile> consumi2GMensili)
        {
            resultDays = new List<Consumi2GMensile>();
            try
            {
                monthDays = GetNumberOfDays(consumi2GMensili[0].day);
                // Days run from 1 to monthDays, so the list index is the day minus one, the same
                // relation ManageBarClick uses in day = indexDay + 1.
                for (int i = 1; i <= monthDays; i++)
                {

                    Consumi2GMensile consumption = new Consumi2GMensile();
                    consumption.day = i.ToString() ?? "";

                    // Non-matching entries keep writing zeros until a match overwrites them and
                    // breaks, so each day gets either the matching entry's values or zeros. With
                    // duplicate dates the first match wins.
                    foreach (Consumi2GMensile item in consumi2GMensili)
                    {
                        if (item.day.TryParse("dd.MM.yyyy").Day == i)
                        {
                            // The value text is parsed in it-IT after dots become commas, so
                            // "1.25" becomes "1,25" and parses to 1.25. The stored text is
                            // normalized to a dot, "1.25", and the tooltip is the float formatted
                            // back in it-IT, "1,25".
                            consumption.floatConsumption = float.Parse(item.consumption.Replace(".", ","), new CultureInfo("it-IT"));
                            consumption.consumption = item.consumption.Replace(",", ".");
                            consumption.consumptionTooltipString = string.Format(new CultureInfo("it-IT"), "{0}", consumption.floatConsumption);
                            consumption.isReal = item.isReal;
                            break;
                        }
                        else
                        {
                            consumption.consumptionTooltipString = "0";
                            consumption.floatConsumption = 0f;
                            consumption.consumption = "0";
                            consumption.isReal = false;
                        }
                    }
                    resultDays.Add(consumption);
                }
            }
            catch (Exception e)
            {

                // An exception ends the loop and returns the days built so far.
                Logger.Log(e.ToString());
            }
            return resultDays;
        }

        /// <summary>
        /// Restituisce la label di dati in fase di aggiornamento
        /// </summary>
        /// <returns></returns>
        public string GetInUpdateDataLabel()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.descrizioneGraficoDatiElaborazioneMese;
        }

        /// <summary>
        /// Restituisce la scritta per il grafico non disponibile relativo ai consumi link provvisorio.
        /// </summary>
        /// <returns></returns>
        public string GetNotAvailableConsultation()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.descrizioneGraficoConsultazioneNonDisponibileMese;
        }

        /// <summary>
        /// Restituisce la scritta per il grafico non disponibile relativo ai consumi.
        /// </summary>
        /// <returns></returns>
        public string GetNotAvailableConsumption()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.nonAvailableConsumption;
        }

        /// <summary>
        /// Restituisce il colore esadecimale relativo al bordo inferiore tratteggiato per il grafico delle API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetBottomExadecimal()
        {
            return "#7F7F7F";
        }

        /// <summary>
        /// Restituisce il colore esadecimale relativo al background della label nel grafico non disponibile delle API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetNotAvailableDataExadecimal()
        {
            return "#FFFFFF";
        }

        /// <summary>
        /// Restituisce la scritta relativa al valore "reali" della legend view del grafico API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetRealLegendView()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.realLegendView;
        }

        /// <summary>
        /// Restituisce la scritta relativa al valore "stimati" della legend view del grafico API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetEstimatedLegendView()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.estimatedLegendView;
        }

        /// <summary>
        /// Restituisce il colore esadecimale relativo ai numeri di dati non validi nel grafico.
        /// </summary>
        /// <returns></returns>
        public string GetNotValidDataGradientBar()
        {
            return "#DDDDDD";
        }

        /// <summary>
        /// Restituisce la label per dati in aggiornamento del grafico API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetInUpdateDataConsumption()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.inUpdateData;
        }

        /// <summary>
        /// Open calendar when clicked.Tap on the calendar button.
        /// </summary>
        public void OnCalendarClicked()
        {
            ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppState, ConstantAnalytics.DueGType.apricalendario);
            view.OpenCalendar();
        }

        /// <summary>
        /// Restituisce la label per dati non disponibile del grafico API KWH.
        /// </summary>
        /// <returns></returns>
        public string GetNotAvailableDataConsumption()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.notAvailableData;
        }

        /// <summary>
        /// Tap su di una singola barra mensile.
        /// </summary>
        /// <param name="indexDay">l'index se si parla di mese o il numero dell'ora se si parla di giorno</param>
        public void ManageBarClick(int indexDay)
        {
            // Stores the tapped index both here and in the session, where CTACalendarTapped later
            // reads it to rebuild the day label. day is one-based, so index 4 means day 5.
            SessionManager.Instance.IndexDayConsumi2GSelected = indexDay;
            this.indexDay = indexDay;
            day = indexDay + 1;
            // Month name, year and month number come from the first raw daily entry, so they
            // follow the loaded data rather than the entry picked in months.
            month = GetMonthFromDate(consumi2GMensile[0].day).ToLower();
            year = GetYearFromDate(consumi2GMensile[0].day);
            monthInt = GetMonthIntFromDate(consumi2GMensile[0].day);
            // iOS gets the plain CTA text and other platforms the underlined variant.
            var consumptionDownButton = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                SessionManager.Instance.AppConfig.app.consumi2G.ctaDettaglioOrario : SessionManager.Instance.AppConfig.app.consumi2G.ctaDettaglioOrarioUnderLine;
            view.ShowCTACalendar(consumptionDownButton);
            view.SetVisibilityCTACalendar(true);
            var nominalDayFromDay = GetNominalDayFromDayMonthYear(day, year, monthInt);
            nominalDay = nominalDayFromDay;
            // The label is weekday, day number and lower-case month name, e.g. the weekday, " 5 ",
            // then the month.
            view.SetMonthLabel(nominalDayFromDay + " " + day.ToString() + " " + month.ToLower(), false);
            CTACalendarValue = CTACalendarValue.DAY;
            numberOfDays = GetNumberOfDaysFromMont(year, monthInt);
            // xIndex and yIndex are the first and last days with positive consumption; with no
            // such day, IndexOf(null) gives -1. The ?? 0 applies when GetInvoiceCosumptions has
            // not run and resultDays is null.
            int xIndex = resultDays?.IndexOf(resultDays.Where(x => x.floatConsumption > 0).FirstOrDefault()) ?? 0;
            int yIndex = resultDays?.IndexOf(resultDays.Where(x => x.floatConsumption > 0).LastOrDefault()) ?? 0;

            // Both arrows also need more than one raw daily entry, so a month with a single
            // reading keeps them off. Example: positives at indexes 2 to 9 and a tap on 2 disable
            // left and enable right.
            view.EnableArrowLeft(consumi2GMensile.Count > 1 && indexDay > xIndex);
            view.EnableArrowRight(consumi2GMensile.Count > 1 && indexDay < yIndex);


            // Kept for the hourly lookup; day 5 of month 3 becomes "0503" plus the year.
            currentDayStringSeleceted = day.ToString("00") + monthInt.ToString("00") + year.ToString();
        }
        /// <summary>
        ///Tap su di una singola barra oraria.
        /// </summary>
        /// <param name="index">l'index se si parla di mese o il numero dell'ora se si parla di giorno</param>
        public void ManageHourBarClick(int index)
        {
            indexHour = index;
            // resultHour slots carry hours "0" to "23" from GetHourCosumptions, so the slot index
            // and the hour match.
            hour = resultHour[indexHour].hour;
            view.SetVisibilityCTACalendar(true);
            view.SetMonthLabel(nominalDay + " " + day.ToString() + " " + month.ToLower(), true);
            // The label runs from the slot's start hour to the next: hour "9" gives "09-10" and
            // hour "23" gives "23-24".
            string oraInizio = int.Parse(hour).ToString("00");
            string oraFine = (int.Parse(oraInizio) + 1).ToString("00");
            view.SetVisibilityHourLabel(SessionManager.Instance.AppConfig.app.consumi2G.hourLabel + oraInizio + "-" + oraFine, true);
            CTACalendarValue = CTACalendarValue.HOUR;
            // Arrows are bounded by the first and last hour with positive consumption, the same
            // slots the HOUR arrow handlers jump between.
            int xIndex = resultHour.IndexOf(resultHour.Where(x => x.floatConsumption > 0).FirstOrDefault());
            int yIndex = resultHour.IndexOf(resultHour.Where(x => x.floatConsumption > 0).LastOrDefault());
            view.EnableArrowLeft(indexHour > xIndex);
            view.EnableArrowRight(indexHour < yIndex);
        }

        /// <summary>
        /// Tap su di un giorno nello slide.
        /// </summary>
        public void ManageTooltipClick()
        {
            // Clears the day selection, including the session index, and rebuilds the month label
            // and arrows from the current startDate and endDate.
            CTACalendarValue = CTACalendarValue.NONE;
            SessionManager.Instance.IndexDayConsumi2GSelected = -1;
            CheckMonthForStartingCalendar(months, startDate, endDate);
        }

        /// <summary>
        /// Tap sul tooltip relativo alle ore
        /// </summary>
        public void ManageTooltipHourClick()
        {
            // Goes from a selected hour back to the plain hourly chart of the day and hides the
            // hour label.
            CTACalendarValue = CTACalendarValue.DAY_HOUR;
            view.SetVisibilityCTACalendar(true);
            view.SetVisibilityHourLabel(string.Empty, false);
            view.SetMonthLabel(nominalDay + " " + day.ToString() + " " + month.ToLower(), false);
        }

        /// <summary>
        /// Gestisce le frecce relativamente alle ore.
        /// </summary>
        public void ManageArrowForHour()
        {
            // The right limit uses the raw bin count of the selected day in hourResultForDay, not
            // the 24 slots of resultHour.
            view.EnableArrowLeft(indexHour > 0);
            view.EnableArrowRight(indexHour < hourResultForDay.Count() - 1);
        }

        /// <summary>
        /// Tap sulla freccia sinistra relativamente alle ore.
        /// </summary>
        public void ManageHourArrowLeft()
        {
            // Moves one slot with no bound check; ManageArrowForHour recomputes the arrow state
            // from the new value.
            indexHour--;
        }

        /// <summary>
        /// Tap sulla freccia destra relativamente alle ore.
        /// </summary>
        public void ManageHourArrowRight()
        {
            indexHour++;
        }

        /// <summary>
        /// Restituisce il numero di ore di un giorno.
        /// </summary>
        /// <returns></returns>
        public int GetHours()
        {
            return 24;
        }

        /// <summary>
        /// Restituisce il numero di giorni di una data.
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public int GetNumberOfDays(string day)
        {
            // Reads month and year from a dd.MM.yyyy string; DaysInMonth accounts for leap years,
            // so a February in a leap year gives 29.
            int month = GetMonthIntFromDate(day);
            int year = GetYearFromDate(day);
            return GetNumberOfDaysFromMont(year, month);
        }

        /// <summary>
        /// Restituisce il nome del giorno della settimana.
        /// </summary>
        /// <param name="day"></param>
        /// <param name="year"></param>
        /// <param name="monthInt"></param>
        /// <returns></returns>
        string GetNominalDayFromDayMonthYear(int day, int year, int monthInt)
        {
            // The DateTime constructor throws when day is past the month's end, so day must belong
            // to the month given by year and monthInt. The it-IT name is returned with its first
            // letter capitalized.
            var date = new DateTime(year, monthInt, day);
            var cultureinfo = new CultureInfo("it-IT");
            var dayOfWeek = date.DayOfWeek;
            var temp = cultureinfo.DateTimeFormat.GetDayName(dayOfWeek);
            return temp.CapitalizeFirstLetter();
        }

        /// <summary>
        /// Restituisce l'int del mese della data.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public int GetMonthIntFromDate(string date)
        {
            return date.TryParse("dd.MM.yyyy").Month;
        }

        /// <summary>
        /// Restituisce l'int dell'anno della data.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public int GetYearFromDate(string date)
        {
            return date.TryParse("dd.MM.yyyy").Year;
        }

        /// <summary>
        /// Restituisce l'int del numero di giorni del mese passato come parametro.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <returns></returns>
        public int GetNumberOfDaysFromMont(int year, int month)
        {
            return DateTime.DaysInMonth(year, month);
        }

        /// <summary>
        /// Restituisce la stringa del mese della data.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public string GetMonthFromDate(string date)
        {
            // Full month name ("MMMM") in it-IT, in the culture's lower case; callers capitalize
            // it or lower it as they need.
            DateTimeFormatInfo dateTimeFormatInfo = new CultureInfo("it-IT").DateTimeFormat;
            return date.TryParse("dd.MM.yyyy").ToString("MMMM", dateTimeFormatInfo);
        }

        /// <summary>
        /// Restituisce la scritta Consumo totale del mese. 
        /// </summary>
        /// <returns></returns>
        public string GetTitleConsumption()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.consumoMeseRiepilogo;
        }

        /// <summary>
        /// Restituisce il consumo.
        /// </summary>
        /// <returns></returns>
        public string GetConsumption()
        {
            // Total as the service sends it, unformatted; null before any response has been
            // parsed.
            return responseAggregateConsumption?.aggregationResult?.total;
        }

        /// <summary>
        /// Restituisce la label per KWH.
        /// </summary>
        /// <returns></returns>
        public string GetKwhLabel()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.kwhLabel;
        }

        /// <summary>
        /// Restituisce la label per la data di aggiornamento dei consumi.
        /// </summary>
        /// <returns></returns>
        public string GetUpdateDate()
        {
            // Updating is checked before error. In the valid case the label carries today's date
            // in dd.MM.yyyy, not a date taken from the data.
            if (InUpdateData())
            {
                return GetInUpdateDataConsumption();
            }
            else if (InErrorData())
            {
                return GetNotAvailableDataConsumption();
            }
            else
            {
                string date = DateTime.Now.ToString("dd.MM.yyyy");
                return SessionManager.Instance.AppConfig.app.consumi2G.dataAggiornamentoConsumi + " " + date;
            }

        }

        /// <summary>
        /// Controlla se almeno un consumo nella lista è "Stimato" 
        /// </summary>
        /// <param name="consumptions"></param>
        /// <returns></returns>
        public bool IsAnyEstimated(List<Consumi2GMensile> consumptions)
        {
            // Padded days from GetInvoiceCosumptions have isReal false, so a padded list counts as
            // estimated even when every real reading came back as "RN".
            return consumptions.Where(x => x.isReal == false).ToList().Count > 0;
        }

        /// <summary>
        /// Controlla se almeno un consumo nella lista è "Reale" 
        /// </summary>
        /// <param name="consumptions"></param>
        /// <returns></returns>
        public bool IsAnyReal(List<Consumi2GMensile> consumptions)
        {
            return consumptions.Where(x => x.isReal == true).ToList().Count > 0;
        }

        /// <summary>
        /// Controlla se almeno un consumo orario della lista è "Stimato" 
        /// </summary>
        /// <returns></returns>
        public bool IsAnyHourEstimated()
        {
            // Reads hourResultForDay, so GetListHourCosumptionsFromDaySelected must already have
            // run for the current day.
            return hourResultForDay.Where(x => x.isReal == false).ToList().Count > 0;
        }

        /// <summary>
        /// Controlla se almeno un consumo orario della lista è "Reale"
        /// </summary>
        /// <returns></returns>
        public bool IsAnyHourReal()
        {
            return hourResultForDay.Where(x => x.isReal == true).ToList().Count > 0;
        }

        /// <summary>
        /// Costruisce il calendario.
        /// </summary>
        /// <returns></returns>
        public List<CalendarModel> GetCalendario()
        {
            // Returns 13 entries: the current month first, then the twelve months before it. Each
            // has its first and last day as ddMMyyyy and a label made of the capitalized month
            // name and the year.
            List<CalendarModel> calendarModelList = new List<CalendarModel>();
            CalendarModel modelOfCurrentMonth = new CalendarModel();
            modelOfCurrentMonth.mostRecentDate = DateTime.Now.ToString("ddMMyyyy");
            string descriptionTime = GetMonthFromDate(modelOfCurrentMonth.mostRecentDate).CapitalizeFirstLetter();
            int year = GetYearFromDate(modelOfCurrentMonth.mostRecentDate);

            modelOfCurrentMonth.consumptionDetailLabel = descriptionTime + " " + year;
            DateTime dateModel = modelOfCurrentMonth.mostRecentDate.TryParse("");
            DateTime startDate = dateModel.GetFirstDayOfMonth();
            DateTime endDate = dateModel.GetLastDayOfMonth();

            modelOfCurrentMonth.startDate = startDate.ToString("ddMMyyyy");
            modelOfCurrentMonth.endDate = endDate.ToString("ddMMyyyy");
            calendarModelList.Add(modelOfCurrentMonth);

            for (int i = 1; i < 13; i++)
            {
                // i runs from 1 to 12, and each step asks DataFormatter.MounthPlus for the date i
                // months before today, e.g. "-1" for the previous month.
                var mount = DataFormatter.MounthPlus(modelOfCurrentMonth.mostRecentDate, "-" + i.ToString());
                DateTime dateModelItem = mount.TryParse("");
                CalendarModel calendarModel = new CalendarModel();
                calendarModel.mostRecentDate = mount;

                string descriptionTimeItem = GetMonthFromDate(mount).CapitalizeFirstLetter();
                int yearTimeNumber = GetYearFromDate(mount);

                DateTime startDateItem = dateModelItem.GetFirstDayOfMonth();
                DateTime endDateItem = dateModelItem.GetLastDayOfMonth();

                calendarModel.startDate = startDateItem.ToString("ddMMyyyy");
                calendarModel.endDate = endDateItem.ToString("ddMMyyyy");
                calendarModel.consumptionDetailLabel = descriptionTimeItem + " " + yearTimeNumber;
                calendarModelList.Add(calendarModel);
            }

            return calendarModelList;
        }

        /// <summary>
        /// Tap sul tasto del calendario checkCTAonTap.
        /// Gestisce i comportamenti in base al valore di calendarValue.
        /// </summary>
        public void CTACalendarTapped()
        {
            // The CTA toggles the views. DAY (a day bar tapped) opens the hourly detail of the selected
            // day, and DAY_HOUR goes back to the month chart, keeping the day selected if one exists.
            switch (CTACalendarValue)
            {
                // A selected day bar switches to DAY_HOUR: the hourly chart for
                // currentDayStringSeleceted is loaded with the day total from
                // resultDays[indexDay], and the CTA text changes to the back-to-month variant.
                // NONE and HOUR have no case, so the CTA does nothing in them.
                case CTACalendarValue.DAY:
                    CTACalendarValue = CTACalendarValue.DAY_HOUR;
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.dettagliorario);
                    var consumptionDownButton = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                        SessionManager.Instance.AppConfig.app.consumi2G.ctaDettaglioMese : SessionManager.Instance.AppConfig.app.consumi2G.ctaDettaglioMeseUnderLine;
                    view?.ShowCTACalendar(consumptionDownButton);
                    // This refreshes hourResultForDay and resultHour, which the hour taps and
                    // arrows read next.
                    List<Consumi2GOrari> consumi = GetListHourCosumptionsFromDaySelected(currentDayStringSeleceted);

                    int xIndex = resultDays?.IndexOf(resultDays.Where(x => x.floatConsumption > 0).FirstOrDefault()) ?? 0;
                    int yIndex = resultDays?.IndexOf(resultDays.Where(x => x.floatConsumption > 0).LastOrDefault()) ?? 0;

                    view.EnableArrowLeft(consumi2GMensile.Count > 1 && indexDay > xIndex);
                    view.EnableArrowRight(consumi2GMensile.Count > 1 && indexDay < yIndex);
                    view?.LoadHourGraph(consumi, resultDays[indexDay].consumption);
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppState, ConstantAnalytics.DueGType.vistagiornaliera);
                    break;
                case CTACalendarValue.DAY_HOUR:
                    // -1 means no day bar is selected, so the month view without a selection comes
                    // back; otherwise DAY mode returns with its day label.
                    if (SessionManager.Instance.IndexDayConsumi2GSelected == -1)
                    {
                        CTACalendarValue = CTACalendarValue.NONE;
                        view.SetMonthLabel(currenthMonth, false);
                        CheckMonthForStartingCalendar(months, startDate, endDate);
                    }
                    else
                    {
                        var consumptionComeBack = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ?
                           SessionManager.Instance.AppConfig.app.consumi2G.ctaDettaglioOrario : SessionManager.Instance.AppConfig.app.consumi2G.ctaDettaglioOrarioUnderLine;
                        view?.ShowCTACalendar(consumptionComeBack);
                        CTACalendarValue = CTACalendarValue.DAY;
                        // day is rebuilt from the session index set at the last bar tap, while the
                        // arrows below use indexDay, which the DAY_HOUR arrows can move.
                        day = SessionManager.Instance.IndexDayConsumi2GSelected + 1;
                        nominalDay = GetNominalDayFromDayMonthYear(day, year, monthInt);
                        int firstIndex = resultDays.IndexOf(resultDays.Where(x => x.floatConsumption > 0).FirstOrDefault());
                        int lastIndex = resultDays.IndexOf(resultDays.Where(x => x.floatConsumption > 0).LastOrDefault());
                        view.EnableArrowLeft(consumi2GMensile.Count > 1 && indexDay > firstIndex);
                        view.EnableArrowRight(consumi2GMensile.Count > 1 && indexDay < lastIndex);
                        view?.SetMonthLabel(nominalDay + " " + day.ToString() + " " + month.ToLower(), false);
                    }
                    view.SetVisibilityHourLabel(string.Empty, false);
                    // Both branches reload the month graph from the raw daily entries.
                    view.LoadMonthGraph(consumi2GMensile);
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.vistamensile);
                    break;
            }
        }

        /// <summary>
        /// Freccia sinistra.
        /// </summary>
        /// <returns></returns>
        public async Task ArrowTappedLeft()
        {
            // Left moves to older data: in NONE to the previous month with a new fetch, in DAY and
            // DAY_HOUR to the nearest earlier day with positive consumption, and in HOUR to the
            // nearest earlier hour with positive consumption.
            switch (CTACalendarValue)
            {
                case CTACalendarValue.NONE:
                    // Disables left when this step reaches the oldest entry, e.g. going from index
                    // 11 to 12 out of 13.
                    if (indexMonth + 1 == months.Count - 1)
                    {
                        view.EnableArrowLeft(false);
                    }
                    if (indexMonth + 1 < months.Count)
                    {
                        view.EnableArrowRight(true);
                        indexMonth++;
                        currenthMonth = months[indexMonth].consumptionDetailLabel;
                        startDate = months[indexMonth].startDate;
                        endDate = months[indexMonth].endDate;
                        // month is lower-cased for the day labels; year and monthInt feed the
                        // current-month test below and the selected-day string.
                        month = GetMonthFromDate(startDate).ToLower();
                        year = GetYearFromDate(startDate);
                        monthInt = GetMonthIntFromDate(startDate);
                        int currentMonth = DateTime.Now.Month;
                        int currentYear = DateTime.Now.Year;
                        var currentEndDateString = DateTime.Now.ToString("ddMMyyyy");
                        // The current month is fetched only up to today, and any other month up to
                        // its last day.
                        if (monthInt.Equals(currentMonth) && year.Equals(currentYear))
                        {
                            await CallGetBinValuesConsumption(card, months[indexMonth].startDate, currentEndDateString);
                        }
                        else
                        {
                            await CallGetBinValuesConsumption(card, months[indexMonth].startDate, months[indexMonth].endDate);
                        }

                        // The month label is set only after the fetch completes, so the chart and
                        // label change together.
                        view.SetCalendarModel(currenthMonth);
                        ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiomesearrow);
                    }

                    break;
                case CTACalendarValue.DAY:
                    // Searches back for the nearest day with positive consumption; if there is
                    // none, indexDay stays where it is. The session index is not updated here.
                    for (int i = indexDay - 1; i >= 0; i--)
                    {
                        if(resultDays[i].floatConsumption > 0)
                        {
                            indexDay = i;
                            break;
                        }
                    }
                    // Example: indexDay 3 in month 7 gives "04" + "07" + the year.
                    currentDayStringSeleceted = (indexDay + 1).ToString("00") + monthInt.ToString("00") + year.ToString();
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiogiornomese);
                    view.ManageDayArrow(indexDay);
                    break;
                case CTACalendarValue.DAY_HOUR:
                    // Same backward search as DAY, but here the arrows, the day label and the
                    // hourly chart are rebuilt by the presenter rather than by the view.
                    for (int i = indexDay - 1; i >= 0; i--)
                    {
                        if (resultDays[i].floatConsumption > 0)
                        {
                            indexDay = i;
                            break;
                        }
                    }
                    var xIndexDay = resultDays.IndexOf(resultDays.Where(x => x.floatConsumption > 0).FirstOrDefault());
                    var yIndexDay = resultDays.IndexOf(resultDays.Where(x => x.floatConsumption > 0).LastOrDefault());

                    view.EnableArrowLeft(consumi2GMensile.Count > 1 && indexDay > xIndexDay);
                    view.EnableArrowRight(consumi2GMensile.Count > 1 && indexDay < yIndexDay);
                    int xday = indexDay + 1;
                    day = xday;
                    nominalDay = GetNominalDayFromDayMonthYear(xday, year, monthInt);
                    view?.SetMonthLabel(nominalDay + " " + xday.ToString() + " " + month.ToLower(), false);
                    currentDayStringSeleceted = xday.ToString("00") + monthInt.ToString("00") + year.ToString();
                    List<Consumi2GOrari> consumi = GetListHourCosumptionsFromDaySelected(currentDayStringSeleceted);
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiogiornoora);
                    view?.LoadHourGraph(consumi, resultDays[indexDay].consumption);
                    break;
                case CTACalendarValue.HOUR:
                    // Searches back for the nearest hour with positive consumption, then lets the
                    // view move to it through ManageHourArrow.
                    for (int i = indexHour - 1; i >= 0; i--)
                    {
                        if (resultHour[i].floatConsumption > 0)
                        {
                            indexHour = i;
                            break;
                        }
                    }
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiooraarrow);
                    view.ManageHourArrow(indexHour);
                    break;
            }
        }

        /// <summary>
        /// Freccia destra.
        /// </summary>
        /// <returns></returns>
        public async Task ArrowTappedRight()
        {
            // Mirror of ArrowTappedLeft toward newer data: index 0 of months is the newest month,
            // so NONE decrements indexMonth.
            switch (CTACalendarValue)
            {
                case CTACalendarValue.NONE:
                    // Disables right when the step lands on index 0, the current month.
                    if (indexMonth - 1 == 0)
                    {
                        view.EnableArrowRight(false);
                    }
                    if (indexMonth > 0)
                    {
                        view.EnableArrowLeft(true);
                        indexMonth--;
                        currenthMonth = months[indexMonth].consumptionDetailLabel;
                        startDate = months[indexMonth].startDate;
                        endDate = months[indexMonth].endDate;
                        month = GetMonthFromDate(startDate).ToLower();
                        year = GetYearFromDate(startDate);
                        monthInt = GetMonthIntFromDate(startDate);
                        int currentMonth = DateTime.Now.Month;
                        int currentYear = DateTime.Now.Year;
                        var currentEndDateString = DateTime.Now.ToString("ddMMyyyy");
                        if (monthInt.Equals(currentMonth) && year.Equals(currentYear))
                        {
                            await CallGetBinValuesConsumption(card, months[indexMonth].startDate, currentEndDateString);
                        }
                        else
                        {
                            await CallGetBinValuesConsumption(card, months[indexMonth].startDate, months[indexMonth].endDate);
                        }

                        view.SetCalendarModel(currenthMonth);
                        ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiomesearrow);
                    }
                    break;
                case CTACalendarValue.DAY:
                    // Forward search up to the last index of resultDays; with no later positive
                    // day, indexDay stays.
                    for (int i = indexDay + 1; i <= resultDays.Count - 1; i++)
                    {
                        if (resultDays[i].floatConsumption > 0)
                        {
                            indexDay = i;
                            break;
                        }
                    }
                    currentDayStringSeleceted = (indexDay + 1).ToString("00") + monthInt.ToString("00") + year.ToString();
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiogiornomese);
                    view.ManageDayArrow(indexDay);
                    break;
                case CTACalendarValue.DAY_HOUR:
                    // Same forward search as DAY, followed by the same rebuild of arrows, label
                    // and hourly chart as the left DAY_HOUR case.
                    for (int i = indexDay + 1; i <= resultDays.Count - 1; i++)
                    {
                        if (resultDays[i].floatConsumption > 0)
                        {
                            indexDay = i;
                            break;
                        }
                    }
                    var xIndexDay = resultDays.IndexOf(resultDays.Where(x => x.floatConsumption > 0).FirstOrDefault());
                    var yIndexDay = resultDays.IndexOf(resultDays.Where(x => x.floatConsumption > 0).LastOrDefault());

                    view.EnableArrowLeft(consumi2GMensile.Count > 1 && indexDay > xIndexDay);
                    view.EnableArrowRight(consumi2GMensile.Count > 1 && indexDay < yIndexDay);
                    int xday = indexDay + 1;
                    day = xday;
                    currentDayStringSeleceted = xday.ToString("00") + monthInt.ToString("00") + year.ToString();
                    nominalDay = GetNominalDayFromDayMonthYear(xday, year, monthInt);
                    view?.SetMonthLabel(nominalDay + " " + xday.ToString() + " " + month.ToLower(), false);

                    List<Consumi2GOrari> consumi = GetListHourCosumptionsFromDaySelected(currentDayStringSeleceted);
                    view?.LoadHourGraph(consumi, resultDays[indexDay].consumption);
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiogiornoora);
                    break;
                case CTACalendarValue.HOUR:
                    // Moves to the nearest later hour with positive consumption, or stays if there
                    // is none.
                    for (int i = indexHour + 1; i <= resultHour.Count - 1; i++)
                    {
                        if(resultHour[i].floatConsumption > 0) {
                            indexHour = i;
                            break;
                        }
                    }
                    view.ManageHourArrow(indexHour);
                    ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiooraarrow);
                    break;
            }
        }

        /// <summary>
        /// Mese tappato da calendario
        /// </summary>
        /// <param name="calendarModel"></param>
        /// <param name="index"></param>
        public async Task MonthTappedFromCalendar(CalendarModel calendarModel, int index)
        {
            // index must be the position of calendarModel in months: month, year and monthInt come
            // from calendarModel, while the label and the fetch dates come from months[index].
            indexMonth = index;
            month = GetMonthFromDate(calendarModel.startDate).ToLower();
            year = GetYearFromDate(calendarModel.startDate);
            monthInt = GetMonthIntFromDate(calendarModel.startDate);

            view.EnableArrowLeft(indexMonth < months.Count - 1);
            view.EnableArrowRight(indexMonth > 0);
            currenthMonth = months[indexMonth].consumptionDetailLabel;
            startDate = months[indexMonth].startDate;
            endDate = months[indexMonth].endDate;
            int currentMonth = DateTime.Now.Month;
            int currentYear = DateTime.Now.Year;
            var currentEndDateString = DateTime.Now.ToString("ddMMyyyy");
            // Same rule as the arrows: the current month is fetched up to today, any other month
            // up to its end.
            if (monthInt.Equals(currentMonth) && year.Equals(currentYear))
            {
                await CallGetBinValuesConsumption(card, months[indexMonth].startDate, currentEndDateString);
            }
            else
            {
                await CallGetBinValuesConsumption(card, months[indexMonth].startDate, months[indexMonth].endDate);
            }
            view.SetCalendarModel(currenthMonth);
            ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppAction, ConstantAnalytics.DueGType.cambiomesecalendar);
        }

        /// <summary>
        /// Restituisce la scritta consumo del giorno riepilogo
        /// </summary>
        public string GetTitleForHourConsumption()
        {
            return SessionManager.Instance.AppConfig.app.consumi2G.consumoGiornoRiepilogo;
        }

        public List<Consumi2GOrari> GetListHourCosumptionsFromDaySelected(string daySelected)
        {
            hourResultForDay = new List<Consumi2GOrari>();
            // The hourlyConsumption lookup runs before the try, so an exception from it, for
            // instance when no response has been parsed, reaches the caller.
            var output = responseAggregateConsumption.aggregationResult.aggregations
                   .Where(x => x.referenceID.Equals("hourlyConsumption"))
                   .FirstOrDefault()
                   .results;

            try
            {
                for (int i = 0; i < output.Count; i++)
                {
                    // Dates are compared as plain strings with no parsing, so daySelected must be
                    // in the same format as the service's hourly dates. Each matching result adds
                    // one entry per bin, named by the bin, with isReal true when measureType is
                    // "RN".
                    if (output[i].date.Equals(daySelected))
                    {
                        bool isreal = output[i].measureType.Equals("RN");
                        string day = output[i].date;
                        foreach (var item in output[i].binValues)
                        {
                            Consumi2GOrari consumption = new Consumi2GOrari(item.name, item.value);
                            consumption.isReal = isreal;
                            consumption.day = day;
                            hourResultForDay.Add(consumption);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e.ToString());
            }
            // The raw bins are spread over 24 hourly slots before being returned.
            return GetHourCosumptions(hourResultForDay);
        }

        public void OnBackPressed()
        {
            // The review prompt is requested only after a real daily chart has been shown at least
            // once by this presenter; placeholder and not-available charts do not set the flag.
            if (IsGraphShowed)
            {
                view.ShowInAppReview();
            }
        }

        /// <summary>
        /// Builds one slot per step up to hourDay: bin "H1" goes to hour "0" and "H24" to hour
        /// "23", so the slot index equals the hour. Missing bins give 0, "0" and isReal false. With
        /// an empty input the inner loop never runs and each slot keeps its constructed values
        /// apart from hour.
        /// </summary>
        List<Consumi2GOrari> GetHourCosumptions(List<Consumi2GOrari> consumi2GOrari)
        {
            resultHour = new List<Consumi2GOrari>();
            try
            {
                for (int i = 1; i <= hourDay; i++)
                {
                    Consumi2GOrari consumption = new Consumi2GOrari();

                    foreach (Consumi2GOrari item in consumi2GOrari)
                    {
                        if (item.hour.Equals("H" + i.ToString()))
                        {
                            // Same it-IT parsing as the daily list: "0.5" becomes 0.5, the text
                            // stays "0.5", and the tooltip reads "0,5".
                            consumption.floatConsumption = float.Parse(item.consumption.Replace(".", ","), new CultureInfo("it-IT"));
                            consumption.consumption = item.consumption.Replace(",", ".");
                            consumption.consumptionTooltipString = string.Format(new CultureInfo("it-IT"), "{0}", consumption.floatConsumption);
                            consumption.isReal = item.isReal;
                            break;
                        }
                        else
                        {
                            consumption.consumptionTooltipString = "0";
                            consumption.floatConsumption = 0f;
                            consumption.consumption = "0";
                            consumption.isReal = false;
                        }
                    }
                    consumption.hour = (i - 1).ToString();
                    resultHour.Add(consumption);
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop and returns the slots built so far.
                Logger.Log(e.ToString());
            }
            return resultHour;
        }
    }
}
