/*
 * Contracts for the chart parts of a screen. The chart is fed columns, two colours and a free slot
 * range. The header takes a title, enables the day buttons and opens a calendar. The listener
 * hears taps on day or hour bars and the closing of their tooltips.
 */
using NewLoyalty.OreFree.MVP.Models;
using System.Collections.Generic;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public interface IGrafico : IGetInfo
    {
        void SetGrafico(List<ColonneGrafico> colonne, bool isModeLoad, string msg, string submsg, string coloreOre = "#54BD5A", string coloreOreFree = "#D3135A", int inizioSlotFree = 0, int fineSlotFree = 0, int slotDiPartenza = -1);
    }

    public interface IHeader : IGetInfo
    {
        void SetHeader(string title, string subTitle);
        void SetButtonDayGrafico(bool leftEnableButton, bool rightEnableButton);

        void ShowCalendar();
    }

    public interface IOnGraph2GListener
    {
        void OnDayBarTapped(int day);
        void OnHourBarTapped(int hour);
        void OnDayCloseToolTip();
        void OnHourCloseToolTip();
    }
}
