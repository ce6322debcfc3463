/*
 * Runs the logged-in home: a footer of tabs, with each tab's pages shown in content_home. OnCreate
 * and OnNewIntent both read the intent's extras: KEY_TAB picks the tab, a notification treatment
 * sets a flag that the next OnResume uses once, and a deep-link type navigates at once. A tab is
 * shown by emptying the fragment back stack and replacing content_home with that tab's root page;
 * detail pages are then pushed on top with PushFragmentInTab. The floating button is a single
 * Button added to the window's decor view on the UI thread, and its click runs whatever action
 * SetHandlerFab stored last.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Commons.Ui;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.DettaglioFornitura.Fragments;
using NewLoyalty.Droid.Application.Home.Fragments;
using NewLoyalty.Droid.Application.Loyalty.Home.Fragments;
using NewLoyalty.Droid.Application.Novita.Fragments;
using NewLoyalty.Droid.Application.Supporto;
using NewLoyalty.Droid.Application.Supporto.Fragments;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Enums;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Fab;
using NewLoyalty.Helper;
using NewLoyalty.Home.Enums;
using NewLoyalty.Home.Interface;
using NewLoyalty.Home.Presenter;
using NewLoyalty.Managers;
using NewLoyalty.Managers.Navigation;
using NewLoyalty.Subscription.Rest;
using NewLoyalty.WebViewFE;
using static NewLoyalty.Forniture.Model.CardResponse;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace NewLoyalty.Droid.Application.Home
{
    /// <summary>
    /// The logged-in home: the footer tabs and, above them, the tab's pages in content_home. Tab
    /// taps go through HomePresenter, which calls HomeTabClicked back (or opens the loyalty
    /// enrolment); push notifications navigate through PushPresenter and PushNavigationManager.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : BaseActivity, IHome, IFabView, TabFooterView.ITabFooterListener
    {
        protected override bool SecureActivity => false;

        /// <summary>
        /// Holds a Tabs name as text; TabFrom parses it and falls back to FORNITURE.
        /// </summary>
        public const string KEY_TAB = "KEY_TAB";
        /// <summary>
        /// Read only in OnNewIntent and passed to ClickTabHome; it is false when absent.
        /// </summary>
        public const string KEY_FROM_PUSH = "KEY_FROM_PUSH";

        private HomePresenter presenter;
        private TabFooterView footer;
        private Button fab;
        /// <summary>
        /// Replaced by each SetHandlerFab call. The button's click reads it at click time, so a new
        /// handler applies without wiring the button again; when it is null a click does nothing.
        /// </summary>
        private Action fabAction;
        /// <summary>
        /// Set by OpenFromNotification, which runs in OnCreate or OnNewIntent before OnResume, so
        /// the flag reaches the very next resume; OnResume then clears it.
        /// </summary>
        private bool notificationTapped;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_home);
            footer = FindViewById<TabFooterView>(Resource.Id.activity_home_footer);
            // Footer taps arrive in OnTabSelected.
            footer.Listener = this;
            // The home's presenter holds the session; it stores the login token for the next start.
            presenter = HomePresenter.Instance;
            // The view is registered before any other presenter call below.
            presenter.SetIView(this, this);
            PushPresenter.Instance.SetIView(this);
            presenter.TrackLogin(this);
            // The starting tab comes from the intent: KEY_TAB "NOVITA" gives NOVITA, while a
            // missing, unparsable or "NONE" value gives FORNITURE.
            footer.InitView(presenter, TabFrom(Intent));
            presenter.FabReadyView();
            // Runs last, when the presenter and footer are ready, because a deep link navigates
            // straight away through PushNavigationManager.
            OpenFromNotification(Intent);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // One push-list request a resume; after a tapped notification it is asked for as from
            // the notification's alert.
            if (notificationTapped)
                presenter.OnNotificationReceived();
            else
                presenter.OnResume();
            // Cleared so that later resumes, such as coming back from another screen, take the
            // ordinary OnResume path.
            notificationTapped = false;
        }

        /// <summary>
        /// ShowHomeActivity brings the home back to the front with the tab to show.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Replaces the activity's stored intent, so later reads of Intent see the new extras
            // rather than those that first started the screen.
            Intent = intent;
            presenter.ClickTabHome(TabFrom(intent), intent.GetBooleanExtra(KEY_FROM_PUSH, false));
            OpenFromNotification(intent);
        }

        /// <summary>
        /// A tapped notification names its treatment, which the push list of the resume that follows
        /// leads to; a deep link names its type and carries its data string for the page it opens.
        /// </summary>
        private void OpenFromNotification(Intent intent)
        {
            var treatment = intent.GetStringExtra(Constants.PUTEXTRA_CURRENT_NOTIFICATION);
            // Only a non-empty treatment counts as a tapped notification; a missing extra leaves
            // the flag and the session value as they were.
            if (!string.IsNullOrEmpty(treatment))
            {
                SessionManager.Instance.CurrentNotification = treatment;
                notificationTapped = true;
            }
            // When the type extra is missing, TryParse gets null and returns false, so intents
            // without a deep link skip this block.
            if (Enum.TryParse(intent.GetStringExtra(Constants.PUTEXTRA_DEEPLINK_TYPE), out NotificationTypeEnum deepLink))
            {
                // The data string is stored before navigating so that the page it opens can read
                // it from the shared settings; an absent string is stored as empty.
                ServiceBoot.Instance.GetShareSettings.Set(Constants.PUTEXTRA_DEEPLINK_DATASTRING, intent.GetStringExtra(Constants.PUTEXTRA_DEEPLINK_DATASTRING) ?? string.Empty, true);
                PushNavigationManager.Instance.NavigateFromDeepLink(deepLink);
            }
        }

        private static Tabs TabFrom(Intent intent)
        {
            // Null-safe on a null intent. NONE counts as no tab, so every failure falls back to
            // FORNITURE.
            return Enum.TryParse(intent?.GetStringExtra(KEY_TAB), out Tabs tab) && tab != Tabs.NONE ? tab : Tabs.FORNITURE;
        }

        #region Tabs

        public void OnTabSelected(Tabs tab)
        {
            presenter.ClickTabHome(tab);
        }

        /// <summary>
        /// Selects a tab as a tap on the footer does.
        /// </summary>
        public void GoToTab(Tabs tab)
        {
            presenter.ClickTabHome(tab);
        }

        /// <summary>
        /// Shows the tab's first page, dropping the pages pushed in the previous tab.
        /// </summary>
        public void HomeTabClicked(Tabs tab, bool fromPush = false)
        {
            var page = RootPage(tab);
            if (page == null)
                return;
            // PopBackStackImmediate returns true while it still popped an entry. Looping empties
            // the stack at once, before the replace, so no page of the previous tab stays
            // underneath the new root.
            while (SupportFragmentManager.PopBackStackImmediate()) { }
            // A new instance from RootPage each time, so a tab always opens on a fresh first page.
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.content_home, page).Commit();
            // Reached only for a tab that has a root page; for an unknown tab the method returns
            // earlier and the footer's selection stays as it was.
            footer.SelectTab(tab);
        }

        /// <summary>
        /// Maps each footer tab to a new root fragment; any other value, NONE included, gives null,
        /// which HomeTabClicked treats as nothing to show.
        /// </summary>
        private Fragment RootPage(Tabs tab)
        {
            switch (tab)
            {
                case Tabs.FORNITURE:
                    return FornitureFragment.CreateInstance();
                case Tabs.SUPPORTO:
                    return SupportoFragment.CreateInstance(string.Empty);
                case Tabs.LOYALTY:
                    return HomeLoyaltyFragment.CreateInstance();
                case Tabs.NOVITA:
                    return NovitaFragment.CreateInstance();
                case Tabs.ACCOUNT:
                    return AccountFragment.CreateInstance();
            }
            return null;
        }

        public void UpdateFooterBar()
        {
            RunOnUiThread(() =>
            {
                // A tab's badge shows only when the session dictionary has an entry for it that is
                // true; a missing entry hides the badge.
                foreach (var tab in new[] { Tabs.FORNITURE, Tabs.SUPPORTO, Tabs.LOYALTY, Tabs.NOVITA, Tabs.ACCOUNT })
                    footer.SetBadgeVisibility(tab, SessionManager.Instance.PushBadgeDictionary.TryGetValue(tab, out var unread) && unread);
            });
        }

        public void UpdateAppIconBadge(int number)
        {
            Tools.UpdateBadge(this, number);
        }

        #endregion

        #region Navigation

        public void GoToDettaglioFornitura(Card card)
        {
            // First resets the supplies tab to its root, so back from the detail returns to the
            // supplies list.
            HomeTabClicked(Tabs.FORNITURE);
            PushFragmentInTab(DettaglioFornituraFragment.CreateInstance(card), Tabs.FORNITURE);
        }

        public void GoToConsumptionDetail(List<SubscriptionDailyConsumption> getLastDailyConsumptions, Recap recap, string startDate, string endDate, Card card)
        {
            Loader(false);
            // The code "0" marks the normal case; the error variant below passes its own code,
            // with an empty list, an empty Recap and empty dates.
            PushFragmentInTab(DettaglioConsumiSubscriptionFragment.CreateInstance(getLastDailyConsumptions, recap, card, startDate, endDate, "0"), Tabs.FORNITURE);
        }

        public void GoToConsumptionDetailWithErrorOrUpdate(Card card, string code)
        {
            Loader(false);
            PushFragmentInTab(DettaglioConsumiSubscriptionFragment.CreateInstance(new List<SubscriptionDailyConsumption>(), new Recap(), card, string.Empty, string.Empty, code), Tabs.FORNITURE);
        }

        public void GoToSection(NavigationModel nModel)
        {
            PushNavigationManager.Instance.NavigateToSectionUsingPushNotification(this, nModel);
        }

        public void GoToAssistenza()
        {
            new FornitureFragmentService().GoToAssistenza(this);
        }

        public void GoToPromoFibra()
        {
            new FornitureFragmentService().GoToPromoFibra(this);
        }

        /// <summary>
        /// The bill's detail over the page shown (a supply's detail or a notification's tab); a
        /// notification without its bill opens nothing.
        /// </summary>
        public void GoToDettaglioBolletta(Bolletta bolletta)
        {
            if (bolletta == null)
                return;
            // A null bill returns earlier; the page is pushed into the FORNITURE tab.
            PushFragmentInTab(DettaglioBollettaRata.DettaglioBollettaRataFragment.CreateInstance(bolletta), Tabs.FORNITURE);
        }

        public void GoToEumetra(ConfigWebView configWebView)
        {
            // The title comes through a null-conditional chain and is null when any level of the
            // app config is missing.
            OpenFEWebView(configWebView.url, SessionManager.Instance.AppConfig?.app?.eumetra?.cardTitle, ColorApp.MAGENTA, configWebView);
        }

        public void OpenUrlInterno(string url, string title, string color, ConfigWebView config)
        {
            OpenFEWebView(url, title, color, config);
        }

        public void GoToFibra(string url, string title, TypeWebView type = TypeWebView.FIBRA)
        {
            // Builds a minimal config from the same url and the given type, FIBRA by default.
            OpenFEWebView(url, title, ColorApp.MAGENTA, new ConfigWebView { url = url, typeWebView = type });
        }

        public void GoToExternalLink(string url)
        {
            OpenExternalLink(url);
        }

        public void OpenChiamataVoip()
        {
            StartActivity(new Intent(this, typeof(VoipCallActivity)));
            OverridePendingTransitionWithSlide();
        }

        public void CheckVoip()
        {
            CheckVoipIsRunning(false);
        }

        public void GoToConsents()
        {
            // Same pattern as the supply detail: the account tab is reset to its root before the
            // consents page goes on top.
            HomeTabClicked(Tabs.ACCOUNT);
            PushFragmentInTab(ContattiEConsensiFragment.CreateInstance(), Tabs.ACCOUNT);
        }

        /// <summary>
        /// Biometric sign-in, when the customer turned it on, else the standard credentials.
        /// </summary>
        public ConstantAnalytics.TypeRiconoscimento GetRiconoscimento()
        {
            return LocalAuthentication.IsActive(this)
                ? ConstantAnalytics.TypeRiconoscimento.RICONOSCIMENTO_ANDROID : ConstantAnalytics.TypeRiconoscimento.CREDENZIALI_STANDARD;
        }

        #endregion

        #region Fab

        /// <summary>
        /// The chat or voice-call button of the logged-in session, over the home.
        /// </summary>
        public bool DragFab(FabState fabType)
        {
            RunOnUiThread(() =>
            {
                if (fab == null)
                {
                    // Created once and then reused. The click handler is attached only here, and
                    // it reads fabAction at click time.
                    fab = new Button(this) { Id = Resource.Id.activity_home_fab };
                    fab.Click += (sender, e) => fabAction?.Invoke();
                }
                // The label is the enum value's name.
                fab.Text = fabType.ToString();
                // Added only when not already attached, so repeated calls only update the text.
                if (fab.Parent == null)
                    ((ViewGroup)Window.DecorView).AddView(fab);
            });
            // Returns before the UI work has run, since RunOnUiThread only queues it when called
            // off the UI thread.
            return true;
        }

        public bool RemoveFab()
        {
            // Does nothing when the button was never created or is already detached; the Button
            // object is kept for the next DragFab.
            RunOnUiThread(() => (fab?.Parent as ViewGroup)?.RemoveView(fab));
            return true;
        }

        public bool SetHandlerFab(Action action)
        {
            fabAction = action;
            return true;
        }

        public bool GoToSection(FabState fabType)
        {
            // Chat and voice call go to the presenter; any other state returns false.
            if (fabType == FabState.FabChat)
                presenter.TapChat();
            else if (fabType == FabState.FabVoip)
                presenter.TapVoip();
            else
                return false;
            return true;
        }

        #endregion
    }
}
