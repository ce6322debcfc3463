/*
 * Native actions for an embedded FE page: dial, maps, market, pinning error, timeout, closing,
 * exit dialog, PDF bytes with a location, operator KO page, and GoToScrivici, whose flag says
 * whether to open an intent.
 */
using NewLoyalty.Models.Alert;
using System;

namespace NewLoyalty.Interface.IntegrazioneFE
{
    public interface InterfaceFE
    {
        void OpenDial(string numTel);

        void OpenMaps(string maps);

        void OpenMarket(string market);

        void ManageErrorPinning();

        void TimeOutPage();

        void ClosePage();

        void ShowExitDialog(ConfermaModel model);

        void GoToPdf(byte[] pdfByte, string location);

        void OperatorKo(ThankYouModel model);

        void GoToScrivici(String urlString, string titleSection, bool openIntent);
    }
}
