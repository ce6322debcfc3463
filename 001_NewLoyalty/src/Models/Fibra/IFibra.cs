/*
 * Screen contract for the Fibra web flow. It has the same first seven members as IChat, without
 * OperatorKo and GoToScrivici. It does not inherit from IChat, so a change to one interface is not
 * picked up by the other.
 */
using System;
using NewLoyalty.Models.Alert;
using NewLoyalty.ServiceError.Model;

namespace NewLoyalty.Models.Fibra
{
    public interface IFibra
    {

        void Loader(Boolean isShow);

        void EvaluateJavascript(String input);

        void ClosePage();

        void OpenExternalBrowser(String url);

        void ShowAlert(ErrorModel errorModel, Boolean GoToLogin = true);

        void ShowWebView();

        void GoToThankYouPage(ThankYouModel model);

    }
}
