/*
 * Turns a tapped push notification into an ordered queue of screens and drives the home view
 * through them. NavigateToFromPushNotificationAsync resets the shared state and calls
 * GetNavigationModel. That method builds a NavigationModel for the notification type and either
 * queues it in the NavigationContainer at once or starts a REST request; the request's success
 * callback fills the model, queues it and navigates. Generic and technical notifications may add a
 * second, deep action, and later screens are opened with NavigateToNextDestination. The view must
 * be set with SetIView first, as every path calls it without a null check.
 */
using NewLoyalty.Bollette.Helper;
using NewLoyalty.Bollette.Model;
using NewLoyalty.Enumerators;
using NewLoyalty.Enums;
using NewLoyalty.Extensions.PushNotification;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.FornitureDetail.Presenter;
using NewLoyalty.Helper;
using NewLoyalty.Home.Enums;
using NewLoyalty.Home.Interface;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Proxy;
using NewLoyalty.Rest;
using NewLoyalty.ServiziStatoConti;
using NewLoyalty.ServiziStatoConti.Rest;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using System;
using System.Collections.Generic;

namespace NewLoyalty.Managers.Navigation
{
    /// <summary>
    /// Used through the lazily created Instance, so request callbacks and later
    /// NavigateToNextDestination calls see the same queue and fields.
    /// </summary>
    public sealed class PushPresenter
    {
        private static PushPresenter _Instance;
        /// <summary>
        /// Queue of destinations still to open; replaced with a fresh one for each notification.
        /// </summary>
        private NavigationContainer _NavigationContainer = new NavigationContainer();
        /// <summary>
        /// Model being built by the latest GetNavigationModel call; the REST callbacks fill in and
        /// queue whatever model this field holds when they run.
        /// </summary>
        private NavigationModel _NavigationModel = new NavigationModel();
        private IHome _INavigation;
        /// <summary>
        /// Index in the container of the last queued model, or -1 before any; raised on each
        /// GetNavigationModel call and lowered when a destination is skipped, so args land on the
        /// right model.
        /// </summary>
        private int currentIndex = -1;
        /// <summary>
        /// Arguments from the latest GetNavigationModel call, attached afterwards by
        /// AddArgsFronIndex; URL_EST arguments reach a model only this way, since that case never
        /// sets Args.
        /// </summary>
        private string[] args = new string[] { };
        private readonly RestService _RestService;
        /// <summary>
        /// Set while a card or bill request is pending; only the success callbacks set it back to
        /// false, and each notification opened starts with it false.
        /// </summary>
        private bool isWaiting;
        private readonly InteractorServiziStatoConti _InteractorServizi;
        /// <summary>
        /// Tab shown when the notification was opened; IsTheSameLocation uses it to skip a tab that
        /// is already visible.
        /// </summary>
        private Home.Enums.Tabs _CurrentTab = Tabs.NONE;

        public PushPresenter()
        {
            _RestService = RestService.Instance;
            _InteractorServizi = new InteractorServiziStatoConti();
        }

        public static PushPresenter Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                if (_Instance == null)
                {
                    _Instance = new PushPresenter();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Create a navigation flow in case the user did not come from a background
        /// So from a cold start, we have a destination to launch back
        /// </summary>
        /// <param name="pushNotification">The push notification from the server</param>
        /// <param name="currentTab"></param>
        public void NavigateToFromPushNotificationAsync(PushNotificationModel pushNotification, Tabs currentTab)
        {
            // Stored before any model is built, because GetNavigationModel compares destinations
            // with it.
            _CurrentTab = currentTab;
            _INavigation.Loader(true);
            // A fresh container and index -1 discard any chain left from an earlier notification.
            _NavigationContainer = new NavigationContainer();
            currentIndex = -1;
            isWaiting = false;
            GetNavigationModel(pushNotification, pushNotification.GetNotificationType(), false);
            // True here while a card or bill request is still pending; the loader is hidden and
            // nothing else is queued, because on success the request's callback queues the model
            // and navigates on its own.
            if (isWaiting)
            {
                _INavigation.Loader(false);
                Logger.Log("can't create destination from this kind of notificatin: " + (pushNotification != null ? pushNotification.tipoNotifica : "NULL"));
                return;
            }
            // Attaches the last built args at the index of the last queued model. Example: a
            // non-deep WEB_VIEW queues HomePage at 0 and WebView at 1, so currentIndex ends at 1
            // and the URL and title go to WebView; if HomePage was skipped as the current tab,
            // currentIndex falls back to 0, the index of WebView.
            _NavigationContainer.AddArgsFronIndex(currentIndex, args);
            if (pushNotification.tipoNotifica == "GENERICHE" || pushNotification.tipoNotifica == "TECNICHE")
            {
                // The second action is added only when the first step queued fewer than two
                // models, so a non-deep WEB_VIEW, which already queued HomePage and WebView, gets
                // no extra action.
                if (_NavigationContainer.GetModels().Count < 2)
                {
                    var notificationType = pushNotification.GetGenericAction();
                    if (notificationType != NotificationTypeEnum.NONE)
                    {
                        // Deep mode reads external link index 2, skips the same-tab check and, for
                        // WEB_VIEW, does not prepend HomePage.
                        GetNavigationModel(pushNotification, notificationType, true);
                        _NavigationContainer.AddArgsFronIndex(currentIndex, args);
                    }
                }
            }

            if (!_NavigationContainer.IsEmpty())
            {
                // Only the first queued model is opened here; the rest wait for
                // NavigateToNextDestination.
                _INavigation.GoToSection(_NavigationContainer.GetNextNavigation());
            }
        }

        public void NavigateToNextDestination()
        {
            // Opens the next queued model, if there is one, and hides the loader in either case;
            // IsNextDestination tells the caller whether anything is left.
            _INavigation.Loader(true);
            var navModel = _NavigationContainer.GetNextNavigation();
            if (navModel != null)
            {
                _INavigation.GoToSection(navModel);
            }
            _INavigation.Loader(false);
        }

        public void CleanNAvigationList()
        {
            _NavigationContainer.CleanNAvigationList();
        }

        public bool IsNextDestination()
        {
            return !_NavigationContainer.IsEmpty();
        }

        /// <summary>
        /// Success callback of ArchivioBollette for bill deadline notifications. It looks up the
        /// bill matching the notification's account, document number and document type. The model
        /// is filled, queued and opened only when the helper returns a Bolletta. Exceptions are
        /// logged and the loader hidden.
        /// </summary>
        private void OnStatoContiCompleted(object complete, EventArgs e)
        {
            try
            {
                if (complete is ResponseArchivioBolletta)
                {
                    var responseArchivio = (ResponseArchivioBolletta)complete;
                    var pushModel = _NavigationModel.PushNotification;
                    BolletteHelper.GetBolletta(responseArchivio, pushModel?.contoContrattuale, pushModel?.numeroDocumento, pushModel?.tipoDocumento,
                        (sender, error) =>
                        {
                            if (sender is Bolletta)
                            {
                                _INavigation.Loader(false);
                                _NavigationModel.Model = ((Bolletta)sender);
                                _NavigationContainer.AddNavigationModel(_NavigationModel);
                                isWaiting = false;
                                _INavigation.GoToSection(_NavigationContainer.GetNextNavigation());
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                _INavigation.Loader(false);
            }
        }

        /// <summary>
        /// Success callback of the card request for self-reading, web bill and subscription
        /// notifications. The model is queued and opened only when a card matches. The loader is
        /// hidden in every case, including no match or a logged exception.
        /// </summary>
        private void OnCompleted(object sender, EventArgs e)
        {
            try
            {
                var cards = sender as List<Card>;
                var card = GetCardFromPush(cards);

                if (card != null)
                {
                    _NavigationModel.Model = card;
                    isWaiting = false;
                    _NavigationContainer.AddNavigationModel(_NavigationModel);
                    _INavigation.GoToSection(_NavigationContainer.GetNextNavigation());
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            finally
            {
                _INavigation.Loader(false);
            }
        }

        /// <summary>
        /// Failure callback shared by every request; it only hides the loader, so isWaiting stays
        /// true and nothing is queued.
        /// </summary>
        private void OnServiceCompletedKO(object sender, EventArgs e)
        {
            _INavigation.Loader(false);
        }

        /// <summary>
        /// Tries three keys in order and keeps the first hit: numeroDocumento as supply code, then
        /// contoContrattuale, then codiceFornitura. Empty keys are skipped and a null list yields
        /// null. A null PushNotification throws here, which OnCompleted catches and logs.
        /// </summary>
        private Card GetCardFromPush(List<Card> cards)
        {
            Card newCard = null;
            var pushModel = _NavigationModel.PushNotification;
            if (!string.IsNullOrEmpty(pushModel.numeroDocumento))
            {
                newCard = cards?.GetCardByFornitura(pushModel.numeroDocumento);
            }
            if (newCard == null && !string.IsNullOrEmpty(pushModel.contoContrattuale))
            {
                newCard = cards?.GetCardByContoContrattuale(pushModel.contoContrattuale);
            }
            if (newCard == null && !string.IsNullOrEmpty(pushModel.codiceFornitura))
            {
                newCard = cards?.GetCardByFornitura(pushModel.codiceFornitura);
            }
            return newCard;
        }

        /// <summary>
        /// Builds one model for a notification type and either queues it at once or leaves it to a
        /// request callback; WEB_VIEW outside deep mode calls itself once to queue HomePage first.
        /// </summary>
        private void GetNavigationModel(PushNotificationModel pushNotification, NotificationTypeEnum notificationType, bool isDeepGenericAction = false)
        {
            // Raised before anything else, so a top-level call starting from -1 targets index 0.
            currentIndex++;
            args = new string[] { };
            // A new model on each call, so a model queued earlier in the chain is not changed.
            _NavigationModel = new NavigationModel { PushNotification = pushNotification };
            if (pushNotification != null)
            {
                switch (notificationType)
                {
                    // Self-reading needs the supply's card. The static flag tells the detail
                    // screen which action to run, and the model is queued later in OnCompleted.
                    case NotificationTypeEnum.GESTIONALE_AUTOLETTURA:
                        isWaiting = true;
                        FornitureDetailPresenter.CTA_CLICKED = "AUTOLETTURA";
                        args = new[]
                        {
                            pushNotification.codiceFornitura ?? ""
                        };
                        _NavigationModel.Args = args;
                        _NavigationModel.Destination = EnumNavigation.DettaglioAutolettura;
                        _RestService.GetRequest(EnumObjectType.CARD, TypeRequest.AutomaticShowAlert, OnCompleted, OnServiceCompletedKO);
                        break;
                    // Bill deadlines need the bill from the archive, loaded for the contract
                    // account; the args are set after the request starts, on the model in
                    // _NavigationModel that OnStatoContiCompleted later fills.
                    case NotificationTypeEnum.GESTIONALE_SCADBOLLETTA:
                    case NotificationTypeEnum.GESTIONALE_SCADRATA:
                        isWaiting = true;
                        _InteractorServizi.ArchivioBollette(pushNotification.contoContrattuale, false, OnStatoContiCompleted, OnServiceCompletedKO);
                        args = new[]
                        {
                            pushNotification.contoContrattuale ?? "", //0
                        pushNotification.numeroDocumento ?? "", //1
                        pushNotification.tipoDocumento ?? "" //2
                        };
                        _NavigationModel.Args = args;
                        _NavigationModel.Destination = EnumNavigation.DettaglioBolletta;
                        break;
                    // Tab destinations carry their tab as Model; IsTheSameLocation maps each
                    // destination back to the same tab.
                    case NotificationTypeEnum.LOYALTY_HP:
                    case NotificationTypeEnum.LOYALTY_ENROLL:
                        _NavigationModel.Destination = EnumNavigation.Loyalty;
                        _NavigationModel.Model = Tabs.LOYALTY;
                        break;
                    case NotificationTypeEnum.HOMEPAGE:
                        _NavigationModel.Destination = EnumNavigation.HomePage;
                        _NavigationModel.Model = Tabs.FORNITURE;
                        break;
                    case NotificationTypeEnum.TAB_NEWS:
                        _NavigationModel.Destination = EnumNavigation.Novita;
                        _NavigationModel.Model = Tabs.NOVITA;
                        break;
                    case NotificationTypeEnum.ACCOUNT:
                        _NavigationModel.Destination = EnumNavigation.Account;
                        _NavigationModel.Model = Tabs.ACCOUNT;
                        break;
                    case NotificationTypeEnum.SUPPORT:
                        _NavigationModel.Destination = EnumNavigation.Supporto;
                        _NavigationModel.Model = Tabs.SUPPORTO;
                        break;
                    case NotificationTypeEnum.APRI_OFFERTA_FIBRA:
                        // Sets the section name for analytics; this destination gets no args and
                        // no model.
                        ConstantAnalytics.SEZIONE_FIBRA = "novita";
                        _NavigationModel.Destination = EnumNavigation.Apri_Fibra;
                        break;
                    case NotificationTypeEnum.URL_EST:
                        // The link is read at index 2 in deep mode and 1 otherwise.
                        args = new string[]
                        {
                            pushNotification.GetExternalLink(isDeepGenericAction ? 2 : 1) ?? "" //webview url to open
                        };
                        _NavigationModel.Destination = EnumNavigation.url_est;
                        break;
                    case NotificationTypeEnum.WEB_VIEW:
                        if (!isDeepGenericAction)//if not deep we go in homepage and open the webview after
                        {
                            // Queues HomePage first, or skips it when that tab is current, then
                            // starts a new model so the web view does not overwrite the HomePage
                            // model.
                            GetNavigationModel(pushNotification, NotificationTypeEnum.HOMEPAGE);
                            _NavigationModel = new NavigationModel { PushNotification = pushNotification };
                        }
                        args = new string[]
                        {
                            pushNotification.GetExternalLink(isDeepGenericAction ? 2 : 1) ?? "",  //0 web view url to open
                        pushNotification.GetExternalLinkTitle(isDeepGenericAction ? 2 : 1) ?? "", //1 web title view if exist in json
                        TypeWebView.NONE.ToString() //2 web view type
                        };
                        _NavigationModel.Destination = EnumNavigation.WebView;
                        break;
                    case NotificationTypeEnum.GESTIONALE_BOLLETTA_WEB:
                        // Like self-reading, this waits for the supply's card, with a different
                        // flag for the detail screen.
                        isWaiting = true;
                        FornitureDetailPresenter.CTA_CLICKED = "BOLLETTAWEB";
                        args = new[]
                        {
                            pushNotification.codiceFornitura ?? "",
                        };
                        _NavigationModel.Args = args;
                        _NavigationModel.Destination = EnumNavigation.DettaglioFornitura;
                        _RestService.GetRequest(EnumObjectType.CARD, TypeRequest.AutomaticShowAlert, OnCompleted, OnServiceCompletedKO);
                        break;
                    case NotificationTypeEnum.SUBSCRIPTION:
                        // Subscription also waits for the card; the supply code from args[1] is
                        // kept in the session before the request starts.
                        isWaiting = true;
                        args = new[]
                        {
                            pushNotification.dataInserimento ?? "",
                            pushNotification.codiceFornitura ?? ""
                        };
                        _NavigationModel.Args = args;
                        SessionManager.Instance.dataPushSubscription = args[1];
                        _NavigationModel.Destination = EnumNavigation.Subscription;
                        _RestService.GetRequest(EnumObjectType.CARD, TypeRequest.AutomaticShowAlert, OnCompleted, OnServiceCompletedKO);
                        break;
                    default:
                        // Unhandled types set no destination here and only hide the loader.
                        _INavigation.Loader(false);
                        break;
                }
            }
            // Models waiting for a request are not queued here, since their callback queues them.
            if (_NavigationModel.Destination != EnumNavigation.Undefined && isWaiting == false)
            {
                //same destination as current tab
                if (IsTheSameLocation(_NavigationModel.Destination) && !isDeepGenericAction)
                {
                    // Undoes the increment so currentIndex still points at the last queued model.
                    // Example: a top-level HOMEPAGE opened on the FORNITURE tab moves currentIndex
                    // from -1 to 0 and back to -1, and nothing is queued or opened.
                    currentIndex--;
                    return;
                }
                _NavigationContainer.AddNavigationModel(_NavigationModel);
            }
        }

        /// <summary>
        /// Matches only the five tab destinations against the tab captured on entry; detail
        /// screens, links and web views always count as different, so they are always queued.
        /// </summary>
        public bool IsTheSameLocation(EnumNavigation destination)
        {
            switch (destination)
            {
                case EnumNavigation.HomePage:
                    return _CurrentTab == Tabs.FORNITURE;
                case EnumNavigation.Supporto:
                    return _CurrentTab == Tabs.SUPPORTO;
                case EnumNavigation.Novita:
                    return _CurrentTab == Tabs.NOVITA;
                case EnumNavigation.Loyalty:
                    return _CurrentTab == Tabs.LOYALTY;
                case EnumNavigation.Account:
                    return _CurrentTab == Tabs.ACCOUNT;
                default:
                    return false;
            }
        }

        /// <summary>
        /// set the home page layout
        /// </summary>
        /// <param name="iview">IHome</param>
        public void SetIView(IHome iview)
        {
            _INavigation = iview;
        }
    }
}
