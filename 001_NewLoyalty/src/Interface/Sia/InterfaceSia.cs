/*
 * Web view contract for InterfaceSia: first-load and navigation start and end events, loading HTML
 * from a ConfigWebView or a URL string, thank-you, exit and error dialogs, and immediate or normal
 * closing.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Utils.Core;
using NewLoyalty.WebViewFE;

namespace NewLoyalty.Interface.Sia
{
    public interface InterfaceSia : IBaseView
    {
        void FirstUrlHasBeenLoaded();

        void NavigationStarted();

        void NavigationEnded();

        void LoadHtml(ConfigWebView config);

        void LoadHtml(string url);

        void ShowThankYouPage(ThankYouModel thankyouModel);

        void ShowExitDialog(ConfermaModel model);

        void ShowErrorDialog();

        void CloseImmediately();

        void CloseView();
    }
}
