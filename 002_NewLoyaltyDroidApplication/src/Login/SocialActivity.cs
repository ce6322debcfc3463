/*
 * Hosts a provider's social sign-in page in a WebView and passes every url the page tries to open
 * to a SocialLogin built for the provider named in the intent. SocialLogin drives the screen back
 * through the ISocial methods: closing, closing with an Ok result, reloading the web view, or
 * opening a url outside the app. OnCreate creates SocialLogin and installs the client before the
 * first LoadUrl, so even the first redirects pass through it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Helper;
using NewLoyalty.Social;

namespace NewLoyalty.Droid.Application.Login
{
    /// <summary>
    /// The social sign-in page of the provider chosen on the login screen. SocialLogin follows the
    /// urls the page goes to; once the code is exchanged for the social token the screen answers
    /// Ok and the login screen logs in with it.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SocialActivity : BaseActivity, ISocial, View.IOnClickListener
    {
        public const string KEY_URL = "KEY_URL";
        public const string KEY_TITLE = "KEY_TITLE";

        protected override bool SecureActivity => false;

        private SocialLogin socialLogin;
        private WebView webView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_web_view_fe);
            // The provider comes from the UI_TYPE_SOCIAL extra as converted by UtilitySocial,
            // while KEY_TITLE and KEY_URL fill the header and the first page.
            socialLogin = new SocialLogin(this, UtilitySocial.convertStringToSocial(Intent.GetStringExtra(Constants.UI_TYPE_SOCIAL)));
            FindViewById<TextView>(Resource.Id.web_view_fe_title_tv).Text = Intent.GetStringExtra(KEY_TITLE);
            FindViewById<ImageView>(Resource.Id.web_view_fe_close_iv).SetOnClickListener(this);
            webView = FindViewById<WebView>(Resource.Id.web_view_fe_wv);
            // JavaScript is switched on before the first load so the provider page's scripts can
            // run.
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebViewClient(new SocialClient(socialLogin));
            socialLogin.OnViewReady();
            webView.LoadUrl(Intent.GetStringExtra(KEY_URL));
        }

        private class SocialClient : WebViewClient
        {
            private readonly SocialLogin socialLogin;

            public SocialClient(SocialLogin socialLogin)
            {
                this.socialLogin = socialLogin;
            }

            /// <summary>
            /// Returning true stops the WebView from loading the url itself, so a url that
            /// SocialLogin refuses goes no further in the page, while a url it accepts loads
            /// normally.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url) => !socialLogin.ShouldStartLoad(url);

            public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) => socialLogin.Error();
        }

        public void OnClick(View v)
        {
            ClosePage();
        }

        #region ISocial

        public void ClosePage()
        {
            // RunOnUiThread posts the closing to the UI thread, so SocialLogin may call this from
            // any thread.
            RunOnUiThread(() =>
            {
                Finish();
                OverridePendingTransitionWithSlideOnClosing();
            });
        }

        public void ClosePageAndLoginStrong()
        {
            RunOnUiThread(() =>
            {
                // The result is set before Finish so the login screen receives Ok; a plain
                // ClosePage leaves Android's default Canceled.
                SetResult(Result.Ok);
                Finish();
                OverridePendingTransitionWithSlideOnClosing();
            });
        }

        public void ReloadWebView(string url)
        {
            RunOnUiThread(() => webView.LoadUrl(url));
        }

        public void OpenInExternal(string url)
        {
            StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }

        #endregion
    }
}
