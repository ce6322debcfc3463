/*
 * Backs the chart of a subscription supply's daily consumption. CallGetDailyConsumption starts an
 * async request through InteractorSubscription. The result goes to the view either as a daily list
 * with a recap, or as a status code for error or update. Most getters take that status code and a
 * Recap and pick the texts, colours and threshold type: "-3" means data being updated, "0" means
 * valid data, and any other code is an error. GetInvoiceCosumptions turns the daily list into one
 * entry per calendar day and stores the month length that GeMonthDays returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using NewLoyalty;
using NewLoyalty.Forniture.Model;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Forniture.Service;
using NewLoyalty.Forniture.Utility;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Rest;
using NewLoyalty.Subscription;
using NewLoyalty.Subscription.Helper;
using NewLoyalty.Subscription.Model;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.Utils;

namespace NewLoyalty.FornitureDetail.Presenter
{
    public class DettaglioConsumiSubscriptionPresenter
    {
        /// <summary>
        /// Month length used by the chart. It is 0 until GetInvoiceCosumptions or
        /// GetFakeInvoiceCosumptions sets it, so GeMonthDays must be called after one of them.
        /// </summary>
        private int MONTH_DAYS;
        /// <summary>
        /// Maps a threshold type to the label text and colour used for the consumption figure.
        /// </summary>
        private readonly ConsumiSubscriptionService cService;
        private IDettaglioConsumiSubscriptionView view;
        private InteractorSubscription interactorSubscription;
        private readonly string TITLE = SessionManager.Instance.AppConfig.app.subscription.dettaglioGrafico.title;
        private readonly string DESCRIPTION = SessionManager.Instance.AppConfig.app.subscription.dettaglioGrafico.description;

        public DettaglioConsumiSubscriptionPresenter(IDettaglioConsumiSubscriptionView view)
        {
            this.view = view;
            interactorSubscription = new InteractorSubscription();
            this.cService = new ConsumiSubscriptionService();
        }

        public void Bind()
        {
            view.SetTitle(TITLE);
            view.SetDescription(DESCRIPTION);
            view.OnBindReady();
            // Bind also clears the session flag that marks navigation started from a push
            // notification.
            SessionManager.Instance.isInNavigationFromPush = false;
        }

        public void OnResume()
        {
            ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.consumiEffettuati, ConstantAnalytics.EeVecchioPianoValue, string.Empty,
                false);
        }

        public void TapInfo()
        {
            string title = SessionManager.Instance.AppConfig.app.subscription.infoConsumiSubscription.title;
            string description = SessionManager.Instance.AppConfig.app.subscription.infoConsumiSubscription.description;
            string firstButton = string.Empty;
            string secondButton = string.Empty;
            bool hiddenCloseButton = false;

            ConfermaModel confermaModel = new ConfermaModel();
            confermaModel.UniqueId = false;
            confermaModel.Title = title;
            confermaModel.SubTitle = description;
            confermaModel.FirstButton = firstButton;
            confermaModel.SecondButton = secondButton;
            confermaModel.HiddenCloseButton = hiddenCloseButton;
            confermaModel.HiddenFirstButton = true;
            confermaModel.ShowCancelButton = false;
            confermaModel.CloseOnResult = false;
            view.ShowAlert(confermaModel);
        }

        /// <summary>
        /// Equals is called on code itself, so a null code throws NullReferenceException here and
        /// in every getter that uses this check.
        /// </summary>
        public bool InUpdateData(string code)
        {
            //inAggiornamento
            return code.Equals("-3");
        }

        /// <summary>
        /// "0" is the only code that counts as neither error nor update. For example, "-1" gives
        /// true and "-3" gives false.
        /// </summary>
        public bool InErrorData(string code)
        {
            //se non torno nessun dato o torno un errore, devo mostrare -
            return !code.Equals("-3") && !code.Equals("0");
        }

        public void AnalitycsMese(string sorgenteEvento)
        {
            ConstantAnalytics.TracciaSubscription(ConstantAnalytics.Subscription.cambiaMese, ConstantAnalytics.EeVecchioPianoValue, sorgenteEvento, false);
        }

        /// <summary>
        /// Gives true only for code "0".
        /// </summary>
        public bool CheckValidData(string code)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return false;
            }

            return true;
        }

        public void CallGetDailyConsumption(Card card, string startDate, string endDate)
        {
            view?.Loader(true);
            // The task is not awaited and the continuation is empty. Exceptions are caught and
            // logged inside GetDailyConsumption, so none reach the caller.
            GetDailyConsumption(card, startDate, endDate).ContinueWith((arg) =>
            {

            });
        }

        private async Task GetDailyConsumption(Card card, string startDate, string endDate)
        {
            try
            {
                // The supply is identified by the card's pod and codiceFornitura, and the dates
                // are passed through unchanged.
                BaseResponse response = await interactorSubscription?.GetLastDailyConsumption(card.pod, card.codiceFornitura, startDate, endDate);
                view?.Loader(false);

                if (view != null && response != null && response is GetLastDailyConsumptionResponse)
                {
                    GetLastDailyConsumptionResponse lastDailyConsumptionResponse = response as GetLastDailyConsumptionResponse;
                    lastDailyConsumptionResponse.Status = response.Status;
                    view.GoToConsumptionDetail(lastDailyConsumptionResponse.subscriptionDailyConsumptionList, lastDailyConsumptionResponse.recap);
                }
                else if (view != null && response != null)
                {
                    // A missing Status or code becomes "-1", which InErrorData treats as an error.
                    string code = response.Status?.code ?? "-1";
                    //controllo se la psm_smart utilizzato per chiamare il servizio è nullo, in caso setto un
                    //errore custom per disabilitare il PSM smart per la bolletta
                    if (string.IsNullOrEmpty(card.subscriptionInfo.psmSmart))
                    {
                        // "-1000" is neither "0" nor "-3", so the getters treat it as error data.
                        code = "-1000";
                    }

                    view.GoToConsumptionDetailWithErrorOrUpdate(code);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }



        /// <summary>
        /// Builds a fixed sample month of 31 entries, all marked real, from two parallel lists.
        /// Index i reads both lists, so they must keep the same length and order. MONTH_DAYS is set
        /// to 31 to match that length.
        /// </summary>
        public List<InvoiceConsumption> GetFakeInvoiceCosumptions()
        {
            List<InvoiceConsumption> list = new List<InvoiceConsumption>();
            MONTH_DAYS = 31;
            List<float> colonne = GetFakeConsumprion();
            List<string> listConsumption = GetStringListFakeConsumption();

            for (int i = 0; i < colonne.Count; i++)
            {
                InvoiceConsumption invoiceConsumption = new InvoiceConsumption();
                invoiceConsumption.consumption = listConsumption[i];
                invoiceConsumption.floatConsumption = colonne[i];
                invoiceConsumption.isReal = true;
                list.Add(invoiceConsumption);
            }

            return list;
        }

        /// <summary>
        /// Each value is parsed with Convert.ToInt32 and widened to float. The order must match
        /// GetStringListFakeConsumption item by item.
        /// </summary>
        private List<float> GetFakeConsumprion()
        {

            List<float> listaConsumi = new List<float>();
            listaConsumi.Add(Convert.ToInt32("74"));
            listaConsumi.Add(Convert.ToInt32("75"));
            listaConsumi.Add(Convert.ToInt32("76"));
            listaConsumi.Add(Convert.ToInt32("77"));
            listaConsumi.Add(Convert.ToInt32("78"));
            listaConsumi.Add(Convert.ToInt32("96"));
            listaConsumi.Add(Convert.ToInt32("97"));
            listaConsumi.Add(Convert.ToInt32("98"));
            listaConsumi.Add(Convert.ToInt32("75"));
            listaConsumi.Add(Convert.ToInt32("76"));
            listaConsumi.Add(Convert.ToInt32("77"));
            listaConsumi.Add(Convert.ToInt32("78"));
            listaConsumi.Add(Convert.ToInt32("96"));
            listaConsumi.Add(Convert.ToInt32("97"));
            listaConsumi.Add(Convert.ToInt32("98"));
            listaConsumi.Add(Convert.ToInt32("75"));
            listaConsumi.Add(Convert.ToInt32("76"));
            listaConsumi.Add(Convert.ToInt32("77"));
            listaConsumi.Add(Convert.ToInt32("78"));
            listaConsumi.Add(Convert.ToInt32("94"));
            listaConsumi.Add(Convert.ToInt32("95"));
            listaConsumi.Add(Convert.ToInt32("74"));
            listaConsumi.Add(Convert.ToInt32("75"));
            listaConsumi.Add(Convert.ToInt32("76"));
            listaConsumi.Add(Convert.ToInt32("77"));
            listaConsumi.Add(Convert.ToInt32("78"));
            listaConsumi.Add(Convert.ToInt32("95"));
            listaConsumi.Add(Convert.ToInt32("96"));
            listaConsumi.Add(Convert.ToInt32("97"));
            listaConsumi.Add(Convert.ToInt32("98"));
            listaConsumi.Add(Convert.ToInt32("100"));

            return listaConsumi;
        }

        /// <summary>
        /// String form of the same sample values, in the same order as GetFakeConsumprion.
        /// </summary>
        public List<string> GetStringListFakeConsumption()
        {
            List<string> listaConsumi = new List<string>();
            listaConsumi.Add("74");
            listaConsumi.Add("75");
            listaConsumi.Add("76");
            listaConsumi.Add("77");
            listaConsumi.Add("78");
            listaConsumi.Add("96");
            listaConsumi.Add("97");
            listaConsumi.Add("98");
            listaConsumi.Add("75");
            listaConsumi.Add("76");
            listaConsumi.Add("77");
            listaConsumi.Add("78");
            listaConsumi.Add("96");
            listaConsumi.Add("97");
            listaConsumi.Add("98");
            listaConsumi.Add("75");
            listaConsumi.Add("76");
            listaConsumi.Add("77");
            listaConsumi.Add("78");
            listaConsumi.Add("94");
            listaConsumi.Add("95");
            listaConsumi.Add("74");
            listaConsumi.Add("75");
            listaConsumi.Add("76");
            listaConsumi.Add("77");
            listaConsumi.Add("78");
            listaConsumi.Add("95");
            listaConsumi.Add("96");
            listaConsumi.Add("97");
            listaConsumi.Add("98");
            listaConsumi.Add("100");
            return listaConsumi;
        }

        public int GeMonthDays()
        {
            return MONTH_DAYS;
        }

        /// <summary>
        /// Produces exactly MONTH_DAYS entries, one per day from 1 to the month length. The month
        /// length comes from colonne[0], so an empty list throws ArgumentOutOfRangeException. For
        /// example, a 30-day month whose list has only a day-5 item with "3,25" gives 30 entries.
        /// Entry 5 has 3.25 and "3.25", and every other entry is zero and not real.
        /// </summary>
        public List<InvoiceConsumption> GetInvoiceCosumptions(List<SubscriptionDailyConsumption> colonne)
        {
            List<InvoiceConsumption> list = new List<InvoiceConsumption>();
            MONTH_DAYS = GetNumberOfDays(colonne[0]);
            for (int i = 1; i <= MONTH_DAYS; i++)
            {
                InvoiceConsumption invoiceConsumption = new InvoiceConsumption();
                foreach (var item in colonne)
                {
                    // Only the day of the month is compared. Every non-matching item resets the
                    // entry to zero, and a match stops the scan with its values kept, so a day
                    // with no match ends as zero.
                    if (DataFormatter.TryParse(item.startDateConsumption, "dd.MM.yyyy").Day == i)
                    {
                        // totDailyConsumption is parsed with Italian culture, so a comma is the
                        // decimal separator. The string field swaps the comma for a dot, and the
                        // tooltip formats the float back with a comma.
                        invoiceConsumption.floatConsumption = float.Parse(item.totDailyConsumption, new CultureInfo("it-IT"));
                        invoiceConsumption.consumption = item.totDailyConsumption.Replace(",", ".");
                        invoiceConsumption.consumptionTooltipString = string.Format(new CultureInfo("it-IT"), "{0}", invoiceConsumption.floatConsumption);
                        invoiceConsumption.isReal = item.real;
                        break;
                    }
                    else
                    {
                        invoiceConsumption.consumptionTooltipString = "0";
                        invoiceConsumption.floatConsumption = 0;
                        invoiceConsumption.consumption = "0";
                        invoiceConsumption.isReal = false;
                    }

                }
                list.Add(invoiceConsumption);
            }

            return list;
        }

        /// <summary>
        /// Month length is derived from the year and month of the item's start date through
        /// SubscriptionHelper.
        /// </summary>
        public int GetNumberOfDays(SubscriptionDailyConsumption consumption)
        {
            int month = SubscriptionHelper.GetMonthIntFromDate(consumption.startDateConsumption);
            return SubscriptionHelper.GetNumberOfDaysFromMont(SubscriptionHelper.GetYearFromDate(consumption.startDateConsumption), month);
        }

        /// <summary>
        /// For any code other than "0" this returns an empty SubscriptionDailyConsumption.
        /// Otherwise it returns the last element, which throws on an empty list.
        /// </summary>
        public SubscriptionDailyConsumption GetLastItem(string code, List<SubscriptionDailyConsumption> consumptions)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return new SubscriptionDailyConsumption();
            }

            return consumptions[consumptions.Count - 1];
        }

        public string GetPlanTitle()
        {
            return "Il grafico consumi si riferisce al piano:";
        }

        /// <summary>
        /// For non-valid codes the getters that follow return placeholders: dark gray background,
        /// hidden plan view, "---" plan label, white text, "-" consumption and an empty total.
        /// Otherwise they read the values from recap.
        /// </summary>
        public string GetBackgroundColorPlan(string code, Recap recap)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return ColorApp.GRAY_DARK;
            }

            return recap.backgroundColor;
        }

        public bool CheckViewPianoVisibility(string code)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return false;
            }

            return true;
        }

        public string GetActivePlan(string code, Recap recap)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return "---";
            }

            return recap.label;
        }

        public string GetTextColorPlan(string code, Recap recap)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return ColorApp.WHITE;
            }

            return recap.textColor;
        }

        /// <summary>
        /// The threshold type is EMPTY for non-valid codes and recap's type otherwise, and cService
        /// maps it to the label colour. The fallback below is never reached, because the object
        /// just created is not null.
        /// </summary>
        public string GetExadecimalConsumptionView(string code, Recap recap)
        {
            ConsumiSubscription consumiSubscription = new ConsumiSubscription();
            var tipoSoglia = InUpdateData(code) || InErrorData(code) ? ConsumiSubscription.ConsumiSubscriptionType.EMPTY : recap.GetConsumiSubscriptionType;
            if (consumiSubscription != null)
            {
                return cService.GetConsumiSubscription(tipoSoglia).labelConsumoTextColor;
            }
            return ColorApp.GRAY_DARK;
        }

        public ConsumiSubscription.ConsumiSubscriptionType GetTipoSoglia(string code, Recap recap)
        {
            if (InUpdateData(code) || InErrorData(code))
            {

                return ConsumiSubscription.ConsumiSubscriptionType.EMPTY;
            }

            return recap.GetConsumiSubscriptionType;
        }

        public string GetConsumption(string code, Recap recap)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return "-";
            }

            return recap.totCumulativeMonthlyConsumption;
        }
        public string GetTotalConsumption(string code, Recap recap)
        {
            if (InUpdateData(code) || InErrorData(code))
            {
                return string.Empty;
            }

            // For example, kWhPacket "100" gives "di 100 kWh".
            return "di " + recap.kWhPacket + " kWh";
        }

        /// <summary>
        /// Update and error each get their own fixed text. Only code "0" reaches the cService
        /// lookup, so the type used there is always recap's.
        /// </summary>
        public string GetThresholdText(string code, Recap recap)
        {
            if (InUpdateData(code))
            {
                return "dati in aggiornamento";
            }
            else if (InErrorData(code))
            {
                return "dati non disponibili";
            }

            ConsumiSubscription consumiSubscription = new ConsumiSubscription();
            var tipoSoglia = InUpdateData(code) || InErrorData(code) ? ConsumiSubscription.ConsumiSubscriptionType.EMPTY : recap.GetConsumiSubscriptionType;
            return cService.GetConsumiSubscription(tipoSoglia).labelConsumoText;
        }

        /// <summary>
        /// Picks the first calendar entry whose start and end strings both equal the given ones.
        /// Otherwise it falls back to the first entry, which throws when the list is empty.
        /// </summary>
        public void CheckMonthForStartingCalendar(List<CalendarModel> calendarModels, string startDate, string endDate)
        {
            foreach (var item in calendarModels)
            {
                if (item.startDate.Equals(startDate) && item.endDate.Equals(endDate))
                {
                    view.SetCalendarModel(item);
                    return;
                }
            }
            view.SetCalendarModel(calendarModels[0]);
        }
    }
}
