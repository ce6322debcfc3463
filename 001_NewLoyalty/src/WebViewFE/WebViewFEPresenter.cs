using System.Globalization;
using System.Threading.Tasks;
using NewLoyalty.Helper;
using NewLoyalty.Interface.IntegrazioneFE;
using NewLoyalty.Models.IntegrazioneFE;
using NewLoyalty.Utils;

namespace NewLoyalty.WebViewFE
{
    /// <summary>
    /// Presenter of the front-end web view container, shared with the presenters of the pages
    /// it hosts (chat, merge, fibre, Eumetra). It answers the requests the page sends through the
    /// container's own bridge (RequestFE), by their action ("WebView Methods" in Constants).
    /// </summary>
    public class WebViewFEPresenter
    {
        private readonly WebviewFEInterface view;
        private readonly WebViewFEInteractor interactor = new WebViewFEInteractor();

        /// <summary>
        /// The location request waiting for the device: its funcOK / funcKO get the answer.
        /// </summary>
        private RequestFE locationRequest;

        public WebViewFEPresenter(WebviewFEInterface view)
        {
            this.view = view;
        }

        /// <summary>
        /// True once the hosted page has sent its first message.
        /// </summary>
        public bool ServiceStarted { get; private set; }

        public void IsStartService()
        {
            ServiceStarted = true;
        }

        /// <summary>
        /// One request of the page. doLogin asks for a new log-in: the session is closed (Logout) and
        /// the app returns to its entry. An action the container has no answer for is only logged.
        /// </summary>
        public void BridgeAppFE(RequestFE request)
        {
            IsStartService();
            Logger.Log("Procedura FE Elaboro: [" + request?.action + "] ");
            switch (request?.action)
            {
                case Constants.DO_LOGIN_ACTION:
                    Logout().ContinueWith(arg => { });
                    break;
                case Constants.EXT_LINK_ACTION:
                    view.OpenExternalBrowser(request.parametri?.extLink);
                    break;
                case Constants.SHOW_TEXT_ACTION:
                    view.ShowText(request.parametri?.testo);
                    break;
                case Constants.SHOW_LOADER_ACTION:
                case Constants.HIDE_LOADER_ACTION:
                    view.Loader(request.action == Constants.SHOW_LOADER_ACTION);
                    break;
                case Constants.OPEN_GAME_ACTION:
                    view.OpenGame(request.parametri?.gameUrl, request.parametri?.gameOrientationLandscape ?? false);
                    break;
                case Constants.GET_LOCATION_ACTION:
                    locationRequest = request;
                    view.GetLocationExec();
                    break;
                case Constants.LOG_PATH_ACTION:
                    view.LogPath(request);
                    break;
                case Constants.RESERVATION_ACTION:
                    view.ShowThankYouPage();
                    break;
                default:
                    Logger.Log("Azione FE non gestita: " + request?.action);
                    break;
            }
        }

        /// <summary>
        /// The device's answer to getLocation: funcOK(lat, lng) with a position, funcKO() without.
        /// </summary>
        public void LocationResult(float lat, float lng, bool retrieved)
        {
            var request = locationRequest;
            locationRequest = null;
            var function = retrieved ? request?.funcOK : request?.funcKO;
            if (string.IsNullOrEmpty(function))
            {
                return;
            }
            var arguments = retrieved ? string.Format(CultureInfo.InvariantCulture, "{0},{1}", lat, lng) : string.Empty;
            view.EvaluateJavascript("javascript:" + function + "(" + arguments + ");");
        }

        /// <summary>
        /// The account log-out closes the session and shows the log-out alert that leads back to
        /// the entry; the page's own session is then dropped.
        /// </summary>
        private async Task Logout()
        {
            view.Loader(true);
            await interactor.Logout();
            view.Loader(false);
            view.DoLogout();
        }
    }
}
