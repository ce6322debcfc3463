/*
 * Drives the support screen: it builds the rows for the general support page or for the 2G
 * consumption variant, reacts to row taps by row title, and runs the remote checks that decide
 * whether chat, VoIP calls or the support form open. Row lists, titles and alert texts come from
 * SessionManager's AppConfig, while login state, the session token and the Fab managers' last
 * status choose between branches. Taps start async chains without awaiting them: chat runs
 * availability check, then agents check, then the chat hub or a KO page; the support form runs the
 * encryption request, then OpenFormSupporto, then ComposeUrl. The list builders set
 * SessionManager.IsChatFromForniture, and the later analytics calls read it, so the chat source
 * label reflects whichever list was built last.
 */
using NewLoyalty.Fab;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models;
using NewLoyalty.Models.Alert;
using NewLoyalty.Presenter;
using NewLoyalty.Proxy;
using NewLoyalty.Supporto.Model;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Utils;
using NewLoyalty.WebViewFE;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using static NewLoyalty.Helper.ConstantAnalytics;

namespace NewLoyalty.Supporto
{
    /// <summary>
    /// Presenter for an ISupporto view; most outcomes are pushed to the view through its methods
    /// (Loader, ShowList, ShowAlert, the GoTo calls) rather than returned, apart from the title,
    /// subtitle, parameter dictionary, iOS version check and encryption result.
    /// </summary>
    public class SupportoPresenter : BaseNavigatorPresenter
    {
        /// <summary>
        /// View that receives lists, alerts, loader state and navigation requests; it is set once
        /// by either constructor.
        /// </summary>
        private ISupporto iview;
        /// <summary>
        /// Filled from the encryption response in EncryptionSupport and appended as CF and email
        /// query values by OpenFormSupporto only when that call succeeded; values from an earlier
        /// success stay in these fields afterwards.
        /// </summary>
        private string cfbase64;
        private string usermailbase64;
        private string SOGLIA_OVF;
        /// <summary>
        /// Created in both constructors, so the availability checks can rely on it being set.
        /// </summary>
        private SupportoInteractor supportoInteractor;
        /// <summary>
        /// Selects which row list OnViewReady builds and which title and subtitle GetTitle and
        /// GetDesc return.
        /// </summary>
        private ContextSupport contextSupport;

        /// <summary>
        /// Must be assigned before the location row is tapped: TapItem calls GetLocation on it
        /// directly, and the result comes back through LocationResult.
        /// </summary>
        public ILocationProvider locationProvider { get; set; }

        public SupportoPresenter(ISupporto iview)
        {
            this.iview = iview;
            // The one-argument constructor always uses the general support context.
            this.contextSupport = ContextSupport.SUPPORTO;
            supportoInteractor = new SupportoInteractor();
        }

        public SupportoPresenter(ISupporto iview, ContextSupport contextSupport)
        {
            this.iview = iview;
            this.contextSupport = contextSupport;
            supportoInteractor = new SupportoInteractor();
        }

        /// <summary>
        /// Entry point once the view exists: it records the screen view, shows the row list for the
        /// current context, handles pending push navigation for logged-in users and then fills the
        /// FAQ list. A context other than the two handled ones gets no ShowList call.
        /// </summary>
        public void OnViewReady()
        {
            if (contextSupport == ContextSupport.SUPPORTO_CONSUMI_2G)
            {
                // The 2G context is tracked with its own event; every other context, including
                // SUPPORTO, is tracked as the general support page.
                ConstantAnalytics.TracciaConsumi2G(ConstantAnalytics.DueGTrackType.DueGAppState, ConstantAnalytics.DueGType.supportoconsumi2g);
            }
            else
            {
                ConstantAnalytics.RootSupportoTrackState(ConstantAnalytics.TypeSupporto.supporto);
            }
            iview.Loader(false);
            if (contextSupport == ContextSupport.SUPPORTO)
                iview.ShowList(GetListSupporto());
            else if (contextSupport == ContextSupport.SUPPORTO_CONSUMI_2G)
                iview.ShowList(GetListConsumiSupporto());
            // Push-driven navigation is checked only after the list has been shown and only with a
            // logged-in session.
            if (SessionManager.Instance.IsUserLoggedIn())
            {
                CheckNextNavigationFromPush();
            }

            // FAQS
            try
            {
                // Hidden FAQs are dropped here; if any link of the AppConfig chain is null, faqs
                // is null, ToList throws, and the catch below shows an empty FAQ list instead.
                var faqs = SessionManager.Instance.AppConfig?.app?.faqs?.Where(item => item.Hidden == false);
                var finalFaqs = CheckListPreLogin(faqs.ToList());
                iview.ShowFaqList(finalFaqs);
            }
            catch
            {
                iview.ShowFaqList(new List<Models.AppConfig.FAQ>());
            }
        }

        /// <summary>
        /// Splits FAQs by audience: a logged-out user gets only entries flagged isPreLogin, a
        /// logged-in user only those not flagged, so no entry shows in both states. Input order is
        /// kept and an empty input gives an empty list. Example: [A pre, B post, C pre] gives [A,
        /// C] when logged out and [B] when logged in.
        /// </summary>
        private List<Models.AppConfig.FAQ> CheckListPreLogin(List<Models.AppConfig.FAQ> fAQs)
        {
            var res = new List<Models.AppConfig.FAQ>();
            foreach (var item in fAQs)
            {
                if (!SessionManager.Instance.IsUserLoggedIn())
                {
                    if (item.isPreLogin)
                    {
                        res.Add(item);
                    }
                }
                else
                {
                    if (!item.isPreLogin)
                    {
                        res.Add(item);
                    }
                }
            }

            return res;
        }

        public string GetTitle()
        {
            // Unknown contexts fall back to the general page title, as GetDesc does for the
            // subtitle.
            if (contextSupport == ContextSupport.SUPPORTO)
                return SessionManager.Instance.AppConfig.app.supporto.pageTitle;
            else if (contextSupport == ContextSupport.SUPPORTO_CONSUMI_2G)
                return SessionManager.Instance.AppConfig.app.supporto.supporto2gViewTitle;
            else
                return SessionManager.Instance.AppConfig.app.supporto.pageTitle;
        }

        public string GetDesc()
        {
            if (contextSupport == ContextSupport.SUPPORTO)
                return SessionManager.Instance.AppConfig.app.supporto.pageSubtitle;
            else if (contextSupport == ContextSupport.SUPPORTO_CONSUMI_2G)
                return SessionManager.Instance.AppConfig.app.supporto.supporto2gViewDescription;
            else
                return SessionManager.Instance.AppConfig.app.supporto.pageSubtitle;
        }

        /// <summary>
        /// Row list for the 2G consumption context. Live Chat is always offered here, with no check
        /// of the pre-login chat switch, unlike GetListSupporto. With VoIP enabled on any platform
        /// except iOS below 14.3 the Chiamaci row appears; otherwise the login-help row appears,
        /// but only for logged-out users.
        /// </summary>
        private List<SupportoItem> GetListConsumiSupporto()
        {
            List<SupportoItem> items = new List<SupportoItem>();

            items.Add(new SupportoItem(SessionManager.Instance.AppConfig.app.supporto.supporto2GHeaderList, string.Empty, TypeSupporto.HEADER));
            items.Add(new SupportoItem("Live Chat", SessionManager.Instance.AppConfig.app.supporto.chatSubTitle, TypeSupporto.ROW));

            if (SessionManager.Instance.AppConfig.app.supporto.voipEnabled)
            {
                if (ServiceBoot.Instance.GetDevice.OS == Constants.iOS && !CheckIOSSupportVersion())
                {
                    if (!SessionManager.Instance.IsUserLoggedIn())
                    {
                        items.Add(new SupportoItem("Non riesco ad accedere", SessionManager.Instance.AppConfig.app.supporto.scriviciSubTitle, TypeSupporto.ROW));
                    }
                }
                else
                {
                    items.Add(new SupportoItem("Chiamaci", SessionManager.Instance.AppConfig.app.supporto.chiamciSubTitle, TypeSupporto.ROW));
                }
            }
            else
            {
                if (!SessionManager.Instance.AppConfig.app.supporto.voipEnabled && !SessionManager.Instance.IsUserLoggedIn())
                {
                    items.Add(new SupportoItem("Non riesco ad accedere", SessionManager.Instance.AppConfig.app.supporto.scriviciSubTitle, TypeSupporto.ROW));
                }
            }

            // Marks the session as coming from the supplies flow, so chat analytics in TapItem and
            // CheckAgentsAvailability report FORNITURE for a user with a token.
            SessionManager.Instance.IsChatFromForniture = true;

            return items;
        }

        /// <summary>
        /// Row list for the general support page, in display order: intro header, FAQ row, contact
        /// header, chat and call rows, other channels, visit header, location row and a trailing
        /// spacer. Row titles are literal strings that TapItem matches exactly, so a title changed
        /// here must be changed there too.
        /// </summary>
        private List<SupportoItem> GetListSupporto()
        {
            List<SupportoItem> items = new List<SupportoItem>();
            // header items
            items.Add(new SupportoItem(SessionManager.Instance.AppConfig.app.supporto.pageDescription, string.Empty, TypeSupporto.HEADER));
            items.Add(new SupportoItem("Domande frequenti", SessionManager.Instance.AppConfig.app.supporto.domandeFrequentiSubTitle, TypeSupporto.ROW));

            items.Add(new SupportoItem(SessionManager.Instance.AppConfig.app.supporto.entraInContattoHeader, string.Empty, TypeSupporto.HEADER));

            // if chat pre login closed, not show chat
            if (string.IsNullOrEmpty(SessionManager.Instance.Token))
            {
                // Without a token the row depends on the pre-login chat switch; with a token it is
                // always shown and a closed chat is handled at tap time in TapItem.
                if (!IsChatClosed())
                {
                    items.Add(new SupportoItem("Live Chat", SessionManager.Instance.AppConfig.app.supporto.chatSubTitle, TypeSupporto.ROW));
                }
            }
            else
            {
                items.Add(new SupportoItem("Live Chat", SessionManager.Instance.AppConfig.app.supporto.chatSubTitle, TypeSupporto.ROW));
            }

            if (SessionManager.Instance.AppConfig.app.supporto.voipEnabled)
            {
                if (ServiceBoot.Instance.GetDevice.OS == Constants.iOS && !CheckIOSSupportVersion())
                {
                    // On iOS below 14.3 with VoIP enabled, the login-help row replaces the call
                    // row, and only for a logged-out user whose pre-login chat is closed; in every
                    // branch at most one of Chiamaci and the login-help row is added.
                    if (!SessionManager.Instance.IsUserLoggedIn() && IsChatClosed())
                    {
                        items.Add(new SupportoItem("Non riesco ad accedere", SessionManager.Instance.AppConfig.app.supporto.scriviciSubTitle, TypeSupporto.ROW));
                    }
                }
                else
                {
                    items.Add(new SupportoItem("Chiamaci", SessionManager.Instance.AppConfig.app.supporto.chiamciSubTitle, TypeSupporto.ROW));
                }
            }
            else
            {
                // Same login-help rule when VoIP is off: logged out and pre-login chat closed.
                // Example: VoIP off, logged out with no token, chat open gives Live Chat and no
                // login-help row; chat closed gives the login-help row and no Live Chat.
                if (!SessionManager.Instance.AppConfig.app.supporto.voipEnabled && !SessionManager.Instance.IsUserLoggedIn()
                   && IsChatClosed())
                {
                    items.Add(new SupportoItem("Non riesco ad accedere", SessionManager.Instance.AppConfig.app.supporto.scriviciSubTitle, TypeSupporto.ROW));
                }
            }

            items.Add(new SupportoItem("Altri canali", SessionManager.Instance.AppConfig.app.supporto.altriCanaliSubTitle, TypeSupporto.ROW));

            items.Add(new SupportoItem(SessionManager.Instance.AppConfig.app.supporto.vieniATrovarciHeader, string.Empty, TypeSupporto.HEADER));
            items.Add(new SupportoItem("Spazio Evvanix", SessionManager.Instance.AppConfig.app.supporto.spazioEvvanixSubTitle, TypeSupporto.ROW));

            // Spacer item with empty texts, always added last.
            items.Add(new SupportoItem(string.Empty, string.Empty, TypeSupporto.SPACE));

            // Resets the flag set by GetListConsumiSupporto, so chat analytics report SUPPORTO for
            // a user with a token.
            SessionManager.Instance.IsChatFromForniture = false;

            return items;
        }

        /// <summary>
        /// Reads the per-platform pre-login chat switch from the disservice configuration;
        /// GetListSupporto uses it to hide Live Chat and show the login-help row instead.
        /// </summary>
        private bool IsChatClosed()
        {

            // The functionality is looked up per platform. A missing entry counts as not closed.
            Models.AppConfig.Functionality functionalityChatPreLogin = ServiceBoot.Instance.GetDevice.OS == Constants.iOS
                                           ? Models.AppConfig.Functionality.DisserviceRecoveryObj("chatIOSPrelogin")
                                           : Models.AppConfig.Functionality.DisserviceRecoveryObj("chatAndroidPrelogin");

           
            return functionalityChatPreLogin != null && functionalityChatPreLogin.isClosed;
        }

        /// <summary>
        /// Dispatches a tap by the row title string; a title that matches no branch does nothing.
        /// ClickManager.CanClick, keyed on this presenter's ToString value, can drop the tap before
        /// any branch runs.
        /// </summary>
        public void TapItem(string title)
        {
            if (!ClickManager.CanClick(this.ToString()))
            {
                return;
            }

            if (title == "Spazio Evvanix")
            {
                // The loader stays visible until LocationResult hides it after navigating.
                iview.Loader(true);
                locationProvider.GetLocation(new LocationResult(LocationResult));
                ConstantAnalytics.TracciaChatApp(ConstantAnalytics.ChatType.spazioenel, ConstantAnalytics.Chat.ChatAppAction, "SUPPORTO");
            }
            else if (title == "Chiamaci")
            {
                if (ServiceBoot.Instance.GetDevice.HasInternetConnection())
                {
                    // An active chat blocks the call: the Fab state comes from FabManager when
                    // logged in and from FabPreLoginManager otherwise, and an active chat shows an
                    // alert instead of starting the VoIP check.
                    var isInChat = SessionManager.Instance.IsUserLoggedIn()
                        ? FabManager.Shared.LastStatus() == FabState.FabChat
                        : FabPreLoginManager.Shared.LastStatus() == FabPreLoginManager.FabPreLoginState.FabChat;
                    if (isInChat)
                    {
                        // The alert has one button and the close control, with no cancel button.
                        ConfermaModel conferma = new ConfermaModel();
                        conferma.UniqueId = false;
                        conferma.Title = SessionManager.Instance.AppConfig.app.supporto.alertActiveChatTitle;
                        conferma.SubTitle = SessionManager.Instance.AppConfig.app.supporto.alertActiveChatDescription;
                        conferma.FirstButton = SessionManager.Instance.AppConfig.app.supporto.alertActiveChatFirstButton;
                        conferma.HiddenCloseButton = false;
                        conferma.HiddenFirstButton = false;
                        conferma.ShowCancelButton = false;
                        conferma.CloseOnResult = false;
                        iview.ShowAlert(conferma);
                    }
                    else
                    {
                        ConstantAnalytics.RootSupportoAction(ConstantAnalytics.TypeSupporto.chiamaci);
                        // Started without awaiting, so TapItem returns before the check finishes
                        // and the empty continuation discards its outcome; the view reacts through
                        // the calls made inside CheckVoipAvailability.
                        CheckVoipAvailability().ContinueWith(arg => { });
                    }
                }
                else
                {
                    // With no connectivity only the shared network error alert appears; no check
                    // is started and nothing is tracked.
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                }
            }
            else if (title == "Non riesco ad accedere")
            {
                if (ServiceBoot.Instance.GetDevice.HasInternetConnection())
                {
                    // Opens the call screen with false, the same value GoToRichiediSupporto passes
                    // for logged-out users; CheckVoipAvailability passes true after its remote
                    // check.
                    iview.GoToChiamaci(false);
                }
                else
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                }
            }
            else if (title == "Domande frequenti")
            {
                ConstantAnalytics.RootSupportoTrackState(ConstantAnalytics.TypeSupporto.domande);
                iview.GoToFAQ();
            }
            else if (title == "Altri canali")
            {
                ConstantAnalytics.RootSupportoAction(ConstantAnalytics.TypeSupporto.altriCanali);
                var parameters = new ConfigWebView();
                parameters.typeWebView = TypeWebView.ALTRI_CANALI;
                var url = Models.AppConfig.Link.GetUrl("altriCanali", false);
                // The analytics manager appends its visitor value to the configured link before
                // the web view opens.
                url = ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(url);
                iview.GoToAltriCanali(url, "Altri canali", ColorApp.MAGENTA, parameters);
            }
            else if (title == "Live Chat")
            {
                // Chat taps are checked in order: a closed chat switch for a user with a token,
                // then an active VoIP session, and only then the remote availability chain.
                var functionalityChat = ServiceBoot.Instance.GetDevice.OS == Constants.iOS
                                            ? Models.AppConfig.Functionality.DisserviceRecoveryObj("chatIOS")
                                            : Models.AppConfig.Functionality.DisserviceRecoveryObj("chatAndroid");

                // Unlike the Chiamaci branch, the Fab manager to ask is chosen by the session
                // token, not by IsUserLoggedIn.
                var isInVoip = !string.IsNullOrEmpty(SessionManager.Instance.Token)
                    ? FabManager.Shared.LastStatus() == FabState.FabVoip
                    : FabPreLoginManager.Shared.LastStatus() == FabPreLoginManager.FabPreLoginState.FabVoip;

                // Closure blocks here only when a token exists; without a token the pre-login
                // switch is the one checked, in GetListSupporto. Title and body come from the
                // functionality entry itself.
                if (functionalityChat != null && functionalityChat.isClosed && !string.IsNullOrEmpty(SessionManager.Instance.Token))
                {
                    var conferma = new ConfermaModel();
                    conferma.UniqueId = false;
                    conferma.Title = functionalityChat.titleMessage;
                    conferma.SubTitle = functionalityChat.bodyMessage;
                    conferma.FirstButton = SessionManager.Instance.AppConfig.app.supporto.firstLabelButtonDisserviceChat;
                    conferma.SecondButton = SessionManager.Instance.AppConfig.app.supporto.secondLabelButtonDisserviceChat;
                    conferma.HiddenCloseButton = false;
                    conferma.HiddenFirstButton = false;
                    conferma.ShowCancelButton = true;
                    conferma.CloseOnResult = false;
                    // Source label shared with CheckAgentsAvailability: LOGIN with no token, else
                    // FORNITURE or SUPPORTO from the flag set by the list builder that ran last.
                    string type = string.IsNullOrEmpty(SessionManager.Instance.Token) ? "LOGIN" : SessionManager.Instance.IsChatFromForniture ? "FORNITURE" : "SUPPORTO";
                    ConstantAnalytics.TracciaChatApp(ConstantAnalytics.ChatType.disservizioLatoApp, ConstantAnalytics.Chat.ChatAppState, type);
                    iview.ShowAlert(conferma);
                }
                else if (isInVoip)
                {
                    var conferma = new ConfermaModel();
                    conferma.UniqueId = false;
                    conferma.Title = SessionManager.Instance.AppConfig.app.supporto.alertActiveVoipTitle;
                    conferma.SubTitle = SessionManager.Instance.AppConfig.app.supporto.alertActiveVoipDescription;
                    conferma.FirstButton = SessionManager.Instance.AppConfig.app.supporto.alertActiveVoipFirstButton;
                    conferma.ShowCancelButton = false;
                    conferma.HiddenFirstButton = false;
                    conferma.HiddenCloseButton = false;
                    conferma.CloseOnResult = false;
                    iview.ShowAlert(conferma);
                }
                else
                {
                    // Started without awaiting, like the VoIP check; chat availability, agent
                    // availability and the resulting navigation all happen inside this chain.
                    CheckChatAvailability().ContinueWith(arg => { });
                }
            }
        }

        /// <summary>
        /// Asks the interactor whether VoIP calls are enabled and opens the call screen only when a
        /// parameter named ABILITA_VOIP_APP has value Y, both compared after ToUpper. Every other
        /// outcome, including a null response or a different Data type, ends with the unavailable
        /// alert built from the pre-login chat texts.
        /// </summary>
        public async Task CheckVoipAvailability()
        {
            iview.Loader(true);
            var response = await supportoInteractor?.CheckVoipAvailability();
            iview.Loader(false);
            // The VoIP response is read as the same CheckChatAvailabilityResponse type that the
            // chat check uses.
            if (response != null && response.Data != null && response.Data is CheckChatAvailabilityResponse)
            {
                var checkResponse = response.Data as CheckChatAvailabilityResponse;
                if (checkResponse != null)
                {
                    if (checkResponse.parametri?.Count > 0)
                    {
                        // Scanning stops at the first matching name whose value is Y; a matching
                        // name with another value lets the loop go on, so with duplicates any Y
                        // entry wins. Example: [ABILITA_VOIP_APP=n, ABILITA_VOIP_APP=y] opens the
                        // call screen.
                        foreach (var item in checkResponse.parametri)
                        {
                            if (item.nomeCampo.ToUpper().Equals("ABILITA_VOIP_APP".ToUpper()))
                            {
                                if (item.valoreCampo.ToUpper().Equals("Y"))
                                {
                                    iview.GoToChiamaci(true);
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // Reached when no enabling entry was found; the alert offers two buttons plus cancel.
            var conferma = new ConfermaModel();
            conferma.UniqueId = false;
            conferma.Title = SessionManager.Instance.AppConfig.app.chatPreLogin.TitleMessageKoHermes;
            conferma.SubTitle = SessionManager.Instance.AppConfig.app.chatPreLogin.BodyMessageKoHermes;
            conferma.FirstButton = SessionManager.Instance.AppConfig.app.supporto.firstLabelButtonDisablePreLoginChat;
            conferma.SecondButton = SessionManager.Instance.AppConfig.app.supporto.secondLabelButtonDisablePreLoginChat;
            conferma.HiddenCloseButton = false;
            conferma.HiddenFirstButton = false;
            conferma.ShowCancelButton = true;
            conferma.CloseOnResult = false;
            iview.ShowAlert(conferma);
        }

        /// <summary>
        /// Chat counterpart of CheckVoipAvailability: either ABILITA_CHAT_APP or
        /// ABILITA_CHAT_APP_PRELOGIN set to Y lets the chain go on to CheckAgentsAvailability;
        /// anything else shows the same unavailable alert.
        /// </summary>
        public async Task CheckChatAvailability()
        {
            iview.Loader(true);
            var response = await supportoInteractor?.CheckChatAvailability();
            iview.Loader(false);
            if (response != null && response.Data != null && response.Data is CheckChatAvailabilityResponse)
            {
                var checkResponse = response.Data as CheckChatAvailabilityResponse;
                if (checkResponse != null)
                {
                    if (checkResponse.parametri?.Count > 0)
                    {
                        foreach (var valueCheckAvailability in checkResponse.parametri)
                        {
                            if (valueCheckAvailability.nomeCampo.ToUpper().Equals("ABILITA_CHAT_APP".ToUpper()) ||
                               valueCheckAvailability.nomeCampo.ToUpper().Equals("ABILITA_CHAT_APP_PRELOGIN".ToUpper()))
                            {
                                if (valueCheckAvailability.valoreCampo.ToUpper().Equals("Y"))
                                {
                                    // Before the agents check, the whole parameter list is scanned
                                    // again for SOGLIA_OVF; the last such entry wins, and if none
                                    // is present the session keeps its previous value. Example:
                                    // [ABILITA_CHAT_APP=y, SOGLIA_OVF=5] stores 5 and then awaits
                                    // the agents check.
                                    foreach (var valueOvf in checkResponse.parametri)
                                    {
                                        if (valueOvf.nomeCampo.ToUpper().Equals("SOGLIA_OVF".ToUpper()))
                                        {
                                            SessionManager.Instance.sogliaOvf = valueOvf.valoreCampo;
                                        }
                                    }
                                    // Awaited so the agents step finishes inside this chain, and
                                    // the return skips the unavailable alert below.
                                    await CheckAgentsAvailability();
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            var conferma = new ConfermaModel();
            conferma.UniqueId = false;
            conferma.Title = SessionManager.Instance.AppConfig.app.chatPreLogin.TitleMessageKoHermes;
            conferma.SubTitle = SessionManager.Instance.AppConfig.app.chatPreLogin.BodyMessageKoHermes;
            conferma.FirstButton = SessionManager.Instance.AppConfig.app.supporto.firstLabelButtonDisablePreLoginChat;
            conferma.SecondButton = SessionManager.Instance.AppConfig.app.supporto.secondLabelButtonDisablePreLoginChat;
            conferma.HiddenCloseButton = false;
            conferma.HiddenFirstButton = false;
            conferma.ShowCancelButton = true;
            conferma.CloseOnResult = false;
            iview.ShowAlert(conferma);
        }

        /// <summary>
        /// Final step of the chat chain. With an agents response, isInFascia picks the in-hours or
        /// out-of-hours title and body and the operation passed to the chat hub: AVVIA_CHAT in
        /// hours, RICHIEDI_SUPPORTO otherwise. Without one, a KO thank-you page is shown and its
        /// close event is CHAT.
        /// </summary>
        public async Task CheckAgentsAvailability()
        {
            iview.Loader(true);
            var response = await supportoInteractor?.CheckAgentsAvailability();
            iview.Loader(false);
            // Computed before the response check because both branches report it to analytics.
            string type = string.IsNullOrEmpty(SessionManager.Instance.Token) ? "LOGIN" : SessionManager.Instance.IsChatFromForniture ? "FORNITURE" : "SUPPORTO";
            if (response != null && response.Data != null && response.Data is CheckAgentsAvailabilityResponse)
            {
                var checkResponse = response.Data as CheckAgentsAvailabilityResponse;
                var isInFascia = checkResponse.isInFascia;
                var infoMessageChatTitle = isInFascia ? checkResponse?.infoMessageChatTitleInFascia : checkResponse?.infoMessageChatTitleFuoriFascia;
                var infoMessageChatBody = isInFascia ? checkResponse?.infoMessageChatBodyInFascia : checkResponse?.infoMessageChatBodyFuoriFascia;
                // Null or empty texts are passed as string.Empty, so the view never receives null
                // for title or body.
                iview.GoToSnodoChat(string.IsNullOrEmpty(infoMessageChatTitle) ? string.Empty : infoMessageChatTitle,
                                    string.IsNullOrEmpty(infoMessageChatBody) ? string.Empty : infoMessageChatBody,
                                    isInFascia ? ChatOperationType.AVVIA_CHAT : ChatOperationType.RICHIEDI_SUPPORTO);
                ConstantAnalytics.TracciaChatApp(isInFascia ? ChatType.infascia : ChatType.fuorifascia, ConstantAnalytics.Chat.ChatAppState, type);
            }
            else
            {
                // The KO page pairs the chat disservice title and description with the
                // agents-unavailable button labels.
                var thankYouModel = new ThankYouModel();
                thankYouModel.CloseTypeEvent = CloseEventType.CHAT;
                thankYouModel.typeThankYouPage = TypeThankYouPage.KO_PAGE;
                thankYouModel.Title = SessionManager.Instance.AppConfig.app.supporto.chatNotAvailableKopDisserviceTitle;
                thankYouModel.SubTitle = SessionManager.Instance.AppConfig.app.supporto.chatNotAvailableKopDisserviceDescription;
                thankYouModel.FirstButton = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopFirstCtaLabel;
                thankYouModel.SecondButton = SessionManager.Instance.AppConfig.app.supporto.chatAgentsNotAvailableKopSecondCtaLabel;
                ConstantAnalytics.TracciaChatApp(ConstantAnalytics.ChatType.disservizioLatoHeroku, ConstantAnalytics.Chat.ChatAppState, type);
                iview.ShowKoPage(thankYouModel);
            }
        }

        /// <summary>
        /// Builds the support form URL and hands it to the view. When resultEncryptionOk is true,
        /// the CF and email values stored by EncryptionSupport are appended to the scrivici link
        /// without URL encoding; otherwise the bare link is used. ComposeUrl then adds any
        /// configured parameters.
        /// </summary>
        public void OpenFormSupporto(bool resultEncryptionOk)
        {

            Models.AppConfig.FunzionalitaDinamiche functionDinamicaMessengerScrivici;
            // TryGetValue leaves the out variable null when the key is absent, and the whitelist
            // check below treats null as no override.
            SessionManager.Instance.AppConfig.app.funzionalitaDinamiche.TryGetValue("messengerScrivici", out functionDinamicaMessengerScrivici);
            var url = "";
            // The toolbar title follows login state, whatever the encryption outcome.
            var toolbarTitle = SessionManager.Instance.IsUserLoggedIn() ? "Richiedi supporto" : "Non riesco ad accedere";
            if (resultEncryptionOk)
            {
                url = Models.AppConfig.Link.GetUrl("scrivici", true) + "&CF=" + cfbase64 + "&email=" + usermailbase64;
            }
            else
            {
                url = Models.AppConfig.Link.GetUrl("scrivici", true);
            }


            // Controllo se contiene un flag per effettuare l'override del comportamento iniziale utilizzando la whitelist

            if (functionDinamicaMessengerScrivici != null && functionDinamicaMessengerScrivici.enable && functionDinamicaMessengerScrivici.whitelist != null)
            {
                // Whitelist entries are lowercased and written back onto the configuration object,
                // and the username is trimmed and lowercased, so matching ignores case on both
                // sides.
                functionDinamicaMessengerScrivici.whitelist = functionDinamicaMessengerScrivici.whitelist.Select(x => x.ToLower()).ToList();
                if (functionDinamicaMessengerScrivici.whitelist.Contains(SessionManager.Instance.Username.Trim().ToLower()))
                {
                    if (resultEncryptionOk)
                    {
                        url = Models.AppConfig.Link.GetUrl("scrivici", true) + "&CF=" + cfbase64 + "&email=" + usermailbase64;
                    }
                    else
                    {
                        url = Models.AppConfig.Link.GetUrl("scrivici", true);
                    }
                    // A whitelisted user navigates once, below, with the composed URL.
                }
            }

            // Navigation happens only for a non-empty URL, after ComposeUrl has added its
            // parameters.
            if (!string.IsNullOrEmpty(url))
            {
                string _url = ComposeUrl(url);
                // The last argument tells the view whether the final URL contains the m.me string.
                iview.GoToScrivici(_url, toolbarTitle, _url.Contains("m.me"));
            }


        }

        /// <summary>
        /// Logged-out users go to the call screen, online only; logged-in users go through the
        /// encryption request, which ends in OpenFormSupporto whether it succeeds or fails.
        /// </summary>
        public void GoToRichiediSupporto()
        {
            if (!SessionManager.Instance.IsUserLoggedIn())
            {
                if (ServiceBoot.Instance.GetDevice.HasInternetConnection())
                {
                    iview?.GoToChiamaci(false);
                }
                else
                {
                    ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorNetwork());
                }
            }
            else
            {
                OpenSupporto();
            }
        }

        /// <summary>
        /// Starts EncryptionSupport without awaiting it and discards its result.
        /// </summary>
        void OpenSupporto()
        {
            EncryptionSupport().ContinueWith(arg => { });
        }

        /// <summary>
        /// Awaitable variant for callers that need to wait until the form has been opened; the OK
        /// or ERROR result is discarded.
        /// </summary>
        public async Task RichiediSupportoEncrypt()
        {
            await EncryptionSupport();
        }

        /// <summary>
        /// Requests the encrypted CF and email for the logged-in user, then opens the support form:
        /// with them when the call succeeds, without them on a non-success response, a missing or
        /// mistyped payload, or an exception. Returns OK only in the success case, ERROR otherwise.
        /// </summary>
        public async Task<TypeResponseEncryption> EncryptionSupport()
        {
            try
            {
                var request = CreateBaseEncryptionRequest();
                // ManualShowAlert is passed as the request type; failures are handled here by
                // falling back to the plain form.
                var response = await Connector.Instance.PostRequestAsync<Model.EncryptionResponse>("v1/encryption", request, Enumerators.MicroservicesNames.FEINTEGRATION, TypeRequest.ManualShowAlert);

                if (response != null && response.Data != null && response.Data is Model.EncryptionResponse)
                {
                    var encryptionResponse = response.Data as Model.EncryptionResponse;

                    if (response.IsResponseSuccess())
                    {
                        // Stored in fields because OpenFormSupporto reads them instead of taking
                        // them as arguments, so they must be set before that call.
                        cfbase64 = encryptionResponse.cf;
                        usermailbase64 = encryptionResponse.mail;
                        OpenFormSupporto(true);
                        return TypeResponseEncryption.OK;
                    }
                    else
                    {
                        OpenFormSupporto(false);
                    }
                }
                else
                {
                    OpenFormSupporto(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                OpenFormSupporto(false);
            }

            return TypeResponseEncryption.ERROR;
        }

        /// <summary>
        /// Reads the unique id from loginResponse, so it needs a completed login; an exception from
        /// a missing login response is caught by EncryptionSupport, which then opens the plain
        /// form.
        /// </summary>
        EncryptionRequest CreateBaseEncryptionRequest()
        {
            EncryptionRequest request = new EncryptionRequest();
            request.Content = new EncryptionRequest.DataContent();
            request.Content.UniqueId = SessionManager.Instance.loginResponse.evvanixId;
            return request;
        }

        /// <summary>
        /// Appends extra query parameters according to three configuration flags, each checked
        /// independently. The first two flags append the same OS, device-name and channel group, so
        /// with both on that group appears twice. Values are URL-encoded, keys are not. Example:
        /// formSO set to so and OS iOS adds &amp;so=iOS.
        /// </summary>
        private string ComposeUrl(string url)
        {
            if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersEnabled == true)
            {
                var osDeviceKey = SessionManager.Instance.AppConfig.app.formSupporto.formSO;
                var typeDeviceKey = SessionManager.Instance.AppConfig.app.formSupporto.formDeviceType;
                var channelTypeKey = SessionManager.Instance.AppConfig.app.formSupporto.channel;
                var channelTypeValue = SessionManager.Instance.AppConfig.app.formSupporto.formPostLogin;

                url += "&" + osDeviceKey + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS) + "&" + typeDeviceKey + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName()) + "&" + channelTypeKey + "=" + WebUtility.UrlEncode(channelTypeValue);
            }

            if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersSimpleParamsEnabled == true)
            {
                var osDeviceKey = SessionManager.Instance.AppConfig.app.formSupporto.formSO;
                var typeDeviceKey = SessionManager.Instance.AppConfig.app.formSupporto.formDeviceType;
                var channelTypeKey = SessionManager.Instance.AppConfig.app.formSupporto.channel;
                var channelTypeValue = SessionManager.Instance.AppConfig.app.formSupporto.formPostLogin;

                url += "&" + osDeviceKey + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS) + "&" + typeDeviceKey + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName()) + "&" + channelTypeKey + "=" + WebUtility.UrlEncode(channelTypeValue);
            }

            if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersScriviciEnabled == true)
            {
                var usernameKey = SessionManager.Instance.AppConfig.app.formSupporto.formUsername;
                var cfKey = SessionManager.Instance.AppConfig.app.formSupporto.formCF;


                // Uses the CF from the login response and the session email, independently of the
                // encrypted values in cfbase64 and usermailbase64.
                url += "&" + cfKey + "=" + WebUtility.UrlEncode(SessionManager.Instance.loginResponse.cf) + "&" + usernameKey + "=" + WebUtility.UrlEncode(SessionManager.Instance.UserEmail);
            }

            return url;
        }

        /// <summary>
        /// Callback given to the location provider in TapItem. It builds the TROVACI web view
        /// parameters from the coordinates, adds them and the visitor value to the trovaci link,
        /// navigates, and then hides the loader. If any step throws, the exception is only logged
        /// and the Loader(false) call is skipped.
        /// </summary>
        private void LocationResult(float latitude, float longitude, bool isRetrived)
        {
            try
            {
                var parameters = new ConfigWebView()
                {
                    typeWebView = TypeWebView.TROVACI,
                };

                parameters.SetParameters(CreateParametersDictionary(latitude, longitude, isRetrived));
                ConstantAnalytics.RootSupportoAction(ConstantAnalytics.TypeSupporto.trovaci);
                var url = Models.AppConfig.Link.GetUrl("trovaci", false);
                // Coordinates and app details go into the URL query here, and are also kept in
                // parameters for the view.
                url = WebViewUtility.CreateUrlWithparams(url, parameters.GetParameters());
                url = ServiceBoot.Instance.GetAnalyticsManager.VisitorAppend(url);
                iview.GoToTrovaci(url, "Spazio Evvanix", ColorApp.MAGENTA, parameters);
                Logger.Log("SupportoPresenter: OnLocationResult(LAT:" + latitude.ToString() + ",LONG;" + longitude.ToString() + ")");
                iview.Loader(false);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// The base keys are always present: appVer, appvi and Os, the last formed as OS plus a
        /// dash plus the app version. Start coordinates are added only when isRetrived is true, so
        /// a failed lookup sends no position.
        /// </summary>
        public Dictionary<string, string> CreateParametersDictionary(float latitude, float longitude, bool isRetrived)
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("appVer", ServiceBoot.Instance.GetVersionManager.GetVersion());
            dictionary.Add("appvi", ServiceBoot.Instance.GetAnalyticsManager.GetUserIdentifier());
            dictionary.Add("Os", ServiceBoot.Instance.GetDevice.OS + "-" + ServiceBoot.Instance.GetVersionManager.GetVersion());
            if (isRetrived)
            {
                // The R format with the invariant culture keeps a dot as decimal separator on any
                // device locale and round-trips the float; for example 45.4642f gives 45.4642.
                dictionary.Add("startLat", latitude.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
                dictionary.Add("startLng", longitude.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
            }
            return dictionary;
        }

        /// <summary>
        /// Return false if the devices has a version less than or equal to 14.2 for support the Voice Voip
        /// </summary>
        /// <returns>false/true</returns>
        public bool CheckIOSSupportVersion()
        {
            // Results by version string: 15.0 and 14.3.1 give true; 14.2.1 gives false, since the
            // major is 14 and the minor 2 is below 3; 13.7 gives false; a string with no dot, such
            // as 15, gives false; a part that int.Parse rejects, as in 14. with an empty minor,
            // also gives false.
            string osVersion = ServiceBoot.Instance.GetDevice.GetSystemVersion();

            // Accept only x(xx).xx.xx
            if (osVersion.Contains("."))
            {
                try
                {
                    string[] osSplittedVersion = osVersion.Split('.');
                    if (int.Parse(osSplittedVersion[0]) >= 14)
                    {
                        if (int.Parse(osSplittedVersion[0]) == 14 && int.Parse(osSplittedVersion[1]) < 3)
                        {
                            return false;
                        }
                        return true;
                    }
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            return false;
        }
    }
}
