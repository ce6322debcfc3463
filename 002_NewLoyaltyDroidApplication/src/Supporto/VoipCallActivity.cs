using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Fab;
using NewLoyalty.Helper;
using NewLoyalty.Managers;
using NewLoyalty.Supporto;
using AppConfigLink = NewLoyalty.Models.AppConfig.Link;

namespace NewLoyalty.Droid.Application.Supporto
{
    /// <summary>
    /// The VoIP call with an operator: the supplier's call page runs the call in the web view and reports
    /// each step on its console, which the presenter turns into the actions below. With "voipNotEnabled"
    /// the page is the "can't log in" support form instead. While a call is on, the voice-call button
    /// and the ongoing-call notification bring the user back here.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class VoipCallActivity : BaseActivity, IVoipCall, View.IOnClickListener
    {
        private ImageView backIv;
        private TextView titleTv, statusTv;
        private Button scriviciBtn;
        private WebView webView;
        private VoipCallPresenter presenter;
        private bool voipNotEnabled, inCall, speakerOn;

        protected override bool SecureActivity => false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_voip_call);
            presenter = new VoipCallPresenter(this);
            backIv = FindViewById<ImageView>(Resource.Id.backIv);
            titleTv = FindViewById<TextView>(Resource.Id.titleTv);
            statusTv = FindViewById<TextView>(Resource.Id.voipStatusTv);
            scriviciBtn = FindViewById<Button>(Resource.Id.voipScriviciBtn);
            webView = FindViewById<WebView>(Resource.Id.voipWebView);
            backIv.SetOnClickListener(this);
            scriviciBtn.SetOnClickListener(this);
            scriviciBtn.Text = ConstantVoipCall.scrivici;
            webView.SetWebChromeClient(new CallPageClient(presenter));

            voipNotEnabled = Intent.GetBooleanExtra(Constants.VOIP_NOT_ENABLED, false);
            titleTv.Text = voipNotEnabled ? ConstantVoipCall.noAccesso : ConstantVoipCall.chiama;
            presenter.LoadWebView(voipNotEnabled ? AppConfigLink.key_nonRiescoAdAccedere : AppConfigLink.key_chiamata_voip);
        }

        public override void OnBackPressed()
        {
            if (inCall)
            {
                presenter.ShowAlertOnBackCall();
            }
            else
            {
                Finish();
                OverridePendingTransitionWithSlideOnClosing();
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.backIv)
            {
                OnBackPressed();
            }
            else if (v.Id == Resource.Id.voipScriviciBtn)
            {
                SupportoRequestAction();
            }
        }

        #region IVoipCall

        public void OpenUrl(string keyUrl)
        {
            webView.LoadUrl(keyUrl);
        }

        public void PageLoadedAction()
        {
            Loader(false);
            if (!voipNotEnabled)
                statusTv.Text = SessionManager.Instance.AppConfig.app.voipInfo?.okOrario;
        }

        /// <summary>
        /// The page's call button: the call rings. The page gets the caller's data for the operator.
        /// </summary>
        public void StartVoipAction()
        {
            inCall = true;
            if (SessionManager.Instance.IsUserLoggedIn())
                FabManager.Shared.Create(FabState.FabVoip);
            else
                FabPreLoginManager.Shared.Create(FabPreLoginManager.FabPreLoginState.FabVoip);
            VoipCallNotificationManager.CreateNotification(this);
            webView.EvaluateJavascript(ConstantVoipCall.scriptOpenDial, null);
            webView.EvaluateJavascript(presenter.MappingJsonSipCall(), null);
        }

        /// <summary>
        /// The call was closed before it started.
        /// </summary>
        public void StopVoipAction()
        {
            EndCall();
        }

        /// <summary>
        /// The operator answered: the dialing window gives way to the call.
        /// </summary>
        public void StartCallAction()
        {
            inCall = true;
            webView.EvaluateJavascript(ConstantVoipCall.scriptCloseDial, null);
        }

        public void StopCallAction()
        {
            EndCall();
        }

        /// <summary>
        /// The call moved to the phone line: the audio follows it.
        /// </summary>
        public void SwitchAudioAction()
        {
            webView.EvaluateJavascript(ConstantVoipCall.scriptChangeSpeaker, null);
        }

        public void ErrorRetryAction()
        {
            webView.EvaluateJavascript(ConstantVoipCall.scriptRetry, null);
        }

        public void PermissionErrorAction()
        {
            webView.LoadUrl(webView.Url);
        }

        /// <summary>
        /// No operator: the call is over and the support form is offered instead.
        /// </summary>
        public void VoipUnavailableAction(string title)
        {
            EndCall();
            titleTv.Text = title;
            statusTv.Text = SessionManager.Instance.AppConfig.app.voipInfo?.noOperatori;
            scriviciBtn.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// After log-in the form gets the customer's encrypted identifiers; before it, the "can't log in"
        /// form opens here.
        /// </summary>
        public void SupportoRequestAction()
        {
            if (SessionManager.Instance.IsUserLoggedIn())
            {
                Loader(true);
                presenter.OpenScrivici();
            }
            else
            {
                presenter.LoadWebView(AppConfigLink.key_nonRiescoAdAccedere);
            }
        }

        public void SpeakerAction()
        {
            speakerOn = !speakerOn;
            webView.EvaluateJavascript(speakerOn ? ConstantVoipCall.scriptRemoveInternalSpeaker : ConstantVoipCall.scriptAddInternalSpeaker, null);
        }

        /// <summary>
        /// The call goes on in the background: the page it was started from comes back, with the
        /// voice-call button.
        /// </summary>
        public void MinimizeAction()
        {
            var intent = new Intent(this, SessionManager.Instance.IsUserLoggedIn() ? typeof(HomeActivity) : typeof(SupportoLoginActivity));
            intent.AddFlags(ActivityFlags.ReorderToFront);
            StartActivity(intent);
        }

        public void BackToHomeAction()
        {
            EndCall();
            Finish();
        }

        public void GoBackOnTimeout()
        {
            EndCall();
            Finish();
        }

        /// <summary>
        /// The call is over and the page asks for a rating of the service.
        /// </summary>
        public void StartEvaluation()
        {
            EndCall();
            titleTv.Text = ConstantVoipCall.valuta;
        }

        public void GoToScrivici(string url)
        {
            RunOnUiThread(() =>
            {
                Loader(false);
                OpenWebView(url, ConstantVoipCall.scrivici, ColorApp.MAGENTA);
            });
        }

        /// <summary>
        /// The user confirmed closing the call from the back button.
        /// </summary>
        public void CloseAlertAction()
        {
            webView.EvaluateJavascript(ConstantVoipCall.stopDialingCall, null);
            EndCall();
            Finish();
        }

        #endregion

        private void EndCall()
        {
            inCall = false;
            presenter.DestroyFab();
            VoipCallNotificationManager.DeleteNotification(this);
        }

        /// <summary>
        /// Hands the page's console lines to the presenter.
        /// </summary>
        private class CallPageClient : WebChromeClient
        {
            private readonly VoipCallPresenter presenter;

            public CallPageClient(VoipCallPresenter presenter)
            {
                this.presenter = presenter;
            }

            public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
            {
                presenter.LogWebView(consoleMessage.Message(), false);
                return true;
            }
        }
    }
}
