using Android.App;
using Android.Content.PM;
using Android.OS;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Home.Enums;
using NewLoyalty.Home.Presenter;
using NewLoyalty.WebViewFE;
using static NewLoyalty.Forniture.Model.CardResponse;

namespace NewLoyalty.Droid.Application.Home
{
    /// <summary>
    /// Screen not yet written: declared so that its callers compile.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : BaseActivity
    {
        protected override bool SecureActivity => false;

        public const string KEY_TAB = "KEY_TAB";
        public const string KEY_FROM_PUSH = "KEY_FROM_PUSH";

        private HomePresenter presenter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The home's presenter holds the session; it stores the login token for the next start.
            presenter = HomePresenter.Instance;
        }

        public void GoToTab(Tabs tab) { }
        public void HomeTabClicked(Tabs tab, bool fromPush = false) { }
        public void GoToAssistenza() { }
        public void GoToPromoFibra() { }
        public void GoToDettaglioBolletta(Bolletta bolletta) { }
        public void GoToDettaglioFornitura(Card card) { }
        public void GoToEumetra(ConfigWebView configWebView) { }
        public void GoToExternalLink(string url) { }
    }
}
