/*
 * Runs a gateway payment or a direct-debit setup inside a WebView driven by SiaPresenter. OnCreate
 * reads the ActionPayment from the intent, builds the presenter from either the card and
 * feasibility data or the payment model, and asks it for the start url. The presenter answers
 * through LoadHtml, either as a GET with query parameters or as a POST with a UTF-8 form body.
 * SiaClient reports page starts and ends to the presenter and hands it any url it recognises as a
 * gateway callback instead of loading it. CloseView is reached after the thank-you page, a
 * confirmed exit or the error alert, and it finishes with Ok plus the presenter's success flag.
 */
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using NewLoyalty.Dispositive.ModPagamento;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Commons.Activity.Conferma;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Forniture.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Interface.Sia;
using NewLoyalty.Managers.Pagamenti;
using NewLoyalty.Models.Alert;
using NewLoyalty.Models.Sia;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.WebViewFE;
using Newtonsoft.Json;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.Sia
{
    /// <summary>
    /// The payment gateway's page in a web view: paying a bill, an instalment or a QR-coded bill
    /// (KEY_PAGAMENTI_MODEL), or setting up a direct debit on a supply (KEY_CARD, KEY_FATTIBILITA).
    /// The gateway's return to the watched urls ends on the result page; the caller gets Ok with
    /// KEY_PAGAMENTO_OK when the payment went through.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SiaActivity : BaseActivity, InterfaceSia
    {
        /// <summary>
        /// KEY_PAGAMENTI_MODEL has the same value as CheckEmailPagamentiActivity's key, so both
        /// activities store the model under one name.
        /// </summary>
        public const string KEY_ACTION = "KEY_ACTION", KEY_PAGAMENTI_MODEL = "KEY_PAGAMENTI_MODEL", KEY_CARD = "KEY_CARD",
            KEY_FATTIBILITA = "KEY_FATTIBILITA", KEY_IS_MODIFICA = "KEY_IS_MODIFICA", KEY_PAYMENT_TYPE = "KEY_PAYMENT_TYPE",
            KEY_PAGAMENTO_OK = "KEY_PAGAMENTO_OK";
        /// <summary>
        /// The request code callers use to start this activity; PaymentDone reads its answer.
        /// </summary>
        public const int SIA_REQUEST = 910;
        /// <summary>
        /// Used only inside this activity, for the thank-you page it opens on success.
        /// </summary>
        private const int THANK_YOU_REQUEST = 912;

        protected override bool SecureActivity => false;

        private SiaPresenter presenter;
        private WebView webView;

        public static Intent PagamentoIntent(Context context, SiaPagamentiModel model, ActionPayment action)
        {
            // The action travels as its enum name and is parsed back by name in OnCreate.
            return new Intent(context, typeof(SiaActivity)).PutExtra(KEY_ACTION, action.ToString()).PutExtra(KEY_PAGAMENTI_MODEL, JsonConvert.SerializeObject(model));
        }

        public static Intent DomiciliazioneIntent(Context context, Card card, FattibilitaMMPResponse response, bool isModifica, PaymentType paymentType)
        {
            // Always DOMICILIAZIONE_SIA, which sends OnCreate down the card branch; the payment
            // type also travels by name.
            return new Intent(context, typeof(SiaActivity)).PutExtra(KEY_ACTION, ActionPayment.DOMICILIAZIONE_SIA.ToString())
                .PutExtra(KEY_CARD, JsonConvert.SerializeObject(card)).PutExtra(KEY_FATTIBILITA, JsonConvert.SerializeObject(response))
                .PutExtra(KEY_IS_MODIFICA, isModifica).PutExtra(KEY_PAYMENT_TYPE, paymentType.ToString());
        }

        /// <summary>
        /// True when the result of SIA_REQUEST tells of a payment gone through.
        /// </summary>
        public static bool PaymentDone(Intent data) => data != null && data.GetBooleanExtra(KEY_PAGAMENTO_OK, false);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_sia);
            webView = FindViewById<WebView>(Resource.Id.sia_webview);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            // The client is set before the presenter asks for the first url, so the first page's
            // start and finish reach it.
            webView.SetWebViewClient(new SiaClient(this));
            FindViewById<ImageView>(Resource.Id.sia_close_iv).Click += (sender, e) => OnBackPressed();

            // A missing action defaults to PAGAMENTO_SIA, while a name that matches no member
            // makes Enum.Parse throw.
            var action = System.Enum.Parse<ActionPayment>(Intent.GetStringExtra(KEY_ACTION) ?? nameof(ActionPayment.PAGAMENTO_SIA));
            if (action == ActionPayment.DOMICILIAZIONE_SIA)
            {
                // Missing extras fall back to "null" and give null objects instead of a parse
                // failure.
                var card = JsonConvert.DeserializeObject<Card>(Intent.GetStringExtra(KEY_CARD) ?? "null");
                var response = JsonConvert.DeserializeObject<FattibilitaMMPResponse>(Intent.GetStringExtra(KEY_FATTIBILITA) ?? "null");
                presenter = new SiaPresenter(this, card, response, action);
                // The returned task is not awaited, so OnCreate carries on while the url is
                // fetched, and the page arrives later through LoadHtml.
                presenter.CallGetUrlDomiciliazione(Intent.GetBooleanExtra(KEY_IS_MODIFICA, false),
                    System.Enum.Parse<PaymentType>(Intent.GetStringExtra(KEY_PAYMENT_TYPE) ?? nameof(PaymentType.CARTA_CREDITO))).ContinueWith(t => { });
            }
            else
            {
                // Every action other than DOMICILIAZIONE_SIA, bill, instalment or QR, is built
                // from the payment model.
                presenter = new SiaPresenter(this, JsonConvert.DeserializeObject<SiaPagamentiModel>(Intent.GetStringExtra(KEY_PAGAMENTI_MODEL) ?? "null"), action);
                presenter.CallGetUrlPagamenti(action).ContinueWith(t => { });
            }
            // Read after either branch has built the presenter, because the title depends on its
            // data.
            FindViewById<TextView>(Resource.Id.sia_title_tv).Text = presenter.GetNavigationTitle();
        }

        /// <summary>
        /// The gateway's return urls are the presenter's; every other page loads in the web view.
        /// </summary>
        private class SiaClient : WebViewClient
        {
            private readonly SiaActivity activity;
            /// <summary>
            /// False until the first OnPageFinished, so FirstUrlHasBeenLoaded fires once per
            /// activity even though later pages and redirects also finish.
            /// </summary>
            private bool loaded;

            public SiaClient(SiaActivity activity)
            {
                this.activity = activity;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // Returning false lets the WebView load the page itself; null urls and every url
                // the presenter does not claim go that way.
                if (url == null || !activity.presenter.IsCallBackSIA(url))
                {
                    return false;
                }
                // A callback url goes to the presenter, and returning true stops the WebView from
                // loading it.
                activity.presenter.OnCheckCallBack(url);
                return true;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                activity.NavigationStarted();
            }

            public override void OnPageFinished(WebView view, string url)
            {
                if (!loaded)
                {
                    loaded = true;
                    activity.FirstUrlHasBeenLoaded();
                }
                activity.NavigationEnded();
            }
        }

        public void FirstUrlHasBeenLoaded() => presenter.FirstPageLoaded();

        public void NavigationStarted() => presenter.NavigationStarted();

        public void NavigationEnded() => presenter.NavigationEnded();

        public void LoadHtml(ConfigWebView config)
        {
            RunOnUiThread(() =>
            {
                // A POST sends the parameters as a UTF-8 form body to the bare url, while a GET
                // appends them to the url as a query string.
                if (config.GetMethod() == ConfigWebView.HttpMethodEnum.POST)
                    webView.PostUrl(config.GetUrl(), Encoding.UTF8.GetBytes(WebViewUtility.CreateBodyWithparams(config.GetParameters())));
                else
                    webView.LoadUrl(WebViewUtility.CreateUrlWithparams(config.GetUrl(), config.GetParameters()));
            });
        }

        public void LoadHtml(string url)
        {
            // WebView may only be touched on the UI thread, and the presenter can call this from a
            // background task.
            RunOnUiThread(() => webView.LoadUrl(url));
        }

        public void ShowThankYouPage(ThankYouModel thankyouModel)
        {
            RunOnUiThread(() =>
            {
                // The loader is hidden before the thank-you page covers this activity.
                Loader(false);
                var intent = new Intent(this, typeof(ThankYouActivity));
                intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(thankyouModel));
                // Whatever the thank-you page answers, OnActivityResult closes this activity.
                StartActivityForResult(intent, THANK_YOU_REQUEST);
            });
        }

        public void ShowExitDialog(ConfermaModel model)
        {
            RunOnUiThread(() =>
            {
                var intent = new Intent(this, typeof(ConfermaActivity));
                intent.PutExtra(ConfermaActivity.KEY_CONFERMA_MODEL, JsonConvert.SerializeObject(model));
                // ConfermaActivity answers Ok when the user confirms leaving.
                StartActivityForResult(intent, CONFERMA_REQUEST);
            });
        }

        public void ShowErrorDialog()
        {
            // Dismissing the unavailable-service alert closes the activity with the presenter's
            // current success flag.
            RunOnUiThread(() => ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibile(), (sender, e) => CloseView()));
        }

        /// <summary>
        /// Leaving asks first; "Esci" traces the payment as abandoned and closes.
        /// </summary>
        public override void OnBackPressed()
        {
            // The close icon also comes here, so both ways out go through the presenter's exit
            // dialog rather than finishing at once.
            presenter.ShowExitDialog(true);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any result from the thank-you page closes, whatever its code.
            if (requestCode == THANK_YOU_REQUEST)
            {
                CloseView();
            }
            else if (requestCode == CONFERMA_REQUEST && resultCode == Result.Ok)
            {
                // Only a confirmed exit traces the cancellation and closes; any other answer
                // leaves the gateway page open.
                presenter.TracciaAnnullamentoSia(true);
                CloseImmediately();
            }
        }

        /// <summary>
        /// Here it is just CloseView, with the same result and loader handling.
        /// </summary>
        public void CloseImmediately() => CloseView();

        public void CloseView()
        {
            RunOnUiThread(() =>
            {
                Loader(false);
                // The result code is always Ok, and the outcome travels in KEY_PAGAMENTO_OK, so
                // callers have to check PaymentDone instead of the result code.
                SetResult(Result.Ok, new Intent().PutExtra(KEY_PAGAMENTO_OK, presenter.paymentWasSuccessful));
                Finish();
            });
        }
    }
}
