/*
 * Drives the daily consumption chart for one card. OnViewReady shows a loading state and asks for
 * the last day with data; that day, or a fallback date, goes to Call_DailyConsumption, which
 * fetches the hourly kWh values and pushes the chart, the three summary figures and the header to
 * the view. dateNow holds the displayed day as a yyyyMMdd string and moves with the previous and
 * next buttons. The calendar exchanges days with this presenter through static DataFormatter
 * fields, and OnResume consumes each chosen day once.
 */
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Models.Alert;
using NewLoyalty.OreFree.Interactor;
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Utils;
using System;
using System.Threading.Tasks;

namespace NewLoyalty.OreFree.MVP
{
    public class PresenterGraficoOreFree
    {
        #region Properties
        private IGraficoOreFree Iview;
        private InteractorOreFree interactor;
        private ModelGraficoConsumi model;
        private Card card;
        private string dateNow;
        private string dateLastSlot;
        /// <summary>
        /// Slot data of the last response; it is set to null before each fetch is checked, so it
        /// stays null after a response without data.
        /// </summary>
        private ResponseDailyConsumption dailySlot;

        private string msgGraficoLoad = "Stiamo elaborando i tuoi dati di consumo.";

        private string submsgGraficoLoad = "L'aggiornamento dei consumi di questo giorno è solitamente disponibile entro le successive 48 ore";

        private string msgGraficoZero = "I consumi rilevati sono pari a zero.";

        private string msgGraficoNotResponse = "Siamo spiacenti ma il servizi di consultazione dei consumi giornalieri non è al momento disponibile.";
        #endregion

        public PresenterGraficoOreFree(IGraficoOreFree Iview, Card card)
        {
            this.Iview = Iview;
            this.interactor = new InteractorOreFree();
            this.model = new ModelGraficoConsumi();
            this.card = card;
            // Stored in a static DataFormatter field, so the value is shared beyond this
            // presenter.
            DataFormatter.FirstDayGraph = this.card?.dataInizioCalendario;
        }


        public void OnViewReady()
        {
            // LastSlot is not awaited, so unless its request completes synchronously the next line
            // copies dateLastSlot before it is set, and the value is null on a new presenter.
            this.LastSlot();

            DataFormatter.LastDate = this.dateLastSlot;
            // A day chosen in the calendar wins; otherwise LastDate is used.
            this.dateNow = DataFormatter.CalendardaySelected != null ? DataFormatter.CalendardaySelected.dateTime.ToString("yyyyMMdd") : DataFormatter.LastDate;

            Iview.SetButtonDayGrafico(false, false);
            this.SetTitles(null);
            // Loading state: no columns, the empty flag set, and the processing messages.
            Iview.SetGrafico(null, true, this.msgGraficoLoad, this.submsgGraficoLoad, "#54BD5A", "#D3135A");
        }

        /// <summary>
        /// async void, so callers cannot await it or observe its exceptions.
        /// </summary>
        public async void LastSlot()
        {
            await this.Get_LastSlot();
        }

        public void OnResume()
        {
            if (DataFormatter.CalendardaySelected != null)
            {
                Iview.SetButtonDayGrafico(false, false);
                this.SetTitles(null);
                Iview.SetGrafico(null, true, this.msgGraficoLoad, this.submsgGraficoLoad, "#54BD5A", "#D3135A");

                // The selected day is converted and then cleared below, so each calendar choice is
                // fetched once.
                var fromCalendar = DataFormatter.CalendardaySelected.dateTime.ToString("yyyyMMdd");
                this.Call_DailyConsumption(fromCalendar).ContinueWith((arg) =>
                {
                    Logger.Log("Request eseguita: DailyConsumption");
                });

                DataFormatter.CalendardaySelected = null;
            }
        }

        public async Task Get_LastSlot()
        {
            var response = await this.interactor.DailyConsumptionLastSlot(this.card.pod);
            // Fallback day for when the response has no date: the calendar choice if there is one,
            // else yesterday.
            this.dateNow = DataFormatter.CalendardaySelected != null ? DataFormatter.CalendardaySelected.dateTime.ToString("yyyyMMdd") : DataFormatter.Yesterday;
            if (response != null && response.dailySlot != null)
            {
                // Prefers the service's last day with data and keeps that date in dateLastSlot.
                if (response.dailySlot.date != null)
                {
                    this.dateLastSlot = response.dailySlot.date;
                    this.Call_DailyConsumption(this.dateLastSlot).ContinueWith((arg) =>
                    {
                        Logger.Log("Request eseguita: DailyConsumption");
                    });
                }
                else
                {
                    this.Call_DailyConsumption(this.dateNow).ContinueWith((arg) =>
                    {
                        Logger.Log("Request eseguita: DailyConsumption");
                    });
                }
            }
            else
            {
                this.Call_DailyConsumption(this.dateNow).ContinueWith((arg) =>
                {
                    Logger.Log("Request eseguita: DailyConsumption");
                });
            }
        }

        /// <summary>
        /// Sets dateNow first, so the header and the day buttons refer to the requested day even
        /// when no data comes back.
        /// </summary>
        public async Task Call_DailyConsumption(string today)
        {
            this.dateNow = today;
            string descr = string.Empty;
            var response = await this.interactor.DailyConsumption(this.card.pod, today, false);
            this.dailySlot = null;
            if (response != null && response.dailySlot != null)
            {
                // The chart is flagged empty and the zero message is shown unless at least one
                // hourly value parses to more than 0; unparseable entries count as 0.
                bool containsKwhValueNotEmpty = false;
                if (response.dailySlot.kwh != null && response.dailySlot.kwh.Count > 0)
                {
                    foreach (var item in response.dailySlot.kwh)
                    {
                        float val = -1;
                        float.TryParse(item, out val);
                        if (val > 0) { containsKwhValueNotEmpty = true; }
                    }

                }

                if (!containsKwhValueNotEmpty) { descr = this.msgGraficoZero; }

                // Scanning type "S" draws the bars blue (#41B9E6), and any other type draws them
                // green.
                this.dailySlot = response.dailySlot;
                //DATI VALIDI
                var color = response.dailySlot.scanningType.ToUpper() == "S" ? "#41B9E6" : "#54BD5A";
                // slotInit and slotFine stay -1 when parsing fails or the button update throws
                // first; freeSlot "18" with numeroOreFree "3" gives 18 and 21.
                int slotInit = -1, slotFine = -1;
                try
                {
                    Iview.SetButtonDayGrafico(DataFormatter.IsVisibleBeforeDay(this.card.dataInizioCalendario, dateNow), DataFormatter.IsVisibleAfterDay(DataFormatter.Yesterday, dateNow));
                    slotInit = int.Parse(response.dailySlot.freeSlot);
                    slotFine = slotInit + int.Parse(this.card.numeroOreFree);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }

                this.SetTitles(response);
                // GetColonneGrafico pads the response's own kwh list to 24 entries before building
                // the columns.
                Iview.SetGrafico(this.model.GetColonneGrafico(response.dailySlot.kwh), !containsKwhValueNotEmpty, descr, null, color, "#D3135A", slotInit, slotFine, 5);

            }
            else
            {
                // No data for this day: the buttons still follow dateNow, and the processing
                // message is shown.
                Iview.SetButtonDayGrafico(DataFormatter.IsVisibleBeforeDay(this.card.dataInizioCalendario, dateNow), DataFormatter.IsVisibleAfterDay(DataFormatter.Yesterday, dateNow));
                this.SetTitles(null);
                Iview.SetGrafico(null, true, this.msgGraficoLoad, this.submsgGraficoLoad, "#54BD5A", "#D3135A");
            }
        }

        private void SetTitles(DailyConsumption daily)
        {
            // A null figure becomes blank text with the loading flag set; dailyKwh "5,2" shows
            // "5,2 kWh" and dailyCost "1,10" shows "€ 1,10".
            string consumoStimato = daily?.dailySlot?.dailyKwh != null ? daily.dailySlot.dailyKwh + " kWh" : null;
            string oreFree = daily?.dailySlot?.dailyKwhFree != null ? daily.dailySlot.dailyKwhFree + " kWh" : null;
            string spesa = daily?.dailySlot?.dailyCost != null ? "€ " + daily.dailySlot.dailyCost : null;
            Iview.SetConsumoStimato(this.model.TitleInfoOne, consumoStimato == null ? "            " : consumoStimato, (consumoStimato != null ? false : true));
            Iview.SetOreFree(this.model.TitleInfoTwo, oreFree == null ? "            " : oreFree, (oreFree != null ? false : true));
            Iview.SetSpesaCompEnergia(this.model.TitleInfoThree, this.model.SubTitleInfoThree, spesa == null ? "            " : spesa, (spesa != null ? false : true));
            // The header shows dateNow's day and date and the formatted free slot; with no
            // response the slot argument is null.
            string fascia = NewLoyalty.OreFree.Utilities.DataFormatter.FasciaFormatted(daily?.dailySlot?.freeSlot, this.card.numeroOreFree);
            Iview.SetHeader(DataFormatter.TodaySoloGiornoFormatted(dateNow) + " " + DataFormatter.TodayFormatted(dateNow), "Ore Free: " + fascia);
        }

        public void TapCalendar(TypeDay typeDay)
        {
            switch (typeDay)
            {
                case TypeDay.CalendarDay:
                    // The calendar reads the shown day from DataFormatter.DateVisible, and its
                    // choice comes back in CalendardaySelected, which OnResume handles.
                    DataFormatter.DateVisible = dateNow;
                    Iview.ShowCalendar();
                    return;

                case TypeDay.PreviewDay:
                case TypeDay.NextDay:
                    break;

                default:
                    // Any other value does nothing.
                    return;
            }
            Iview.SetButtonDayGrafico(false, false);
            // The interactor's static cache is cleared before each day step.
            InteractorOreFree.ClearCache();
            // Steps one day forward or back from dateNow; dateNow changes before the fetch, which
            // sets it again.
            dateNow = DataFormatter.TodayPlus(dateNow, typeDay == TypeDay.NextDay ? "1" : "-1");
            Logger.Log("dayNow :" + dateNow);
            Iview.SetGrafico(null, true, this.msgGraficoLoad, this.submsgGraficoLoad, "#54BD5A", "#D3135A");
            this.Call_DailyConsumption(dateNow).ContinueWith((arg) =>
            {
                Logger.Log("Request eseguita: DailyConsumption");
            });
        }

        public void TapInfo(TypeInfo typeInfo)
        {
            // An unrecognised typeInfo shows an alert with an empty title and empty text.
            string title = string.Empty;
            string subTitle = string.Empty;
            string firstButton = string.Empty;
            string secondButton = string.Empty;

            switch (typeInfo)
            {
                case TypeInfo.INFO_CALENDARIO:
                    {
                        title = "Consumo giornaliero";
                        subTitle = "I consumi sono esposti a partire dalle 48 ore successive alla rilevazione. E’ possibile consultare il grafico con uno storico massimo di 6 mesi per ogni giorno in cui sono disponibili i dati di consumo. Per maggiori informazioni consulta le FAQ.";
                        break;
                    }
                case TypeInfo.INFO_CONSUMO:
                    {
                        title = "Consumo stimato";
                        subTitle = "In assenza di dati reali, il consumo esposto è stato calcolato sulla base di misure stimate. Il dato di consumo verrà aggiornato qualora vengano resi successivamente disponibili i dati di consumo reali.";
                        break;
                    }
                case TypeInfo.INFO_COMPONENTE_ENERGIA:
                    {
                        title = "Spesa componente energia";
                        subTitle = "L’importo indicato si riferisce esclusivamente alla spesa per la componente energia (IVA e imposte escluse) e non comprende le restanti componenti di spesa stabilite dall’ARERA. Il dato non verrà aggiornato in caso di rettifiche di prezzo.";
                        break;
                    }
                default:
                    break;
            }

            // The first button is hidden, the close button is shown and there is no cancel button,
            // and both button labels stay empty.
            ConfermaModel confermaModel = new ConfermaModel();
            confermaModel.UniqueId = false;
            confermaModel.Title = title;
            confermaModel.SubTitle = subTitle;
            confermaModel.FirstButton = firstButton;
            confermaModel.SecondButton = secondButton;
            confermaModel.HiddenCloseButton = false;
            confermaModel.HiddenFirstButton = true;
            confermaModel.ShowCancelButton = false;
            confermaModel.CloseOnResult = false;

            Iview.ShowAlert(confermaModel);
        }

    }
}
