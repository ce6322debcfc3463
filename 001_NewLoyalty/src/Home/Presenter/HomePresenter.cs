/*
 * Acts as the single presenter behind the home screen. It connects the home view, the floating
 * action button (FAB) manager, push notifications and the loyalty, consumption and payment
 * interactors. The constructor seeds shared settings and subscribes to push events. SetIView must
 * run before tab clicks, GetVisore or FabReadyView, because they use the view and the
 * HomeInteractor it creates. The current tab is kept in PreviousTab, which push navigation,
 * read-marking and GetCurrentTab rely on. Reset clears the instance and removes the push handlers,
 * so the next Instance access builds a fresh presenter.
 */
using System;
using NewLoyalty.Home.Enums;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Home.Interactor;
using NewLoyalty.Home.Interface;
using NewLoyalty.Fab;
using NewLoyalty.Managers.Navigation;
using NewLoyalty.Managers;
using NewLoyalty.Utils;
using System.Threading.Tasks;
using NewLoyalty.Subscription;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Forniture.Presenter;
using NewLoyalty.OreFree.Utilities;
using NewLoyalty.Interface;
using NewLoyalty.WebViewFE;
using NewLoyalty.Proxy;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Home.Model;
using NewLoyalty.Loyalty.Home.Presenter;
using NewLoyalty.PushNotification.Services;
using Newtonsoft.Json;
using NewLoyalty.Sia.Services;
using NewLoyalty.Models.Rest;

namespace NewLoyalty.Home.Presenter
{
    public class HomePresenter : IFabPresenter
    {
        /// <summary>
        /// Captured when the instance is created and used to route push-driven navigation relative
        /// to the current tab.
        /// </summary>
        private readonly PushPresenter _PushPresenter = PushPresenter.Instance;
        static HomePresenter instance;

        /// <summary>
        /// Creates the presenter on first access; after Reset nulls the field, the next access
        /// constructs a new one and resubscribes to push events.
        /// </summary>
        public static HomePresenter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new HomePresenter();
                }
                return instance;
            }
        }

        /// <summary>
        /// These tab titles are also the lookup keys in GetTab, so changing a title changes which
        /// strings map to which tab.
        /// </summary>
        private const string FORNITURE = "Forniture";
        private const string SUPPORTO = "Supporto";
        private const string LOYALTY = "WOW!";
        private const string NOVITA = "Novità";
        private const string ACCOUNT = "Account";

        IHome iview;
        IFabPresenter iFabPresenter;
        IFabView ifabView;

        HomeInteractor interactor;

        private ISharedSettingsManager sharedSetting = ServiceBoot.Instance.GetShareSettings;
        public GetVisoreResponse responseGetVisore { get; set; }
        /// <summary>
        /// While true, ClickTabHome ignores tab taps and only raises IsBlockEventer.
        /// </summary>
        bool IsBlock;
        EventHandler IsBlockEventer;

        /// <summary>
        /// Despite its name, this holds the currently selected tab. ClickTabHome updates it and
        /// GetCurrentTab returns it.
        /// </summary>
        Tabs PreviousTab;

        InteractorSubscription interactorSubscription;

        /// <summary>
        /// Payment id and type read by CheckPayDomWrongIsRequired; they are only valid after that
        /// method returns true.
        /// </summary>
        string idPaymentFromShared, actionPayTypeFromShared;
        /// <summary>
        /// Set to true by GetVisore when the member is CESSATO or NON_TROVATO during a tab click;
        /// reset to false at the start of every GetVisore call.
        /// </summary>
        public bool NonIscritto { get; set; }

        SiaInteractor siaInteractor;

        HomePresenter()
        {
            var shareSetting = ServiceBoot.Instance.GetShareSettings;
            interactorSubscription = new InteractorSubscription();
            siaInteractor = new SiaInteractor(null);

            // Copies the AppsFlyer disservice closed flag into shared settings, but only when a
            // disservice entry exists.
            var disserviceModel = Models.AppConfig.Functionality.DisserviceRecoveryObj(Constants.KEYAppsFlyer);
            if (disserviceModel != null)
            {
                shareSetting.Set(Constants.KEYAppsFlyer, disserviceModel.isClosed);
            }

            shareSetting.Set("Login_token", SessionManager.Instance.Token, true);
            var loginSocial = shareSetting.GetBoolean("Login_Social", false);
            var loginSocialEmail = shareSetting.GetString("Login_email", true);
            // For social logins without a stored email, the UPN is stored as the email; if there
            // is no UPN, the fixed label "Accesso Social" is stored instead.
            if (loginSocial && string.IsNullOrEmpty(loginSocialEmail))
            {
                var userUpn = shareSetting.GetString("Login_userUPN", true);
                loginSocialEmail = "Accesso Social";
                if (!string.IsNullOrEmpty(userUpn))
                {
                    loginSocialEmail = userUpn;
                }
                shareSetting.Set("Login_email", loginSocialEmail, true);
            }
            
            PreviousTab = Tabs.FORNITURE;

            // These subscriptions are removed only by Reset, so the handlers stay attached for the
            // presenter's lifetime.
            PushInteractor.Instance.OnUpdateInternalBadgeRequired += Instance_OnUpdateInternalBadgeRequired;
            PushInteractor.Instance.OnUpdateExternalBadgeRequired += Instance_OnUpdateExternalBadgeRequired;
            PushInteractor.Instance.OnNavigationRequired += Instance_OnNavigationRequired;
            // Fire-and-forget: the constructor does not wait for this, and any task failure goes
            // to IckHelpers.ManageTaskError.
            ConfigurationSalesForce.GetPropertyAsync().ContinueWith(arg => { IckHelpers.ManageTaskError(arg); });
        }

        /// <summary>
        /// Also binds the view, so the view-forwarding handlers work even before SetIView is
        /// called.
        /// </summary>
        public void TrackLogin(IHome view)
        {
            iview = view;
            ConstantAnalytics.HomePageAction(iview?.GetRiconoscimento());
        }

        void Instance_OnUpdateInternalBadgeRequired()
        {
            iview?.UpdateFooterBar();
        }

        void Instance_OnUpdateExternalBadgeRequired(int number)
        {
            iview?.UpdateAppIconBadge(number);
        }

        void Instance_OnNavigationRequired(PushNotificationModel model)
        {
            _PushPresenter.NavigateToFromPushNotificationAsync(model, PreviousTab);
        }

        /// <summary>
        /// Removes the same three handlers the constructor added; without this a discarded instance
        /// would keep receiving push events.
        /// </summary>
        public void Reset()
        {
            instance = null;
            PushInteractor.Instance.OnUpdateInternalBadgeRequired -= Instance_OnUpdateInternalBadgeRequired;
            PushInteractor.Instance.OnUpdateExternalBadgeRequired -= Instance_OnUpdateExternalBadgeRequired;
            PushInteractor.Instance.OnNavigationRequired -= Instance_OnNavigationRequired;
        }

        public void SetBlockTapHome(bool IsBlock, EventHandler IsBlockEventer = null)
        {
            this.IsBlockEventer = IsBlockEventer;
            this.IsBlock = IsBlock;
        }

        public bool IsIscrittoLoyalty()
        {
            // Reads the per-user flag that GetVisore sets to true after the first automatic
            // redirect to loyalty enrollment.
            var isMissingIscrizione = sharedSetting?.GetBoolean(SessionManager.Instance.Username + "Iscrizione_Loyalty_First_Opening", false);
            return isMissingIscrizione.Value;
        }

        /// <summary>
        /// Maps each tab to its index, 0 to 4. Any unmatched value falls back to 0, the FORNITURE
        /// index.
        /// </summary>
        public int GetPosition(Tabs item)
        {
            switch (item)
            {
                case Tabs.FORNITURE:
                    return 0;

                case Tabs.SUPPORTO:
                    return 1;

                case Tabs.LOYALTY:
                    return 2;

                case Tabs.NOVITA:
                    return 3;

                case Tabs.ACCOUNT:
                    return 4;
            }
            return 0;
        }

        /// <summary>
        /// Inverse of GetTitle. For example, "WOW!" gives LOYALTY, and through GetPosition that is
        /// index 2. An unknown title falls back to FORNITURE.
        /// </summary>
        public Tabs GetTab(string item)
        {
            switch (item)
            {
                case FORNITURE:
                    return Tabs.FORNITURE;

                case SUPPORTO:
                    return Tabs.SUPPORTO;

                case LOYALTY:
                    return Tabs.LOYALTY;

                case ACCOUNT:
                    return Tabs.ACCOUNT;

                case NOVITA:
                    return Tabs.NOVITA;
            }

            return Tabs.FORNITURE;
        }

        public string GetTitle(Tabs item)
        {
            switch (item)
            {
                case Tabs.FORNITURE:
                    return FORNITURE;

                case Tabs.SUPPORTO:
                    return SUPPORTO;

                case Tabs.LOYALTY:
                    return LOYALTY;

                case Tabs.NOVITA:
                    return NOVITA;

                case Tabs.ACCOUNT:
                    return ACCOUNT;
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates a new HomeInteractor on every call and starts the FAB manager with this
        /// presenter as its callback target.
        /// </summary>
        public void SetIView(IHome iview, IFabView ifabManager)
        {
            this.iview = iview;
            iFabPresenter = this;
            ifabView = ifabManager;

            this.interactor = new HomeInteractor();

            FabManager.Shared.Start(iFabPresenter, ifabView, FabContext.FabHome, (console) => { Logger.Log(console.ToString()); });

            // If a complete chat session is in memory, it is persisted and the chat FAB is shown;
            // otherwise the FAB returns to its last status.
            if (CheckChatSessionValue())
            {
                SaveChatValue();
                FabManager.Shared.Create(FabState.FabChat);
            }
            else
            {
                FabManager.Shared.Create(FabManager.Shared.LastStatus());
            }
            // The chat disservice key depends on the OS. When that entry is closed, the FAB is
            // hidden after it has been created.
            var disserviceModel = ServiceBoot.Instance.GetDevice.OS == Constants.iOS ? Models.AppConfig.Functionality.DisserviceRecoveryObj("chatIOS") : Models.AppConfig.Functionality.DisserviceRecoveryObj("chatAndroid");
            if (disserviceModel != null && disserviceModel.isClosed)
            {
                FabManager.Shared.Hidden();
            }
        }

        bool CheckChatSessionValue()
        {
            var userSession = SessionManager.Instance.ChatSession;
            // All five session fields must be non-empty; one missing field means the chat FAB is
            // not restored.
            return userSession != null && !string.IsNullOrEmpty(userSession.Alias) && !string.IsNullOrEmpty(userSession.ChatId)
                && !string.IsNullOrEmpty(userSession.IdGenesys) && !string.IsNullOrEmpty(userSession.SecureKey) && !string.IsNullOrEmpty(userSession.UserId);
        }

        void SaveChatValue()
        {
            var username = SessionManager.Instance.Username;
            var userSession = SessionManager.Instance.ChatSession;
            // Each key is prefixed with the username, so a user "user1" stores "user1userId",
            // "user1alias" and so on, keeping sessions apart per account.
            ServiceBoot.Instance.GetShareSettings.Set($"{username}userId", userSession.UserId, true);
            ServiceBoot.Instance.GetShareSettings.Set($"{username}alias", userSession.Alias, true);
            ServiceBoot.Instance.GetShareSettings.Set($"{username}secureKey", userSession.SecureKey, true);
            ServiceBoot.Instance.GetShareSettings.Set($"{username}idGenesys", userSession.IdGenesys, true);
            ServiceBoot.Instance.GetShareSettings.Set($"{username}chatId", userSession.ChatId, true);
        }

        public void FabReadyView()
        {
            SetPushOverlayVisualizationCounter();
            // The two disservice checks are inverted into ForniturePresenter's static flags: a
            // true control result disables the feature.
            var orderCardEnable = Models.AppConfig.Functionality.DisserviceControlAndWarning("orderCard".ToLower(), false, null);
            ForniturePresenter.isAssistenzaEnable = !(Models.AppConfig.Functionality.DisserviceControlAndWarning("leadACaldo".ToLower(), false, null));
            ForniturePresenter.isOrderEnable = !orderCardEnable;
            // Runs with OnViewReady true, so GetVisore can only trigger the first-time enrollment
            // redirect and never switches tabs here.
            GetVisore(true, false).ContinueWith(arg => { IckHelpers.ManageTaskError(arg); });
            if (CheckPayDomWrongIsRequired())
            {
                CallPayDomWrongFromAppKilledOrCrashed();
            }
        }

        bool CheckPayDomWrongIsRequired()
        {
            // Pending payment data is stored per user as "id/type". For example, "123/card" gives
            // id "123" and type "card"; "a/b/c" or an empty value returns false.
            var paymentData = ServiceBoot.Instance.GetShareSettings.GetString("paymentData" + SessionManager.Instance.Username, true);
            if (!string.IsNullOrEmpty(paymentData))
            {
                var paymentValues = paymentData.Split('/');
                if (paymentValues != null && paymentValues.Length == 2)
                {
                    idPaymentFromShared = paymentValues[0];
                    actionPayTypeFromShared = paymentValues[1];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends a cancel ("Annulla") request for the payment process using the id and type loaded
        /// from shared settings. The try block covers only building and starting the call; failures
        /// inside the task go to ManageTaskError.
        /// </summary>
        public void CallPayDomWrongFromAppKilledOrCrashed()
        {
            try
            {
                var call = new AnnullaOperazioneSiaRequest()
                {
                    processo = Models.Rest.AnnullaOperazioneSiaRequest.Processo.pagamento.ToString(),
                    tipoOperazione = Models.Rest.AnnullaOperazioneSiaRequest.TipoOperazione.Annulla.ToString(),
                    paginaDestinazione = string.Empty,
                    idPagamento = idPaymentFromShared,
                    tipoPagamento = actionPayTypeFromShared
                };
                Logger.Log("CallPayDomWrongFromAppKilledOrCrashed - In Avvio");
                siaInteractor?.TracciaAnnullamentoSia(call).ContinueWith((arg) => { IckHelpers.ManageTaskError(arg); });
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                Logger.Log("CallPayDomWrongFromAppKilledOrCrashed - Non Avviato");
            }
        }

        /// <summary>
        /// Counts down the push overlay counter by one per home-ready call and stops at zero; for
        /// example, 3 becomes 2, and 0 stays unchanged.
        /// </summary>
        void SetPushOverlayVisualizationCounter()
        {
            var shareManager = ServiceBoot.Instance.GetShareSettings;
            var pushOverlayCounter = shareManager.GetInt("pushOverlayCounter", 0);
            if (pushOverlayCounter > 0)
            {
                pushOverlayCounter--;
                shareManager.Set("pushOverlayCounter", pushOverlayCounter);
            }
        }

        /// <summary>
        /// Both entry points run the same notification check. The flag passed is false on resume
        /// and true when a notification arrives.
        /// </summary>
        public void OnResume()
        {
            PushInteractor.Instance.ControlloNotifiche(false);
        }

        public void OnNotificationReceived()
        {
            PushInteractor.Instance.ControlloNotifiche(true);
        }

        /// <summary>
        /// Fetches the loyalty visor and decides between enrollment and the LOYALTY tab. The loader
        /// is shown when isLoader is true, and it is hidden only when the response has an
        /// entityList.
        /// </summary>
        public async Task GetVisore(bool OnViewReady, bool isLoader)
        {
            if (isLoader)
                iview.Loader(true);

            bool isHomeTabClicked = true;
            NonIscritto = false;
            responseGetVisore = await interactor.GetVisore(TypeRequest.ManualShowAlert);
            if (responseGetVisore != null && responseGetVisore.entityList != null)
            {
                if (isLoader)
                    iview.Loader(false);

                var tipoUtente = HomeLoyaltyUtility.GetTipoUtente(responseGetVisore.entityList.member);
                // On a tab click (OnViewReady false), ceased or not-found members get the LOYALTY
                // tab with NonIscritto set.
                if (!OnViewReady && (tipoUtente == HomeLoyaltyUtility.UserTypeLoyalty.CESSATO || tipoUtente == HomeLoyaltyUtility.UserTypeLoyalty.NON_TROVATO))
                {
                    isHomeTabClicked = true;
                    NonIscritto = true;
                }
                else
                {
                    bool iscrivibileORecesso;
                    iscrivibileORecesso = tipoUtente == HomeLoyaltyUtility.UserTypeLoyalty.ISCRIVIBILE;
                    iscrivibileORecesso |= tipoUtente == HomeLoyaltyUtility.UserTypeLoyalty.RECESSO;

                    // Enrollable or withdrawn members are redirected once automatically; the
                    // per-user flag is set first, so later home-ready calls skip the redirect.
                    if (iscrivibileORecesso && !sharedSetting.GetBoolean(SessionManager.Instance.Username + "Iscrizione_Loyalty_First_Opening", false))
                    {
                        isHomeTabClicked = false;
                        sharedSetting.Set(SessionManager.Instance.Username + "Iscrizione_Loyalty_First_Opening", true);
                        GoToIscrizioneLoyalty();
                    }
                    else if (!OnViewReady && iscrivibileORecesso)
                    {
                        isHomeTabClicked = false;
                        GoToIscrizioneLoyalty();
                    }
                }
            }
            // The LOYALTY tab is shown only for tab clicks that did not redirect to enrollment,
            // including when the visor response is null or has no entityList.
            if (isHomeTabClicked && !OnViewReady)
            {
                iview.HomeTabClicked(Tabs.LOYALTY, false);
            }
        }

        public void ClickTabHome(Tabs tab, bool fromPush = false)
        {
            if (IsBlock)
            {
                Logger.Log("Is blocco attivato");
                IsBlockEventer?.Invoke(null, null);
                return;
            }
            bool callHomeTabClicked = true;

            // Notifications for the tab being left are marked as read before PreviousTab moves to
            // the new tab.
            if (PreviousTab != tab)
            {
                PushInteractor.Instance.SegnaComeLette(PreviousTab);
                PreviousTab = tab;
            }

            iview.Loader(false);
            switch (tab)
            {
                // LOYALTY does not switch tabs directly; GetVisore decides whether to open the tab
                // or go to enrollment.
                case Tabs.LOYALTY:
                    callHomeTabClicked = false;
                    GetVisore(false, true).ContinueWith(arg => { IckHelpers.ManageTaskError(arg); });
                    break;
                case Tabs.ACCOUNT:
                    ConstantAnalytics.Account();
                    break;
            }

            if (callHomeTabClicked)
                iview.HomeTabClicked(tab, fromPush);
        }

        public void GoToConsents()
        {
            iview?.GoToConsents();
        }

        public void GoToIscrizioneLoyalty()
        {
            iview.GoToIscrizioneLoyalty();
        }

        /// <summary>
        /// Requests daily consumption for the whole calendar month containing the notification's
        /// insertion date, sent as first-day and last-day strings in yyyyMMdd format.
        /// </summary>
        public void OnItemPushClick(PushNotificationModel item, Card card)
        {
            var firstdate = DataFormatter.TryParse(item.dataInserimento, "");
            CallGetLastDailyConsumption(card, DataFormatter.GetFirstDayOfMonth(firstdate).ToString("yyyyMMdd"), DataFormatter.GetLastDayOfMonth(firstdate).ToString("yyyyMMdd"));
        }

        /// <summary>
        /// Shows the loader and starts the request without waiting; GetLastDailyConsumption hides
        /// the loader when the response comes back.
        /// </summary>
        public void CallGetLastDailyConsumption(Card card, string startDate, string endDate)
        {
            iview?.Loader(true);
            GetLastDailyConsumption(card, startDate, endDate).ContinueWith(arg => { IckHelpers.ManageTaskError(arg); });

        }

        /// <summary>
        /// A typed consumption response opens the detail screen. Any other non-null response opens
        /// the error/update screen with its status code. A null response only hides the loader.
        /// </summary>
        async Task GetLastDailyConsumption(Card card, string startDate, string endDate)
        {
            try
            {
                var response = await interactorSubscription?.GetLastDailyConsumption(card.pod, card.codiceFornitura, startDate, endDate);
                iview.Loader(false);
                if (iview != null && response != null && response is Subscription.Rest.GetLastDailyConsumptionResponse)
                {
                    var consumptionResponse = response as Subscription.Rest.GetLastDailyConsumptionResponse;
                    consumptionResponse.Status = response.Status;
                    iview.GoToConsumptionDetail(consumptionResponse.subscriptionDailyConsumptionList, consumptionResponse.recap, startDate, endDate, card);
                }
                else if (iview != null && response != null && response != null)
                {

                    // Cards without a psmSmart value get the status code "-1000" instead of the
                    // server code, so the view can treat them separately.
                    if (string.IsNullOrEmpty(card.subscriptionInfo.psmSmart))
                        response.Status.code = "-1000";

                    iview.GoToConsumptionDetailWithErrorOrUpdate(card, response.Status.code);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        public void FabTap(FabState type)
        {
            ifabView?.GoToSection(type);
        }

        public void TapChat()
        {
            // Builds the chat configuration and opens its URL in the internal browser, titled
            // "Chat" in magenta.
            var config = new Chat.Presenter.SnodoChatPresenter().ChatConfig();
            iview.OpenUrlInterno(config.url, "Chat", Helper.ColorApp.MAGENTA, config);
        }

        public void FabDispose()
        {
            Logger.Log("##### fab dispose #####");
        }

        /// <summary>
        /// Returns the tab last set by ClickTabHome, or FORNITURE if no tab has been clicked yet.
        /// </summary>
        public Tabs GetCurrentTab()
        {
            return PreviousTab;
        }

        /// <summary>
        /// Every web view opened here uses the FIBRA type, whatever URL is passed.
        /// </summary>
        public void OpenWebView(string url, string title)
        {
            iview.GoToFibra(url, title, TypeWebView.FIBRA);
        }

        public void TapVoip()
        {
            iview.OpenChiamataVoip();
        }

        public void CheckFabVoip()
        {
            iview.CheckVoip();
        }
    }
}
