/*
 * QR code screen contract. The controller sets five header texts, then routes to the scanner, the
 * history, the summary or a KO page, or closes.
 */
using System;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.QRCode
{
    public interface IQRCode: IBaseView
    {

        void SetHeader(String titleNavigation, String titlePage, String desc, String row, String titleButton);

        void GoToScanner(String title, String subtitle);

        void GoToStorico();

        void GoToRiepilogo();

        void GoToKoPage();

        void ClosePage();

    }
}
