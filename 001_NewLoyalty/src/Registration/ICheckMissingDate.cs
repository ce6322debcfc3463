/*
 * Shared navigation contract mixed into the terms, CF, email, number and OTP views. Through it a
 * controller enables the main button, jumps to whichever missing-data page applies, goes back,
 * merges through a URL, goes home, or shows a confirm or thank-you page.
 */
using System;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;

namespace NewLoyalty.Registration
{
    public interface ICheckMissingDate
    {

        void EnableButton(Boolean isEnable);

        void GoToCodiceFiscale();

        void GoToNumeroDiCellulare();

        void GoToNomeCognome();

        void GoToEmail();

        void BackPage();

        void GoToMerge(String url);

        void GoToHome(TypeGoToLogin street);

        void ShowConfirmPage(ConfermaModel model);

        void ThankYouPage(ThankYouModel model);

        void GoToNewPassOrVerifyOtpThroughEmail();
    }
}
