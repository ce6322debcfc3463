using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Interop;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Interface.Salesforce;
using NewLoyalty.Managers.Dispositive;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.ServiceError.Model;
using Newtonsoft.Json;

namespace NewLoyalty.Droid.Application.Dispositive
{
    /// <summary>
    /// The dispositive web component of a supply operation (self-reading, payment method, bill
    /// adjustment ...) for the SalesForceContainer of the CONTAINER extra, driven by
    /// SalesForceManager: the page built from the backend's configuration, its messages through
    /// the "CSharp" interface, the outcome page. Started for result (906): Ok once the outcome page
    /// is closed, Canceled when the operation is closed without one.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SalesForceActivity : BaseActivity, InterfaceSalesForce, View.IOnClickListener
    {
        protected override bool SecureActivity => false;

        public const string CONTAINER = "CONTAINER";
        private const int THANK_YOU_REQUEST = 907;
        private const int EXIT_REQUEST = 908;

        private SalesForceContainer container;
        private SalesForceManager manager;
        public SalesForceManager Manager => manager;
        private WebView webView;
        private readonly Handler handler = new Handler();
        private System.Action timeout;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_sales_force);
            container = JsonConvert.DeserializeObject<SalesForceContainer>(Intent.GetStringExtra(CONTAINER));
            FindViewById<TextView>(Resource.Id.sales_force_title_tv).Text = container.SFWebViewSettings?.headerTitle;
            FindViewById<ImageView>(Resource.Id.sales_force_close_iv).SetOnClickListener(this);
            webView = FindViewById<WebView>(Resource.Id.sales_force_wv);
            // Nothing to show until the configuration has come.
            webView.Visibility = ViewStates.Invisible;
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.AddJavascriptInterface(new Bridge(this), "CSharp");
            timeout = () => manager.TimeOutFinished(container);
            manager = new SalesForceManager(this);
            manager.GetDispositiveConfigurations(container).ContinueWith(arg => { });
        }

        /// <summary>
        /// The page's calls: the page has loaded (the component is started with the container), and
        /// each message the component sends to its container (LightningWrapperDroid relays them).
        /// </summary>
        private class Bridge : Java.Lang.Object
        {
            private readonly SalesForceActivity activity;

            public Bridge(SalesForceActivity activity)
            {
                this.activity = activity;
            }

            [JavascriptInterface]
            [Export("OnHtmlLoadCompleted")]
            public void OnHtmlLoadCompleted()
            {
                activity.RunOnUiThread(() => activity.manager.InitContainer(activity.container));
            }

            [JavascriptInterface]
            [Export("sendToApp")]
            public void SendToApp(string json)
            {
                var model = JsonConvert.DeserializeObject<MessageJson>(json);
                activity.RunOnUiThread(() => activity.manager.ProcessTheJsonMessage(model));
            }
        }

        public void OnClick(View v)
        {
            manager.ActionCloseWebview();
        }

        public override void OnBackPressed()
        {
            manager.ActionCloseWebview();
        }

        /// <summary>
        /// The outcome page hands its result on to this screen's caller. On the exit confirmation,
        /// "Esci" aborts the operation and any other answer shows the outcome page kept meanwhile.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == THANK_YOU_REQUEST)
            {
                SetResult(resultCode, data);
                Finish();
            }
            else if (requestCode == EXIT_REQUEST)
            {
                if (data?.GetStringExtra(ConfermaActivity.KEY_FIRST_BUTTON) != null)
                    manager.CheckAbortProcess();
                else
                    manager.ClickedNoButtonAlert();
            }
        }

        #region InterfaceSalesForce

        /// <summary>
        /// A loader still shown after timeout seconds ends the operation with the timeout outcome.
        /// </summary>
        public void ShowLoader(bool IsVisible, int timeout)
        {
            Loader(IsVisible);
            handler.RemoveCallbacks(this.timeout);
            if (IsVisible)
                handler.PostDelayed(this.timeout, timeout * 1000L);
        }

        public void ShowThankYouPage(ThankYouModel model)
        {
            RunOnUiThread(() =>
            {
                ShowLoader(false, 0);
                var intent = new Intent(this, typeof(ThankYouActivity));
                intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(model));
                StartActivityForResult(intent, THANK_YOU_REQUEST);
                OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeOut);
            });
        }

        public void ShowPageExitConfermation(ConfermaModel confermaModel)
        {
            var intent = new Intent(this, typeof(ConfermaActivity));
            intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(confermaModel));
            StartActivityForResult(intent, EXIT_REQUEST);
            OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
        }

        /// <summary>
        /// The operation cannot go on: the alert's button closes it (DISPOSITIVA_CLOSE).
        /// </summary>
        public void ShowPageExitPage(string title, string desc, string[] buttonsName)
        {
            ServiceBoot.Instance.GetErrorManager.ShowAlert(new ErrorModel(title, desc, buttonsName[0], "", "", CodServiceError.DISPOSITIVA_CLOSE));
        }

        public void EvaluateJavascript(string command)
        {
            RunOnUiThread(() => webView.EvaluateJavascript(command, null));
        }

        public void CloseWebView()
        {
            RunOnUiThread(() =>
            {
                ShowLoader(false, 0);
                SetResult(Result.Canceled);
                Finish();
                OverridePendingTransitionWithSlideOnClosing();
            });
        }

        public void DismissWevView()
        {
            CloseWebView();
        }

        public void ConfigurationWebView(ConfigurationSalesForce configuration)
        {
            RunOnUiThread(() => webView.LoadDataWithBaseURL(UrlKeys.GetEnviroment, configuration.html, "text/html", "UTF-8", null));
        }

        public void OnGetConfigurationFinished()
        {
            RunOnUiThread(() => webView.Visibility = ViewStates.Visible);
        }

        public void TrackAnalytics(string trackState, string dispName)
        {
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(trackState, new Dictionary<string, string> { ["ee_nome_dispositiva"] = dispName });
        }

        public void ShareMGMCode(string subject, string message, string messageEmail)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraSubject, subject);
            intent.PutExtra(Intent.ExtraText, message);
            StartActivity(Intent.CreateChooser(intent, subject));
        }

        /// <summary>
        /// The contacts and consents section (MOGE) replaces the operation.
        /// </summary>
        public void OpenMoge()
        {
            CloseWebView();
            HomePresenter.Instance.GoToConsents();
        }

        #endregion
    }
}
