/*
 * Screen contract a chat controller drives: loader visibility, JavaScript evaluation, closing,
 * external links, alerts, showing the web view, and moving to thank-you, operator-KO or
 * write-to-us pages.
 */
using System;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Models.Chat
{
    public interface IChat
    {

        void Loader(Boolean isShow);

        void EvaluateJavascript(String input);

        void ClosePage();

        void OpenExternalBrowser(String url);

        /// <summary>
        /// Callers that omit GoToLogin pass true.
        /// </summary>
        void ShowAlert(ErrorModel errorModel, Boolean GoToLogin = true);

        void ShowWebView();

        void GoToThankYouPage(ThankYouModel model);

        void OperatorKo(ThankYouModel model);

        void GoToScrivici(String urlString, String titleSection, Boolean openIntent);

    }
}
