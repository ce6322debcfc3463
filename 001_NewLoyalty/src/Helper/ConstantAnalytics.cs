/*
 * Builds key/value payloads for screen views and user actions across the app's sections and hands
 * each one to the analytics manager from ServiceBoot, as TrackState (a page view named by its
 * page) or TrackAction (an event named by its action). Most methods start from BaseTrackState or
 * BaseTrackAction, which add the common server, login-status and section keys, then add their own
 * keys through Dictionary.Add, so writing the same key twice throws. Login status is worked out on
 * every call from whether the stored login token is empty. A few static fields carry context
 * between calls, so some payloads depend on an earlier call or assignment. Only some methods catch
 * exceptions, and those log the error and drop the event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static NewLoyalty.Forniture.Model.CardResponse;
using NewLoyalty.Managers;
using NewLoyalty.Models.Alert;
using static NewLoyalty.Models.AppConfig;
using NewLoyalty.Models.Dispositive;
using NewLoyalty.Models.Merge;
using NewLoyalty.Models.PushNotification;
using NewLoyalty.Utils;
using System.Net;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Models.Chat;
using NewLoyalty.Loyalty.Home;

namespace NewLoyalty.Helper
{
    /// <summary>
    /// Static holder for analytics key names and tracking helpers. All of its state lives in static
    /// fields, so a value set while one screen is shown stays visible to every later call until
    /// something overwrites it.
    /// </summary>
    public static class ConstantAnalytics
    {
        #region everest strong auth
        /// <summary>
        /// Selects which strong-authentication page view TracciaStrongAuth sends: the screen
        /// itself, or its OK or KO outcome.
        /// </summary>
        public enum StrongAuthType
        {
            ViewReady,
            StrongAuthOK,
            StrongAuthKO
        }
        /// <summary>
        /// Builds its payload by hand instead of through BaseTrackState, and writes the USER_LOGGED
        /// constant as login status instead of reading the stored token through GetUser, so these
        /// views always report "loggato". Each outcome carries one key more than the one before: OK
        /// adds codiceAutenticazione, and KO adds that plus eeMotivoKO. Arguments left at their
        /// defaults are sent as empty strings; a null passed explicitly is stored as a null value,
        /// which the dictionary accepts.
        /// </summary>
        public static void TracciaStrongAuth(StrongAuthType type, string upn = "", string codiceAut = "", string motivoKO = "")
        {
            string pagename = string.Empty;
            var sezione = "autenticazione forte";

            var dic = new Dictionary<string, string>();

            // Every branch calls TrackState itself, so a value outside the three members, for
            // example an integer cast to the enum, sends nothing.
            switch (type)
            {
                case StrongAuthType.ViewReady:
                    pagename = "autenticazione forte";
                    dic.Add(ConstantAnalytics.eeCopiaPagename, pagename);
                    dic.Add(ConstantAnalytics.eeUpnUserupncode, upn);
                    dic.Add(ConstantAnalytics.eeLoginStatus, USER_LOGGED);
                    dic.Add(ConstantAnalytics.eeServer, app);
                    dic.Add(ConstantAnalytics.eeSezione, sezione);
                    dic.Add(ConstantAnalytics.eeDispositiva, "autenticazione forte");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dic);
                    break;
                case StrongAuthType.StrongAuthOK:
                    pagename = "autenticazione forte: esito ok";
                    dic.Add(ConstantAnalytics.eeCopiaPagename, pagename);
                    dic.Add(ConstantAnalytics.eeUpnUserupncode, upn);
                    dic.Add(ConstantAnalytics.eeLoginStatus, USER_LOGGED);
                    dic.Add(ConstantAnalytics.eeServer, app);
                    dic.Add(ConstantAnalytics.eeSezione, sezione);
                    dic.Add(ConstantAnalytics.eeDispositiva, "autenticazione forte");
                    // codiceAutenticazione is a literal key rather than one of the shared
                    // constants, so a rename must be made here and in the KO branch alike.
                    dic.Add("codiceAutenticazione", codiceAut);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dic);
                    break;
                case StrongAuthType.StrongAuthKO:
                    pagename = "autenticazione forte: esito ko";
                    dic.Add(ConstantAnalytics.eeCopiaPagename, pagename);
                    dic.Add(ConstantAnalytics.eeUpnUserupncode, upn);
                    dic.Add(ConstantAnalytics.eeLoginStatus, USER_LOGGED);
                    dic.Add(ConstantAnalytics.eeServer, app);
                    dic.Add(ConstantAnalytics.eeSezione, sezione);
                    dic.Add(ConstantAnalytics.eeDispositiva, "autenticazione forte");
                    dic.Add("codiceAutenticazione", codiceAut);
                    // The failure reason is written only on the KO branch; OK events never carry
                    // eeMotivoKO.
                    dic.Add(ConstantAnalytics.eeMotivoKO, motivoKO);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dic);
                    break;
            }
        }
        #endregion

        #region everest 2G tracking state and action
        /// <summary>
        /// Decides, independently of DueGType, whether TracciaConsumi2G sends a page view or an
        /// action.
        /// </summary>
        public enum DueGTrackType
        {
            DueGAppState,
            DueGAppAction
        }

        /// <summary>
        /// Identifies a screen or an interaction in the 2G consumption detail. In the switch below,
        /// some members set only a page name (views) and others also set an action name
        /// (interactions); the member names themselves do not say which.
        /// </summary>
        public enum DueGType
        {
            popupnuovasezione,
            consumomensile,
            apricalendario,
            cambiomesearrow,
            cambiomesecalendar,
            alertinformativo,
            datinondisponibili,
            datiaggiornamento,
            datierrore,
            dettagliorario,
            vistagiornaliera,
            cambiooraarrow,
            vistamensile,
            cambiogiornomese,
            cambiogiornoora,
            supportoconsumi2g,
            richiediSupporto
        }

        /// <summary>
        /// Picks the page name, an optional action name and the payload from dueGType; trackType
        /// alone then chooses between TrackState and TrackAction. The two arguments are not checked
        /// against each other. A view member such as consumomensile sent with DueGAppAction calls
        /// TrackAction with an empty action name. An interaction member sent with DueGAppState
        /// sends a page view whose payload has eeSorgenteEvento but no eeCopiaPagename. Every
        /// payload adds the 'dettaglio fornitura' subsection and eeContatore2G "si".
        /// </summary>
        public static void TracciaConsumi2G(DueGTrackType trackType, DueGType dueGType)
        {
            string pagename = string.Empty;
            string action = string.Empty;
            var sezione = sezioneForniture;
            // Every case replaces this empty dictionary. It survives only for a value outside the
            // enum, which would then send an empty payload under an empty name.
            Dictionary<string, string> dictionaryData = new Dictionary<string, string>();

            switch (dueGType)
            {
                case DueGType.popupnuovasezione:
                    // View cases go through BaseTrackState, so eeCopiaPagename repeats the page
                    // name and eeSezione is the forniture section.
                    pagename = "dettaglio consumi:popup scopri la nuova sezione";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.consumomensile:
                    pagename = "dettaglio consumi:vista mensile";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.apricalendario:
                    pagename = "dettaglio consumi:scegli un mese";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.alertinformativo:
                    pagename = "dettaglio consumi:popup consumi del mese";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                // The three 'dati non disponibili' members share one page name and differ only in
                // the eeMotivoKO text, so reports can separate them only by that key.
                case DueGType.datinondisponibili:
                    pagename = "dettaglio consumi:vista mensile:dati non disponibili";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    dictionaryData.Add(eeMotivoKO, "misurazione dei consumi non ancora attiva sul contatore");
                    break;
                case DueGType.datiaggiornamento:
                    pagename = "dettaglio consumi:vista mensile:dati non disponibili";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    dictionaryData.Add(eeMotivoKO, "aggiornamento dei consumi non ancora effettuato");
                    break;
                case DueGType.datierrore:
                    pagename = "dettaglio consumi:vista mensile:dati non disponibili";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    dictionaryData.Add(eeMotivoKO, "disservizio temporaneo");
                    break;
                case DueGType.vistagiornaliera:
                    pagename = "dettaglio consumi:vista giornaliera";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    dictionaryData.Add(eeMotivoKO, "disservizio temporaneo");
                    break;
                case DueGType.supportoconsumi2g:
                    pagename = "nuove opportunita per te";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    dictionaryData.Add(eeMotivoKO, "disservizio temporaneo");
                    break;
                // Interaction cases use BaseTrackAction, where the page name becomes
                // eeSorgenteEvento. Several members share an action name (cambioMeseGrafico1G,
                // cambioGiornoGrafico1G) and are told apart only by that source: the arrow member
                // comes from the monthly view, the calendar member from the month picker.
                case DueGType.cambiomesearrow:
                    pagename = "dettaglio consumi:vista mensile";
                    action = "cambioMeseGrafico1G";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.cambiomesecalendar:
                    pagename = "dettaglio consumi:scegli un mese";
                    action = "cambioMeseGrafico1G";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.dettagliorario:
                    pagename = "dettaglio consumi:vista mensile";
                    action = "entraNelGiorno";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.cambiooraarrow:
                    pagename = "dettaglio consumi:vista giornaliera";
                    action = "cambioOraGrafico1G";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.vistamensile:
                    pagename = "dettaglio consumi:vista giornaliera";
                    action = "tornaAlDettaglioMensile";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.cambiogiornomese:
                    pagename = "dettaglio consumi:vista mensile";
                    action = "cambioGiornoGrafico1G";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.cambiogiornoora:
                    pagename = "dettaglio consumi:vista giornaliera";
                    action = "cambioGiornoGrafico1G";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
                case DueGType.richiediSupporto:
                    pagename = "nuove opportunita per te";
                    action = "RichiediSupporto";
                    dictionaryData = BaseTrackAction(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeContatore2G, "si");
                    break;
            }

            // A trackType that is neither member sends nothing, even though the payload has
            // already been built.
            if (trackType == DueGTrackType.DueGAppState)
                ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
            else if (trackType == DueGTrackType.DueGAppAction)
                ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
        }
        #endregion

        #region chatApp
        /// <summary>
        /// Shared by two methods that each react to only one pair of members: TracciaChatApp to the
        /// two App members and TraceChatReact to the two React members. Passing the other pair to
        /// either method builds nothing useful and sends nothing.
        /// </summary>
        public enum Chat
        {
            ChatReactState,
            ChatReactAction,
            ChatAppAction,
            ChatAppState
        }

        /// <summary>
        /// Outcome or interaction in the live chat flow; TracciaChatApp maps each member to a page
        /// suffix, a KO reason or an action name.
        /// </summary>
        public enum ChatType
        {
            operatorinondisponibili,
            disservizioLatoHeroku,
            disservizioLatoApp,
            overtime,
            altricanali,
            spazioenel,
            infascia,
            fuorifascia,
            richiedisupporto,
            richiedisupportoconnessioneko
        }
        /// <summary>
        /// pagename starts as the 'live chat:' prefix and most members append a suffix to it, while
        /// altricanali and spazioenel overwrite it with 'supporto'. The chat argument decides state
        /// versus action, so the same chatType can go either way, with an empty action name if a
        /// view member is sent as an action. sezione comes from the caller and is written to
        /// eeSezione unchanged.
        /// </summary>
        public static void TracciaChatApp(ChatType chatType, Chat chat, string sezione)
        {
            // Any exception in building or sending, including a null loginResponse in the branches
            // that read it without a guard, is caught below; the event is then lost.
            try
            {
                var pagename = string.Empty;
                var action = string.Empty;
                Dictionary<string, string> dictionaryData = new Dictionary<string, string>();

                pagename = "live chat:";

                switch (chatType)
                {
                    case ChatType.operatorinondisponibili:
                        // Example: operatorinondisponibili yields page 'live chat:connessione ko'
                        // with eeMotivoKO 'operatori non disponibili'. The four KO members share
                        // that page and differ only in the reason.
                        pagename += "connessione ko";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        // userUPN?.ToLower() stores null when the UPN is null, which the
                        // dictionary accepts, but loginResponse itself is dereferenced with no
                        // null check here.
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                        dictionaryData.Add(eeMotivoKO, "operatori non disponibili");
                        break;
                    case ChatType.disservizioLatoHeroku:
                        pagename += "connessione ko";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                        dictionaryData.Add(eeMotivoKO, "disservizio momentaneo lato heroku");
                        break;
                    case ChatType.disservizioLatoApp:
                        pagename += "connessione ko";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                        dictionaryData.Add(eeMotivoKO, "disservizio momentaneo lato app");
                        break;
                    case ChatType.overtime:
                        pagename += "connessione ko";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                        dictionaryData.Add(eeMotivoKO, "overtime");
                        break;
                    case ChatType.infascia:
                        pagename += "in fascia oraria";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                        break;
                    case ChatType.fuorifascia:
                        pagename += "fuori fascia oraria";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                        break;
                    case ChatType.altricanali:
                        // These two replace the prefix instead of appending to it and add neither
                        // a subsection nor the UPN, so they share the general support page name
                        // with RootSupportoAction.
                        pagename = "supporto";
                        action = "supportoAltriCanali";
                        dictionaryData = BaseTrackAction(pagename, sezione);
                        break;
                    case ChatType.spazioenel:
                        pagename = "supporto";
                        action = "supportoSpazioEvvanix";
                        dictionaryData = BaseTrackAction(pagename, sezione);
                        break;
                    case ChatType.richiedisupporto:
                        pagename += "fuori fascia oraria";
                        action = "richiediSupporto";
                        dictionaryData = BaseTrackAction(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                        break;
                    case ChatType.richiedisupportoconnessioneko:
                        pagename += "connessione ko";
                        action = "richiediSupporto";
                        dictionaryData = BaseTrackAction(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "live chat");
                        // Only this branch tolerates a missing loginResponse, storing an empty
                        // string instead of throwing.
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse?.userUPN?.ToLower() ?? "");
                        break;
                }

                if (chat == Chat.ChatAppState)
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                else if (chat == Chat.ChatAppAction)
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, so the stack trace and the exception type are not
                // kept.
                Logger.Log(ex.Message);
            }

        }
        #endregion


        #region
        /// <summary>
        /// Uppercase tokens, distinct from the lowercase section values ('supporto', 'forniture',
        /// 'login') that the tracking payloads in this class carry.
        /// </summary>
        public const string SUPPORTO = "SUPPORTO";
        public const string FORNITURE = "FORNITURE";
        public const string LOGIN = "LOGIN";

        /// <summary>
        /// Forwards an event described entirely by the payload: its values become the dictionary as
        /// they are and its name becomes the page or action name. A value equal to '[UPN UTENTE]'
        /// in any letter case is replaced by the stored login UPN before sending. A null payload or
        /// null values sends nothing, and a null name is sent as an empty string.
        /// </summary>
        public static void TraceChatReact(ChatPayload payload, Chat type)
        {
            try
            {
                if (payload != null && payload.values != null)
                {
                    var dic = new Dictionary<string, string>();
                    foreach (var item in payload.values)
                    {
                        var value = item.Value;

                        // ToUpper on a null value throws, and the catch below then drops the whole
                        // event, not just that one entry.
                        if(value.ToUpper() == "[UPN UTENTE]")
                        {
                            value = ServiceBoot.Instance.GetShareSettings.GetString("Login_userUPN", true);
                        }
                        // If the same key appears twice, Add throws and the catch drops the event.
                        dic.Add(item.Key, value);
                    }

                    var pagename = payload.name ?? string.Empty;

                    // Only the two React members of Chat send anything here; the App members are
                    // ignored.
                    if (type == Chat.ChatReactState)
                        ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dic);
                    else if (type == Chat.ChatReactAction)
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction(pagename, dic);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
        }
        #endregion

        #region RootFornitureTrack

        /// <summary>
        /// The two login-status values written under eeLoginStatus; GetUser returns one of them.
        /// </summary>
        public const string USER_NOT_LOGGED = "non loggato";

        public const string USER_LOGGED = "loggato";

        /// <summary>
        /// Value written under eeServer in every base payload.
        /// </summary>
        public const string app = "app";
        /// <summary>
        /// Payload key names. These exact strings are what the analytics manager receives, so
        /// changing a constant's value renames the reported dimension for every event that uses it.
        /// </summary>
        public const string eeCopiaPagename = "eeCopiaPagename";
        public const string eeServer = "eeServer";
        public const string eeLoginStatus = "ee.login.loginstatus";
        public const string eeSezione = "eeSezione";
        /// <summary>
        /// Default section for most supply-related events. It is private, so outside callers pass
        /// their own section strings.
        /// </summary>
        private const string sezioneForniture = "forniture";
        public const string eeSottosezione = "eeSottosezione";
        public const string eeContatore2G = "eeContatore2G";

        /// <summary>
        /// Shared by several methods, each handling its own subset: RootFornitureTrackState the
        /// detail, archive and instalment views, RootFornitureAction the PDF and pay actions,
        /// AutoletturaContoTerzi INSERISCI_AUTO, and Loyalty the LOYALTY members. A member a method
        /// does not handle falls back to that method's defaults.
        /// </summary>
        public enum TypeTrackFornitura
        {
            DETTAGLIO_FORNITURA_SCEGLI_TU,
            PDF_SINTESI,
            PDF_DETTAGLIO,
            PDF_MULTIBILL,
            PAGA_ORA_BOLLETTA,
            PAGA_ORA_RATA,
            DETAIL_FORNITURE_GAS,
            DETAIL_FORNITURE_LUCE,
            DETAIL_FORNITURE_FIBRA,
            STORICO,
            DETAIL_STORICO,
            REGISTRO_AUTO,
            INSERISCI_AUTO,
            PIANO_DI_RIENTRO,
            PIANO_DI_RIENTRO_DETAIL,
            PIANO_DI_RIENTRO_RATA,
            LOYALTY_PAGE,
            LOYALTY_INTRO,
            LOYALTY_ENTRA,
            LOYALTY_ISCRIVITI,
            LOYALTY_REGALO
        }

        #region Track Subscription
        /// <summary>
        /// Drives TracciaSubscription. Names starting with 'action' are sent as actions and the
        /// rest as page views, except cambiaMese, which is also sent as an action.
        /// </summary>
        public enum Subscription
        {
            dettaglioFornitura,
            consumiEffettuati,
            scegliMese,
            cambiaMese,
            mioEbox,
            mioEboxNonPresente,
            elencoNotifiche,
            archivioRicevuta,
            dettaglioRicevuta,
            visualizzaRicevuta,
            ricevutaNonDisponibile,
            actionPagaOra,
            actionSintesi,
            actionDettaglio,
            actionMultibill,
            dettaglioPianoAttivo,
            storicoCambiPiano,
            storicoCambiaPianoNonPresente,
            scegliNuovoPiano,
            dettaglioNuovoPiano,
            confermaNuovoPiano,
            actionEvvanixEsitoOK,
            actionEvvanixEsitoKo,
            actionNuovaEmailOk,
            actionNuovaEmailko
        }

        /// <summary>
        /// Static context shared between screens. Whatever a screen sets through the properties
        /// below affects every later TracciaSubscription or HomePageAction call until it is set
        /// again.
        /// </summary>
        private static string eeVecchioPianoValue = string.Empty;
        private static string eeNuovoPianoValue = string.Empty;
        private static string eeMotivoKoValue = string.Empty;
        private static string eeLoginTypeValue = string.Empty;

        /// <summary>
        /// Plain pass-through to the static field; TracciaSubscription may later replace a stored
        /// null with an empty string.
        /// </summary>
        public static string EeVecchioPianoValue
        {
            get
            {
                return eeVecchioPianoValue;
            }
            set
            {
                eeVecchioPianoValue = value;
            }
        }

        public static string EeNuovoPianoValue
        {
            get
            {
                return eeNuovoPianoValue;
            }
            set
            {
                eeNuovoPianoValue = value;
            }
        }

        /// <summary>
        /// Read by TracciaSubscription for the KO outcomes. That method lowercases the stored value
        /// in place, so a later get returns the lowercased text.
        /// </summary>
        public static string EeMotivoKoValue
        {
            get
            {
                return eeMotivoKoValue;
            }
            set
            {
                eeMotivoKoValue = value;
            }
        }

        /// <summary>
        /// Sent by HomePageAction under eeLoginType, with null replaced by an empty string.
        /// </summary>
        public static string EeLoginTypeValue
        {
            get
            {
                return eeLoginTypeValue;
            }
            set
            {
                eeLoginTypeValue = value;
            }
        }

        /// <summary>
        /// Normalises the shared static values and the two info strings, then each case builds and
        /// sends its own event. otherInfo carries the current plan (eeVecchioPiano) and
        /// subOtherInfo either the new plan (eeNuovoPiano) or, for cambiaMese, the event source.
        /// informativa only chooses between two fixed eeInformativa texts. Both info strings are
        /// uppercased first, so plan names reach analytics in capitals.
        /// </summary>
        public static void TracciaSubscription(Subscription type, string otherInfo = "", string subOtherInfo = "", bool informativa = false)
        {
            var pagename = string.Empty;
            var action = string.Empty;

            // Null guards so the ToLower below cannot throw; both fields are reassigned even when
            // they are not null.
            eeMotivoKoValue = eeMotivoKoValue ?? string.Empty;
            eeVecchioPianoValue = eeVecchioPianoValue ?? string.Empty;

            // Example: an EeMotivoKoValue of 'Errore Tecnico' becomes 'errore tecnico' and stays
            // that way in the static field for later calls.
            eeMotivoKoValue = eeMotivoKoValue.ToLower();
            // A null otherInfo stays null and is stored as a null value under eeVecchioPiano.
            if(otherInfo != null)
            {
                otherInfo = otherInfo.ToUpper();
            }

            if(subOtherInfo != null)
            {
                subOtherInfo = subOtherInfo.ToUpper();
            }

            var sezione = sezioneForniture;
            Dictionary<string, string> dictionaryData;

            switch (type)
            {
                case Subscription.dettaglioFornitura:
                    pagename = "dettaglio fornitura evvanix one";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    dictionaryData.Add(eeInformativa, informativa ? "informativa di rinnovo" : "nessuna informativa");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.consumiEffettuati:
                    pagename = "consumi effettuati";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.scegliMese:
                    pagename = "consumi effettuati:scegli un mese";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.cambiaMese:
                    // The uppercased subOtherInfo is lowercased again and used as
                    // eeSorgenteEvento, while the event name is the fixed 'cambioMeseGrafico'.
                    // Example: 'Vista Mese' becomes 'VISTA MESE' above and 'vista mese' here. With
                    // a null subOtherInfo nothing is sent.
                    if (subOtherInfo != null)
                    {
                        subOtherInfo = subOtherInfo.ToLower();
                        action = subOtherInfo;
                        // BaseTrackAction leaves out the source key when subOtherInfo is empty, so
                        // the event then goes out with no eeSorgenteEvento.
                        dictionaryData = BaseTrackAction(action, sezione);
                        dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                        dictionaryData.Add(eeVecchioPiano, otherInfo);
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction("cambioMeseGrafico", dictionaryData);
                    }
                    break;
                case Subscription.mioEbox:
                    pagename = "il mio e-box";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    dictionaryData.Add(eeInformativa, informativa ? "informativa di rinnovo" : "nessuna informativa");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.mioEboxNonPresente:
                    pagename = "popup:storico e-box non presente";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.elencoNotifiche:
                    pagename = "elenco notifiche";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                // The receipt archive pages carry only the subsection, without eeVecchioPiano,
                // unlike the views above.
                case Subscription.archivioRicevuta:
                    pagename = "archivio ricevute";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.dettaglioRicevuta:
                    pagename = "archivio ricevute:dettaglio mensile";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.visualizzaRicevuta:
                    pagename = "archivio ricevute:dettaglio ricevuta";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.ricevutaNonDisponibile:
                    pagename = "popup:dettaglio ricevuta non disponibile";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                // The three action members share one source page; the nested conditional maps
                // actionDettaglio to the event30 name, actionSintesi to event31 and actionPagaOra
                // to event3. actionMultibill has no case in this switch, so it sends nothing.
                case Subscription.actionPagaOra:
                case Subscription.actionSintesi:
                case Subscription.actionDettaglio:
                    dictionaryData = BaseTrackAction("archivio ricevute:dettaglio mensile", sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    var actionEvent = type == Subscription.actionDettaglio
                                    ? ConstantAnalytics.bollettaDettaglio_event30 : type == Subscription.actionSintesi ?
                                      ConstantAnalytics.bollettaSintesi_event31 : type == Subscription.actionPagaOra ?
                                      ConstantAnalytics.paga_ora_event3 : string.Empty;
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(actionEvent, dictionaryData);
                    break;
                case Subscription.dettaglioPianoAttivo:
                    pagename = "gestisci evvanix one:dettaglio piano attivo";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "gestisci evvanix one");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    dictionaryData.Add(eeInformativa, informativa ? "informativa di rinnovo" : "nessuna informativa");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.storicoCambiPiano:
                    pagename = "gestisci evvanix one:storico cambi piano";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "gestisci evvanix one");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.storicoCambiaPianoNonPresente:
                    pagename = "popup:storico cambi piano non presente";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "gestisci evvanix one");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                // One branch serves both members; only dettaglioNuovoPiano adds eeNuovoPiano, so
                // the plan choice page carries just the current plan.
                case Subscription.scegliNuovoPiano:
                case Subscription.dettaglioNuovoPiano:
                    pagename = type == Subscription.dettaglioNuovoPiano ? "gestisci evvanix one:dettaglio nuovo piano" : "gestisci evvanix one:scegli nuovo piano";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "gestisci evvanix one");
                    dictionaryData.Add(eeDispositiva, "cambio piano evvanix one");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    dictionaryData.Add(eeInformativa, informativa ? "informativa di rinnovo" : "nessuna informativa");
                    if (type == Subscription.dettaglioNuovoPiano)
                    {
                        dictionaryData.Add(eeNuovoPiano, subOtherInfo);
                    }
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Subscription.confermaNuovoPiano:
                    pagename = "gestisci evvanix one:conferma nuovo piano";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "gestisci evvanix one");
                    dictionaryData.Add(eeDispositiva, "cambio piano evvanix one");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    dictionaryData.Add(eeNuovoPiano, subOtherInfo);
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                // eeMotivoKO is filled from the lowercased static EeMotivoKoValue, so it has to be
                // set before a KO call; otherwise the empty string produced by the null guard
                // above is sent.
                case Subscription.actionEvvanixEsitoOK:
                case Subscription.actionEvvanixEsitoKo:
                    dictionaryData = BaseTrackAction("gestisci evvanix one:conferma nuovo piano", sezioneForniture);
                    dictionaryData.Add(eeSottosezione, "gestisci evvanix one");
                    dictionaryData.Add(eeDispositiva, "cambio piano evvanix one");
                    dictionaryData.Add(eeVecchioPiano, otherInfo);
                    dictionaryData.Add(eeNuovoPiano, subOtherInfo);
                    if (type == Subscription.actionEvvanixEsitoKo)
                    {
                        dictionaryData.Add(eeMotivoKO, eeMotivoKoValue);
                    }
                    // The two event names differ in case ("evvanixOneEsitoOK" /
                    // "evvanixOneEsitoKO"). Reports keyed on these strings depend on the exact
                    // spelling.
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(type == Subscription.actionEvvanixEsitoOK ? "evvanixOneEsitoOK" : "evvanixOneEsitoKO", dictionaryData);
                    break;
                case Subscription.actionNuovaEmailOk:
                case Subscription.actionNuovaEmailko:
                    // The e-mail outcomes carry no plan keys; only the KO member adds the reason
                    // from EeMotivoKoValue.
                    dictionaryData = BaseTrackAction("gestisci recapito ricevute:conferma indirizzo e-mail", sezioneForniture);
                    dictionaryData.Add(eeSottosezione, "gestisci recapito ricevute");
                    dictionaryData.Add(eeDispositiva, "modifica indirizzo e-mail");
                    if (type == Subscription.actionNuovaEmailko)
                    {
                        dictionaryData.Add(eeMotivoKO, eeMotivoKoValue);
                    }
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(type == Subscription.actionNuovaEmailOk ? "NuovaEMailEsitoOK" : "NuovaEMailEsitoKO", dictionaryData);
                    break;
            }
        }

        #endregion


        #region Track Fibra
        /// <summary>
        /// Screens and outcomes of the fibre coverage and activation flow handled by TracciaFibra.
        /// </summary>
        public enum FibraType
        {
            VerificaCopertura,
            AssociazioneFornitura,
            VerificaCoperturaCompletata,
            InserimentoDatiIndirizzo,
            CoperturaIndirizzoConfermata,
            RichiestaDiAdesione,
            PrivacyEconsensi,
            FibraAdesioneDatiRicevuti,
            IndirizzoNonPresente,
            IndirizzoNonCoperto,
            FibraIndirizzoDatiRicevuti_nonPresente,
            FibraIndirizzoDatiRicevuti_nonCoperto,
            PopupNoBolletteFibra,
            AccessoFormAttivazione,
            AttivazioneFormOK,
            AttivazioneFormKO
        }

        /// <summary>
        /// Section for the fibre views and coverage actions, settable from outside. It starts as
        /// 'forniture' and keeps whatever was last assigned, for every later call.
        /// </summary>
        private static string _SEZIONE_FIBRA = "forniture";

        public static string SEZIONE_FIBRA
        {
            get { return _SEZIONE_FIBRA; }
            set { _SEZIONE_FIBRA = value; }
        }

        /// <summary>
        /// Coverage and address screens use SEZIONE_FIBRA as section, while the three activation
        /// actions always use the fixed forniture section, whatever that property holds. Every case
        /// sends exactly one event: page views through BaseTrackState, actions through
        /// BaseTrackAction with the related page name as source.
        /// </summary>
        public static void TracciaFibra(FibraType type)
        {
            var pagename = string.Empty;
            var action = string.Empty;
            var sezione = SEZIONE_FIBRA;

            Dictionary<string, string> dictionaryData;

            switch (type)
            {
                case FibraType.VerificaCopertura:
                    pagename = "fibra:verifica copertura";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.AssociazioneFornitura:
                    pagename = "fibra:associazione fornitura";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.VerificaCoperturaCompletata:
                    pagename = "fibra:verifica copertura completata";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.InserimentoDatiIndirizzo:
                    pagename = "fibra:inserimento dati indirizzo";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.CoperturaIndirizzoConfermata:
                    pagename = "fibra:copertura indirizzo confermata";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.RichiestaDiAdesione:
                    pagename = "fibra:richiesta di adesione";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.PrivacyEconsensi:
                    pagename = "fibra:privacy e consensi";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.IndirizzoNonPresente:
                    pagename = "fibra:indirizzo non presente";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.IndirizzoNonCoperto:
                    pagename = "fibra:indirizzo non coperto";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                // This popup is filed under the 'dettaglio fornitura' subsection instead of
                // 'fibra'.
                case FibraType.PopupNoBolletteFibra:
                    pagename = "popup:no bollette fibra";
                    dictionaryData = BaseTrackState(pagename, sezione);
                    dictionaryData.Add(eeSottosezione, "dettaglio fornitura");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case FibraType.FibraIndirizzoDatiRicevuti_nonPresente:
                case FibraType.FibraIndirizzoDatiRicevuti_nonCoperto:
                    // Example: _nonPresente gives 'presente', so the source is 'fibra:indirizzo
                    // non presente', the same text as the IndirizzoNonPresente page name. Both
                    // members share the action name fibraIndirizzoDatiRicevuti and differ only in
                    // that source.
                    var valueAggiunto = type == FibraType.FibraIndirizzoDatiRicevuti_nonPresente ? "presente" : "coperto";
                    action = "fibraIndirizzoDatiRicevuti";
                    dictionaryData = BaseTrackAction("fibra:indirizzo non " + valueAggiunto, sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                    break;
                case FibraType.FibraAdesioneDatiRicevuti:
                    action = "fibraAdesioneDatiRicevuti";
                    dictionaryData = BaseTrackAction("fibra:richiesta di adesione", sezione);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                    break;
                case FibraType.AccessoFormAttivazione:
                    action = "fibraInizioAttivazione";
                    dictionaryData = BaseTrackAction("fibra: verifica copertura", sezioneForniture);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    dictionaryData.Add(eeDispositiva, "attivazione fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                    break;
                case FibraType.AttivazioneFormOK:
                    action = "fibraAttivazioneEsitoOK";
                    dictionaryData = BaseTrackAction("fibra:verifica copertura", sezioneForniture);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    dictionaryData.Add(eeDispositiva, "attivazione fibra");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                    break;
                case FibraType.AttivazioneFormKO:
                    action = "fibraAttivazioneEsitoKO";
                    dictionaryData = BaseTrackAction("fibra:verifica copertura", sezioneForniture);
                    dictionaryData.Add(eeSottosezione, "fibra");
                    dictionaryData.Add(eeDispositiva, "attivazione fibra");
                    // The KO reason is fixed to 'ko tecnico' and written under eeMotivoKo, the key
                    // spelled with a lowercase o.
                    dictionaryData.Add(eeMotivoKo, "ko tecnico");
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                    break;
            }
        }

        #endregion

        #region Track Ore Free
        /// <summary>
        /// The prefix tells how TracciaOreFree sends each member: TrackState__ members as page
        /// views and TrackAction_ members as actions.
        /// </summary>
        public enum OreFree
        {
            TrackState__NuovaFasciaGiornaliera,
            TrackState__NuovaFasciaBase,
            TrackState__ElencoFasceGiornaliere,
            TrackState__Alert_RipristinoFasciaBase,
            TrackAction_OK_Ripristino,
            TrackAction_KO_Ripristino,
            TrackAction_OK_NuovaFasciaBase,
            TrackAction_KO_NuovaFasciaBase,
            TrackAction_OK_NuovaFasciaGiornaliera,
            TrackAction_KO_NuovaFasciaGiornaliera,
            TrackAction_ChangeDayGraphic
        }
        #endregion

        #region Track QrCode
        /// <summary>
        /// Steps of the 'paga con uno scatto' QR payment flow handled by TracciaQrCode.
        /// </summary>
        public enum QrCode
        {
            PagaConUnoScatto,
            BollettaInquadrata,
            PagaSia,
            Esito_ok,
            Esito_ko,
            Storico,
        }

        /// <summary>
        /// Tracks the QR "pay with one shot" pages, under the novita section. Exceptions are
        /// logged with the full exception text and the event is dropped.
        /// </summary>
        public static void TracciaQrCode(QrCode qrcode)
        {
            try
            {
                // Section is the novita constant, so these events sit outside the forniture
                // section.
                var pagename = string.Empty;
                var action = string.Empty;
                var sezione = novita;

                Dictionary<string, string> dictionaryData;

                switch (qrcode)
                {
                    // Storico and PagaConUnoScatto are page views; the other four members are
                    // actions whose source is always the main 'paga con uno scatto' page.
                    case QrCode.Storico:
                        pagename = "paga con uno scatto:storico pagamenti";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "paga con uno scatto");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                        break;
                    case QrCode.PagaConUnoScatto:
                        pagename = "paga con uno scatto";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(eeSottosezione, "paga con uno scatto");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                        break;
                    // Each pair shares one branch and a conditional picks the event name:
                    // BollettaInquadrata gives QRBollettaInquadrata and PagaSia gives
                    // QRAvvioPagamento.
                    case QrCode.BollettaInquadrata:
                    case QrCode.PagaSia:
                        action = qrcode == QrCode.BollettaInquadrata ? "QRBollettaInquadrata" : "QRAvvioPagamento";
                        dictionaryData = BaseTrackAction("paga con uno scatto", sezione);
                        dictionaryData.Add(eeSottosezione, "paga con uno scatto");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                        break;
                    case QrCode.Esito_ok:
                    case QrCode.Esito_ko:
                        action = qrcode == QrCode.Esito_ok ? "QREsitoOK" : "QREsitoKO";
                        dictionaryData = BaseTrackAction("paga con uno scatto", sezione);
                        dictionaryData.Add(eeSottosezione, "paga con uno scatto");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                        break;

                }
            }
            catch(Exception ex)
            {
                Logger.Log("Exception gestito : " + ex);
            }
        }
        #endregion

        #region Track OreFree
        /// <summary>
        /// Static base time band value, settable from outside and shared between screens for as
        /// long as the process runs.
        /// </summary>
        private static string _FasciaBaseOreFree;

        public static string FasciaBaseOreFree
        {
            get { return _FasciaBaseOreFree; }
            set { _FasciaBaseOreFree = value; }
        }

        /// <summary>
        /// fascia, giornoDellaSett and giornoAnticipo are written only by the branches that need
        /// them. motivo is written only on KO outcomes and defaults to 'ko funzionale'. Exceptions,
        /// for example from a null CommoditySelected, are caught and logged with the full exception
        /// text, and the event is dropped.
        /// </summary>
        public static void TracciaOreFree(OreFree oreFree, string fascia = "", string giornoDellaSett = "", string giornoAnticipo = "", string motivo = "ko funzionale")
        {
            try
            {
                var pagename = string.Empty;
                var action = string.Empty;
                var sezione = sezioneForniture;

                Dictionary<string, string> dictionaryData;

                switch (oreFree)
                {
                    case OreFree.TrackState__NuovaFasciaBase:
                        pagename = "gestisci ore free:nuova fascia base";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "gestisci ore free");
                        dictionaryData.Add(ConstantAnalytics.eeDispositiva, "nuova fascia base");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                        break;
                    case OreFree.TrackState__NuovaFasciaGiornaliera:
                        pagename = "gestisci ore free:fascia giornaliera";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "gestisci ore free");
                        dictionaryData.Add(ConstantAnalytics.eeDispositiva, "fascia giornaliera");
                        dictionaryData.Add(ConstantAnalytics.eeGiornoSettimana, giornoDellaSett);
                        dictionaryData.Add(ConstantAnalytics.eeGiorniAnticipo, giornoAnticipo);
                        ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                        break;
                    case OreFree.TrackState__ElencoFasceGiornaliere:
                        pagename = "gestisci ore free:elenco fasce giornaliere";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "gestisci ore free");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                        break;
                    case OreFree.TrackState__Alert_RipristinoFasciaBase:
                        pagename = "gestisci ore free:ripristino fascia base";
                        dictionaryData = BaseTrackState(pagename, sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "gestisci ore free");
                        dictionaryData.Add(ConstantAnalytics.eeDispositiva, "ripristino fascia base");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                        break;
                    // The restore and new-base-band outcomes share the event names
                    // fasciaBaseEsitoOk and fasciaBaseEsitoKO; reports can tell them apart only by
                    // eeSorgenteEvento and eeDispositiva.
                    case OreFree.TrackAction_OK_Ripristino:
                    case OreFree.TrackAction_KO_Ripristino:
                        action = oreFree == OreFree.TrackAction_OK_Ripristino ? "fasciaBaseEsitoOk" : "fasciaBaseEsitoKO";
                        dictionaryData = BaseTrackAction("gestisci ore free:ripristino fascia base", sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "gestisci ore free");
                        dictionaryData.Add(ConstantAnalytics.eeDispositiva, "ripristino fascia base");
                        dictionaryData.Add(ConstantAnalytics.eeFasciaOraria, fascia);
                        if (oreFree == OreFree.TrackAction_KO_Ripristino)
                        {
                            dictionaryData.Add(ConstantAnalytics.eeMotivoKo, motivo);
                        }
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                        break;
                    case OreFree.TrackAction_OK_NuovaFasciaBase:
                    case OreFree.TrackAction_KO_NuovaFasciaBase:
                        action = oreFree == OreFree.TrackAction_OK_NuovaFasciaBase ? "fasciaBaseEsitoOk" : "fasciaBaseEsitoKO";
                        dictionaryData = BaseTrackAction("gestisci ore free:nuova fascia base", sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "gestisci ore free");
                        dictionaryData.Add(ConstantAnalytics.eeDispositiva, "nuova fascia base");
                        dictionaryData.Add(ConstantAnalytics.eeFasciaOraria, fascia);
                        if (oreFree == OreFree.TrackAction_KO_NuovaFasciaBase)
                        {
                            dictionaryData.Add(ConstantAnalytics.eeMotivoKo, motivo);
                        }
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                        break;
                    case OreFree.TrackAction_OK_NuovaFasciaGiornaliera:
                    case OreFree.TrackAction_KO_NuovaFasciaGiornaliera:
                        action = oreFree == OreFree.TrackAction_OK_NuovaFasciaGiornaliera ? "fasciaGiornalieraEsitoOk" : "fasciaGiornalieraEsitoKO";
                        dictionaryData = BaseTrackAction("gestisci ore free:fascia giornaliera", sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "gestisci ore free");
                        dictionaryData.Add(ConstantAnalytics.eeDispositiva, "fascia giornaliera");
                        dictionaryData.Add(ConstantAnalytics.eeFasciaOraria, fascia);
                        dictionaryData.Add(ConstantAnalytics.eeGiornoSettimana, giornoDellaSett);
                        dictionaryData.Add(ConstantAnalytics.eeGiorniAnticipo, giornoAnticipo);
                        if (oreFree == OreFree.TrackAction_KO_NuovaFasciaGiornaliera)
                        {
                            dictionaryData.Add(ConstantAnalytics.eeMotivoKo, motivo);
                        }
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                        break;
                    case OreFree.TrackAction_ChangeDayGraphic:
                        action = "changeDayGraphic";
                        // The source is 'dettaglio fornitura luce' when the selected commodity is
                        // 'elettrico' in any letter case, and 'dettaglio fornitura gas' for every
                        // other value.
                        dictionaryData = BaseTrackAction("dettaglio fornitura " + (SessionManager.Instance.CommoditySelected.ToLower() == "elettrico" ? "luce" : "gas"), sezione);
                        dictionaryData.Add(ConstantAnalytics.eeSottosezione, "dettaglio fornitura");
                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception gestito : " + ex);
            }
        }

        #endregion


        #region Track ModalitaPagamento
        /// <summary>
        /// Always sends the action modalitaPagamentoInizio from the payment-method screen;
        /// trackingModel.Action only decides the eeDispositiva text. A CTA with no case sends the
        /// event without eeDispositiva. A null trackingModel throws, since nothing here catches.
        /// </summary>
        public static void TracciaModalitaPagamento(TrackingModel trackingModel)
        {
            var action = "modalitaPagamentoInizio";
            var sezione = sezioneForniture;
            var dictionaryData = BaseTrackAction("modalita di pagamento", sezione);
            dictionaryData.Add(ConstantAnalytics.eeSottosezione, "modalita di pagamento");

            switch (trackingModel.Action)
            {
                case TrackingModel.CTA.ATTIVA_CARTA:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "attiva carta");
                    break;
                case TrackingModel.CTA.ATTIVA_PAYPAL:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "attiva paypal");
                    break;
                // RID members are reported with the word 'cc', as in 'attiva cc'.
                case TrackingModel.CTA.ATTIVA_RID:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "attiva cc");
                    break;
                case TrackingModel.CTA.MODIFICA_CARTA:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "modifica carta");
                    break;
                case TrackingModel.CTA.MODIFICA_CONTO_PAYPAL:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "modifica paypal");
                    break;
                case TrackingModel.CTA.MODIFICA_RID:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "modifica cc");
                    break;
                case TrackingModel.CTA.REVOCA_CARTA:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "revoca carta");
                    break;
                case TrackingModel.CTA.REVOCA_PAYPAL:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "revoca paypal");
                    break;
                case TrackingModel.CTA.REVOCA_RID:
                    dictionaryData.Add(ConstantAnalytics.eeDispositiva, "revoca cc");
                    break;
            }
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, dictionaryData);
        }

        #endregion

        /// <summary>
        /// Last commodity shown by RootFornitureTrackState: gas, luce or fibra. TrackThankYouPage
        /// and LandingRettifica read it, so their rettifica and rateizza payloads depend on a
        /// supply detail view having been tracked earlier. Archive and instalment views do not
        /// reset it.
        /// </summary>
        static string Commodity { get; set; }

        /// <summary>
        /// Appends an appcid campaign parameter built from title to url. The title loses ! ? . , ;
        /// - and :, its spaces become underscores, then it is URL-encoded and lowercased. Example:
        /// 'Nuova offerta: luce!' becomes 'Nuova offerta luce', then 'Nuova_offerta_luce', and the
        /// call appends '&amp;appcid=banner-app-nuova_offerta_luce-null-null'. A null title becomes
        /// the word 'null'. The parameter starts with '&amp;', so it joins a query string already
        /// present in url.
        /// </summary>
        public static string AddAppCid(string url, TypeAddAppCid typeAddAppCid, string title)
        {

            title = title is null ? "null" : title;
            title = title.Replace("!", "");
            title = title.Replace("?", "");
            title = title.Replace(".", "");
            title = title.Replace(",", "");
            title = title.Replace(";", "");
            title = title.Replace("-", "");
            title = title.Replace(":", "");
            // Replacing spaces before encoding keeps UrlEncode from turning them into '+'.
            title = title.Replace(" ", "_");
            title = WebUtility.UrlEncode(title);

            switch (typeAddAppCid)
            {
                // Prospect and novita banners share the banner-app prefix, while message and error
                // links use link-app. A value with no case returns url unchanged.
                case TypeAddAppCid.AppCidProspect:
                    // Lowercasing comes after encoding, so any percent escapes in the title also
                    // end up with lowercase hex digits.
                    url += "&appcid=banner-app-" + title.ToLower() + "-null-null";
                    break;
                case TypeAddAppCid.AppCidNovitaBanner:
                    url += "&appcid=banner-app-" + title.ToLower() + "-null-null";
                    break;
                case TypeAddAppCid.AppCidNovitaMsg:
                    url += "&appcid=link-app-" + title.ToLower() + "-null-null";
                    break;
                case TypeAddAppCid.AppCidFibraMsg:
                    url += "&appcid=link-app-" + title.ToLower() + "-null-null";
                    break;
                case TypeAddAppCid.AppCidErrorLoginBusiness:
                    url += "&appcid=link-app-" + title.ToLower() + "-null-null";
                    break;
            }
            return url;

        }

        /// <summary>
        /// Selects the appcid prefix that AddAppCid uses for a link.
        /// </summary>
        public enum TypeAddAppCid
        {
            AppCidProspect,
            AppCidNovitaBanner,
            AppCidNovitaMsg,
            AppCidFibraMsg,
            AppCidErrorLoginBusiness

        }

        /// <summary>
        /// Returns a new dictionary on each call with the four keys every page view carries:
        /// eeCopiaPagename (the page name again), eeServer 'app', eeLoginStatus from GetUser, and
        /// eeSezione. Callers add more keys to it; adding any of these four again throws.
        /// </summary>
        private static Dictionary<string, string> BaseTrackState(string pagename, string sezione)
        {
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>
            {
                { eeCopiaPagename, pagename },
                { eeServer, app },
                { eeLoginStatus, GetUser },
                { eeSezione, sezione }
            };

            return trackingInfo;
        }

        /// <summary>
        /// Action counterpart of BaseTrackState. The first argument goes under eeSorgenteEvento and
        /// is skipped when null or empty, and there is no eeCopiaPagename. MgmTrackState and
        /// LandingRettifica pass null here and add eeCopiaPagename themselves to build a page view
        /// from it.
        /// </summary>
        private static Dictionary<string, string> BaseTrackAction(string sorgente, string sezione)
        {
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            if(! string.IsNullOrEmpty(sorgente))
            {
                trackingInfo.Add(eeSorgenteEvento, sorgente);
            }
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, sezione);
            return trackingInfo;
        }

        /// <summary>
        /// Reads the stored 'Login_token' setting on every access: an empty or missing token yields
        /// 'non loggato' and anything else 'loggato'. Nothing is cached, so the status follows
        /// logins and logouts at once.
        /// </summary>
        public static string GetUser
        {
            get
            {
                if (string.IsNullOrEmpty(ServiceBoot.Instance.GetShareSettings.GetString("Login_token", true)))
                {
                    return USER_NOT_LOGGED;
                }
                else
                {
                    return USER_LOGGED;
                }
            }
        }

        /// <summary>
        /// Starts from page and subsection 'dettaglio fornitura' and lets the type override them.
        /// Commodity types append the commodity to the page name and also store it in the static
        /// Commodity. Example: DETAIL_FORNITURE_LUCE with isContatore2G true sends page 'dettaglio
        /// fornitura luce' with eeCommodity 'luce' and eeContatore2G 'si'. Types with no case, such
        /// as PDF_SINTESI, send the plain 'dettaglio fornitura' page.
        /// </summary>
        public static void RootFornitureTrackState(TypeTrackFornitura typeTrackFornitura, string nomePianoAttivo = "", bool isContatore2G = false)
        {
            string pagename = "dettaglio fornitura";
            var sezione = sezioneForniture;
            string sottoSezione = pagename;
            string commodity = string.Empty;
            string contatore2G = string.Empty;
            string scegliTuPianoAttivo = string.Empty;
            switch (typeTrackFornitura)
            {
                case TypeTrackFornitura.DETTAGLIO_FORNITURA_SCEGLI_TU:
                    pagename = "dettaglio fornitura scegli oggi";
                    sottoSezione = "dettaglio fornitura";
                    // A null or empty plan name leaves scegliTuPianoAttivo empty, and the key is
                    // then left out below.
                    scegliTuPianoAttivo = string.IsNullOrEmpty(nomePianoAttivo) ? string.Empty : nomePianoAttivo;
                    break;
                case TypeTrackFornitura.DETAIL_FORNITURE_GAS:
                    Commodity = "gas";
                    commodity = "gas";
                    // The gas detail sets the commodity but carries no eeContatore2G.
                    pagename = pagename + " " + commodity;
                    break;
                case TypeTrackFornitura.DETAIL_FORNITURE_LUCE:
                    commodity = "luce";
                    Commodity = "luce";
                    pagename = pagename + " " + commodity;
                    contatore2G = isContatore2G ? "si" : "no";
                    break;
                case TypeTrackFornitura.DETAIL_FORNITURE_FIBRA:
                    commodity = "fibra";
                    Commodity = "fibra";
                    pagename = pagename + " " + commodity;
                    sottoSezione = "dettaglio fornitura";
                    break;
                case TypeTrackFornitura.STORICO:
                    commodity = string.Empty;
                    pagename = "archivio bollette";
                    sottoSezione = "dettaglio fornitura";
                    break;
                case TypeTrackFornitura.DETAIL_STORICO:
                    commodity = string.Empty;
                    pagename = "archivio bollette:dettaglio";
                    sottoSezione = "dettaglio fornitura";
                    break;
                case TypeTrackFornitura.PIANO_DI_RIENTRO:
                    commodity = string.Empty;
                    pagename = "piano di rateizzazione";
                    sottoSezione = "dettaglio fornitura";
                    break;
                case TypeTrackFornitura.PIANO_DI_RIENTRO_DETAIL:
                    commodity = string.Empty;
                    pagename = "piano di rateizzazione:dettaglio";
                    sottoSezione = "dettaglio fornitura";
                    break;
                case TypeTrackFornitura.PIANO_DI_RIENTRO_RATA:
                    commodity = string.Empty;
                    pagename = "piano di rateizzazione:rata";
                    sottoSezione = "dettaglio fornitura";
                    break;
            }

            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            if (!string.IsNullOrEmpty(commodity))
                trackingInfo.Add(ConstantAnalytics.eeCommodity, commodity);

            if (!string.IsNullOrEmpty(scegliTuPianoAttivo))
                trackingInfo.Add(ConstantAnalytics.eeScegliTuPianoAttivo, scegliTuPianoAttivo);

            trackingInfo.Add(ConstantAnalytics.eeSottosezione, sottoSezione);
            // eeContatore2G is sent only for the electricity detail, as 'si' or 'no'.
            if (typeTrackFornitura == TypeTrackFornitura.DETAIL_FORNITURE_LUCE)
            {
                trackingInfo.Add(ConstantAnalytics.eeContatore2G, contatore2G);
            }

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        #region RootFornitureAction

        /// <summary>
        /// Sends the action named by trackAction.valueAction with an empty payload, so none of the
        /// common keys are attached.
        /// </summary>
        public static void ActionMerge(TrackAction trackAction)
        {
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(trackAction.valueAction, trackingInfo);
        }

        public const string eeRiconoscimento = "eeRiconoscimento";
        /// <summary>
        /// The page name and section fill the base payload, but the event is sent under
        /// trackState.state, which may differ from the page name. The SID and the lowercased UPN
        /// are added. A null loginResponse throws here, since there is no catch.
        /// </summary>
        public static void TrackStateMerge(TrackState trackState)
        {
            Dictionary<string, string> trackingInfo = BaseTrackState(trackState.pagename, trackState.sezione);
            trackingInfo.Add(ConstantAnalytics.eeSottosezione, trackState.sottoSezione);
            trackingInfo.Add(ConstantAnalytics.eeUidUserCodeMerge, SessionManager.Instance.SID.ToString());
            trackingInfo.Add(ConstantAnalytics.eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(trackState.state, trackingInfo);
        }

        /// <summary>
        /// Maps the PDF and pay types to an event constant and a source page. The local named
        /// sezione is written as the subsection, while eeSezione is always the forniture section.
        /// Any other type sends an empty action name with no source key, because BaseTrackAction
        /// skips an empty source.
        /// </summary>
        public static void RootFornitureAction(TypeTrackFornitura typeTrackFornitura)
        {
            string action = "";
            string pagename = "";
            var sezione = "dettaglio fornitura";
            switch (typeTrackFornitura)
            {
                case TypeTrackFornitura.PDF_SINTESI:
                    action = ConstantAnalytics.bollettaSintesi_event31;
                    pagename = "archivio bollette:dettaglio";
                    break;
                case TypeTrackFornitura.PDF_DETTAGLIO:
                    action = ConstantAnalytics.bollettaDettaglio_event30;
                    pagename = "archivio bollette:dettaglio";
                    break;
                case TypeTrackFornitura.PAGA_ORA_BOLLETTA:
                    action = ConstantAnalytics.paga_ora_event3;
                    pagename = "archivio bollette:dettaglio";
                    break;
                // Both pay types share paga.ora.event3 and differ only in source: the bill detail
                // page or the instalment page.
                case TypeTrackFornitura.PAGA_ORA_RATA:
                    action = ConstantAnalytics.paga_ora_event3;
                    pagename = "piano di rateizzazione:rata";
                    break;

            }

            Dictionary<string, string> trackingInfo = BaseTrackAction(pagename, sezioneForniture);
            trackingInfo.Add(ConstantAnalytics.eeSottosezione, sezione);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }

        #endregion
        #endregion


        /// <summary>
        /// Walkthrough slides; GetTypeWalkthrough maps each one to its page name.
        /// </summary>
        public enum TypeWalkthrough
        {
            TueForniture,
            SottoControllo,
            ProvaEnergiaPositiva
        }

        /// <summary>
        /// An unknown value gives an empty page name, which Walkthrough still sends.
        /// </summary>
        private static string GetTypeWalkthrough(TypeWalkthrough type)
        {
            switch (type)
            {
                case TypeWalkthrough.TueForniture:
                    return "walkthrough:gestisci le tue forniture";
                case TypeWalkthrough.SottoControllo:
                    return "walkthrough:consumi sotto controllo";
                case TypeWalkthrough.ProvaEnergiaPositiva:
                    return "walkthrough:prova energia positiva";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Page view in the onboarding section for the given walkthrough slide.
        /// </summary>
        public static void Walkthrough(TypeWalkthrough type)
        {
            var namePage = GetTypeWalkthrough(type);
            var sezione = "onboarding";
            Dictionary<string, string> trackingInfo = BaseTrackState(namePage, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(namePage, trackingInfo);
        }

        public static void OnboardingScreen()
        {
            var namePage = "onboarding screen";
            var sezione = "onboarding";
            Dictionary<string, string> trackingInfo = BaseTrackState(namePage, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(namePage, trackingInfo);
        }


        #region GestisciRiconoscimentoBiometrico

        /// <summary>
        /// Where the biometric screens were opened from; CalcoloStato turns it into the section
        /// value.
        /// </summary>
        public enum TypeStato
        {
            LOGIN,
            ACCOUNT
        }

        public enum TypeRiconoscimento
        {
            IMPRONTA_DIGITALE,
            RICONOSCIMENTO_VISO,
            RICONOSCIMENTO_ANDROID,
            CREDENZIALI_STANDARD
        }

        public enum TypeSorgente
        {
            ATTIVA_RICONOSCIMENTO,
            DISATTIVA_RICONOSCIMENTO
        }

        /// <summary>
        /// LOGIN gives 'login' and ACCOUNT the account section; any other value gives an empty
        /// section.
        /// </summary>
        public static string CalcoloStato(TypeStato typeStato)
        {
            var result = "";
            switch (typeStato)
            {
                case TypeStato.LOGIN:
                    result = "login";
                    break;
                case TypeStato.ACCOUNT:
                    result = sezioneAccount;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Label sent under eeRiconoscimento. HomePageAction repeats the same mapping inline, so
        /// both places must change together.
        /// </summary>
        public static string CalcoloRiconoscimento(TypeRiconoscimento typeRiconoscimento)
        {
            var result = "";
            switch (typeRiconoscimento)
            {
                case TypeRiconoscimento.IMPRONTA_DIGITALE:
                    result = "impronta digitale";
                    break;
                case TypeRiconoscimento.RICONOSCIMENTO_VISO:
                    result = "riconoscimento del viso";
                    break;
                case TypeRiconoscimento.RICONOSCIMENTO_ANDROID:
                    result = "riconoscimento biometrico android";
                    break;
                case TypeRiconoscimento.CREDENZIALI_STANDARD:
                    result = "credenziali standard";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Source page for AnnullaAction. An unknown value gives an empty source, which
        /// AnnullaAction still writes because it does not go through BaseTrackAction.
        /// </summary>
        public static string CalcoloSorgente(TypeSorgente typeSorgente)
        {
            var result = "";
            switch (typeSorgente)
            {
                case TypeSorgente.ATTIVA_RICONOSCIMENTO:
					result = "attiva riconoscimento biometrico:conferma";
                    break;
                case TypeSorgente.DISATTIVA_RICONOSCIMENTO:
					result = "disattiva riconoscimento biometrico:conferma";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Shared body of the biometric page views: section from typeStato, the fixed
        /// 'riconoscimento biometrico' subsection, and the method label under eeRiconoscimento. The
        /// wrappers below differ only in the page name they pass.
        /// </summary>
        public static void GestisciRiconoscimentoBiometrico(string pagename, TypeRiconoscimento typeRiconoscimento, TypeStato typeStato)
        {
            var sezione = CalcoloStato(typeStato);
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            trackingInfo.Add(eeSottosezione, "riconoscimento biometrico");

            var riconoscimento = CalcoloRiconoscimento(typeRiconoscimento);
            trackingInfo.Add(eeRiconoscimento, riconoscimento);

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        /// <summary>
        /// Builds the action payload by hand with the same keys as BaseTrackAction plus
        /// eeRiconoscimento; unlike BaseTrackAction it writes eeSorgenteEvento even when the source
        /// is empty.
        /// </summary>
        public static void AnnullaAction(TypeRiconoscimento typeRiconoscimento, TypeStato typeStato, TypeSorgente typeSorgente)
        {
            var sorgente = CalcoloSorgente(typeSorgente);
            var sezione = CalcoloStato(typeStato);
            var riconoscimento = CalcoloRiconoscimento(typeRiconoscimento);
            var action = "annullaRiconoscimento";

            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            trackingInfo.Add(eeSorgenteEvento, sorgente);
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, sezione);
            trackingInfo.Add(eeRiconoscimento, riconoscimento);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }

        /// <summary>
        /// Same layout as AnnullaAction, but with a fixed source page and the action
        /// rifiutoRiconoscimento.
        /// </summary>
        public static void NonOraAction(TypeRiconoscimento typeRiconoscimento, TypeStato typeStato)
        {
            var sorgente = "attiva il riconoscimento biometrico";
            var sezione = CalcoloStato(typeStato);
            var riconoscimento = CalcoloRiconoscimento(typeRiconoscimento);
            var action = "rifiutoRiconoscimento";

            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            trackingInfo.Add(eeSorgenteEvento, sorgente);
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, sezione);
            trackingInfo.Add(eeRiconoscimento, riconoscimento);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }

        public static void ConfermaRiconoscimentoBiometrico(TypeRiconoscimento typeRiconoscimento, TypeStato typeStato)
        {
			GestisciRiconoscimentoBiometrico("attiva il riconoscimento biometrico:conferma", typeRiconoscimento, typeStato);
        }

        public static void AttivaRiconoscimentoBiometrico(TypeRiconoscimento typeRiconoscimento, TypeStato typeStato)
        {
			GestisciRiconoscimentoBiometrico("attiva il riconoscimento biometrico", typeRiconoscimento, typeStato);
        }

        public static void AttivaRiconoscimentoBiometrico_EsitoOk(TypeRiconoscimento typeRiconoscimento, TypeStato typeStato)
        {
			GestisciRiconoscimentoBiometrico("attiva il riconoscimento biometrico:esitook", typeRiconoscimento, typeStato);
        }

        public static void DisattivaRiconoscimentoBiometrico(TypeRiconoscimento typeRiconoscimento, TypeStato typeStato)
        {
			GestisciRiconoscimentoBiometrico("disattiva il riconoscimento biometrico:conferma", typeRiconoscimento, typeStato);
        }

        public static void DisattivaRiconoscimentoBiometrico_EsitoOk(TypeRiconoscimento typeRiconoscimento, TypeStato typeStato)
        {
			GestisciRiconoscimentoBiometrico("disattiva il riconoscimento biometrico:esitook", typeRiconoscimento, typeStato);
        }

        /// <summary>
        /// Page view for the biometric settings screen, always under the account section, whatever
        /// TypeStato the other methods were given.
        /// </summary>
        public static void RiconoscimentoBiometrico()
        {
            var pagename = "riconoscimento biometrico";
            var sezione = sezioneAccount;
            var sottoSezione = "riconoscimento biometrico";
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            trackingInfo.Add(eeSottosezione, sottoSezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);


        }
        #endregion

        #region
        /// <summary>
        /// Page view of the login screen in the login section.
        /// </summary>
        public static void LoginScreen()
        {
            var pagename = "login screen";
            var sezione = "login";
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        /// <summary>
        /// Sends two events from one dictionary: first the page view with the base keys, then the
        /// same instance, with eeSorgenteEvento added, as the codiceCliente action. The source key
        /// is added only after the page view call, and the action still carries eeCopiaPagename
        /// from the base.
        /// </summary>
        public static void CodiceClienteScreen()
        {
            var pagename = "login:inserisci codice cliente";
            var sezione = "login";
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
            trackingInfo.Add(eeSorgenteEvento, pagename);
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction("codiceCliente", trackingInfo);
        }

        /// <summary>
        /// Login error kinds; ErrorLoginScreen maps each one to a page name and a reason.
        /// </summary>
        public enum TypeTipologiaErrore
        {
            CREDENZIALI_ERRATE,
            BUSINESS,
            GENERICO
        }

        /// <summary>
        /// Each error type sets page 'login:' followed by the reason, and the same reason under
        /// eeMotivoKO. An unknown value sends an empty page name and reason.
        /// </summary>
        public static void ErrorLoginScreen(TypeTipologiaErrore typeTipologiaErrore)
        {
            var pagename = "";
            var motivoKO = "";
            switch (typeTipologiaErrore)
            {
                case TypeTipologiaErrore.CREDENZIALI_ERRATE:
                    pagename = "login:credenziali errate";
                    motivoKO = "credenziali errate";
                    break;
                case TypeTipologiaErrore.BUSINESS:
                    pagename = "login:errore di tipo bsn";
                    motivoKO = "errore di tipo bsn";
                    break;
                case TypeTipologiaErrore.GENERICO:
                    pagename = "login:errore generico";
                    motivoKO = "errore generico";
                    break;
            }
            var sezione = "login";
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            trackingInfo.Add(eeMotivoKO, motivoKO);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);

        }

        public static void RecuperoCredenziali()
        {
            var pagename = "login:recupero credenziali";
            var sezione = "login";
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }
        /// <summary>
        /// Hand-built action payload with the same keys as BaseTrackAction; the password variant
        /// below differs only in the action name.
        /// </summary>
        public static void RecuperoUsernameInizio()
        {
            var sorgente = "login:recupero credenziali";
            var sezione = "login";
            var action = "recuperoUsernameInizio";
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            trackingInfo.Add(eeSorgenteEvento, sorgente);
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, sezione);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }
        public static void RecuperoPasswordInizio()
        {
            var sorgente = "login:recupero credenziali";
            var sezione = "login";
            var action = "recuperoPasswordInizio";
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            trackingInfo.Add(eeSorgenteEvento, sorgente);
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, sezione);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }

        /// <summary>
        /// Action from the business-login error page, sent as loginKOAccediDaWeb with that page as
        /// source.
        /// </summary>
        public static void AccedidaWeb()
        {
            var sorgente = "login:errore di tipo bsn";
            var sezione = "login";
            var action = "loginKOAccediDaWeb";
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            trackingInfo.Add(eeSorgenteEvento, sorgente);
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, sezione);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }
        #endregion

        #region
        /// <summary>
        /// Builds the home page view by hand in the forniture section. The banner name is
        /// lowercased, and a single space is sent when it is null.
        /// </summary>
        public static void HomePage(List<Card> cards, string tipologiaUtenza, string nameBanner)
        {
            var pagename = "home screen";
            var sezione = sezioneForniture;

            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();

            trackingInfo.Add(eeNomeBanner, nameBanner != null ? nameBanner.ToLower() : " ");
            // Uses tipologia_utente_Evar19, not the similarly named tipologia_utenza_Evar19
            // constant.
            trackingInfo.Add(tipologia_utente_Evar19, tipologiaUtenza);
            trackingInfo.Add(eeCopiaPagename, pagename);
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        /// <summary>
        /// propositionClickEvent22 is the event name shared by every offer or banner click
        /// (RootNovitaAction, the Mgm clicks, ProspectActionCard, PositiveEnergyActionCard); only
        /// the payload tells them apart.
        /// </summary>
        public const string eeNomeBanner = "eeNomeBanner";
        public const string propositionClickEvent22 = "propositionClick.event22";

        /// <summary>
        /// Sends the loginCompletato action after login, tagged with the login method and type. A
        /// null typeRiconoscimento leaves eeRiconoscimento empty. Exceptions are logged and the
        /// event is dropped.
        /// </summary>
        public static void HomePageAction(TypeRiconoscimento? typeRiconoscimento)
        {
            try
            {
                var sorgente = "home screen";
                var sezione = sezioneForniture;
                var action = "loginCompletato";

                var riconoscimento = "";
                if (typeRiconoscimento != null)
                {
                    switch (typeRiconoscimento)
                    {
                        case TypeRiconoscimento.IMPRONTA_DIGITALE:
                            riconoscimento = "impronta digitale";
                            break;
                        case TypeRiconoscimento.RICONOSCIMENTO_VISO:
                            riconoscimento = "riconoscimento del viso";
                            break;
                        case TypeRiconoscimento.RICONOSCIMENTO_ANDROID:
                            riconoscimento = "riconoscimento biometrico android";
                            break;
                        case TypeRiconoscimento.CREDENZIALI_STANDARD:
                            riconoscimento = "credenziali standard";
                            break;
                    }
                }

                Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
                trackingInfo.Add(eeSorgenteEvento, sorgente);
                // The UPN key is added only when a UPN exists, so the payload has one key fewer
                // when there is none.
                if (SessionManager.Instance.loginResponse?.userUPN != null)
                {
                    trackingInfo.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());

                }
                trackingInfo.Add(eeServer, app);
                trackingInfo.Add(eeLoginStatus, GetUser);
                trackingInfo.Add(eeSezione, sezione);
                trackingInfo.Add(eeRiconoscimento, riconoscimento);
                trackingInfo.Add(eeLoginType, eeLoginTypeValue ?? "");
                // TargetLogging is used once: it is sent together with the SID and then cleared,
                // so only the first loginCompletato after it was set carries targetLogging and
                // sid.
                if (!string.IsNullOrEmpty(SessionManager.Instance.TargetLogging))
                {
                    trackingInfo.Add("targetLogging", SessionManager.Instance.TargetLogging);
                    Logger.Log("targetLogging -> " + SessionManager.Instance.TargetLogging);
                    SessionManager.Instance.TargetLogging = string.Empty;
                    trackingInfo.Add("sid", SessionManager.Instance.SID.ToString());
                }
                ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
            }
            catch (Exception hp)
            {
                Logger.Log(hp);
            }
        }

        /// <summary>
        /// Action skipBanner from the home screen, with the lowercased banner name or a single
        /// space when it is null.
        /// </summary>
        public static void HomePageSkipBanner(string name)
        {
            var sorgente = "home screen";
            var sezione = sezioneForniture;

            var action = "skipBanner";

            Dictionary<string, string> trackingInfo = BaseTrackAction(sorgente, sezione);
            trackingInfo.Add(eeNomeBanner, name == null ? " " : name.ToLower());

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }
        #endregion

        #region
        /// <summary>
        /// Support screens and buttons; the view and action methods below each handle their own
        /// subset.
        /// </summary>
        public enum TypeSupporto
        {
            chiamaci, 
            trovaci,
            domande,
            faq,
            supporto,
            alert,
            altriCanali
        }

        /// <summary>
        /// Section is 'supporto' when a login token is stored and 'login' otherwise. domande gives
        /// 'supporto:faq'; faq gives 'faq:' plus the lowercased FAQ name with subsection 'domande
        /// frequenti'; alert always uses the login section and no subsection. nomeFaq must be
        /// non-null for faq and alert, because ToLower is called on it outside any catch. Other
        /// members send the plain 'supporto' page.
        /// </summary>
        public static void RootSupportoTrackState(TypeSupporto type, string nomeFaq = null)
        {
            var pagename = "supporto";
            string sottoSezione = string.Empty;
            string sezioneRoot = "supporto";

            string token = string.Empty;
            token = ServiceBoot.Instance.GetShareSettings.GetString("Login_token", true);
            if (string.IsNullOrEmpty(token))
            {
                sezioneRoot = "login";
            }

            switch (type)
            {
                // Logged-out users get subsection 'supporto'; logged-in users get none, since an
                // empty value is skipped below.
                case TypeSupporto.supporto:
                    pagename = pagename ?? "";
                    if (string.IsNullOrEmpty(token))
                    {
                        sezioneRoot = "login";
                        sottoSezione = "supporto";
                    }
                    else {
                        sottoSezione =  string.Empty; 
                    } 
                    
                    break;
                case TypeSupporto.domande:
                    pagename = pagename + ":faq";
                    sottoSezione = "domande frequenti";
                    break;
                case TypeSupporto.faq:
                    pagename = "faq:" + nomeFaq.ToLower();
                    sottoSezione = "domande frequenti";
                    break;
                case TypeSupporto.alert:
                    pagename = "faq:" + nomeFaq.ToLower();
                    sezioneRoot = "login";
                    break;
            }

            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezioneRoot);

            if (!string.IsNullOrEmpty(sottoSezione))
                trackingInfo.Add(eeSottosezione, sottoSezione);

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        /// <summary>
        /// Only chiamaci, trovaci and altriCanali set an action name; other members send an action
        /// with an empty name. The section follows the stored token just as in the view method
        /// above.
        /// </summary>
        public static void RootSupportoAction(TypeSupporto type)
        {
            var sorgente = "supporto";
            var action = "";
            string sezioneRoot = "supporto";
            if (string.IsNullOrEmpty(ServiceBoot.Instance.GetShareSettings.GetString("Login_token", true)))
            {
                sezioneRoot = "login";
            }
            switch (type)
            {
                case TypeSupporto.chiamaci:
                    action = "chiamaci";
                    break;
                case TypeSupporto.trovaci:
                    action = "trovaci";
                    break;
                case TypeSupporto.altriCanali:
                    action = "supportoAltriCanali";
                    break;
            }

            Dictionary<string, string> trackingInfo = BaseTrackAction(sorgente, sezioneRoot);
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }
        #endregion

        #region Novita

        /// <summary>
        /// Section and source value for the news area.
        /// </summary>
        private const string novita = "novita";
        public const string nomeOffertaList2 = "nome.offerta.list2";
        /// <summary>
        /// Two similarly named keys; tipologia_utente_Evar19 is the one HomePage and Prospect
        /// write.
        /// </summary>
        public const string tipologia_utenza_Evar19 = "tipologiautenza.evar19";
        public const string tipologia_utente_Evar19 = "tipologiautente.evar19";

        /// <summary>
        /// Page view of the news section, with every offer title joined by ' | ' and lowercased
        /// under nome.offerta.list2. A null list leaves the key out, and an empty list sends it
        /// with an empty string. Null titles become a single space. Example: 'Luce', null, 'Gas'
        /// gives 'luce |   | gas'.
        /// </summary>
        public static void RootNovitaTrackState(List<PushNotificationModel> list)
        {
            try
            {
                Dictionary<string, string> trackingInfo = BaseTrackState(novita, novita);
                if (list is null == false)
                {
                    string nomeOfferta = string.Empty;
                    foreach (var item in list)
                    {
                        var titoloOfferta = item.titoloOfferta != null ? item.titoloOfferta : " ";
                        // The first-item test compares with string.Empty, so a leading empty title
                        // leaves the text empty and the next title starts the list without a
                        // separator.
                        if (nomeOfferta == string.Empty) nomeOfferta = titoloOfferta;
                        else nomeOfferta = nomeOfferta + " | " + titoloOfferta;

                    }

                    trackingInfo.Add(nomeOffertaList2, nomeOfferta.ToLower());
                }
                ServiceBoot.Instance.GetAnalyticsManager.TrackState(novita, trackingInfo);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
        }

        /// <summary>
        /// Page view 'novita:messaggi' in the news section.
        /// </summary>
        public static void RootNovitaMsgTrackState()
        {
            var pagename = novita + ":" + "messaggi";
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, novita);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        public const string codice_univoco = "codice_univoco";
        public const string campaign_codeoffer_code = "campaign_codeoffer_code";

        /// <summary>
        /// Offer-click action from the news section. A null offer name is stored as a null value,
        /// while null codes become a single space.
        /// </summary>
        public static void RootNovitaAction(string nomeOfferta, string CodiceUnicaUnivoco, string codeOffer)
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(novita, novita);
            trackingInfo.Add(nomeOffertaList2, nomeOfferta?.ToLower());
            trackingInfo.Add(codice_univoco, CodiceUnicaUnivoco != null ? CodiceUnicaUnivoco : " ");
            trackingInfo.Add(campaign_codeoffer_code, codeOffer != null ? codeOffer : " ");
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(propositionClickEvent22, trackingInfo);
        }

        /// <summary>
        /// Offer-click action for the 'porta i tuoi amici' banner in the news section.
        /// </summary>
        public static void MgmClickEvent()
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(novita, novita);
            trackingInfo.Add(eeNomeBanner, "porta i tuoi amici");
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(propositionClickEvent22, trackingInfo);
        }

        /// <summary>
        /// A null banner name becomes an empty string here, not the single space used by
        /// HomePageSkipBanner.
        /// </summary>
        public static void MgmClickBanner(string eenomeBanner)
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction("home screen", sezioneForniture);
            trackingInfo.Add(eeNomeBanner, eenomeBanner != null ? eenomeBanner : string.Empty);
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(propositionClickEvent22, trackingInfo);
        }

        /// <summary>
        /// Passes a null source so no eeSorgenteEvento is written, then adds eeCopiaPagename
        /// itself, which turns the action base into a page-view payload.
        /// </summary>
        public static void MgmTrackState()
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(null, novita);

            trackingInfo.Add(eeSottosezione, "porta i tuoi amici");
            trackingInfo.Add(eeCopiaPagename, "porta i tuoi amici");
            ServiceBoot.Instance.GetAnalyticsManager.TrackState("porta i tuoi amici", trackingInfo);
        }

        public static void MgmTrackAction()
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction("porta i tuoi amici", novita);
            trackingInfo.Add(eeSottosezione, "porta i tuoi amici");
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction("ctaMgm", trackingInfo);
        }
        /// <summary>
        /// Shared selector for the registration, credential recovery, thank-you, lead and scegli tu
        /// methods. Each method acts on its own subset and treats every other member as its
        /// default, often sending nothing or an empty name.
        /// </summary>
        public enum Type
        {
            RecuperoPasswordTYPage,
            RecuperoPassword,
            ActionRecuperoPassword,
            AvvioPassword,
            AvvioUsername,
            RecuperoUsernameCF,
            RecuperoUsernameStep2,
            ActionUsernameActionCF,
            ActionUsernameActionAccedi,
            Inizio_Registrazione,
            Inizio_TrackState,
            TerminiECondizioni_TrackState,
            NomeECognome_TrackState,
            NomeECognome_Action,
            CodiceFiscale_TrackState,
            CodiceFiscale_Action,
            CodiceFiscale_Action_error,
            Email_TrackState,
            Email_Action,
            Password_TrackState,
            Password_Action,
            Cellulare_TrackState,
            Cellulare_Action,
            Cellulare_ActionError,
            Otp_TrackState,
            Otp_Action,
            Otp_Action_send,
            Recupera_Password,
            Esito_Recupera_Password,
            CreaCodFisc_TrackState,
            Esito_TrackState_ok,
            Esito_TrackState_ko,
            Esito_Action_ko,
            Esito_Action_ok,
            ThankPage_Autolettura,
            ThankPage_AutoletturaContoTerzi,
            ThankPage_ModPag,
            ThankPage_BollettaWeb,
            ThankPage_Moge,
            ThankPage_Sia_CdC,
            ThankPage_Sia_PagaOra,
            ThankPage_ModalitaPagamento_Operazione,
            ThankPage_ModPag_mgm,
            ThankPage_Rettifica,
            ThankPage_Rateizza,
            LeadACaldo_Conferma,
            LeadACaldo_Apertura,
            LeadACaldo_Invio_Dati,
            LeadACaldo_Visua_Privacy,
            LeadACaldo_Inserisci_dati,
            Scegli_tu
        }

        /// <summary>
        /// Only Scegli_tu sends anything, as a page view with an empty payload.
        /// </summary>
        public static void ScegliTu(Type type)
        {
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            if (type == Type.Scegli_tu)
            {
                ServiceBoot.Instance.GetAnalyticsManager.TrackState("informativa scegli tu", trackingInfo);
            }
        }

        /// <summary>
        /// Sends page views or actions depending on the member, all with empty payloads; the names
        /// go out with their capitals and spaces as written.
        /// </summary>
        public static void LeadACaldo(Type type)
        {
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            switch (type)
            {
                case Type.LeadACaldo_Apertura:
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction("Apertura lead a caldo", trackingInfo);
                    break;
                case Type.LeadACaldo_Inserisci_dati:
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState("lead a caldo inserisci dati", trackingInfo);
                    break;
                case Type.LeadACaldo_Invio_Dati:
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction("Invio dati lead a caldo", trackingInfo);
                    break;
                case Type.LeadACaldo_Visua_Privacy:
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState("lead a caldo visualizza privacy", trackingInfo);
                    break;
                case Type.LeadACaldo_Conferma:
                    ServiceBoot.Instance.GetAnalyticsManager.TrackAction("TYP lead a caldo", trackingInfo);
                    break;
            }
        }



        /// <summary>
        /// Page view of the prospect home, with promo descriptions joined by ' | ' and lowercased
        /// as in RootNovitaTrackState, but with IsNullOrEmpty as the first-item test. Section is
        /// 'registrazione' when no login token is stored, otherwise forniture. GetUser is read
        /// twice, so status and section come from two separate reads of the setting.
        /// </summary>
        public static void Prospect(List<Promo> promos)
        {
            try
            {
                string pageName = "home screen prospect";
                string sezione = sezioneForniture;
                Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
                if (promos is null == false)
                {
                    string promosOffer = string.Empty;
                    foreach (var item in promos)
                    {
                        var title = item.descrizioneOfferta != null ? item.descrizioneOfferta : " ";
                        if (string.IsNullOrEmpty(promosOffer)) promosOffer = title;
                        else promosOffer = promosOffer + " | " + title;
                    }
                    trackingInfo.Add(nomeOffertaList2, promosOffer.ToLower());
                }

                trackingInfo.Add(tipologia_utente_Evar19, "prospect");
                trackingInfo.Add(eeCopiaPagename, pageName);
                trackingInfo.Add(eeServer, app);
                trackingInfo.Add(eeLoginStatus, GetUser);
                trackingInfo.Add(eeSezione, GetUser == ConstantAnalytics.USER_NOT_LOGGED ? ConstantAnalytics.eeSezioneRegistrazione : sezione);

                ServiceBoot.Instance.GetAnalyticsManager.TrackState(pageName, trackingInfo);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
        }

        /// <summary>
        /// Offer-click action for one prospect promo, with empty campaign and code values. Promo
        /// and its descrizioneOfferta must be non-null, as ToLower has no guard and nothing
        /// catches.
        /// </summary>
        public static void ProspectActionCard(Promo Promo)
        {
            var pageName = "home screen prospect";
            Dictionary<string, string> trackingInfo = new Dictionary<string, string>();
            trackingInfo.Add(eeSorgenteEvento, pageName);

            trackingInfo.Add(campaign_codeoffer_code, "");
            trackingInfo.Add(codice_univoco, "");
            trackingInfo.Add(nomeOffertaList2, Promo.descrizioneOfferta.ToLower());
            trackingInfo.Add(eeServer, app);
            trackingInfo.Add(eeLoginStatus, GetUser);
            trackingInfo.Add(eeSezione, GetUser == ConstantAnalytics.USER_NOT_LOGGED ? ConstantAnalytics.eeSezioneRegistrazione : ConstantAnalytics.sezioneForniture);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(propositionClickEvent22, trackingInfo);
        }


        #endregion

        #region
        /// <summary>
        /// Account section values; the second one is used as a page name by ContattiEConsensi.
        /// </summary>
        private const string sezioneAccount = "account";
        private const string sezioneAccountEConsensi = "account:contatti e consensi";


        /// <summary>
        /// Page view helper for the account pages; the subsection is added only when it is given.
        /// </summary>
        private static void RootAccountTrackState(string pageName, string sezione, string sottoSezione = null)
        {
            Dictionary<string, string> trackingInfo = BaseTrackState(pageName, sezione);
            if (!string.IsNullOrEmpty(sottoSezione))
                trackingInfo.Add(eeSottosezione, sottoSezione);

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pageName, trackingInfo);
        }

        /// <summary>
        /// Action helper for the account pages; sorgente becomes eeSorgenteEvento through
        /// BaseTrackAction and is left out when empty.
        /// </summary>
        private static void RootAccountAction(string sorgente, string action, string sezione, string sottoSezione = null)
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(sorgente, sezione);
            if (!string.IsNullOrEmpty(sottoSezione))
                trackingInfo.Add(eeSottosezione, sottoSezione);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }

        /// <summary>
        /// Page view named 'account' in the account section, with no subsection.
        /// </summary>
        public static void Account()
        {
            RootAccountTrackState(sezioneAccount, sezioneAccount);
        }

        /// <summary>
        /// Page 'account:contatti e consensi' in the account section, with subsection 'dati e
        /// consensi'.
        /// </summary>
        public static void ContattiEConsensi()
        {
            RootAccountTrackState(sezioneAccountEConsensi, sezioneAccount, "dati e consensi");
        }

        /// <summary>
        /// isEdit chooses between the edit page and the read-only personal data page.
        /// </summary>
        public static void DatiPersonali(bool isEdit)
        {
            var pagename = isEdit ? "account:modifica dati personali" : "account:dati personali";
            var sottoSezione = "dati e consensi";
            RootAccountTrackState(pagename, sezioneAccount, sottoSezione);
        }

        /// <summary>
        /// Only isTerminiECond chooses the page: true gives the terms page, false the privacy
        /// notice, both under subsection 'note legali'.
        /// </summary>
        public static void TerminiECondizioni(bool isTerminiECond, bool isInformativaPrivacy)
        {
            var pagename = isTerminiECond ? "account:termini e condizioni" : "account:informativa privacy";
            var sottoSezione = "note legali";
            RootAccountTrackState(pagename, sezioneAccount, sottoSezione);
        }

        /// <summary>
        /// Any state other than OK_PAGE counts as ko. Example: OK_PAGE gives 'account:modifica dati
        /// esito ok'.
        /// </summary>
        public static void EsitoSalvaDatiPersonali(TypeThankYouPage state)
        {
            var esito = (state == TypeThankYouPage.OK_PAGE ? "ok" : "ko");
            var pagename = "account:modifica dati esito " + esito;
            var sottoSezione = "dati e consensi";
            RootAccountTrackState(pagename, sezioneAccount, sottoSezione);
        }

        /// <summary>
        /// The same outcome page becomes the source of the modificaDatiPersonali action.
        /// </summary>
        public static void ActionSalvaDatiPersonali(TypeThankYouPage state)
        {
            var esito = (state == TypeThankYouPage.OK_PAGE ? "ok" : "ko");
            var sorgente = "account:modifica dati esito " + esito;
            var sottoSezione = "dati e consensi";
            var action = "modificaDatiPersonali";
            RootAccountAction(sorgente, action, sezioneAccount, sottoSezione);
        }

        /// <summary>
        /// Outcome page of the contacts and consents edit, built the same way as
        /// EsitoSalvaDatiPersonali.
        /// </summary>
        public static void EsitoContattiEConsensi(TypeThankYouPage state)
        {
            var esito = (state == TypeThankYouPage.OK_PAGE ? "ok" : "ko");
            var pagename = "account:modifica contatti e consensi esito " + esito;
            var sottoSezione = "dati e consensi";
            RootAccountTrackState(pagename, sezioneAccount, sottoSezione);
        }

        /// <summary>
        /// Action 'logout' with 'account' as both source and section, through RootAccountAction.
        /// </summary>
        public static void Logout()
        {
            var action = "logout";
            var trackingInfo = new Dictionary<string, string>();
            RootAccountAction(sezioneAccount, action, sezioneAccount);
        }

        /// <summary>
        /// Action with the caller's source, section and name over the base action keys.
        /// </summary>
        public static void ActionRecoveryAccessDataTYP(string sorgente, string sezione, string actionName)
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(sorgente, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(actionName, trackingInfo);
        }

        /// <summary>
        /// Sends a page view, not an action: eeCopiaPagename holds pagename, but the view is
        /// tracked under actionName, with motivoKO under eeMotivoKO.
        /// </summary>
        public static void ActionRecoveryAccessDataKOP(string pagename, string sezione, string motivoKO, string actionName)
        {
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            trackingInfo.Add(eeMotivoKO, motivoKO);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(actionName, trackingInfo);
        }

        public const string eeVecchioPiano = "eeVecchioPiano";
        public const string eeNuovoPiano = "eeNuovoPiano";
        public const string eeInformativa = "eeInformativa";
        public const string eeMotivoKO = "eeMotivoKO";
        public const string eeSorgenteEvento = "eeSorgenteEvento";
        public const string eeUpnUserupncode = "ee.upn.userupncode";
        /// <summary>
        /// Both user-code keys carry the session SID: eeUidUserCode for the registration outcomes
        /// and eeUidUserCodeMerge for TrackStateMerge.
        /// </summary>
        public const string eeUidUserCode = "ee.uid.usercode";
        public const string eeUidUserCodeMerge = "ee.uid.code";
        /// <summary>
        /// Differs from eeMotivoKO only in letter case. Dictionary keys compare case-sensitively,
        /// so each one reaches analytics as its own key. This one is written by TracciaFibra,
        /// TracciaOreFree and TracciaScegliTu.
        /// </summary>
        public const string eeMotivoKo = "eeMotivoKo";

        #endregion

        /// <summary>
        /// Key for the login type stored in EeLoginTypeValue, written by HomePageAction.
        /// </summary>
        public const string eeLoginType = "eeLoginType";

        public const string eeScegliTuPianoAttivo = "eeScegliTuPianoAttivo";
        public const string eeScegliTuPianoNuovo = "eeScegliTuPianoNuovo";

        /// <summary>
        /// Steps of the 'scegli oggi' plan change flow handled by TracciaScegliTu.
        /// </summary>
        public enum ScegliTuTrack
        {
            dettaglioFornituraScegliOggi,
            cambioPiano,
            confermaNuovoPiano,
            cambioPianoEsitoOk,
            cambioPianoEsitoKO,
            cambioPianoNonDisponibile
        }

        /// <summary>
        /// Page views of the 'scegli oggi' plan change flow. Null or empty plan names and reasons
        /// are written as empty strings, so every listed key is always present. The outcome pages
        /// carry both plans, and only the KO page adds the reason, under eeMotivoKo.
        /// RootFornitureTrackState sends the same first page name but leaves out the plan key when
        /// it is empty.
        /// </summary>
        public static void TracciaScegliTu(ScegliTuTrack type, string nomePianoAttivo = "", string nomePianoNuovo = "", string motivoKO = "")
        {
            var pagename = string.Empty;
            var sezione = sezioneForniture;
            Dictionary<string, string> trackingInfo;
            switch (type)
            {
                case ScegliTuTrack.dettaglioFornituraScegliOggi:
                    pagename = "dettaglio fornitura scegli oggi";
                    trackingInfo = BaseTrackState(pagename, sezione);
                    trackingInfo.Add(eeSottosezione, "dettaglio fornitura");
                    trackingInfo.Add(eeScegliTuPianoAttivo, string.IsNullOrEmpty(nomePianoAttivo) ? string.Empty : nomePianoAttivo);

                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
                    break;
                case ScegliTuTrack.cambioPiano:
                    pagename = "cambio piano scegli oggi:scegli nuovo piano";
                    trackingInfo = BaseTrackState(pagename, sezione);
                    trackingInfo.Add(eeSottosezione, "cambio piano scegli oggi");
                    trackingInfo.Add(eeDispositiva, "cambio piano scegli oggi");
                    trackingInfo.Add(eeScegliTuPianoAttivo, string.IsNullOrEmpty(nomePianoAttivo) ? string.Empty : nomePianoAttivo);

                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
                    break;
                case ScegliTuTrack.confermaNuovoPiano:
                    pagename = "cambio piano scegli oggi:conferma nuovo piano";
                    trackingInfo = BaseTrackState(pagename, sezione);
                    trackingInfo.Add(eeSottosezione, "cambio piano scegli oggi");
                    trackingInfo.Add(eeDispositiva, "cambio piano scegli oggi");
                    trackingInfo.Add(eeScegliTuPianoAttivo, string.IsNullOrEmpty(nomePianoAttivo) ? string.Empty : nomePianoAttivo);
                    trackingInfo.Add(eeScegliTuPianoNuovo, string.IsNullOrEmpty(nomePianoNuovo) ? string.Empty : nomePianoNuovo);

                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
                    break;
                case ScegliTuTrack.cambioPianoEsitoOk:
                    pagename = "cambio piano scegli oggi:esito ok";
                    trackingInfo = BaseTrackState(pagename, sezione);
                    trackingInfo.Add(eeSottosezione, "cambio piano scegli oggi");
                    trackingInfo.Add(eeDispositiva, "cambio piano scegli oggi");
                    trackingInfo.Add(eeScegliTuPianoAttivo, string.IsNullOrEmpty(nomePianoAttivo) ? string.Empty : nomePianoAttivo);
                    trackingInfo.Add(eeScegliTuPianoNuovo, string.IsNullOrEmpty(nomePianoNuovo) ? string.Empty : nomePianoNuovo);

                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
                    break;
                case ScegliTuTrack.cambioPianoEsitoKO:
                    pagename = "cambio piano scegli oggi:esito ko";
                    trackingInfo = BaseTrackState(pagename, sezione);
                    trackingInfo.Add(eeSottosezione, "cambio piano scegli oggi");
                    trackingInfo.Add(eeDispositiva, "cambio piano scegli oggi");
                    trackingInfo.Add(eeScegliTuPianoAttivo, string.IsNullOrEmpty(nomePianoAttivo) ? string.Empty : nomePianoAttivo);
                    trackingInfo.Add(eeScegliTuPianoNuovo, string.IsNullOrEmpty(nomePianoNuovo) ? string.Empty : nomePianoNuovo);
                    trackingInfo.Add(eeMotivoKo, string.IsNullOrEmpty(motivoKO) ? string.Empty : motivoKO);

                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
                    break;
                case ScegliTuTrack.cambioPianoNonDisponibile:
                    pagename = "cambio piano scegli oggi:cambio piano non disponibile";
                    trackingInfo = BaseTrackState(pagename, sezione);
                    trackingInfo.Add(eeSottosezione, "cambio piano scegli oggi");
                    trackingInfo.Add(eeDispositiva, "cambio piano scegli oggi");
                    trackingInfo.Add(eeScegliTuPianoAttivo, string.IsNullOrEmpty(nomePianoAttivo) ? string.Empty : nomePianoAttivo);
                    trackingInfo.Add(eeScegliTuPianoNuovo, string.IsNullOrEmpty(nomePianoNuovo) ? string.Empty : nomePianoNuovo);

                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
                    break;
            }


        }

        /// <summary>
        /// Starts from the password step 1 page, which any member without a case also sends.
        /// </summary>
        public static void RecuperaCredenzialiTrackState(Type type)
        {
            var pagename = "login:recupero password step1";
            var sezione = "login";
            switch (type)
            {
                case Type.RecuperoPassword:
                    pagename = "login:recupero password step1";
                    break;
                case Type.RecuperoPasswordTYPage:
                    pagename = "login: recupero credenziali+mail conferma";
                    break;
                case Type.RecuperoUsernameCF:
                    pagename = "login:recupero username step1";
                    break;
                case Type.RecuperoUsernameStep2:
                    pagename = "login:recupero username step2";
                    break;
            }
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        /// <summary>
        /// Action names are plain Italian phrases with spaces, sent with an empty payload; a member
        /// with no case sends an empty action name.
        /// </summary>
        public static void RecuperaCredenzialiAction(Type type)
        {
            var action = string.Empty;
            switch (type)
            {
                case Type.AvvioPassword:
                    action = "avvio recupero password";
                    break;
                case Type.ActionRecuperoPassword:
                    action = "recupero password email";
                    break;
                case Type.AvvioUsername:
                    action = "avvio recupero username";
                    break;
                case Type.ActionUsernameActionCF:
                    action = "recupero username cf";
                    break;
                case Type.ActionUsernameActionAccedi:
                    action = "recupero username mail";
                    break;
            }
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, new Dictionary<string, string>());
        }

        /// <summary>
        /// Registration step actions with empty payloads; a member with no case sends an empty
        /// action name.
        /// </summary>
        public static void RegistrazioneAction(Type type)
        {

            var action = string.Empty;

            switch (type)
            {
                case Type.Inizio_Registrazione:
                    action = "Inizia Registrazione";
                    break;
                case Type.Email_Action:
                    action = "Inserisci email continua";
                    break;
                case Type.CodiceFiscale_Action:
                    action = "Inserisci cf continua";
                    break;
                case Type.CodiceFiscale_Action_error:
                    action = "Inserisci cf error";
                    break;
                case Type.Password_Action:
                    action = "Crea il tuo Account";
                    break;
                case Type.NomeECognome_Action:
                    action = "Inserisci nome";
                    break;
                case Type.Cellulare_Action:
                    action = "Inserisci numero continua";
                    break;
                case Type.Cellulare_ActionError:
                    action = "Inserisci numero specifiche";
                    break;
                case Type.Otp_Action:
                    action = "Inserisci otp continua";
                    break;
                case Type.Otp_Action_send:
                    action = "Invia nuovo otp";
                    break;
            }
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, new Dictionary<string, string>());
        }

        /// <summary>
        /// Works out the outcome words first, then sends one event per member. Esito_TrackState_ko
        /// switches the page suffix to 'esito ko'; the Esito_Action members set esitoOkKo and a
        /// camel-case suffix for the action name. Every other member keeps 'esito ok'. Example:
        /// Esito_Action_ko sends action 'registrazioneEsitoKo' from source 'registrazione:esito
        /// ko'.
        /// </summary>
        public static void Registrazione(Type type)
        {

            var pagename = string.Empty;
            var esito = "esito";
            var esitoOkKo = "ok";
            var esController = "esito ok";

            //type esito ko
            if (type == Type.Esito_TrackState_ko)
            {
                esController = "esito ko";
                esitoOkKo = "ko";
            }
            else if (type == Type.Esito_Action_ko || type == Type.Esito_Action_ok)
            {
                esitoOkKo = type == Type.Esito_Action_ko ? "ko" : "ok";
                esController = type == Type.Esito_Action_ko ? "EsitoKo" : "EsitoOk";
            }

            switch (type)
            {
                case Type.Inizio_TrackState:
                    pagename = "registrazione:crea il tuo account";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.CreaCodFisc_TrackState:
                    pagename = "registrazione:calcola codice fiscale";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.TerminiECondizioni_TrackState:
                    pagename = "registrazione:termini del servizio";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.NomeECognome_TrackState:
                    pagename = "registrazione:come ti chiami";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.CodiceFiscale_TrackState:
                    pagename = "registrazione:codice fiscale";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.Email_TrackState:
                    pagename = "registrazione:indirizzo email";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.Password_TrackState:
                    pagename = "registrazione:scegli password";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.Recupera_Password:
                    // The Replace fills in the page name, giving 'recupera password:indirizzo
                    // email', sent in the login section.
                    pagename = "recupera pa***rd:indirizzo email";
                    pagename = pagename.Replace("***", "sswo");
                    RootRegistrazioneTrackState(pagename, "login");
                    break;
                case Type.Cellulare_TrackState:
                    pagename = "registrazione:inserisci numero cellulare";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                case Type.Otp_TrackState:
                    pagename = "registrazione:inserisci otp";
                    RootRegistrazioneTrackState(pagename, eeSezioneRegistrazione);
                    break;
                // esController is not changed for this member, so the page is 'recupera
                // password:esito ok'.
                case Type.Esito_Recupera_Password:
                    pagename = "recupera pa***rd:" + esController;
                    pagename = pagename.Replace("***", "sswo");
                    RootRegistrazioneTrackState(pagename, "login");
                    break;
                case Type.Esito_TrackState_ok:
                case Type.Esito_TrackState_ko:
                    pagename = eePageNameRegistrazione + esController;
                    Dictionary<string, string> dictionaryData = BaseTrackState(pagename, eeSezioneRegistrazione);
                    // Without a UPN an empty string is sent, so the key is always present; the SID
                    // follows under eeUidUserCode.
                    if(SessionManager.Instance.loginResponse?.userUPN != null){
                        dictionaryData.Add(eeUpnUserupncode, SessionManager.Instance.loginResponse.userUPN?.ToLower());
                    }
                    else{
                        dictionaryData.Add(eeUpnUserupncode, string.Empty);
                    }

                    dictionaryData.Add(eeUidUserCode, SessionManager.Instance.SID.ToString());
                    ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, dictionaryData);
                    break;
                case Type.Esito_Action_ko:
                case Type.Esito_Action_ok:
                    // Example for Esito_Action_ok: source 'registrazione:esito ok', action
                    // 'registrazioneEsitoOk', section registrazione.
                    var combineSorgente = eePageNameRegistrazione + esito + " " + esitoOkKo;
                    var combineSEzione = eeSezioneRegistrazione + esController;
                    RootRegistrazioneAction(combineSorgente, combineSEzione);
                    break;
            }
        }


        /// <summary>
        /// Prefix for registration page names and the section value for registration events.
        /// </summary>
        private const string eePageNameRegistrazione = "registrazione:";
        private const string eeSezioneRegistrazione = "registrazione";

        private static void RootRegistrazioneTrackState(string pagename, string sezione)
        {
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        /// <summary>
        /// The second argument is the action name; the section is always registrazione.
        /// </summary>
        private static void RootRegistrazioneAction(string sorgente, string action)
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(sorgente, eeSezioneRegistrazione);
            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(action, trackingInfo);
        }


        /// <summary>
        /// Registry page by default; INSERISCI_AUTO switches to the add-supply page and adds
        /// eeDispositiva. Both go in the novita section with subsection 'autolettura conto terzi'.
        /// </summary>
        public static void AutoletturaContoTerzi(TypeTrackFornitura typeTrackFornitura)
        {
            var pagename = "autolettura conto terzi:registro";
            var sottoSezione = "autolettura conto terzi";
            var action = "";

            if (typeTrackFornitura == TypeTrackFornitura.INSERISCI_AUTO)
            {
                pagename = "autolettura conto terzi:aggiungi fornitura";
                action = "autolettura conto terzi";
            }

            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, novita);

            if (!string.IsNullOrEmpty(sottoSezione))
                trackingInfo.Add(eeSottosezione, sottoSezione);

            if (!string.IsNullOrEmpty(action))
                trackingInfo.Add(eeDispositiva, action);

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);

        }

        /// <summary>
        /// Sends the action that follows an outcome page. By value, sorgente holds the section,
        /// action the subsection and dispositiva the event name, while sorgente_x is the source
        /// page. Example: ThankPage_Moge with OK_PAGE sends 'modificaConsensiMarketing' from
        /// 'account:modifica contatti e consensi esito ok', in section account with subsection
        /// 'dati e consensi'. Members other than Moge and Sia_PagaOra send an empty event name in
        /// an empty section.
        /// </summary>
        public static void ActionThankYouPage(Type type, TypeThankYouPage status, string sorgente_ = null)
        {
            var sorgente = string.Empty;
            var action = string.Empty;
            string sorgente_x = sorgente_ == null ? string.Empty : sorgente_;
            var dispositiva = string.Empty;
            var esito = "esito";
            var esitoResult = status == TypeThankYouPage.OK_PAGE ? "ok" : "ko";
            var esitoEsitoResult = esito + " " + esitoResult;
            switch (type)
            {
                case Type.ThankPage_Moge:
                    sorgente_x = "account:modifica contatti e consensi ";
                    sorgente = sezioneAccount;
                    action = "dati e consensi";
                    dispositiva = "modificaConsensiMarketing";
                    break;
                case Type.ThankPage_Sia_PagaOra:
                    dispositiva = "pagaoraOk";
                    sorgente = sezioneForniture;
                    action = "dettaglio fornitura";
                    break;
            }

            // The outcome text is appended with no separator, so sorgente_ must end with its own
            // ':' or space; a null sorgente_ leaves just 'esito ok' or 'esito ko'.
            sorgente_x += esitoEsitoResult;
            Dictionary<string, string> trackingInfo = BaseTrackAction(sorgente_x, sorgente);

            if (!string.IsNullOrEmpty(action))
                trackingInfo.Add(eeSottosezione, action);

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(dispositiva, trackingInfo);
        }

        /// <summary>
        /// Outcome page view: each member sets a page prefix, a section, a subsection and an
        /// optional eeDispositiva, then 'esito ok' or 'esito ko' is appended. Members that use
        /// pagename_ (ModalitaPagamento_Operazione, Sia_CdC, Sia_PagaOra) need it to end with a
        /// separator, and a null one leaves only the outcome text. Example: ThankPage_Autolettura
        /// with a non-OK status gives 'autolettura:esito ko' with subsection and dispositiva
        /// 'autolettura'.
        /// </summary>
        public static void TrackThankYouPage(Type type, TypeThankYouPage status, string dispositiva_, string pagename_ = null)
        {
            var pagename = pagename_ == null ? string.Empty : pagename_;
            var sezione = string.Empty;
            var sottoSezione = string.Empty;
            var dispositiva = string.Empty;
            var esito = "esito";
            var esitoResult = status == TypeThankYouPage.OK_PAGE ? "ok" : "ko";
            var esitoEsitoResult = esito + " " + esitoResult;

            switch (type)
            {
                case Type.ThankPage_Moge:
                    pagename = "account:modifica contatti e consensi ";
                    sezione = sezioneAccount;
                    sottoSezione = "dati e consensi";
                    dispositiva = "";
                    break;

                case Type.ThankPage_Autolettura:
                    pagename = "autolettura:";
                    sezione = sezioneForniture;
                    sottoSezione = "autolettura";
                    dispositiva = "autolettura";
                    break;

                case Type.ThankPage_AutoletturaContoTerzi:
                    pagename = "autolettura conto terzi:";
                    sezione = novita;
                    sottoSezione = "autolettura conto terzi";
                    dispositiva = "autolettura conto terzi";
                    break;

                case Type.ThankPage_ModPag:
                    pagename = "modalita di pagamento:";
                    sezione = sezioneForniture;
                    sottoSezione = "modalita di pagamento";
                    dispositiva = dispositiva_?.ToLower();
                    break;

                case Type.ThankPage_ModalitaPagamento_Operazione:
                    pagename = pagename_;
                    sezione = sezioneForniture;
                    sottoSezione = "modalita di pagamento";
                    dispositiva = dispositiva_?.ToLower();
                    break;

                case Type.ThankPage_BollettaWeb:
                    pagename = "bolletta web:";
                    sezione = sezioneForniture;
                    sottoSezione = "bolletta web";
                    dispositiva = dispositiva_?.ToLower();
                    break;

                case Type.ThankPage_Sia_CdC:
                    pagename = pagename_;
                    sezione = sezioneForniture;
                    sottoSezione = "modalita di pagamento";
                    dispositiva = dispositiva_?.ToLower();
                    break;

                case Type.ThankPage_Sia_PagaOra:
                    pagename = pagename_;
                    sezione = sezioneForniture;
                    sottoSezione = "dettaglio fornitura";
                    break;

                case Type.ThankPage_ModPag_mgm:
                    pagename = "porta i tuoi amici:";
                    sezione = novita;
                    sottoSezione = "porta i tuoi amici";
                    break;
                case Type.ThankPage_Rettifica:
                    pagename = "rettifica bolletta:";
                    sezione = sezioneForniture;
                    sottoSezione = "rettifica bolletta";
                    // Reads the static Commodity, so eeDispositiva is sent only if a supply detail
                    // view set it earlier; after a gas detail it becomes 'rettifica bolletta gas'.
                    if (!string.IsNullOrEmpty(Commodity))
                    {
                        dispositiva = "rettifica bolletta " + Commodity;
                    }
                    break;
                case Type.ThankPage_Rateizza:
                    pagename = "rateizza bolletta";
                    sezione = sezioneForniture;
                    sottoSezione = "rateizza bolletta";
                    // Uses the caller's dispositiva_, lowercased, but only when Commodity is set.
                    if (!string.IsNullOrEmpty(Commodity))
                    {
                        dispositiva = dispositiva_?.ToLower();
                    }
                    break;
            }

            pagename += esitoEsitoResult;
            Dictionary<string, string> trackingInfo = BaseTrackState(pagename, sezione);

            if (!string.IsNullOrEmpty(sottoSezione))
                trackingInfo.Add(eeSottosezione, sottoSezione);

            if (!string.IsNullOrEmpty(dispositiva))
                trackingInfo.Add(eeDispositiva, dispositiva);

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(pagename, trackingInfo);
        }

        /// <summary>
        /// Payment methods: credit and debit card, PayPal, bank account and payment slip.
        /// </summary>
        public enum TypeWaysPayment
        {
            CARTE_DI_CREDITO_E_DEBITO,
            PAYPAL,
            CONTO_CORRENTE,
            BOLLETINO
        }

        public const string eeCommodity = "eeCommodity";
        public const string eeDispositiva = "eeDispositiva";
        public const string eeFasciaOraria = "eeFasciaOraria";
        public const string eeGiornoSettimana = "eeGiornoSettimana";
        public const string eeGiorniAnticipo = "eeGiorniAnticipo";
        /// <summary>
        /// Event names with a numeric suffix, shared by RootFornitureAction and the receipt actions
        /// in TracciaSubscription.
        /// </summary>
        public const string bollettaDettaglio_event30 = "bollettaDettaglio.event30";
        public const string bollettaSintesi_event31 = "bollettaSintesi.event31";
        public const string paga_ora_event3 = "paga.ora.event3";

        /// <summary>
        /// Used as both source and section for the loyalty events.
        /// </summary>
        public const string positiveEnergy = "positive energy";

        /// <summary>
        /// Offer-click action for a loyalty tile. tile and tile.subtitle must be non-null, since
        /// ToLower has no guard and nothing catches.
        /// </summary>
        public static void PositiveEnergyActionCard(Tile tile)
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(positiveEnergy, positiveEnergy);

            trackingInfo.Add(campaign_codeoffer_code, " ");
            trackingInfo.Add(codice_univoco, " ");
            trackingInfo.Add(nomeOffertaList2, tile.subtitle.ToLower());

            ServiceBoot.Instance.GetAnalyticsManager.TrackAction(propositionClickEvent22, trackingInfo);
        }

        /// <summary>
        /// LOYALTY_PAGE sends the loyalty home view with every tile subtitle joined by ' | ' and
        /// lowercased. INTRO, ENTRA and REGALO send their page views with no extra keys.
        /// LOYALTY_ISCRIVITI sends the iscrizioneLoyalty action instead and returns before any page
        /// view. Other members fall back to the first-gift page name. Exceptions are logged by
        /// message and the event is dropped.
        /// </summary>
        public static void Loyalty(TypeTrackFornitura typeTrackFornitura, List<Tile> tiles = null)
        {
            try
            {
                string nameAction = "positive energy:ricevi il tuo primo regalo";
                string subtitle = "";
                string title = "";

                switch (typeTrackFornitura)
                {
                    case TypeTrackFornitura.LOYALTY_PAGE:
                        nameAction = "positive energy";
                        subtitle = null;
                        if (tiles is null == false)
                        {
                            foreach (var item in tiles)
                            {
                                if (item != null)
                                {
                                    // Null tiles are skipped entirely, while null subtitles become
                                    // a single space in the joined list.
                                    var nomeOffertaNew = item.subtitle != null ? item.subtitle : " ";
                                    if (string.IsNullOrEmpty(title)) title = nomeOffertaNew;
                                    else title = title + " | " + nomeOffertaNew;
                                }

                            }
                        }
                        break;
                    case TypeTrackFornitura.LOYALTY_INTRO:
                        nameAction = "positive energy:ricevi il tuo primo regalo";
                        subtitle = null;
                        break;
                    case TypeTrackFornitura.LOYALTY_ENTRA:
                        nameAction = "positive energy:entra in positive energy";
                        break;
                    case TypeTrackFornitura.LOYALTY_ISCRIVITI:
                        nameAction = "positive energy:regalo di benvenuto";
                        Dictionary<string, string> trackingInfoAction = BaseTrackAction(nameAction, positiveEnergy);
                        if (!string.IsNullOrEmpty(subtitle))
                            trackingInfoAction.Add(eeSottosezione, subtitle);


                        ServiceBoot.Instance.GetAnalyticsManager.TrackAction("iscrizioneLoyalty", trackingInfoAction);
                        return;
                    case TypeTrackFornitura.LOYALTY_REGALO:
                        nameAction = "positive energy:regalo di benvenuto";
                        break;
                }
                Dictionary<string, string> trackingInfo = BaseTrackState(nameAction, positiveEnergy);
                if (!string.IsNullOrEmpty(subtitle))
                    trackingInfo.Add(eeSottosezione, subtitle);

                if (!string.IsNullOrEmpty(title))
                    trackingInfo.Add(nomeOffertaList2, title.ToLower());

                ServiceBoot.Instance.GetAnalyticsManager.TrackState(nameAction, trackingInfo);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
        }

        /// <summary>
        /// Landing page view of 'bolletta web' in the forniture section, with the same text as
        /// subsection.
        /// </summary>
        public static void LandingPageBollettaWeb()
        {
            var nameAction = "bolletta web";
            var subtitle = "bolletta web";

            Dictionary<string, string> trackingInfo = BaseTrackState(nameAction, sezioneForniture);

            if (!string.IsNullOrEmpty(subtitle))
                trackingInfo.Add(eeSottosezione, subtitle);

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(nameAction, trackingInfo);
        }

        /// <summary>
        /// Built from the action base with no source, then eeCopiaPagename is added so it reads as
        /// a page view. eeDispositiva depends on the static Commodity set by
        /// RootFornitureTrackState and is left out when no detail view set it.
        /// </summary>
        public static void LandingRettifica()
        {
            Dictionary<string, string> trackingInfo = BaseTrackAction(null, sezioneForniture);
            trackingInfo.Add(eeSottosezione, "rettifica bolletta");
            trackingInfo.Add(eeCopiaPagename, "rettifica bolletta:rettifica ultima bolletta");
            if (!string.IsNullOrEmpty(Commodity))
            {
                trackingInfo.Add(eeDispositiva, "rettifica bolletta " + Commodity);
            }
            ServiceBoot.Instance.GetAnalyticsManager.TrackState("rettifica bolletta:rettifica ultima bolletta", trackingInfo);
        }

        /// <summary>
        /// Landing page view of the payment-method screen in the forniture section, with the same
        /// text as subsection.
        /// </summary>
        public static void LandingPageModalitaDiPagamento()
        {
            var nameAction = "modalita di pagamento";
            var subtitle = "modalita di pagamento";

            Dictionary<string, string> trackingInfo = BaseTrackState(nameAction, sezioneForniture);

            if (!string.IsNullOrEmpty(subtitle))
                trackingInfo.Add(eeSottosezione, subtitle);

            ServiceBoot.Instance.GetAnalyticsManager.TrackState(nameAction, trackingInfo);
        }

    }
}
