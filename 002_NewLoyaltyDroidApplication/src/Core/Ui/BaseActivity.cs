using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using NewLoyalty.Droid.Application.Commons.Activity;
using NewLoyalty.Droid.Application.Home;
using NewLoyalty.Droid.Application.Loyalty.Iscrizione.Fragments.Step2;
using NewLoyalty.Droid.Application.Supporto;
using NewLoyalty.Droid.Application.UID;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Fab;
using NewLoyalty.Helper;
using NewLoyalty.Home.Enums;
using NewLoyalty.Login;
using NewLoyalty.Models.Alert;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using Newtonsoft.Json;
using Fragment = AndroidX.Fragment.App.Fragment;
using Uri = Android.Net.Uri;

namespace NewLoyalty.Droid.Application.Core.Ui
{
    /// <summary>
    /// Base of the app's activities: loader, navigation between screens, fragments inside the home
    /// container, web links and the pre-login support button.
    /// </summary>
    public abstract class BaseActivity : AppCompatActivity, FabPreLoginManager.IFabPreLoginView
    {
        public const int CONFERMA_REQUEST = 900;
        public const int LOGIN_REQUEST = 901;
        public const int REGOLAMENTO_LOYALTY_REQUEST = 902;

        private ProgressBar loader;
        private Button fab;

        /// <summary>
        /// True for screens whose content must not be captured in screenshots.
        /// </summary>
        protected abstract bool SecureActivity { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (SecureActivity)
                Window.AddFlags(WindowManagerFlags.Secure);
        }

        /// <summary>
        /// Shows or hides a progress bar over the screen; callable from any thread.
        /// </summary>
        public virtual void Loader(bool isShow)
        {
            RunOnUiThread(() =>
            {
                var root = (ViewGroup)Window.DecorView;
                if (isShow && loader == null)
                {
                    loader = new ProgressBar(this);
                    root.AddView(loader);
                }
                else if (!isShow && loader != null)
                {
                    root.RemoveView(loader);
                    loader = null;
                }
            });
        }

        #region Navigation

        /// <summary>
        /// Opens the registration step of the state; with clearStack the previous screens are
        /// closed.
        /// </summary>
        public void GoToStatiLegacy(StatiLegacy state, bool clearStack = false)
        {
            var screen = state switch
            {
                StatiLegacy.Consents => typeof(UIDTerminiCondizioniActivity),
                StatiLegacy.Email => typeof(UIDEmailActivity),
                StatiLegacy.PhoneNumber => typeof(UIDNumeroTelefonoActivity),
                StatiLegacy.Nome => typeof(UIDNomeCognomeActivity),
                StatiLegacy.CodFisc => typeof(UIDCodiceFiscaleActivity),
                StatiLegacy.Password => typeof(UIDPasswordActivity),
                StatiLegacy.Login => typeof(Login.LoginActivity),
                StatiLegacy.Home => typeof(HomeActivity),
                _ => null
            };
            if (screen == null)
                return;
            var intent = new Intent(this, screen);
            if (clearStack)
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// The merge page, driven by MergePresenter: back from it the app logs in with its token.
        /// </summary>
        public void GoToMergeUID(string url)
        {
            OpenFEWebView(url, string.Empty, ColorApp.MAGENTA, new ConfigWebView { typeWebView = TypeWebView.MERGE });
        }

        public void GoToIscrizioneLoyalty()
        {
            StartActivity(new Intent(this, typeof(IscrizioneLoyaltyStep2Activity)));
            OverridePendingTransitionWithSlide();
        }

        public void ShowHomeActivity(Tabs tab, bool fromPush)
        {
            var intent = new Intent(this, typeof(HomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(HomeActivity.KEY_TAB, tab.ToString());
            intent.PutExtra(HomeActivity.KEY_FROM_PUSH, fromPush);
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }

        public void ShowThankYouActivity(ThankYouModel model)
        {
            var intent = new Intent(this, typeof(ThankYouActivity));
            intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(model));
            StartActivity(intent);
            OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeOut);
        }

        public void ShowThankYouWhiteActivity(ThankYouModel model)
        {
            var intent = new Intent(this, typeof(ThankYouWhiteActivity));
            intent.PutExtra(ThankYouActivity.KEY_THANK_YOU_MODEL, JsonConvert.SerializeObject(model));
            StartActivity(intent);
            OverridePendingTransition(Resource.Animation.FadeIn, Resource.Animation.FadeOut);
        }

        /// <summary>
        /// The answer comes back to OnActivityResult under CONFERMA_REQUEST.
        /// </summary>
        public void ShowConfirmAlert(AlertOreFree model)
        {
            var intent = new Intent(this, typeof(ConfirmOreFreeActivity));
            intent.PutExtra("KEY_CONFERMA_MODIFICA", "1");
            intent.PutExtra("KEY_CONFERMA_MODIFICA_ORE_FREE_MODEL", JsonConvert.SerializeObject(model));
            StartActivityForResult(intent, CONFERMA_REQUEST);
            OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_up);
        }

        public void OverridePendingTransitionWithSlide()
        {
            OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
        }

        public void OverridePendingTransitionWithSlideOnClosing()
        {
            OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
        }

        #endregion

        #region Fragments

        /// <summary>
        /// Shows the fragment in the home container on top of the current one; back returns to it.
        /// </summary>
        public void PushFragmentInTab(Fragment fragment, Tabs tab)
        {
            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.content_home, fragment)
                .AddToBackStack(tab.ToString())
                .Commit();
        }

        public void BackStackFragment()
        {
            SupportFragmentManager.PopBackStack();
        }

        public int GetBackStackEntryCount()
        {
            return SupportFragmentManager.BackStackEntryCount;
        }

        #endregion

        #region Links

        /// <summary>
        /// Opens the link in the browser (or the app that handles it).
        /// </summary>
        public void OpenExternalLink(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            try
            {
                StartActivity(new Intent(Intent.ActionView, Uri.Parse(url)));
            }
            catch (ActivityNotFoundException ex)
            {
                Logger.Log(ex);
            }
        }

        public void OpenWebView(string url, string title, string color)
        {
            OpenFEWebView(url, title, color, null);
        }

        /// <summary>
        /// The app's web view (WebViewFEActivity) with the title on a bar of the colour; the
        /// config's type picks the presenter of the page (chat, merge, fibre, Eumetra).
        /// </summary>
        public void OpenFEWebView(string url, string title, string color, ConfigWebView config)
        {
            url = url ?? config?.url;
            if (string.IsNullOrEmpty(url))
                return;
            var intent = new Intent(this, typeof(WebViewFEActivity));
            intent.PutExtra(WebViewFEActivity.KEY_URL, url);
            intent.PutExtra(WebViewFEActivity.KEY_TITLE, title);
            intent.PutExtra(WebViewFEActivity.KEY_COLOR, color);
            if (config != null)
                intent.PutExtra(WebViewFEActivity.KEY_CONFIG, JsonConvert.SerializeObject(config));
            StartActivity(intent);
            OverridePendingTransitionWithSlide();
        }

        /// <summary>
        /// Follows a link the presenter could not route: only absolute addresses are opened.
        /// </summary>
        public void CheckAutoNavigation(string url, bool external)
        {
            if (!System.Uri.IsWellFormedUriString(url, UriKind.Absolute))
                return;
            if (external)
                OpenExternalLink(url);
            else
                OpenWebView(url, string.Empty, ColorApp.MAGENTA);
        }

        #endregion

        #region Window

        public void HideKeyboard()
        {
            var imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm?.HideSoftInputFromWindow((CurrentFocus ?? Window.DecorView).WindowToken, HideSoftInputFlags.None);
        }

        public void SetStatusBarColor()
        {
            SetStatusBarColor(ColorApp.MAGENTA);
        }

        public void SetStatusBarColor(string color)
        {
            Window.SetStatusBarColor(Tools.GetColor(color));
        }

        public void ResetSetStatusBarColor()
        {
            Window.SetStatusBarColor(Color.Transparent);
        }

        #endregion

        #region Fab

        public void CheckFabPreLogin(string className)
        {
            FabPreLoginManager.Shared.CheckFabPreLogin(this, className);
        }

        /// <summary>
        /// Only when the screen is reopened with reloadFab: a call left from the logged-in session
        /// becomes the pre-login one.
        /// </summary>
        public void CheckConflictFab(bool reloadFab)
        {
            if (reloadFab)
                FabPreLoginManager.Shared.CheckConflictFab(this);
        }

        /// <summary>
        /// Keeps the ongoing-call notification while a voice call is open, before or after login.
        /// </summary>
        public void CheckVoipIsRunning(bool isPreLogin)
        {
            var running = isPreLogin
                ? FabPreLoginManager.Shared.LastStatus() == FabPreLoginManager.FabPreLoginState.FabVoip
                : FabManager.Shared.LastStatus() == FabState.FabVoip;
            if (running)
                VoipCallNotificationManager.CreateNotification(this);
            else
                VoipCallNotificationManager.DeleteNotification(this);
        }

        public void ConfigurateFab()
        {
            if (fab != null)
                return;
            fab = new Button(this);
            // A voice call goes back to the call; a chat goes back to support.
            fab.Click += (sender, e) => StartActivity(new Intent(this,
                FabPreLoginManager.Shared.LastStatus() == FabPreLoginManager.FabPreLoginState.FabVoip ? typeof(VoipCallActivity) : typeof(SupportoLoginActivity)));
        }

        public void AddFab()
        {
            RunOnUiThread(() =>
            {
                ConfigurateFab();
                if (fab.Parent == null)
                    ((ViewGroup)Window.DecorView).AddView(fab);
            });
        }

        public void DeleteFab()
        {
            RunOnUiThread(() => (fab?.Parent as ViewGroup)?.RemoveView(fab));
        }

        #endregion
    }
}
