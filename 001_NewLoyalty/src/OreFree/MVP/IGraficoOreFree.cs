/*
 * Chart screen contract. The controller fills three summary values, the chart columns, the header
 * and the day-navigation buttons. Each setter takes an isModeLoad flag, so the view can be told to
 * show a loading state instead of the values. It can also show an alert or open the calendar.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Models.Alert;
using NewLoyalty.OreFree.MVP.Models;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.OreFree.MVP
{
   public interface IGraficoOreFree : IBaseView
    {
        void ShowAlert(ConfermaModel model);

        void ShowCalendar();

        void SetConsumoStimato(String title, String value, Boolean isModeLoad);

        void SetOreFree(String title, String value, Boolean isModeLoad);

        void SetSpesaCompEnergia(String title, String subTitle, String value, Boolean isModeLoad);

        /// <summary>
        /// Callers that omit the optional arguments pass two fixed hex colours and -1 for each of
        /// the three slot indices. The view decides how to read -1.
        /// </summary>
        void SetGrafico(List<ColonneGrafico> colonne, Boolean isModeLoad, String msg, String submsg, String coloreOre = "#54BD5A", String coloreOreFree = "#D3135A", Int32 inizioSlotFree = -1, Int32 fineSlotFree = -1, Int32 slotDiPartenza = -1);

        void SetHeader(String title, String subTitle);

        void SetButtonDayGrafico(Boolean leftEnableButton, Boolean rightEnableButton);
    }
}
