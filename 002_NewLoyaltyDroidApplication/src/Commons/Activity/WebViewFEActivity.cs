/*
 * Reads a ConfigWebView from the intent and colours the header and the status bar. It creates
 * WebViewFEPresenter and, for a chat, merge, fibre or Eumetra config, one more presenter of that
 * type built on it; other types get only the base presenter. The WebView gets JavaScript, DOM
 * storage, the EEMWAInterface bridge and LinkClient before the first load. Bridge messages reach
 * OnCallBackJS or the typed callbacks. The presenters answer through the page methods, which post
 * their view work to the UI thread, and SendToContainer returns JSON to the page through
 * EEMWAR.receive.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Extensions.IntegrazioneFE;
using NewLoyalty.Droid.Application.Login;
using NewLoyalty.Droid.Application.Snodo;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Interface.IntegrazioneFE;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Login;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Chat;
using NewLoyalty.Models.Eumetra;
using NewLoyalty.Models.Fibra;
using NewLoyalty.Models.IntegrazioneFE;
using NewLoyalty.Models.Merge;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Commons.Activity
{
    /// <summary>
    /// The app's own web view: a page of the web front end under a title bar of the caller's
    /// colour, loaded as its ConfigWebView says (GET of the url, which the caller gives with the
    /// parameters, or POST with them as the body). The page talks to the app through EEMWAInterface: the container's own
    /// requests go to WebViewFEPresenter, the messages of a chat, merge, fibre or Eumetra page to
    /// the presenter of that type.
    /// </summary>
    [Android.App.Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WebViewFEActivity : BaseActivity, WebviewFEInterface, EEMWAActivityInterface, IChat, IMerge, IFibra, IEumetra, View.IOnClickListener
    {
        public const string KEY_URL = "KEY_URL";
        public const string KEY_TITLE = "KEY_TITLE";
        public const string KEY_COLOR = "KEY_COLOR";
        public const string KEY_CONFIG = "KEY_CONFIG";
        public const string KEY_LANDSCAPE = "KEY_LANDSCAPE";
        /// <summary>
        /// Request code that lets OnActivityResult recognise the answer of the KO page opened by
        /// OperatorKo.
        /// </summary>
        private const int KO_PAGE_REQUEST = 904;

        protected override bool SecureActivity => false;

        private ConfigWebView config;
        private TextView titleTv;
        private WebView webView;
        private WebViewFEPresenter webViewFEPresenter;
        /// <summary>
        /// Only the presenter that matches config.typeWebView is created. The others stay null, so
        /// the ?. calls in the typed callbacks drop their messages.
        /// </summary>
        private ChatPresenter chatPresenter;
        private MergePresenter mergePresenter;
        private FibraPresenter fibraPresenter;
        private EumetraPresenter eumetraPresenter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_web_view_fe);
            // Set before any content loads. Portrait is the declared default, so only this flag
            // switches the page to landscape.
            if (Intent.GetBooleanExtra(KEY_LANDSCAPE, false))
                RequestedOrientation = ScreenOrientation.Landscape;
            // Without a config the page uses a default one typed NONE, so no typed presenter is
            // created and the url must come from KEY_URL.
            config = JsonConvert.DeserializeObject<ConfigWebView>(Intent.GetStringExtra(KEY_CONFIG) ?? "null") ?? new ConfigWebView { typeWebView = TypeWebView.NONE };
            titleTv = FindViewById<TextView>(Resource.Id.web_view_fe_title_tv);
            webView = FindViewById<WebView>(Resource.Id.web_view_fe_wv);
            FindViewById<ImageView>(Resource.Id.web_view_fe_close_iv).SetOnClickListener(this);
            // CustomTitle takes priority over the caller's KEY_TITLE. OpenGame passes the current
            // title on through KEY_TITLE.
            titleTv.Text = config.CustomTitle ?? Intent.GetStringExtra(KEY_TITLE);
            // The same colour string fills both the header and the status bar, and magenta is used
            // when the caller gives none.
            var color = Intent.GetStringExtra(KEY_COLOR) ?? ColorApp.MAGENTA;
            FindViewById(Resource.Id.web_view_fe_header_lo).SetBackgroundColor(Tools.GetColor(color));
            SetStatusBarColor(color);

            webViewFEPresenter = new WebViewFEPresenter(this);
            switch (config.typeWebView)
            {
                case TypeWebView.CHAT:
                    chatPresenter = new ChatPresenter(this, webViewFEPresenter);
                    break;
                case TypeWebView.MERGE:
                    mergePresenter = new MergePresenter(this, webViewFEPresenter);
                    // The merge page is shown once it stops its loader (ShowWebView).
                    webView.Visibility = ViewStates.Invisible;
                    break;
                case TypeWebView.FIBRA:
                    fibraPresenter = new FibraPresenter(this, webViewFEPresenter);
                    break;
                case TypeWebView.EUMETRA:
                    eumetraPresenter = new EumetraPresenter(this, webViewFEPresenter);
                    break;
            }
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            // The bridge and the client must be set before Load. Otherwise the first page would
            // run without the EEMWAInterface object and would open its links inside the view.
            webView.AddJavascriptInterface(new EEMWAInterface(this), EEMWAInterface.NAME);
            webView.SetWebViewClient(new LinkClient(this));
            // An explicit KEY_URL overrides config.url. OpenGame relies on this, because it passes
            // only the url.
            Load(Intent.GetStringExtra(KEY_URL) ?? config.url);
        }

        private void Load(string url)
        {
            // With POST the config parameters are sent as a UTF-8 body. With any other method the
            // url is loaded as given, so its parameters must already be in it.
            if (config._method == ConfigWebView.HttpMethodEnum.POST)
                webView.PostUrl(url, Encoding.UTF8.GetBytes(WebViewUtility.CreateBodyWithparams(config.parameters)));
            else
                webView.LoadUrl(url);
        }

        /// <summary>
        /// Links the page cannot show (a phone number, an e-mail, another app) go to the device.
        /// </summary>
        private class LinkClient : WebViewClient
        {
            private readonly WebViewFEActivity activity;

            public LinkClient(WebViewFEActivity activity)
            {
                this.activity = activity;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // http and https links stay in the web view, since returning false lets it load
                // them. Any other scheme leaves the page.
                if (url.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                    return false;
                // Tel links open the dialler without placing the call. Every other scheme, for
                // example mailto:, goes to ACTION_VIEW.
                activity.StartActivity(new Intent(url.StartsWith(Constants.URL_TEL) ? Intent.ActionDial : Intent.ActionView, Android.Net.Uri.Parse(url)));
                return true;
            }
        }

        public void OnClick(View v)
        {
            ClosePage();
        }

        public override void OnBackPressed()
        {
            // HasToGoBackInWebView makes back walk the page's history first. At the first page, or
            // without the flag, back closes the activity.
            if (config.HasToGoBackInWebView && webView.CanGoBack())
                webView.GoBack();
            else
                ClosePage();
        }

        /// <summary>
        /// A chat operator KO page answers Ok when its call to action was chosen: the support form.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Other request codes, and a KO page closed without its call to action, are ignored.
            // chatPresenter is null outside chat pages, so there this does nothing.
            if (requestCode == KO_PAGE_REQUEST && resultCode == Result.Ok)
                chatPresenter?.TapSupporto();
        }

        #region EEMWAActivityInterface

        public void OnCallBackJS(RequestFE requestFE)
        {
            // The close action is handled here and never reaches the presenter. Every other
            // request goes to BridgeAppFE.
            if (requestFE.action == Constants.CLOSE_ACTION)
                ClosePage();
            else
                webViewFEPresenter.BridgeAppFE(requestFE);
        }

        public void OnCallBackJSMerge(MergeResponse requestFE) => mergePresenter?.BridgeAppMerge(requestFE);

        public void OnCallBackJSFibra(FibraResponse requestFE) => fibraPresenter?.BridgeAppFibra(requestFE);

        public void OnCallBackJSChat(ChatResponse requestFE) => chatPresenter?.BridgeAppChat(requestFE);

        public void OnCallBackJSEumetra(EumetraResponse requestFE) => eumetraPresenter?.BridgeEumetra(requestFE);

        #endregion

        #region Pages (WebviewFEInterface, IChat, IMerge, IFibra, IEumetra)

        public void EvaluateJavascript(string input)
        {
            // WebView calls must run on the UI thread, and the presenters and the bridge may call
            // this method from another thread.
            RunOnUiThread(() => webView.EvaluateJavascript(input, null));
        }

        public void SendToContainer(string json)
        {
            // The json is inserted as a JavaScript literal, so it must be a valid value. For
            // example, {"a":1} becomes javascript:EEMWAR.receive({"a":1});.
            EvaluateJavascript("javascript:EEMWAR.receive(" + json + ");");
        }

        public void ClosePage()
        {
            RunOnUiThread(() =>
            {
                Finish();
                OverridePendingTransitionWithSlideOnClosing();
            });
        }

        public void ShowWebView()
        {
            RunOnUiThread(() => webView.Visibility = ViewStates.Visible);
        }

        public void OpenExternalBrowser(string url)
        {
            OpenExternalLink(url);
        }

        /// <summary>
        /// With GoToLogin the page closes on the alert's button and the log-in screen opens.
        /// </summary>
        public void ShowAlert(ErrorModel errorModel, bool GoToLogin = true)
        {
            // The callback runs on the alert's button. With GoToLogin false that button only
            // dismisses the alert.
            ServiceBoot.Instance.GetErrorManager.ShowAlert(errorModel, (sender, e) =>
            {
                if (GoToLogin)
                    NavigationManager.GoToLogin();
            });
        }

        public void ShowText(string text)
        {
            // The alert reuses the page's header title as its own title and is typed INFO.
            ServiceBoot.Instance.GetErrorManager.ShowAlert(new ErrorModel(titleTv.Text, text, "ok", "", "", CodServiceError.INFO));
        }

        public void GoToThankYouPage(ThankYouModel model)
        {
            RunOnUiThread(() =>
            {
                // Finish comes after the thank-you page starts, so back from that page does not
                // return to the web view.
                ShowThankYouActivity(model);
                Finish();
            });
        }

        /// <summary>
        /// The page confirmed what it was opened for: its thank-you page replaces it.
        /// </summary>
        public void ShowThankYouPage()
        {
            // The title is the current header text, and the button label comes from the app
            // config. A missing config leaves the label null.
            GoToThankYouPage(new ThankYouModel
            {
                typeThankYouPage = TypeThankYouPage.OK_PAGE,
                Title = titleTv.Text,
                FirstButton = SessionManager.Instance.AppConfig?.app?.CtaChiudiAlert,
                CloseTypeEvent = CloseEventType.CLOSE
            });
        }

        public void OperatorKo(ThankYouModel model)
        {
            RunOnUiThread(() =>
            {
                var intent = new Intent(this, typeof(ThankYouActivity));
                intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(model));
                // Started for a result so that OnActivityResult can open the support form when the
                // KO page answers Ok.
                StartActivityForResult(intent, KO_PAGE_REQUEST);
                OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeOut);
            });
        }

        public void GoToScrivici(string urlString, string titleSection, bool openIntent)
        {
            // The loader is turned off before leaving. openIntent chooses the external browser
            // instead of a new in-app web view with the magenta bar.
            Loader(false);
            if (openIntent)
                OpenExternalLink(urlString);
            else
                OpenWebView(urlString, titleSection, ColorApp.MAGENTA);
        }

        /// <summary>
        /// Where the log-in with the page's token leads: the home (a new task), the prospect home,
        /// or strong authentication.
        /// </summary>
        public void GoToHome(TypeGoToLogin street)
        {
            RunOnUiThread(() =>
            {
                // Any other value goes to the legacy home with the new-task flag. Finish follows
                // every branch, so the web view does not stay under the destination.
                if (street == TypeGoToLogin.PROSPECT_PURO)
                    NavigationManager.GoToHomeProspect(true);
                else if (street == TypeGoToLogin.AUTENTICAZIONE_FORTE)
                    new LoginActivityService().GoToAutenticazioneForte(this);
                else
                    GoToStatiLegacy(StatiLegacy.Home, true);
                Finish();
            });
        }

        public void OpenConsentsSection()
        {
            // ClosePage only posts the finish, so GoToConsents runs before the page has actually
            // closed.
            ClosePage();
            HomePresenter.Instance.GoToConsents();
        }

        public void LogPath(RequestFE requestFE)
        {
            // A missing logData logs an empty path. For example, ["home","offers"] logs "FE path:
            // home > offers".
            GWLogInteractor.LogToServer("FE path: " + string.Join(" > ", requestFE.parametri?.logData ?? new string[0]), GWLogTypes.TARGET_LOGGING);
        }

        public void OpenGame(string url, bool orientation)
        {
            // A game opens in a new instance of this activity with no KEY_CONFIG, so it gets the
            // NONE fallback with no typed presenter. When orientation is true the new instance
            // requests landscape.
            var intent = new Intent(this, typeof(WebViewFEActivity));
            intent.PutExtra(KEY_URL, url);
            intent.PutExtra(KEY_TITLE, titleTv.Text);
            intent.PutExtra(KEY_LANDSCAPE, orientation);
            StartActivity(intent);
        }

        /// <summary>
        /// After the account log-out the page's logged-in pages are dropped.
        /// </summary>
        public void DoLogout()
        {
            RunOnUiThread(() =>
            {
                // Loading about:blank replaces the logged-in page, and ClearHistory keeps back
                // from returning to the earlier pages.
                webView.LoadUrl("about:blank");
                webView.ClearHistory();
            });
        }

        public void GetLocationExec()
        {
            var manager = (LocationManager)GetSystemService(LocationService);
            // GPS is tried first, then the network provider. Only a last known fix is read and no
            // new one is requested. Without any fix the presenter gets 0,0 with the found flag
            // false.
            var location = manager?.GetLastKnownLocation(LocationManager.GpsProvider) ?? manager?.GetLastKnownLocation(LocationManager.NetworkProvider);
            webViewFEPresenter.LocationResult((float)(location?.Latitude ?? 0), (float)(location?.Longitude ?? 0), location != null);
        }

        #endregion
    }
}
