/*
 * View contract for the FE web view: thank-you page, JavaScript evaluation, JSON sent to the
 * container, text, logging the path of a RequestFE, a game with an orientation flag, logout,
 * external browser and location.
 */
using NewLoyalty.Models.IntegrazioneFE;
using NewLoyalty.Utils.Core;

namespace NewLoyalty.Interface.IntegrazioneFE
{
    public interface WebviewFEInterface : IBaseView
    {
        void ShowThankYouPage();

        void EvaluateJavascript(string command);

        void SendToContainer(string json);

        void ShowText(string text);

        void LogPath(RequestFE requestFE);

        void OpenGame(string url, bool orientation);

        void DoLogout();

        void OpenExternalBrowser(string url);

        void GetLocationExec();
    }
}
