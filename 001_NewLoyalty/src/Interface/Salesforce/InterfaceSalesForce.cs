/*
 * Web view contract for InterfaceSalesForce: a loader with a timeout, thank-you and exit pages,
 * JavaScript evaluation, configuration through ConfigurationSalesForce, closing and dismissing,
 * analytics tracking, a configuration-finished callback, sharing a code with separate email text,
 * and OpenMoge.
 */
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Dispositive;

namespace NewLoyalty.Interface.Salesforce
{
    public interface InterfaceSalesForce
    {
        void ShowLoader(bool IsVisible, int timeout);

        void ShowThankYouPage(ThankYouModel model);

        void ShowPageExitConfermation(ConfermaModel confermaModel);

        void ShowPageExitPage(string title, string desc, string[] buttonsName);

        void EvaluateJavascript(string command);

        void CloseWebView();

        void ConfigurationWebView(ConfigurationSalesForce configuration);

        void DismissWevView();

        void TrackAnalytics(string trackState, string dispName);

        void OnGetConfigurationFinished();

        void ShareMGMCode(string subject, string message, string messageEmail);

		void OpenMoge();
    }
}
