/*
 * Holds the literal values the rest of the app reads: storage and request keys, result and status
 * codes, regular expressions, date formats, Italian UI texts, tracking codes and text templates
 * with placeholders. Almost every member is a const or static readonly value with no behaviour.
 * The few computed members depend on the settable TYPE_SERVICE_POINTER, which starts as
 * BasePointerService.Prod, so it has to be set before IsProd, IsStage, IsCorr, ChannelKey or
 * IsPinningSSLEnabled are read if another environment is meant. The two phone regex properties
 * read LoadFileConf and, while it is false, ask AppConfig.Link.GetUrl for an override before
 * falling back to a built-in pattern. The only process-wide values that can change at run time are
 * TYPE_SERVICE_POINTER, SuperUser and IsTimeTrackEGWEEnabled.
 */
using System;
using NewLoyalty.Models;


namespace NewLoyalty.Helper
{
    /// <summary>
    /// Constants.
    /// </summary>
    public static class Constants
    {

        /// <summary>
        /// These three are static readonly, not const. Callers read them at run time from this
        /// class instead of having the value built into their own compiled code. Changing them
        /// takes effect once this project is rebuilt.
        /// </summary>
        public static readonly string DISSERVICE_KEY_PROD = "YOUR_DISSERVICE_KEY_PROD";
        public static readonly string DISSERVICE_KEY_DEFAULT = "YOUR_DISSERVICE_KEY_DEFAULT";
        /// <summary>
        /// There is no setter and no static constructor, so every test of DisserviceProd sees false
        /// in this build.
        /// </summary>
        public static readonly bool DisserviceProd = false;
        #region --- Key for memory services ---

        public const string KEY_TARGET_LOGGING = "targetLogging"; //key for disservice of log 
        /// <summary>
        /// The same text "sid" is also used by EUMETRA_SID and CHAT_SID. A dictionary or header
        /// keyed by these names therefore treats all three as one entry.
        /// </summary>
        public const string KEY_SID = "sid";


        #endregion


        #region --- Common constants ---
        /// <summary>
        /// This is static readonly while its neighbours are const. Code that depends on it reads
        /// the current value from this class rather than a copy fixed when that code was compiled.
        /// </summary>
        public static readonly bool LogEnable = false;
        public const string FAKE_TOKEN = "FAKE_TOKEN";
        /// <summary>
        /// These two values are plain identifiers. Any script that uses them must spell them
        /// identically, case included, because JavaScript identifiers are case-sensitive.
        /// </summary>
        public const string jsFunctionToSendUsJSON = "sendToApp";
        public const string jsFunctionToNotifyHtlmLoadCompleted = "onHtmlLoadCompleted";
        public const string regexEmail = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,50})+)$";
        /// <summary>
        /// The lookaheads require at least one ASCII letter, one digit and one of @$!%*#?&amp;. The
        /// body then allows only those character kinds, at least 8 of them, anchored at both ends.
        /// Example: "abcdef1!" matches. "abcdefg1" fails because it has no listed symbol.
        /// "abcdef1!é" fails because é is outside the allowed set.
        /// </summary>
        public const string regexPssStrong = "^(?=.*[A-Za-z])(?=.*\\d)(?=.*[@$!%*#?&])[A-Za-z\\d@$!%*#?&]{8,}$";
        /// <summary>
        /// The three lookaheads require a digit, a lower-case and an upper-case letter, and the
        /// body takes 8 to 30 characters of any kind. The pattern has a closing $ but no leading ^.
        /// Example: "Abcdefg1" matches.
        /// </summary>
        public const string regexPss = "((?=.*\\d)(?=.*[a-z])(?=.*[A-Z]).{8,30})$";
        /// <summary>
        /// A match is an ASCII letter followed by 1 to 100 characters that are not digits or any of
        /// the listed symbols, and it must reach the end of the input. Spaces are allowed. Example:
        /// "Abc de" matches. "A1" fails because the only character after the letter is a digit.
        /// There is no leading ^, so a match only needs to end at the string's end.
        /// </summary>
        public const string regexName = "[a-zA-Z][^0123456789/\\\\#&*[\\]<>!:£$&'§°ç~;$¶+\\-_°§ç%&€()]{1,100}$"; //regex su nome/cognome
        /// <summary>
        /// This class matches a single character, either a plus or a digit. With no anchors,
        /// IsMatch on a whole string is true as soon as any one such character appears.
        /// </summary>
        public const string regexNumbersAndPlus = "[\\+0-9]";
        public const string PLUS = "+";
        public const string ZERO_PREFIX = "00";
        public const string NOT_FOUND = "not found";
        /// <summary>
        /// These are composite format items for string.Format. Example:
        /// string.Format(TIME_TRACK_LOG_FORMAT, "/x", 200, 35) yields "requestUrl[/x]
        /// statusCode[200] millis[35]".
        /// </summary>
        public const string TIME_TRACK_LOG_FORMAT = "requestUrl[{0}] statusCode[{1}] millis[{2}]";
        /// <summary>
        /// Result codes are strings and are matched as text. "0", "000" and "999" are three
        /// distinct values. CODE_OK has the same text as ZERO and COD0. Parsing these codes to
        /// numbers would make "0" and "000" equal.
        /// </summary>
        public const string CODE_OK_WEB = "000";
        public const string CODE_OK_999 = "999";
        public const string CODE_OK_WEB_PARZIALE = "001";
        public const string CODE_OK = "0";
        public const string CODE_EMAIL_PRESENTE = "409";
        public const string CODE_KO_2 = "-2";
        public const string CODE_KO_1 = "-1";
        public const string CODE_KO_3 = "-3";
        public const string CODE_KO_1000 = "-1000";
        /// <summary>
        /// CODE_102 is an int, unlike the string codes around it. It compares with numeric values,
        /// not with text such as "102".
        /// </summary>
        public const int CODE_102 = 102;
        public const string EVVANIX_ID = "enelid";
        public const string OK = "OK";
        public const string SECOND_ACCESS_OK = "SECONDARYACCESSUNIQUEID_OK";
        public const string ZERO = "0";
        public const string ZERO_STRING = "Zero";
        public const string KO = "KO";
        public const string WS1_OK = "WS1-00";
        public const string REC01 = "REC01";
        public const string SUCCESS = "SUCCESS";
        /// <summary>
        /// This value is a full Italian sentence, not a short code. An equality check passes only
        /// when every character matches, including the accented "ù".
        /// </summary>
        public const string SUCCESS_PARZIALE = "Success con una o più chiamate verso SAP in errore";

        public const string BS = "BS";
        public const string BD = "BD";
        public const string BU = "BU";
        public const string MB = "MB";

        public const string CODE_ERROR_DOWNLOAD_PDF = "105";


        public const string TagAsterisco = "***";

        /// <summary>
        /// Each DESCRIPTION_TIPO_FATTURA_* value is the same as its own name suffix. For example,
        /// DESCRIPTION_TIPO_FATTURA_AC is "AC". "CC" also appears as ARCHIVIO_FATTURA_COD_CC, so
        /// that text alone does not show which set it came from.
        /// </summary>
        public const string DESCRIPTION_FATTURA_IN_VERIFICA = "In verifica";
        public const string DESCRIPTION_TIPO_FATTURA_A = "A";
        public const string DESCRIPTION_TIPO_FATTURA_AA = "AA";
        public const string DESCRIPTION_TIPO_FATTURA_AC = "AC";
        public const string DESCRIPTION_TIPO_FATTURA_AI = "AI";
        public const string DESCRIPTION_TIPO_FATTURA_AP = "AP";
        public const string DESCRIPTION_TIPO_FATTURA_C = "C";
        public const string DESCRIPTION_TIPO_FATTURA_CA = "CA";
        public const string DESCRIPTION_TIPO_FATTURA_CC = "CC";
        public const string DESCRIPTION_TIPO_FATTURA_CI = "CI";
        public const string DESCRIPTION_TIPO_FATTURA_CP = "CP";
        public const string DESCRIPTION_TIPO_FATTURA_FC = "FC";
        public const string DESCRIPTION_TIPO_FATTURA_M = "M";
        public const string DESCRIPTION_TIPO_FATTURA_MA = "MA";
        public const string DESCRIPTION_TIPO_FATTURA_MC = "MC";
        public const string DESCRIPTION_TIPO_FATTURA_MI = "MI";
        public const string DESCRIPTION_TIPO_FATTURA_MP = "MP";
        public const string DESCRIPTION_TIPO_FATTURA_S = "S";
        public const string DESCRIPTION_TIPO_FATTURA_SA = "SA";
        public const string DESCRIPTION_TIPO_FATTURA_SC = "SC";
        public const string DESCRIPTION_TIPO_FATTURA_SI = "SI";
        public const string DESCRIPTION_TIPO_FATTURA_SP = "SP";
        public const string DESCRIPTION_TIPO_FATTURA_FR = "FR";
        public const string DESCRIPTION_TIPO_FATTURA_MF = "MF";

        public const string ARCHIVIO_FATTURA_COD_BA = "BA";
        public const string ARCHIVIO_FATTURA_COD_CC = "CC";
        public const string ARCHIVIO_FATTURA_COD_PO = "PO";

        /// <summary>
        /// TIPO_MATCH is the key name. TIPO_MATCH_EXIST and TIPO_MATCH_UID are its two values, held
        /// as strings "0" and "1", not as numbers.
        /// </summary>
        public const string TIPO_MATCH = "matchType";
        public const string TIPO_MATCH_EXIST = "0";
        public const string TIPO_MATCH_UID = "1";

        /// <summary>
        /// Context has the same text as PLATFORM_EE_VALUE, so either constant produces identical
        /// output.
        /// </summary>
        public const string Context = "app_ee";
        public const string FILE_CONFIG = "conf.json";
        #endregion


        #region --- Common Tags ---
        #region --- Notification --- 
        /// <summary>
        /// Each REFRESH_* value and DELETE_CACHE_VERIFICA is its own name written out. A sender and
        /// a receiver that both use these constants therefore agree on the text.
        /// </summary>
        public const string PushDeviceToken = "PushDeviceToken";
        public const string REFRESH_ALIAS = "REFRESH_ALIAS";
        public const string REFRESH_ORDER_CARD = "REFRESH_ORDER_CARD";
        public const string REFRESH_TOP_BILLS = "REFRESH_TOP_BILLS";
        public const string REFRESH_PIANO_ATTIVO = "REFRESH_PIANO_ATTIVO";
        public const string REFRESH_CONSUMI_2G = "REFRESH_CONSUMI_2G";
        public const string DELETE_CACHE_VERIFICA = "DELETE_CACHE_VERIFICA";
        public const string REFRESH_PUSH_SUBSCRIPTION = "REFRESH_PUSH_SUBSCRIPTION";
        /// <summary>
        /// Gas is "Gas" and GAS further down is "gas". A case-sensitive comparison treats them as
        /// different values.
        /// </summary>
        public const string Gas = "Gas";
        public const string PERSONAL_ID = "personalId";
        public const string USERNAME = "username";
        /// <summary>
        /// These EXIST_* values are upper case. EXIST_EMAIL has the same text as EMAIL_TYPE,
        /// URL_EMAIL and EMAIL_TYPE_POST.
        /// </summary>
        public const string EXIST_EMAIL = "EMAIL";
        public const string EXIST_CF = "PERSONALID";
        public const string EXIST_PHONENUMBER = "PHONENUMBER";
        public const string MERGE = "MERGE";
        public const string FACEBOOK = "Facebook";
        public const string GOOGLE = "Google";
        public const string APPLE = "Apple";

        #endregion

        #region --- Request parameters Deeplink Multibill & PromoTerritoriale ---
        public const string POD = "pod";
        public const string DATE = "date";
        /// <summary>
        /// START_DATE/END_DATE are all lower case, while the *_CAMEL_CASE pair use an upper-case D.
        /// They differ only by case, so the one used must match the key spelling the other side
        /// expects.
        /// </summary>
        public const string START_DATE = "startdate";
        public const string END_DATE = "enddate";
        public const string START_DATE_CAMEL_CASE = "startDate";
        public const string END_DATE_CAMEL_CASE = "endDate";
        public const string CANALE = "canale";
        public const string KEY = "key";
        public const string DATA = "data";
        public const string SUPER_USER = "suserUsrCercaCanc";
        public const string OPTIONAL = "optional";
        public const string POD_PDR = "podPdr";
        public const string KEY_UBIEST_COMUNE = "stringaComune";
        public const string KEY_UBIEST_CANALE = "desc_canale";

        /// <summary>
        /// The trailing // codes are source comments only and are not part of the string value.
        /// </summary>
        public const string KEY_DEFAULT_DESC_ALERT_AUTOLETTURA = "Per l’offerta che hai sottoscritto non è prevista la possibilità di comunicare la lettura"; //0004
        public const string KEY_DEFAULT_DESC_ALERT = "Per l’offerta che hai sottoscritto non è prevista la possibilità di richiedere la rettifica della bolletta"; //0017

        public const string urlSolrivexColl = "https://rewards-stage.example/app/fallBack";
        public const string urlEvvanixPremiaProd = "https://rewards.example/app/fallBack";

        public const string TIPO_RICEVUTA_HTML = "2";
        #endregion


        #region --- Common json fields ---
        /// <summary>
        /// userProspectPuro starts in lower case and userProspectPuroNonCensito starts in upper
        /// case, so they are not one name with a suffix added.
        /// </summary>
        public const string userProspectPuro = "userProspectPuro";
        public const string userProspectPuroNonCensito = "UserProspectPuroNonCensito";
        public const string userActivation = "userActivation";
        #endregion

        #region --- Preferences messages ---

        /// <summary>
        /// These preference messages are kebab-case, while the ones at the Key Preferences region
        /// are upper-case with underscores. They are separate sets of values.
        /// </summary>
        public const string TOKEN_NULL_OR_EMPTY = "token-null-or-empty";
        public const string HEADER_NOT_ADDED = "header-not-added";
        public const string SECURE_HTTP_HEADER_ERROR = "secure-http-header-error";

        #endregion

        #endregion

        #region --- Key Preferences ---
        public const string TourInit = "tour_init";

        /// <summary>
        /// Each Login_* value is a separate storage key. Login_email ("Login_email") and
        /// Login_User_Email ("Login_user_email") are different keys, so a value written under one
        /// is not found under the other.
        /// </summary>
        public const string Login_token = "Login_token";
        public const string Login_email = "Login_email";
        public const string Login_User_Email = "Login_user_email";
        public const string Login_userUPN = "Login_userUPN";
        public const string Login_Social = "Login_Social";
        public const string Login_isStrongAuthenticated = "Login_isStrongAuthenticated";
        public const string Login_isLoyalty = "Login_isLoyalty";
        public const string Login_isWhiteListed = "Login_isWhiteListed";

        /// <summary>
        /// SuperUser is mutable, process-wide state. It reads false until some code assigns it, and
        /// every reader sees the latest assignment.
        /// </summary>
        public static Boolean SuperUser { get; set; } = false;
        /// <summary>
        /// Set_SuperUser is only a key string. Using it does not change the SuperUser property.
        /// </summary>
        public const string Set_SuperUser = "Set_SuperUser";

        public const string Non_Mostrare_Piu = "nmpOreFree";

        public const string PREFERENCE_NON_PRESENTE = "PREFERENCES_NON_PRESENTI";
        public const string TOKEN_NON_PRESENTE = "TOKEN_NON_PRESENTE_NELLE_PREFERENCES";
        public const string TOKEN_NON_DECODIFICATO = "TOKEN_NON_DECODIFICATO_DALLE_PREFERENCES";
        public const string TOKEN_RESET = "TOKEN_RESET_DOPO_LOGOUT";
        public const string LETTURA_NOUVA_CONFIG_NON_CORRETTA = "LETTURA_NOUVA_CONFIG_NON_CORRETTA";
        public const string LETTURA_PESENTE_CONFIG_NON_CORRETTA = "LETTURA_PESENTE_CONFIG_NON_CORRETTA";
        public const string ECCEZIONE_RECUPERO_DATO = "ECCEZIONE_RECUPERO_DATO";
        public const string SALVATAGGIO_NOUVA_CONFIG_OK = "SALVATAGGIO_NOUVA_CONFIG_OK";
        /// <summary>
        /// TOKEN_REMOVED uses the same "-" text as EMPTY_CONSUMPTION and MINUS, so a stored "-"
        /// cannot be traced back to one of them by its value alone.
        /// </summary>
        public const string TOKEN_REMOVED = "-";
        public const string TOKEN_CAMPO_VUOTO = "TOKEN_CAMPO_VUOTO";
        public const string CF_REGISTRATO = "CF_REGISTRATO";
        public const string GOTO_NUMBERPHONE = "GOTO_NUMBERPHONE";
        public const string Fattibilita2g_processName_value = "CAMBIO_FASCIA";
        public const string Iscrizione_Loyalty_First_Opening = "Iscrizione_Loyalty_First_Opening";
        #endregion


        #region --- Date  formats ---
        /// <summary>
        /// In .NET custom date formats, "/" is replaced by the current culture's date separator.
        /// Output therefore shows slashes only under cultures whose separator is "/", or when a
        /// culture with that separator is passed explicitly.
        /// </summary>
        public const string FORMAT_DATE_IT = "dd/MM/yyyy";
        /// <summary>
        /// In this verbatim string, "\:" makes each colon literal, so the culture's time separator
        /// is not substituted. "ffffff" writes six fractional-second digits. "T" and "Z" are not
        /// format specifiers and are copied as text, which means the format does not convert the
        /// value to UTC.
        /// </summary>
        public const string FORMAT_DATE_QUESTIONS = @"yyyy-MM-ddTHH\:mm\:ss.ffffffZ";
        /// <summary>
        /// This layout is always eight digits, year then month then day. FORMAT_DATE_SUBSCRIPTION
        /// has the same text.
        /// </summary>
        public const string FORMAT_DATE_ORE_FREE = "yyyyMMdd";
        /// <summary>
        /// "MMM" and "MMMM" give the abbreviated and the full month name in the culture used for
        /// formatting, so the text changes with that culture.
        /// </summary>
        public const string FORMAT_PERIODO = "MMM";
        public const string FORMAT_PERIODO_FULL = "MMMM";

        /// <summary>
        /// This is the year-month-day layout with hyphens. FORMAT_QRCODE has the same text, so both
        /// parse and print identically.
        /// </summary>
        public const string FORMAT_ARCHIVIO_PARSE = "yyyy-MM-dd";
        /// <summary>
        /// The dots are literal characters, not culture separators. FORMAT_UPDATE_DATE has the same
        /// text.
        /// </summary>
        public const string FORMAT_POINT = "dd.MM.yyyy";
        public const string FORMAT_QRCODE = "yyyy-MM-dd";
        /// <summary>
        /// This layout has no day. When DateTime.ParseExact parses six digits with it, the result
        /// falls on day 1 of that month at midnight.
        /// </summary>
        public const string FORMAT_SUBSCRIPTION = "yyyyMM";
        public const string FORMAT_DATE_SUBSCRIPTION = "yyyyMMdd";
        /// <summary>
        /// This layout is a fixed eight digits, day then month then year, with no separators.
        /// </summary>
        public const string FORMAT_DATE_2G_CONSUMPTION = "ddMMyyyy";
        public const string FORMAT_UPDATE_DATE = "dd.MM.yyyy";

        /// <summary>
        /// S here has the same text as DESCRIPTION_TIPO_FATTURA_S.
        /// </summary>
        public const string F = "F";
        public const string R = "R";
        public const string S = "S";
        public const string RICEVUTA = "Ricevuta";
        public const string ORDINARIA = "ORDINARIA";
        public const string FatturaPianoRientroStart = "8";
        #endregion

        #region --- bills tag ---
        /// <summary>
        /// The BOLLETTA_* statuses are upper case and the Fattura_* ones are lower case, so an
        /// ordinal comparison never matches across the two sets. BOLLETTA_DA_PAGARE_ONLINE
        /// ("...PAGABILI...") and BOLLETTA_NON_PAGABILE_ONLINE ("...PAGABILE...") differ by one
        /// letter.
        /// </summary>
        public const string BOLLETTA_DA_PAGARE = "DA PAGARE";
        public const string BOLLETTA_DA_PAGARE_ONLINE = "NON PAGABILI ONLINE";
        public const string BOLLETTA_PAGATA = "PAGATA";
        public const string BOLLETTA_RATA_IN_BOLLETTA = "RATA IN BOLLETTA";
        public const string BOLLETTA_STORNATA = "STORNATA";
        public const string BOLLETTA_ADDEBITO = "ADDEBITO SU CC";
        public const string BOLLETTA_IN_PAGAMENTO = "IN PAGAMENTO";
        /// <summary>
        /// These two statuses are single letters, not phrases like the others in this region.
        /// </summary>
        public const string BOLLETTA_DIMOSTRATO_PAGAMENTO = "D";
        public const string BOLLETTA_BLOCCO_AL_SOLLECITO_ATTIVO = "N";
        public const string BOLLETTA_ADDEBITO_IN_VERIFICA = "ADDEBITO IN VERIFICA";
        public const string BOLLETTA_ACCREDITO = "ACCREDITO SU CC";
        public const string BOLLETTA_NON_PAGABILE_ONLINE = "NON PAGABILE ONLINE";
        public const string BOLLETTA_RATEIZZATA = "RATEIZZATA";
        public const string BOLLETTA_ATTESA_RIACCREDITO_RIMBORSO = "IN ATTESA DI RIACCREDITO/RIMBORSO";
        public const string BOLLETTA_RIACCREDITATA_RIMBORSATA = "RIACCREDITATA/RIMBORSATA";
        public const string BOLLETTA_NULLA_DA_PAGARE = "NULLA DA PAGARE";
        public const string BOLLETTA_ADDEBITATA_IN_BOLLETTA = "ADDEBITATA IN BOLLETTA";

        public const string PDF_DEFAULT = "Scarica PDF";
        public const string BollettaPdfFileName = "fatturaEvvanix.pdf";

        /// <summary>
        /// Fattura_pagabile and Fattura_da_pagare_old have the same text, and so do Rata_Pagabile
        /// and Rata_da_pagare_old.
        /// </summary>
        public const string Fattura_pagabile = "fattura pagabile";
        public const string Fattura_Pagata = "pagata";
        public const string Fattura_Pagata_old = "fattura pagata";
        /// <summary>
        /// Rata_gia_pagata has the same text as Fattura_Pagata. Likewise Rata_in_pagamento equals
        /// Fattura_in_pagamento and Rata_da_pagare equals Fattura_da_pagare, so a match on any of
        /// these strings matches its pair too.
        /// </summary>
        public const string Rata_gia_pagata = "pagata";
        public const string Rata_gia_pagata_old = "rata già pagata";
        public const string Rata_Pagabile = "rata pagabile";
        public const string Fattura_annullata = "annullata";
        public const string Fattura_domiciliata_su_conto_corrente_postale = "domiciliata su conto corrente postale";
        public const string Fattura_domiciliata_su_conto_corrente_bancario = "domiciliata su conto corrente bancario";
        public const string Fattura_domiciliata_su_carta_di_credito = "domiciliata su carta di credito";
        public const string Fattura_rimborsata_o_compensata = "rimborsata";
        public const string Fattura_non_pagabile_on_line = "non pagabile";
        public const string Fattura_rateizzata = "rateizzata";
        public const string Fattura_piano_rientro = "fattura inserita in piano di rientro";
        public const string Fattura_in_lavorazione = "da riaccreditare o rimborsare";
        public const string Fattura_in_lavorazione_old = "fattura in lavorazione";
        public const string Fattura_in_pagamento = "in pagamento";
        public const string Rata_in_pagamento = "in pagamento";
        public const string Fattura_da_pagare = "da pagare";
        public const string Fattura_da_pagare_old = "fattura pagabile";
        public const string Rata_da_pagare_old = "rata pagabile";
        public const string Rata_da_pagare = "da pagare";
        public const string Rata_da_pagare_new = "rata da pagare";
        public const string Rata_Addebitata_In_Bolletta = "addebitata in bolletta";
        public const string Rata__InAddebito_Su_Bolletta = "in addebito su bolletta";
        public const string Non_valorizzato = "nulla da pagare";
        public const string AddebitoFatturadiCiclo = "addebito in fattura di ciclo";
        public const string AddebitoConBollettino = "addebito con bollettino";

        #endregion

        #region --- link dinamici --

        /// <summary>
        /// These are Italian display labels. An exact comparison against them depends on the case
        /// and spacing shown here.
        /// </summary>
        public const string vai_al_sito = "Vai al sito";
        public const string chiamaci = "Chiamaci";
        public const string trovaci = "Trovaci";
        public const string link_dinamico = "Link Dinamico";
        public const string chiama_numero = "Chiama numero";
        public const string evvanix_premia = "enelpremia";
        public const string offerta_fibra = "apriOffertaFibra";
        /// <summary>
        /// The LINK_* values are their own names written out.
        /// </summary>
        public const string LINK_INT = "LINK_INT";
        public const string LINK_EXT = "LINK_EXT";
        public const string LINK_WEBVIEW_INT = "LINK_WEBVIEW_INT";
        /// <summary>
        /// These are char constants, not strings. They compare against a single character, such as
        /// the result of indexing a string.
        /// </summary>
        public const char LINKDINAMIC_ACTION_OUT = 'o';
        public const char CHAR_OR = '|';
        #endregion

        #region --- Deeplink ---
        /// <summary>
        /// The value has no "://", so building a link takes the value plus "://" plus the path.
        /// </summary>
        public const string APP_PROTOCOl = "enelenergia";
        public const string APP_BASE_URL = "*";
        public const string INTENT_KEY_NAVIGATION_IS_FROM_PUSH = "NAVIGATION_IS_FROM_PUSH";
        public const string PUTEXTRA_DEEPLINK_DATASTRING = "PUTEXTRA_DEEPLINK_DATASTRING";
        public const string PUTEXTRA_CURRENT_NOTIFICATION = "PUTEXTRA_CURRENT_NOTIFICATION";
        public const string PUTEXTRA_DEEPLINK_TYPE = "PUTEXTRA_DEEPLINK_TYPE";
        /// <summary>
        /// SCADENZABOLLETTA and SCADENZARATA hold shorter texts than their names. PROMOSPOT and
        /// PROMOSPOT_1 are two different texts. AUTOLETTURA and BOLLETTAWEB have the same text as
        /// DISPOSITIVE_AUTOLETTURA_KEY and DISPOSITIVE_BOLLETTAWEB_KEY.
        /// </summary>
        public const string AUTOLETTURA = "AUTOLETTURA";
        public const string BOLLETTAWEB = "BOLLETTAWEB";
        public const string SCADENZABOLLETTA = "SCADBOLLETTA";
        public const string HOMEPAGE = "HOMEPAGE";
        public const string SCADENZARATA = "SCADRATA";
        public const string PROMOSPOT = "PROMOZIONESPOT";
        public const string PROMOSPOT_1 = "PROMOSPOT";
        public const string LOYALTY = "LOYALTY";
        public const string DOMANDE_FREQUENTI = "DOMANDE_FREQUENTI";
        public const string PUSH_TAG_NEWS = "NEWS";
        public const string SOGLIAPUNTI = "SOGLIAPUNTI";
        public const string CALLMEBACK = "CALLMEBACK";
        /// <summary>
        /// These section codes mix Italian words and underscores, and the first letter is upper
        /// case.
        /// </summary>
        public const string CODE_LOYALTY_SECTION = "Sezione_Loyalty";
        public const string CODE_LOYALTY_SECTION_ENROLL = "Iscrizione_Loyalty";
        public const string CODE_LOYALTY_NOTIFICATIONS_SECTION = "Sezione_Notifiche";
        public const string CODE_HOME_SECTION = "Sezione_Home";

        public const string DEEPLINK_LOYALTY_ENROLL_SECTION = "loyaltyenroll";
        public const string DEEPLINK_QUERYSTRING_UNICACODE = "unicacode";
        /// <summary>
        /// The two *_ID_* values include the "=", so appending a value needs no separator. For
        /// example, DEEPLINK_QUERYSTRING_ID_SECTION + DEEPLINK_HOME_SECTION gives "section=home".
        /// DEEPLINK_QUERYSTRING_UNICACODE is the same name without "=".
        /// </summary>
        public const string DEEPLINK_QUERYSTRING_ID_SECTION = "section=";
        public const string DEEPLINK_QUERYSTRING_ID_UNICACODE = "unicacode=";

        /// <summary>
        /// These deeplink section tokens are all lower case with no separators.
        /// </summary>
        public const string DEEPLINK_NOVITA = "novita";
        public const string DEEPLINK_SUPPORTO = "supporto";
        public const string DEEPLINK_ACCOUNT = "account";
        public const string DEEPLINK_SCOPRI_PERCHE = "perche";
        public const string DEEPLINK_FORNITURE = "forniture";
        public const string DEEPLINK_HOME_SECTION = "home";
        public const string DEEPLINK_LOYALTY_SECTION = "loyalty";
        public const string DEEPLINK_LEAD_A_CALDO = "leadacaldo";
        public const string DEEPLINK_LANDING_MOGE = "landingmoge";
        public const string DEEPLINK_LANDING_BOLLETTA_WEB = "landingbollettaweb";
        public const string DEEPLINK_LANDING_AUTOLETTURA = "landingautolettura";
        public const string DEEPLINK_FAQ = "faq";
        public const string DEEPLINK_RECUPERA = "recupera";


        public const string DEEPLINK_PROFILO_UNICO = "profilounico";

        public const string DEEPLINK_KEY = "deep_link";
        public const string GO_TO_CONSENTS_FROM_EUMETRA_KEY = "GO_TO_CONSENTS_FROM_EUMETRA_KEY";
        public const string GO_TO_PROFILO_UNICO_KEY = "GO_TO_PROFILO_UNICO_KEY";


        public const int NOTIFICATION_REQUEST_CODE = 103;
        /// <summary>
        /// These paths start with "/", and FORNITURE_FIBRA also ends with one. Joining them to a
        /// base that already ends in "/" produces a double slash.
        /// </summary>
        public const string LOYALTY_ONBOARDING = "/loyalty/onboarding";
        public const string MGM_LANDING = "/mgm/landing";
        public const string FORNITURE_FIBRA = "/forniture/offertefibra/";
        public const string PUSH_TAG_SUBSCRIPTION = "SUBSCRIPTION";
        public const string PUSH_TAG_ACCOUNT = "ACCOUNT";
        public const string PUSH_TAG_SUPPORTO = "SUPPORT";
        public const string PUSH_TAG_GENERIC = "GENERICHE";
        public const string PUSH_TAG_TECNICHE = "TECNICHE";
        public const string CODE_ACCOUNT_SECTION = "Sezione_Account";
        public const string CODE_SUPPORT_SECTION = "Sezione_Supporto";
        /// <summary>
        /// Unlike DEEPLINK_FAQ, this value is a complete URI with its own scheme, and that scheme
        /// differs from APP_PROTOCOl's value.
        /// </summary>
        public const string DEEPLINK_FAQ_VOIP = "evvanix://faq";
        #endregion

        #region --- Push ---
        /// <summary>
        /// Android identifies a notification channel by its id. Changing CHANNEL_ID_ANDROID creates
        /// a separate channel rather than changing the one already registered on a device.
        /// </summary>
        public const string CHANNEL_ID_ANDROID = "evvanix_channel_01";
        public const string CHANNEL_NAME_ANDROID = "Notifiche";
        public const string CHANNEL_DESCRIPTION_ANDROID = "Notifiche gestionali e commerciali";
        public const string CHANNEL_GROUP_ID_ANDROID = "evvanix_group_01";
        public const string CHANNEL_GROUP_ANDROID = "Notifiche Evvanix Energia";

        #endregion --- Eumetra ---

        #region --- Eumetra header ---
        /// <summary>
        /// "token" is also the value of SOLRIVEX_TOKEN and CHAT_HEROKU_TOKEN, and the tid/sid names
        /// repeat in the chat region.
        /// </summary>
        public const string EUMETRA_HEROKU_TOKEN = "token";
        public const string EUMETRA_TID = "tid";
        public const string EUMETRA_SID = "sid";
        /// <summary>
        /// These upper-case header names have the same text as CHAT_NOME_DISPOSITIVO,
        /// CHAT_OS_MOBILE and CHAT_APP_VER.
        /// </summary>
        public const string EUMETRA_NOME_DISPOSITIVO = "NOME_DISPOSITIVO";
        public const string EUMETRA_OS_MOBILE = "OS_MOBILE";
        public const string EUMETRA_APP_VER = "APP_VER";
        public const int MAX_RECORD_STORE = 10;
        public const string CD_TREATMENT = "codice_treatment";
        public const string COD_FISC = "codice_fiscale";
        #endregion

        #region --- Header Content Types ---

        /// <summary>
        /// This is a standard MIME type string.
        /// </summary>
        public const string CONTENT_TYPE_TEXT_PLAIN = "text/plain";
        public const string SIA_ESITO_KO_DEFAULT = "ERR_GENERICO_999";

        public const string DEFAULT_CAMBIO_PIANO_SCEGLI_TU_KO = "DEFAULT_CAMBIO_PIANO_SCEGLI_TU_KO";
        #endregion

        #region --- WebView Methods --
        public const string DEMO_URL = "file:///android_asset/testFE.html";

        /// <summary>
        /// The webview action names are camelCase. An action is recognised only when the incoming
        /// text matches one of these exactly.
        /// </summary>
        public const string OPEN_PDF_ACTION = "openPdf";
        public const string DO_LOGIN_ACTION = "doLogin";
        public const string DOWNLOAD_COUPON = "downloadCoupon";
        public const string RESERVATION_ACTION = "reservation";
        public const string EXT_LINK_ACTION = "extLink";
        public const string SHOW_TEXT_ACTION = "showText";
        public const string SHOW_LOADER_ACTION = "showLoader";
        public const string HIDE_LOADER_ACTION = "hideLoader";
        public const string CLOSE_ACTION = "close";
        public const string OPEN_GAME_ACTION = "openGame";
        public const string GET_LOCATION_ACTION = "getLocation";
        public const string LOG_PATH_ACTION = "logPath";
        public const string RICHIAMA_ACTION = "richiama";
        public const string SHARE_ACTION = "share";
        public const string FIBRA_MELITA_ACTION = "fibraDiMelita";
        public const string SHOW_INAPPREVIEW_ACTION = "showInAppReview";

        public const string CMS_KEY = "CMS";
        public const string SOLRIVEX_ACC_ID = "accountId";
        public const string SOLRIVEX_TOKEN = "token";
        public const string SOLRIVEX_RULES = "Regolamento";

        public const string CF = "cf"; //id

        public const string MOBILE = "mobile";

        /// <summary>
        /// CANALE_APP, CANALE_SAP and TOKEN_TYPE all hold "M".
        /// </summary>
        public const string MOBILE_APP = "APP";
        public const string CANALE_APP = "M";
        public const string CANALE_SAP = "M";

        /// <summary>
        /// This is lower-case "true". In .NET, true.ToString() returns "True", so comparing that
        /// result with this constant by ordinal equality fails.
        /// </summary>
        public const string TRUE = "true";

        /// <summary>
        /// These form two key/value pairs: PLATFORM_APP with PLATFORM_EE_VALUE, and SMARTPHONE_KEY
        /// with SMARTPHONE_VALUE.
        /// </summary>
        public const string PLATFORM_APP = "platform";
        public const string PLATFORM_EE_VALUE = "app_ee";
        public const string SMARTPHONE_KEY = "disp";
        public const string SMARTPHONE_VALUE = "S";

        /// <summary>
        /// USER_UPN ("userUpn") and USER_UPN_CHAT ("userUPN") differ only in case. USERUPN in the
        /// payments region equals USER_UPN.
        /// </summary>
        public const string USER_UPN_CRYPT = "userUPNCrypt";
        public const string USER_UPN = "userUpn";
        public const string USER_UPN_CHAT = "userUPN";

        /// <summary>
        /// These are URI scheme prefixes: "tel:" for dialling, "geo:" for Android map intents,
        /// "market:" for the Android store and "itms-apps:" for the iOS App Store. URL_MAPS_IOS is
        /// a host name, not a scheme.
        /// </summary>
        public const string URL_TEL = "tel:";
        public const string URL_MAPS_ANDROID = "geo:";
        public const string URL_MAPS_IOS = "maps.apple.com";
        public const string URL_MARKET_ANDROID = "market:";
        public const string URL_MARKET_IOS = "itms-apps:";

        public const string COPY_AND_PAST_TEXT = "copyAndPastText";

        public const string PAYMENT_DATA = "paymentData";
        public const string KEY_EVVANIX_FORM_PRENOTAZIONE_FIND_US = "EVVANIX_FORM_PRENOTAZIONE_FIND_US";
        public const string KEY_WebViewBaseUrl_COLL = "WEBVIEWBASEURL_COLL";
        public const string KEY_WebViewBaseUrl_PROD = "WEBVIEWBASEURL_PROD";
        public const string GETDISP_SERVICE_VERSION_2 = "2";
        /// <summary>
        /// ANDROID and iOS are static readonly, so C# does not accept them as switch case labels,
        /// which must be constants. They also use different casing from SDFC_IOS and SDFC_DROID.
        /// </summary>
        public const string SDFC_IOS = "IOS";
        public const string SDFC_DROID = "DROID";
        public static readonly string ANDROID = "ANDROID";
        public static readonly string iOS = "iOS";

        public const string PIXEL_RESOURCE = "pixel";
        /// <summary>
        /// This link starts with the same scheme as URL_MARKET_IOS.
        /// </summary>
        public static readonly string itunesLink = "itms-apps://itunes.apple.com/app/evvanix-energia/idYOUR_APP_STORE_ID?mt=8";
        #endregion

        #region --- Dispositive --

        /// <summary>
        /// The DISPOSITIVE_*_KEY values are upper-case codes. Some of them equal the deeplink type
        /// constants above.
        /// </summary>
        public const string UNSUPPORTED_SCHEME = "unsupportedscheme";
        public const string DISPOSITIVE_AUTOLETTURA_KEY = "AUTOLETTURA";
        public const string DISPOSITIVE_BOLLETTAWEB_KEY = "BOLLETTAWEB";
        public const string DISPOSITIVE_MODALITAPAGAMENTO_KEY = "MMP";
        public const string DISPOSITIVE_CONTATTICONSENSI_KEY = "MOGE";
        public const string DISPOSITIVE_MGM_KEY = "MGM";
        public const string DISPOSITIVE_RETTIFICA_KEY = "RETTIFICA";
        public const string DISPOSITIVE_RATEIZZA_KEY = "RATEIZZA";
        public const string DISPOSITIVE_RICEVUTAWEB_KEY = "RICEVUTAWEB";

        /// <summary>
        /// Most of these are camelCase keys, several in Android/iOS pairs. The iOS suffix is not
        /// written the same way across pairs ("iOS", "IOS", "Ios"), so each pair has to be used as
        /// written.
        /// </summary>
        public const string DISSERVICE_ORDER_KEY = "orderCard";
        public const string DISSERVICE_LeadACaldo_KEY = "leadACaldo";
        public const string DISSERVICE_EUMETRA_KEY_ANDROID = "eumetraAndroid";
        public const string DISSERVICE_EUMETRA_KEY_IOS = "eumetraiOS";
        public const string DISSERVICE_EXTRA = "manutenzioneStraordinaria";
        public const string CLOSE_OVERLAY_2G = "closeOverlay2G";
        public const string DISSERVICE_EMAIL_RICEVUTA = "modificaEmailRicevuta";
        public const string BLOCCO_TRACKING_FIBRA_KEY = "trackingFibra";
        public const string DISSERVICE_FIBRA_WEB_KEY = "fibraWeb";
        public const string BLOCCO_KEY_AB = "archivioBollette";
        public const string BLOCCO_KEY_SCEGLI_TU = "scegliTu";
        public const string BLOCCO_QRCODE = "qrcode";
        public const string BLOCCO_PHONE_NUMBER = "numberPhone";
        public const string BLOCCO_ORE_FREE_CHECK = "checkOreFree";
        public const string ABILITAZIONE_MESSENGER_SCRIVICI = "messengerScrivici";
        public const string PUSH_OVERLAY_EXTRA = "pushOverlayExtra";
        public const string PUSH_OVERLAY_COUNTER = "pushOverlayCounter";

        public const string DTM_JS_PATH = "DTM_JS_PATH";
        public const string DISSERVICE_GESTISCI_ORE_FREE = "gestisciOreFree";
        public const string DISSERVICE_CAMBIA_PIANO = "cambiaPiano";
        public const string DISSERVICE_VISUALIZZA_ALTRI_PIANI = "visualizzaAltriPiani";
        /// <summary>
        /// "Conferma" here has the same text as CONFIRM_BUTTON and other button labels.
        /// </summary>
        public const string VERIFICA_CAMBIO_PIANO_SCEGLI_TU = "Verifica";
        public const string CONFERMA_CAMBIO_PIANO_SCEGLI_TU = "Conferma";
        public const string CAMBIO_PIANO_SCEGLI_TU_DISSERVICE_KEY_ANDROID = "scegliTuAndroid";
        public const string CAMBIO_PIANO_SCEGLI_TU_DISSERVICE_KEY_IOS = "scegliTuIos";
        public const string CAMBIO_PIANO_SCEGLI_TU_DISPOSITIVA_TITLE = "Visualizza il tuo piano attivo";
        public const string CAMBIO_PIANO_SCEGLI_TU_DISPOSITIVA_SUBTITLE = "Qui puoi cambiare gratis il tuo piano";

        public const string CAMBIO_PIANO_SCEGLI_TU_STEP_PROCESSO_API_KEY = "stepProcesso";

        public const string DISSERVICE_CHAT_ANDROID = "chatAndroid";
        public const string DISSERVICE_CHAT_IOS = "chatIOS";
        public const string DISSERVICE_CHAT_ANDROID_PRELOGIN = "chatAndroidPrelogin";
        public const string DISSERVICE_CHAT_IOS_PRELOGIN = "chatIOSPrelogin";

        public const string DISSERVICE_REGISTRAZIONE_ANDROID = "registrazioneAndroid";
        public const string DISSERVICE_REGISTRAZIONE_IOS = "registrazioneIOS";
        public const string DISSERVICE_RECUPERA_USERNAME_ANDROID = "recuperaUsernameAndroid";
        public const string DISSERVICE_RECUPERA_USERNAME_IOS = "recuperaUsernameIOS";
        public const string DISSERVICE_RECUPERA_PASSWORD_ANDROID = "recuperaPasswordAndroid";
        public const string DISSERVICE_RECUPERA_PASSWORD_IOS = "recuperaPasswordIOS";
        public const string DISSERVICE_MULTIBILL_ANDROID = "multibillAndroid";
        public const string DISSERVICE_MULTIBILL_IOS = "multibilliOS";

        #endregion

        #region --- Track Analytics ---
        #region --- MODALITA DI PAGAMENTO ---
        /// <summary>
        /// The analytics names are lower case and write "modalita" without an accent.
        /// MODALITA_PAGAMENTO_TITLE uses "Modalità", so the two never compare equal.
        /// </summary>
        public const string DISPOSITIVE_NAME_MODALITAPAGAMENTO_ANALYTICS = "modalita di pagamento modifica";
        public const string DISPOSITIVE_NAME_MODALITAPAGAMENTO_ATTIVAZIONE_ANALYTICS = "modalita di pagamento attivazione";
        public const string DISPOSITIVE_NAME_MODALITAPAGAMENTO_REVOCA_ANALYTICS = "modalita di pagamento revoca";

        /// <summary>
        /// This value has the same text as MODALITA_PAGAMENTO_REVOCA_CARTA.
        /// </summary>
        public const string DISPOSITIVE_NAME_MODALITAPAGAMENTO_REVOCA_CDC_ANALYTICS = "revoca carta";

        public const string DISPOSITIVE_NAME_BOLLETTAWEB_ANALYTICS = "bollettaweb modifica app";
        public const string DISPOSITIVE_NAME_BOLLETTAWEB_ATTIVA_ANALYTICS = "bollettaweb attivazione app";
        public const string DISPOSITIVE_NAME_BOLLETTAWEB_REVOCA_ANALYTICS = "bollettaweb revoca app";


        public const string MODALITA_PAGAMENTO_PAGENAME = "modalitaPagamentoInizio";
        /// <summary>
        /// The trailing colon makes this a prefix. For example, appending
        /// MODALITA_PAGAMENTO_ATTIVA_CARTA gives "modalita di pagamento:attiva carta".
        /// </summary>
        public const string MODALITA_PAGAMENTO_PAGENAME_OPERAZIONE = "modalita di pagamento:";
        public const string MODALITA_PAGAMENTO_SECTION = "forniture";
        public const string MODALITA_PAGAMENTO_SOTTO_SEZIONE_TITLE = "eeSottosezione";
        public const string MODALITA_PAGAMENTO_SOTTO_SEZIONE_DESCRIPTION = "modalita di pagamento";
        public const string MODALITA_PAGAMENTO_SORGENTE = "modalita di pagamento";
        public const string MODALITA_PAGAMENTO_DISPOSITIVA = "eeDispositiva";
        public const string MODALITA_PAGAMENTO_ATTIVA_CARTA = "attiva carta";
        public const string MODALITA_PAGAMENTO_ATTIVA_PAYPAL = "attiva paypal";
        public const string MODALITA_PAGAMENTO_ATTIVA_CC = "attiva cc";
        public const string MODALITA_PAGAMENTO_MODIFICA_CARTA = "modifica carta";
        public const string MODALITA_PAGAMENTO_MODIFICA_PAYPAL = "modifica paypal";
        public const string MODALITA_PAGAMENTO_MODIFICA_CC = "modifica cc";
        public const string MODALITA_PAGAMENTO_REVOCA_CARTA = "revoca carta";
        public const string MODALITA_PAGAMENTO_REVOCA_PAYPAL = "revoca paypal";
        public const string MODALITA_PAGAMENTO_REVOCA_CC = "revoca cc";
        public const string INFORMATIVA_RINNOVO = "informativa di rinnovo";
        public const string NESSUNA_INFORMATIVA = "nessuna informativa";

        #endregion
        #endregion

        #region  --- Actions --

        public const string RATEIZZA_TITLE = "Rateizza bolletta";
        public const string RATEIZZA_SUBTITLE = "Crea piano di rientro";

        public const string MODALITA_PAGAMENTO_TITLE = "Modalità di pagamento";

        public const string CAMBIA_PIANO_TITLE = "Cambia piano";
        public const string CAMBIA_PIANO_SUBTITLE = "Scegli il piano più adatto a te";

        public const string INDIRIZZO_EMAIL_TITLE = "Indirizzo e-mail di recapito";
        public const string INDIRIZZO_EMAIL_SUBTITLE = "Gestisci l'e-mail delle ricevute mensili";

        /// <summary>
        /// Texts that contain tags such as &lt;b&gt; and &lt;br&gt; need a view that renders HTML.
        /// Shown as plain text, the tags appear literally.
        /// </summary>
        public const string REGISTRATION_TYP_TITLE = "<b>Grazie!</b>";
        /// <summary>
        /// {0} is a composite format item that string.Format fills with the address. The rest is
        /// HTML, so a literal brace added to this text would make string.Format throw.
        /// </summary>
        public const string REGISTRATION_TYP_SUBTITLE = "Il tuo Profilo Unico è stato creato. <br><br>Abbiamo inviato un messaggio all'indirizzo: <br><b>{0}</b> <br><br><b>Controlla l'email e clicca sul link</b> di conferma per attivare il tuo Profilo Unico e accedere a tutti i servizi digitali dell'App e dell'Area Clienti su utility.example <br><br>Per <b>velocizzare</b> l'accesso, potrai impostare il <b>riconoscimento del tuo viso o impronta digitale</b> (se compatibili con il tuo dispositivo).";
        public const string REGISTRATION_TYP_BUTTON = "Chiudi";

        #endregion

        #region --- HTML Dynamic ---
        public const string HTML_DYNAMIC = "HTML_DYNAMIC";
        public const string VERSIONE_HTML = "2";

        public const string HTML_SFDC_EVENT_ONLOADCOMPLETED = "onLoadCompleted";
        public const string HTML_SFDC_EVENT_SEND_TO_CONTAINER = "sendToContainer";
        public const string HTML_SFDC_EVENT_ON_CALL_XAMARIN_FROM_JS = "onCallXamarinFromJs";

        /// <summary>
        /// These outcome types are lower case. The SFDC_TIPO_OP_* values below are capitalised,
        /// while TRACK_TIPO_OP_* are lower-case short verbs.
        /// </summary>
        public const string SFDC_TIPOLOGIA_ESITO_TECNICO = "tecnico";
        public const string SFDC_TIPOLOGIA_ESITO_FUNZIONALE = "funzionale";
        public const string SFDC_TIPOLOGIA_ESITO_TIMEOUT = "timeout";

        public const string SFDC_TIPO_OP_Azione = "Azione";
        public const string SFDC_TIPO_OP_Attivazione = "Attivazione";
        public const string SFDC_TIPO_OP_Variazione = "Variazione";
        public const string SFDC_TIPO_OP_Modifica = "Modifica";
        public const string SFDC_TIPO_OP_Revoca = "Revoca";
        public const string KO_SFDC_13 = "SFDC-13";
        public const string KO_SFDC_12 = "SFDC-12";

        public const string TRACK_TIPO_OP_Attivazione = "attiva";
        public const string TRACK_TIPO_OP_Modifica = "modifica";
        public const string TRACK_TIPO_OP_Revoca = "revoca";

        public const string SFDC_CODE_CANC_DIS_BW_MASTER = "CRM-00048";
        public const string SFDC_CODE_CANC_MMP_MASTER = "CRM-00022";
        public const string SFDC_CODE_OK_DIS_MMP = "CRM-00021";
        public const string SFDC_CODE_OK_UPDATE_MAD_MASTER = "CRM-00025";
        public const string SFDC_CODE_OK_UPDATE_MMP = "CRM-00040";
        public const string SFDC_CODE_OK_UPDATE_BW = "CRM-00045";

        /// <summary>
        /// GENERIC_ERROR_TITLE_ALERT and ERROR_CONFIG_FILE have the same text.
        /// </summary>
        public const string GENERIC_ERROR_TITLE_ALERT = "Si è verificato un errore generico. Si prega di riprovare più tardi, grazie.";
        public const string GENERIC_ERROR_MESSAGE_ALERT_SFDC = "Non siamo riusciti a recuperare l’esito dell’operazione.Ti preghiamo di verificare più tardi!";

        /// <summary>
        /// This template has three format items. string.Format(PromoShareMgmMessageEmail, code,
        /// link, infoLink) puts the code at {0}, the link at {1} and the info link at {2}. Passing
        /// fewer than three arguments throws FormatException.
        /// </summary>
        public const string PromoShareMgmMessageEmail = "Ciao, utilizzando il codice amico {0} riceverai un bonus di 30 euro per ogni contratto di fornitura di energia elettrica/gas che concluderai con Evvanix Energia. Clicca qui {1} e approfittane subito! Per maggiori informazioni visita la sezione dedicata {2}.";
        public const string PromoShareMgmSubject = "Il tuo Codice Amico";

        #endregion
        #region --- Analytics ---

        /// <summary>
        /// This template takes four format items, so string.Format needs at least four arguments.
        /// </summary>
        public const string TIME_TRACK_SFDC_LOG_FORMAT = "processId[{0}] dispositive[{1}] phase[{2}] millis[{3}]";
        /// <summary>
        /// The markers "payloadStart-&gt;" and "&lt;-payloadEnd" surround the fourth argument, so
        /// the payload's bounds can be found in a log line even when it contains spaces or
        /// brackets.
        /// </summary>
        public const string PUSH_NOTIFICATION_LOG_FORMAT = "os[{0}] deviceModel[{1}] localTime[{2}] payloadStart->{3}<-payloadEnd";

        #endregion

        #region --- Tracking Trovaci ---
        /// <summary>
        /// Several TROVACI_* constants share one code. TRV-001 is used four times and TRV-004 four
        /// times, so the code alone does not tell which of those actions was recorded.
        /// </summary>
        public const string TROVACI_HOME = "GNR-002";
        public const string TROVACI_FOOTER = "GNR-003";
        public const string TROVACI_SEL_POSIZIONE = "TRV-001";
        public const string TROVACI_TAP_PUNTI_EVVANIX = "TRV-001";
        public const string TROVACI_TAP_PUNTI_ENELDRIVE = "TRV-001";
        public const string TROVACI_TAP_PARTNER_ENELMIA = "TRV-001";
        public const string TROVACI_RICERCA_PARTNER = "TRV-002";
        public const string TROVACI_VIS_LISTA_PDI = "TRV-003";
        public const string TROVACI_VIS_DET_PDI = "TRV-004";
        public const string TROVACI_TAP_GUIDAMI_MAPPA = "TRV-004";
        public const string TROVACI_CALCOLA_PERCORSO = "TRV-004";
        public const string TROVACI_RICHIEDI_APPUNTAMENTO_TAP = "TRV-004";

        #endregion



        public const string ERROR_CONFIG_FILE = "Si è verificato un errore generico. Si prega di riprovare più tardi, grazie.";

        #region --- Request actions ---
        /// <summary>
        /// Request action names are camelCase and are matched exactly.
        /// REQUEST_ACTION_GENCODE_PROCESS's value does not follow its name.
        /// </summary>
        public const string REQUEST_ACTION_ABORT_PROCESS = "abortProcess";
        public const string REQUEST_ACTION_START_LOADING = "startLoading";
        public const string REQUEST_ACTION_STOP_LOADING = "stopLoading";
        public const string REQUEST_ACTION_TRACK_ANALYTICS = "trackAnalytics";
        public const string REQUEST_ACTION_START_PROCESS = "startProcess";
        public const string REQUEST_ACTION_END_PROCESS = "endProcess";
        public const string REQUEST_ACTION_LOG_PROCESS = "logProcess";
        public const string REQUEST_ACTION_SHARE_PROCESS = "shareProcess";
        public const string REQUEST_ACTION_GENCODE_PROCESS = "requestGenMGM";
        public const string REQUEST_ACTION_SHOW_MOGE = "showMoge";
        #endregion

        #region --- Pagamenti ---
        /// <summary>
        /// These tags are plain text markers, not format items. They are filled by text
        /// replacement. For example, descriptionPagaOkPage.Replace(TAG_NAME, "Anna") puts the name
        /// after "Grazie ".
        /// </summary>
        public const string TAG_NAME = "<name>";
        public const string TAG_MAIL = "<mail>";
        public const string TAG_NAME_PROCESSO = "<name_processo>";
        public const string TAG_CROSS_CTA_CROSS = "<cta(cross)>";
        public const string TAG_CROSS_CTA = "<cta>";
        public const string titlePagaOkPage = "Il pagamento è stato effettuato con successo";
        /// <summary>
        /// This text contains TAG_NAME once.
        /// </summary>
        public const string descriptionPagaOkPage = "Grazie <name>, il pagamento è andato a buon fine, riceverai per email la ricevuta di pagamento.";
        public const string titleDomiciliationOkPage = "La domiciliazione è stata attivata con successo";
        public const string descriptionDomiciliationOkPage = "Grazie <name>,  ti comunichiamo che la domiciliazione è stata effettuata con successo. D'ora in poi i pagamenti verranno addebitati direttamente sul tuo conto corrente.";
        public const string titleKO07 = "Ops. Il pagamento non è andato a buon fine";
        public const string descriptionKO07 = "Il pagamento ci risulta già effettuato. Ti consigliamo di verificare le tue ricevute.";
        public const string COD0 = "0";
        public const string FIRST_BUTTON_TYP_PAGAMENTI = "CHIUDI";
        /// <summary>
        /// DOMCC and DOMPP pair with the COD_DOMCC_* and COD_DOMPP_* codes. Those codes are numeric
        /// strings and are compared as text.
        /// </summary>
        public const string DOMICILIAZIONE_CC = "DOMCC";
        public const string DOMICILIAZIONE_PP = "DOMPP";
        public const string DOMICILIAZIONE_ATTIVA = "I";
        public const string COD_DOMCC_I = "1004";
        public const string COD_DOMCC_M = "1005";
        public const string COD_DOMPP_I = "1014";
        public const string COD_DOMPP_M = "1015";
        public const string SIA_URLBACK_ = "https://www.utility.example/app/callback.html";
        public const string SIA_URLDONE_ = "https://www.utility.example/app/calldone.html";
        public const string NOME = "NOME";
        public const string COGNOME = "COGNOME";
        /// <summary>
        /// These request field names are camelCase and are used as the exact keys of outgoing
        /// parameters.
        /// </summary>
        public const string COD_FORNITURA = "codFornitura";
        public const string TIPO_RICHIESTA = "tipoRichiesta";
        public const string URL_DONE = "urlDone";
        public const string SEND_OTP = "sendOTP";
        public const string URL_BACK = "urlBack";
        public const string TIPO_DOCUMENTO = "tipoDocumento";
        public const string CONTRATTO_SAP = "contrattoSAP";
        public const string TBD = "TBD";
        public const string PIATTAFORMA = "piattaforma";
        public const string ID_FATTURA = "idFattura";
        public const string EMAIL = "email";
        public const string TOKEN_TYPE = "M";
        public const string KEY_TOKEN_TYPE = "tokenType";
        public const string USERUPN = "userUpn";
        public const string COMMODITY = "commodity";
        public const string DIM_PAG = "dimPag";
        public const string TIPOLOGIA_PAG = "tipologiaPag";
        public const string NUMERO_UTENTE = "numeroUtente";
        public const string NUMERO_DOCUMENTO = "numeroDocumento";
        public const string ID_UTENTE = "idUtente";
        public const string CACHE = "cache";
        public const string NUM_MESI_CESS = "numMesiMaxCess";
        public const string ID_PIANO_RATA = "idPianoRata";
        public const string UTENZA_SFA = "utenzaSfa";
        public const string BUSINESS_PARTNER_SAP = "businessPartnerSap";
        public const string CONTRACT_ACCOUNT_SAP = "contractAccountSap";
        public const string IMPORTO = "importo";
        public const string DATA_SCADENZA = "dataScadenza";
        public const string ID_ACCOUNT = "idAccount";
        public const string ID_ASSET = "idAsset";
        public const string CODICE_FISCALE = "codiceFiscale";
        public const string VALUTA = "valuta";
        public const string LINGUA = "lingua";
        public const string PIATTAFORMA_VALUE = "app";
        /// <summary>
        /// These values are six-letter upper-case codes.
        /// </summary>
        public const string TIPOLOGIA_PAG_PAGAMENTO = "ACCAPP";
        public const string TIPOLOGIA_PAG_DOMICILAZIONE = "DOMAPP";
        public const string TIPOLOGIA_PAG_QRCODE = "ACCAPQ";
        /// <summary>
        /// DIM_PAG_NOSENSE and FLAG_ELIGHT_TRUE both hold "Y".
        /// </summary>
        public const string DIM_PAG_NOSENSE = "Y";
        /// <summary>
        /// codiceEsito and esito are camel or lower case, while the other parameter names here are
        /// upper case. Query parameter lookups that compare keys by case will find each name only
        /// in its exact spelling.
        /// </summary>
        public const string URL_PARAMETER_CODICE_ESITO = "codiceEsito";
        public const string URL_PARAMETER_IDNEGOZIO = "IDNEGOZIO";
        public const string URL_PARAMETER_AUT = "AUT";
        public const string URL_PARAMETER_REQREFNUM = "REQREFNUM";
        public const string URL_PARAMETER_IDTRANS = "IDTRANS";
        public const string URL_PARAMETER_NUMORD = "NUMORD";
        public const string URL_URLMS = "URLMS";
        public const string URL_TCONTAB = "TCONTAB";
        public const string URL_OPTIONS = "OPTIONS";
        public const string URL_EMAIL = "EMAIL";
        public const string URL_EMAILESERC = "EMAILESERC";
        public const string URL_TAXID = "TAXID";
        public const string URL_DESCR_ORD = "DESCRORD";
        public const string URL_URLMSHEADER = "URLMSHEADER";
        public const string URL_MAC = "MAC";
        public const string URL_DSDATA = "“3DSDATA”";
        public const string URL_TAUTOR = "TAUTOR";
        public const string URL_VALUTA = "VALUTA";
        public const string URL_LINGUA = "LINGUA";
        public const string URL_IMPORTO = "IMPORTO";
        public const string URL_PAGE = "PAGE";
        public const string URL_MASTER = "MASTER";
        public const string URL_URLBACK = "URLBACK";
        public const string URL_URLDONE = "URLDONE";
        public const string URL_PARAMETER_ESITO = "esito";
        public const string URL_PARAMETER_IBAN = "iban";
        /// <summary>
        /// These are two-character strings. "00" is not equal to CODE_OK's "0".
        /// </summary>
        public const string SIA_ESITO_OK = "00";
        public const string PAGO_PA_ESITO_OK = "09";
        /// <summary>
        /// DOMAPP_ATTIVA has the same text as TIPOLOGIA_PAG_DOMICILAZIONE + "-" +
        /// DOMICILIAZIONE_ATTIVA, which is "DOMAPP-I".
        /// </summary>
        public const string DOMAPP_ATTIVA = "DOMAPP-I";
        public const string DOMAPP_MODIFICA = "DOMAPP-M";
        /// <summary>
        /// These supply kinds are lower case, while SIA_POST_PARAMETER_ELE and _GAS are upper-case
        /// abbreviations.
        /// </summary>
        public const string ELETTRICO = "elettrico";
        public const string GAS = "gas";
        public const string FIBRA = "fibra";
        public const string SIA_POST_PARAMETER_ELE = "ELE";
        public const string SIA_POST_PARAMETER_GAS = "GAS";
        public const string RID = "RID";
        public const string SPEC_ATTIVITA_MODIFICA = "MODIFICA";
        public const string SPEC_ATTIVITA_ATTIVA = "ATTIVA";
        /// <summary>
        /// '?' is the character that opens a URL query string.
        /// </summary>
        public const char CHAR_FIRST_PARAM = '?';
        /// <summary>
        /// This value is "In Pagamento". BOLLETTA_IN_PAGAMENTO is "IN PAGAMENTO" and
        /// Fattura_in_pagamento is "in pagamento", so only a case-insensitive comparison treats the
        /// three as equal.
        /// </summary>
        public const string STATO_IN_PAGAMENTO = "In Pagamento";
        public const string TITLE_CHECK_MAIL = "Solo un attimo";
        public const string DESCRIPTION_CHECK_MAIL = "Conferma o modifica la email sulla quale ricevere la notifica di pagamento";
        public const string TITLE_BUTTON_BACK = "Indietro";
        public const string TITLE_BUTTON_CONTINUE = "Continua";
        public const string FLAG_ELIGHT_TRUE = "Y";
        #endregion

        #region --- Profilo Unico ---
        public const string UI_KEY_GROUP = "group";
        public const string UI_KEY_CHANNEL = "channel";
        public const string UI_KEY_LANGUAGE = "language";
        /// <summary>
        /// The prefix includes the plus, so a national number can be appended directly. "+39"
        /// followed by a 10-digit number has 12 digits after the plus, which RegexPhoneNumberNew's
        /// built-in pattern accepts (11 to 13).
        /// </summary>
        public const string UI_VALUE_PHONE_PREFIX = "+39";
        /// <summary>
        /// UI_VALUE_LANGUAGE joins language and country with an underscore. The *_OTP and country
        /// values are bare two-letter codes.
        /// </summary>
        public const string UI_VALUE_LANGUAGE = "it_IT";
        public const string UI_VALUE_LANGUAGE_OTP = "IT";
        public const string UI_VALUE_PERSONAL_ID_COUNTRY = "IT";
        public const string UI_VALUE_CONTRY_CODE = "IT";
        public const string UI_VALUE_CUSTOMER = "customer";
        public const string UI_VALUE_CHANNEL = "EVVANIX_ENERGIA_APP";
        public const string UI_VALUE_GROUP = "200";
        public const string UI_VALUE_GROUP_CONSENSI = "19";
        public const string PHONE = "PHONE";
        public const string EMAIL_TYPE = "EMAIL";
        public const string UI_VALUE_TEMPLATE_NAME = "OTP_TEMPLATE";
        public const string PHONE_NUMBER = "phoneNumber";
        public const string PERSONAL_ID_COUNTRY = "personalIdCountry";
        /// <summary>
        /// UI_KEY_PId and PERSONAL_ID have the same text. So do UI_KEY_PidC and
        /// PERSONAL_ID_COUNTRY, and UI_KEY_PhoneNumber and PHONE_NUMBER.
        /// </summary>
        public const string UI_KEY_PId = "personalId";
        public const string UI_KEY_PidC = "personalIdCountry";
        public const string UI_KEY_FirstName = "firstName";
        public const string UI_KEY_LastName = "lastName";
        public const string UI_KEY_PhoneNumber = "phoneNumber";
        /// <summary>
        /// The provenience and type values come in pairs, one pair per flow: silent, strong, login,
        /// merge, social and prospect.
        /// </summary>
        public const string UI_SILENT_PROVENIENCE = "provenience_silente";
        public const string UI_TYPE_SILENT = "type_silente";
        public const string UI_TYPE_STRONG = "type_strong";
        public const string UI_STRONG_PROVENIENCE = "provenience_strong";
        public const string UI_LOGIN_PROVENIENCE = "provenience_login";
        public const string UI_TYPE_LOGIN = "type_login";
        public const string UI_MERGE_PROVENIENCE = "provenience_merge";
        public const string UI_TYPE_MERGE = "type_merge";
        public const string UI_TYPE_SOCIAL = "type_social";
        public const string UI_SOCIAL_PROVENIENCE = "provenience_social";
        public const string UI_PROSPECT_PROVENIENCE = "provenience_prospect";
        public const string UI_TYPE_PROSPECT = "type_prospect";
        public const int EXPAND_TOUCH_AREA_PX = 25;
        #endregion

        #region --- Consumi ---
        /// <summary>
        /// The embedded "\n" characters split this label into three lines when the view shows line
        /// breaks.
        /// </summary>
        public const string AGGIORNAMENTO_48H = "Aggiornati in \nmedia a 48h \nprecedenti";
        public const string IN_AGGIORNAMENTO = "in aggiornamento";
        /// <summary>
        /// AGGIORNATO_AL and AGGIORNATO_IL end with a space so a date can be appended directly.
        /// </summary>
        public const string AGGIORNATO_AL = "Aggiornati al ";
        public const string A_PARTIRE_DAL = "A partire dal";
        public const string NON_DISPONIBILI = "non disponibili";
        public const string NOT_AVAILABLE_CONSUMPTION = "Al momento non disponibili";
        public const string NON_DISPONIBILI_SUBTITLE = "Consultazione al momento non disponibile. Torna più tardi.";
        public const string TRY_AGAIN_LATER = "Torna più tardi";
        /// <summary>
        /// The placeholder is "%1", not a {0} format item. string.Format leaves it untouched, so
        /// filling it needs a text replacement.
        /// </summary>
        public const string ELABORAZIONE_DATI = "stiamo elaborando i tuoi consumi di <b>%1</b>";
        /// <summary>
        /// The colours are "#RRGGBB" hex strings with no alpha channel.
        /// </summary>
        public const string RED_COLOR = "#FA1D1D";
        public const string GREEN_COLOR = "#4BB250";
        public const string GRAY_COLOR = "#7F7F7F";
        public const string MAGENTA_COLOR = "#e91e63";
        public const string GESTISCI = "Gestisci";
        public const string CONSUMI_EFFETTUATI = "Consumi effettuati";
        public const string IN_UPDATE_CIRCULAR = "Stiamo elaborando i tuoi dati di consumo.";
        public const string NON_DISPONIBILI_GRAFICO_TITLE = "Consumi non disponibili";
        public const string BOLLETTE_SECTION_TITLE = "Bollette e ricevute";
        public const string STORICO_PIANI_TITLE = "Storico cambio piano";
        public const string DETTAGLIO_PIANO_SUBSCRIPTION_TITLE = "Dettaglio del piano";
        public const string STORICO_PIANI_LABEL_TEXT = "Storico cambio piano";
        public const string VISUALIZZA_ALTRI_PIANI = "Visualizza altri piani";
        public const string SCEGLI_QUESTO_PIANO = "Scegli questo piano";
        public const string PIANO_ATTIVO = "Piano attivo";
        public const string PIANO = "Piano";
        public const string PIANI_SUBSCRIPTION_TITLE = "Scegli il tuo piano";
        public const string CONFIRM_BUTTON = "Conferma";
        public const string KO_CAMBIO_PIANO_TITLE = "Operazione non riuscita!";
        public const string KO_CAMBIO_PIANO_DESCRIPTION = "Siamo spiacenti, ma non è stato possibile attivare il nuovo piano per un disservizio momentaneo. <br> Ti invitiamo a riprovare più tardi. <br><br> Ci scusiamo per il disagio.";
        public const string TORNA_FORNITURA_BUTTON = "Torna alla fornitura";
        public const string TITLE_VIEW_PIANO_DETTAGLIO_CONSUMI = "Il grafico consumi si riferisce al piano:";
        public const string CONSUMO_TOTALE = "Consumo totale";
        public const string STIMATI = "Stimati";
        public const string REALI = "Reali";
        public const string GIORNO = "Giorno";
        public const string KWH = "kWh";
        public const string IN_UPDATE_DATA = "dati in aggiornamento";
        public const string NOT_AVAILABLE_DATA = "dati non disponibili";
        public const string CALENDAR_DESCRIPTION = "Puoi visualizzare i consumi effettuati negli ultimi 13 mesi";
        public const string SCEGLI_MESE = "Scegli un mese";
        public const string GRADIENT = "#CDD4ED";
        public const string PUSH_NOTIFICATION = "Notifiche";
        public const string ARCHIVE_PUSH = "Archivio notifiche";
        /// <summary>
        /// EMPTY_PLAN is three dashes and EMPTY_CONSUMPTION is one. EMPTY_CONSUMPTION has the same
        /// text as MINUS.
        /// </summary>
        public const string EMPTY_PLAN = "---";
        public const string EMPTY_CONSUMPTION = "-";
        public const string DI = "di";
        /// <summary>
        /// These hash-prefixed tags are markers for text replacement, not format items.
        /// </summary>
        public const string TAG_NOME_PRODOTTO = "#NOME_PRODOTTO";
        public const string TAG_KWH = "#KWH_PIANO";
        public const string TITLE_LIST_PUSH = "Notifiche";
        public const string BUTTON_TITLE_PUSH = "Segna le notifiche come già lette";
        public const string NOT_AVAILABLE = "Informazioni al momento non disponibili";
        public const string TOTALE = "Totale";
        public const string CARD_EBOX_DESCRIPTION = "Aggiornato con la tua ultima ricevuta";
        public const string AGGIORNATO_IL = "Aggiornato il ";
        public const string MINUS = "-";
        public const string MONTHLY_MOVEMENTS = "Movimenti mensili";
        public const string OTHER_INFO = "Maggiori Informazioni";
        public const string REGOLARE = "avvicinamento cap";
        public const string LINK_OTHER_INFO_BUTTON_E_BOX = "https://www.utility.example/it/supporto/faq/come-funziona-e-box";
        public const string TAG_FUTUREPLAN_COST = "#FUTUREPLAN_COST";
        public const string TAG_FUTUREPLAN_DATA = "#FUTUREPLAN_DATA";
        public const string PSM_SMART = "psmSmart";
        #endregion

        #region --- Fibra ---
        /// <summary>
        /// The logistic and technical codes share the same "00" to "03" texts. A code only makes
        /// sense together with the set it belongs to.
        /// </summary>
        public const string FIBRA_LOGISTICO_ANY = "00";
        public const string FIBRA_LOGISTICO_ALLOCATED = "01";
        public const string FIBRA_LOGISTICO_DELIVERED = "02";
        public const string FIBRA_LOGISTICO_NOT_DELIVERED = "03";
        public const string FIBRA_TECNICO_ANY = "00";
        public const string FIBRA_TECNICO_ACQUISITO_ACCETTATO = "01";
        public const string FIBRA_TECNICO_SOSPESO = "02";
        public const string FIBRA_TECNICO_ESPLETATO_OK = "03";
        public const string FIBRA_TECNICO_ESPLETATO_KO = "04";
        public const string FIBRA_DESCRIPTION_LOGISTICO_DEFAULT = "Il modem sta per essere consegnato";
        public const string FIBRA_DESCRIPTION_TECNICO_DEFAULT = "Attendi il tecnico che ti collegherà alla fibra di Melita";
        public const string FIBRA_TITLE_TRACKING = "FIBRA DI MELITA";
        public const string FIBRA_IN_ABBINAMENTO_LABEL = "In abbinamento a";
        public const string FIBRA_DATE_ACTIVATION_LABEL = "Data attivazione";
        #endregion

        #region --- Recupero credenziali ---
        /// <summary>
        /// The value starts with the "Basic" scheme word, so it is a complete HTTP Authorization
        /// header value and the scheme should not be added again.
        /// </summary>
        public const string BASIC_BASIC_AUTH_NO_PROD = "Basic YOUR_BASIC_AUTH_CREDENTIALS";
        public const string LIST_USERNAME_TITLE = "Ecco i tuoi username";
        public const string EMAIL_LABEL_TITLE = "Email";
        public const string EMAIL_LABEL_TITLE_CONFERMA = "Conferma email";
        public const string PREFIX_LABEL_TITLE = "Prefisso";
        public const string NUMBER_LABEL_TITLE = "Numero di cellulare";
        public const string MODIFY_USERNAME_TITLE = "Modifica email";
        public const string MODIFY_NUMBER_TITLE = "Modifica cellulare";
        /// <summary>
        /// The bracketed markers are replaced as plain text. Neither appears inside the strings
        /// shown here.
        /// </summary>
        public const string KEY_REPLACE_WITH_NUMBER_SEND_OTP = "[NUMBER]";
        public const string KEY_REPLACE_WITH_EMAIL = "[EMAIL]";
        public const string MODIFY_USERNAME_TITLE_PAGE = "Modifica email";
        public const string SEND_OPT_TITLE_PAGE = "Codice di sicurezza";
        public const string INSERT_OTP_LABEL = "Inserisci SMS PIN";
        public const string INSERT_OTP_DESCRIPTION_LABEL = "Digita il codice PIN che ti abbiamo inviato tramite SMS sul numero di cellulare che hai inserito per questa registrazione.";
        public const string OTP_NOT_RECEIVED_LABEL = "Non hai ancora ricevuto l’SMS? Invia di nuovo";
        public const string CONTINUE_BUTTON = "Continua";
        public const string ERROR_DIALOG_TITLE = "Attenzione";
        public const string ERROR_DIALOG_BUTTON_CLOSE = "Chiudi";
        public const string MODIFY_USERNAME_TELEPHONE_TITLE_PAGE = "Modifica cellulare";
        public const string TRACK_ACTION_SORGENTE_KEY = "login screen";
        public const string TRACK_ACTION_SECTION_KEY = "login";
        public const string TRACK_ACTION_RECOVERY_EMAIL_NAME_KEY = "recuperoUsernameMail";
        public const string TRACK_ACTION_RECOVERY_NUMBER_NAME_KEY = "recuperoUsernameCellulare";
        public const string TRACK_ACTION_RECOVERY_PASSWORD_NAME_KEY = "recuperoPassword";
        public const string TRACK_ACTION_COMPLETE_PROFILE_NAME_KEY = "profiloUnicoCompleto";
        /// <summary>
        /// These page names join segments with colons, from general to specific.
        /// </summary>
        public const string TRACK_STATE_PAGE_NAME_MODIFY_NUMBER_KEY = "recupero username:modifica cellulare:esito ko";
        public const string TRACK_STATE_PAGE_NAME_MODIFY_EMAIL_KEY = "recupero username:modifica email:esito ko";
        public const string TRACK_STATE_PAGE_NAME_MODIFY_PASSWORD_KEY = "recupero password:esito ko";
        public const string TRACK_STATE_PAGE_NAME_COMPLETE_PROFILE_KEY = "completamento profilo unico:esito ko";
        public const string TRACK_STATE_PAGE_NAME_DISSERVICE_KEY = "ko generico";
        public const string TRACK_STATE_PAGE_NAME_NOT_CORRECT_OTP_KEY = "otp non corretto";
        public const string REGULATION_LOYALTY_DESCRIPTION_ERROR_PDF = "Non hai alcuna applicazione per visualizzare il regolamento della bolletta.";
        public const string OTP_NOT_RECEIVED_LABEL_EMAIL = "Non hai ancora ricevuto il PIN? Invia di nuovo";
        public const string INSERT_OTP_LABEL_EMAIL = "Inserisci il codice PIN";
        public const string TITLE_UID_PASSWORD_RECOVERY_VIEW = "Recupera password";
        public const string TITLE_FORM_UID_PASSWORD_RECOVERY_VIEW = "Inserisci e-mail o il numero di cellulare";
        public const string TITLE_BUTTON_UID_PASSWORD_RECOVERY_VIEW = "Continua";
        public const string FOOTER_UID_PASSWORD_RECOVERY_VIEW = "<u>Domande frequenti</u>";
        public const string TITLE_UID_CHOICE_NEW_PASSWORD_VIEW = "Modifica Password";
        /// <summary>
        /// This text contains &lt;br&gt; and &lt;b&gt; tags, so it needs an HTML-capable view.
        /// </summary>
        public const string SUB_TITLE_UID_CHOICE_NEW_PASSWORD_VIEW = "Inserisci e conferma una nuova password per accedere all'App o all'Area Clienti su utility.example.<br>Ti ricordiamo che per effettuare correttamente il login hai a disposizione <b>10 tentativi</b> per inserire la password, superati i quali dovrai attendere qualche minuto prima di riprovare.";
        public const string HINT_LABEL_PASSWORD_UID_CHOICE_NEW_PASSWORD_VIEW = "Nuova Password";
        public const string HINT_LABEL_PASSWORD_CONFRIM_UID_CHOICE_NEW_PASSWORD_VIEW = "Conferma nuova Password";
        public const string TITLE_BUTTON_UID_CHOICE_NEW_PASSWORD_VIEW = "Conferma";
        public const string PASSWORD_ERROR_CHOICE_NEW_PASSWORD_VIEW = "Minimo 8 caratteri di cui uno maiuscolo ed un numero";
        public const string PASSWORDS_NOT_MATCHING = "Le due password non coincidono";
        public const string PASSWORD_HELP_CHOICE_NEW_PASSWORD_VIEW = "Per la tua password utilizza almeno 8 caratteri, di cui uno maiuscolo ed un numero";
        public const string TITLE_UID_OTP_VERIFY_VIEW = "Recupera password";
        public const string HINT_LABEL_SMS_PIN_UID_OTP_VERIFY_VIEW = "Inserisci SMS PIN";
        public const string HINT_LABEL_CODICE_PIN_UID_OTP_VERIFY_VIEW = "Inserisci il codice PIN";
        public const string HINT_LABEL_CODICE_REC_USERNAME_OTP_MODIFY_NUMBER_THROUGHEMAIL = "Inserisci il codice PIN";
        public const string TITLE_BUTTON_UID_OTP_VERIFY_VIEW = "Continua";
        public const string FOOTER_UID_OTP_VERIFY_VIEW = "Non hai ancora ricevuto l’SMS? Invia di nuovo";
        public const string FOOTER_UID_OTP_VERIFY_VIEW_EMAIL = "Non hai ancora ricevuto il PIN? Invia di nuovo";
        public const string RESET_PASSWORD = "RESET_PASSWORD";
        public const string SMS = "SMS";
        public const string CELLULARE = "cellulare";
        public const string INDIRIZZO_EMAIL = "indirizzo e-mail";
        public const string TYP_RECOVERY_PASSWORD_TITLE = "<b>Grazie!</b>";
        public const string TYP_RECOVERY_PASSWORD_DESCRIPTION = "La tua nuova password è attiva.";
        public const string TYP_RECOVERY_PASSWORD_BUTTON_LABEL = "Accedi";
        public const string TYP_RECOVERY_PASSWORD_CLOSE = "Chiudi";
        public const string START_FLOW_COMPLETE_PROFILE_BUTTON_TITLE = "Inizia";
        public const string START_FLOW_COMPLETE_PROFILE_TITLE_PAGE = "Completa il tuo profilo";
        public const string COMPLETE_PROFILE_TITLE_PAGE = "Completa profilo";
        public const string STATE_LEGACY_KEY = "STATE_LEGACY_KEY";
        public const string SET_USERNAME_EMAIL_TITLE_PAGE = "Qual è il tuo indirizzo e-mail?";
        public const string EMAIL_KEY = "EMAIL_KEY";
        public const string PHONE_NUMBER_KEY = "PHONE_NUMBER_KEY";
        public const string CF_KEY = "CF_KEY";
        /// <summary>
        /// The &lt;br&gt; breaks the title across two lines when it is rendered as HTML.
        /// </summary>
        public const string INSERT_CF_TITLE_PAGE = "Qual è il tuo codice<br>fiscale?";
        public const string HINT_NAME = "Nome";
        public const string HINT_SURNAME = "Cognome";
        public const string HINT_CF = "Codice Fiscale";
        public const string CF_NOT_REMEMBER_FOOTER = "Non ricordo il mio codice fiscale";
        public const string INSERT_PHONE_NUMBER_TITLE_PAGE = "Qual è il tuo numero di<br> cellulare?";
        public const string NUMBER_TYPE_DOMICILIATION_PAYPAL_ACTIVED = "99800";
        public const string TITLE_LABEL_ADDEBBITO_CONTO_PAYPAL = "Addebito su Conto Paypal";
        public const string CANALE_PAG_CONTO_CORRENTE = "conto corrente";
        public const string CANALE_PAG_CARTA_CREDITO = "carta credito";
        public const string CANALE_PAG_PAYPAL = "paypal";
        public const string TITLE_ANDROID = "Riconoscimento biometrico";
        public const string DESCRIPTION_ANDROID = "Accedi con la tua impronta digitale poggiando il dito sul sensore biometrico del dispositivo, oppure se è attivo il riconoscimento facciale inquadra il tuo viso";
        public const string DESCRIPTION_IOS = "Accedi con la tua impronta digitale poggiando il dito sul sensore biometrico del dispositivo";
        /// <summary>
        /// MIGRATION_TYPE_STRING and MERGE_TYPE_STRING are lower case, while MERGE above is
        /// "MERGE".
        /// </summary>
        public const string MIGRATION_TYPE_STRING = "migrazione";
        public const string MERGE_TYPE_STRING = "merge";
        public const string NAME_CF_KEY = "name";
        public const string SURNAME_CF_KEY = "surname";
        public const string STATE_CF_KEY = "state";
        public const string PREFIX_TITLE = "Prefisso*";
        /// <summary>
        /// Both defaults have the same text as UI_VALUE_PHONE_PREFIX.
        /// </summary>
        public const string PREFIX_DEFAULT_VALUE_ASSISTENZA = "+39";
        public const string PREFIX_DEFAULT_VALUE_CONTATTI_E_CONSENSI = "+39";
        public const string ORDER_FIBRA_MICROSERVICE = "order-fibra";
        public const string KEY_DOMICILIATION_TYPE_CARTA = "carta";
        public const string KEY_DOMICILIATION_TYPE_PAYPAL = "paypal";
        /// <summary>
        /// These post-field names repeat several URL_* constants with the same text. NUMORD, MAC,
        /// URLDONE and URLBACK each have an equal twin above.
        /// </summary>
        public const string NUMORD = "NUMORD";
        public const string IDNEGOZIO = "IDNEGOZIO";
        public const string REQREFNUM = "REQREFNUM";
        public const string URLDONE = "URLDONE";
        public const string URLBACK = "URLBACK";
        public const string EMAIL_TYPE_POST = "EMAIL";
        public const string TIPORICHIESTA = "TIPORICHIESTA";
        public const string CODUTENZA = "CODUTENZA";
        public const string DESCRSOTT = "DESCRSOTT";
        public const string CODIND = "CODIND";
        public const string CODUTENTE = "CODUTENTE";
        public const string MAC = "MAC";
        public const string DSDATA = "THREEDSDATA";
        public const string Username_email = "Username email";
        public const string Username_cellulare = "Username cellulare";
        public const string Password = "Password";
        /// <summary>
        /// The mask is always eight asterisks, whatever the real password's length.
        /// </summary>
        public const string PasswordValue = "********";
        public const string subtitleElimina = "I dati del Profilo Unico verranno completamente eliminati e per accedere nuovamente all'App o all'Area Clienti sul sito utility.example dovrai effettuare una nuova registrazione.";
        public const string LINK_PSW = "http://www.PWD.com";
        public const string LINK_USN = "http://www.USN.com";
        public const string KEY_LINK_PSW = "KEY_LINK_PSW";
        public const string KEY_LINK_USN = "KEY_LINK_USN";
        /// <summary>
        /// This is the scheme prefix on its own. Whether pinning applies is decided separately by
        /// IsPinningSSLEnabled.
        /// </summary>
        public const string KEY_HTTPS_PINNING = "https://";
        #endregion

        /// <summary>
        /// This is false by default and changes only when SetConfLog or another assignment sets it.
        /// </summary>
        public static bool IsTimeTrackEGWEEnabled { get; set; }

        /// <summary>
        /// This assigns the process-wide flag. Code that read IsTimeTrackEGWEEnabled earlier does
        /// not see the new value until it reads it again.
        /// </summary>
        public static void SetConfLog(bool isTtE)
        {
            Constants.IsTimeTrackEGWEEnabled = isTtE;
        }


        /// <summary>
        /// This is computed on every get, so a configuration change shows up on the next read.
        /// While LoadFileConf is false, as declared below, the configured value is used.
        /// </summary>
        public static string RegexPhoneNumber
        {

            get
            {
                if (Constants.LoadFileConf)
                {
                    // The built-in pattern allows an optional leading plus, then 5 to 20 digits
                    // and nothing else. "+39333" matches with five digits. "+3933" fails with
                    // four.
                    return "^[\\+]{0,1}\\d{5,20}$";
                }
                else
                {
                    string regexPhoneNumber = AppConfig.Link.GetUrl("regexPhoneNumber");
                    // A missing or empty configured value falls back to the built-in pattern, so
                    // the getter never returns null or empty.
                    if(!string.IsNullOrEmpty(regexPhoneNumber)){
                        return regexPhoneNumber;
                    }
                    else{
                        return "^[\\+]{0,1}\\d{5,20}$";
                    }
                    

                }

            }

        }

        /// <summary>
        /// This has the same structure as RegexPhoneNumber but reads its own configuration key,
        /// "regexPhoneNumberNew".
        /// </summary>
        public static string RegexPhoneNumberNew
        {

            get
            {
                if (Constants.LoadFileConf)
                {
                    // Here the plus is required, followed by 11 to 13 digits. "+393331234567" has
                    // 12 digits and matches. The same number without the plus fails.
                    return "^\\+\\d{11,13}$";
                }
                else
                {
                    string regexPhoneNumber = AppConfig.Link.GetUrl("regexPhoneNumberNew");
                    if(!string.IsNullOrEmpty(regexPhoneNumber)){
                        return regexPhoneNumber;
                    }
                    else{
                        return "^\\+\\d{11,13}$";
                    }
                }

            }

        }

        /// <summary>
        /// These are internal, so they are visible only inside this assembly. They hold exact
        /// message texts.
        /// </summary>
        internal static readonly string DNS_EXCEPTION = "Unable to resolve host";
        internal static readonly string DNS_UNEXPECTED = "unexpected domain";

        internal static readonly string ORIGIN_DATE = "000001";

        /// <summary>
        /// The default is BasePointerService.Prod. Assigning another value changes what IsProd,
        /// IsStage, IsCorr, ChannelKey and IsPinningSSLEnabled return from their next call.
        /// </summary>
        public static BasePointerService TYPE_SERVICE_POINTER { get; set; } = BasePointerService.Prod;
        /// <summary>
        /// LoadFileConf is fixed at false. Both phone regex getters therefore take their
        /// configuration branch.
        /// </summary>
        public static readonly bool LoadFileConf = false;
        #region --- Common Preference key ---

        #endregion



        //strumenti di produttività
        public static readonly bool IsConsoleLogEnabled = true;
        public static readonly bool AddTestBusiness = false;

        /// <summary>
        /// These logging switches are static readonly and cannot be changed at run time.
        /// </summary>
        public static readonly bool TragetLogging = true;
        public static readonly bool HEROKU_TARGET_LOGGING = true;
        public static readonly int RELOAD_FILE_CONF = 0;


        #region -- Google / appsFlyer ---

        /// <summary>
        /// These device class strings are lower case.
        /// </summary>
        public static readonly string SMARTPHONE = "smartphone";
        public static readonly string TABLET = "tablet";

        /// <summary>
        /// These getters return a fixed literal on every call and do not depend on
        /// TYPE_SERVICE_POINTER.
        /// </summary>
        public static string IDAppsFlyer{
            get{
                return "YOUR_APP_STORE_ID";
            }
        }

        public static string KeyAppsFlyer
        {

            get
            {
                return "YOUR_APPSFLYER_DEV_KEY";
            }
        }

        /// <summary>
        /// KEYAppsFlyer and KeyAppsFlyer differ only by case. C# identifiers are case-sensitive, so
        /// they are two separate members: this field is a key name and the property above returns a
        /// value.
        /// </summary>
        public static readonly string KEYAppsFlyer = "appsFlyerTracker";

        #endregion


        public static bool IsPinningSSLEnabled
        {
            get
            {
                // Prod, Stage and Dev return true. Any other BasePointerService value, including
                // Corr, returns false.
                if (TYPE_SERVICE_POINTER == BasePointerService.Prod ||
                    TYPE_SERVICE_POINTER == BasePointerService.Stage ||
                    TYPE_SERVICE_POINTER == BasePointerService.Dev)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public static Boolean IsProd()
        {

            // The early return gives false for every value except Prod. IsStage and IsCorr apply
            // the same test to their own enum value.
            if (TYPE_SERVICE_POINTER != BasePointerService.Prod)
            {
                return false;
            }

            return true;
        }

        public static Boolean IsStage()
        {

            if (TYPE_SERVICE_POINTER != BasePointerService.Stage)
            {
                return false;
            }

            return true;
        }

        public static Boolean IsCorr()
        {

            if (TYPE_SERVICE_POINTER != BasePointerService.Corr)
            {
                return false;
            }

            return true;
        }

        public static string ChannelKey
        {

            get
            {
                // Only Prod gets the production key. Stage, Corr, Dev and any other value all get
                // the test key.
                if (IsProd())
                {
                    return "YOUR_CHANNEL_KEY_PROD";
                }
                else
                {
                    return "YOUR_CHANNEL_KEY_TEST";
                }
            }

        }
        #region -- Chat --

        #region -- VOIP --

        #endregion

        /// <summary>
        /// The chat start values are capitalised with underscores, unlike the camelCase chat keys
        /// that follow.
        /// </summary>
        public const string CHAT_SORGENTE = "sorgente";
        public const string CHAT_START_PRE_LOGIN = "App_pre_login";
        public const string CHAT_START_POST_LOGIN = "App_post_login";

        /// <summary>
        /// Several chat key names repeat texts from the header region above: "token", "tid", "sid",
        /// NOME_DISPOSITIVO, OS_MOBILE and APP_VER.
        /// </summary>
        public const string CHAT_HEROKU_TOKEN = "token";
        public const string CHAT_FIRST_NAME = "firstname";
        public const string CHAT_LAST_NAME = "lastname";
        public const string CHAT_NICKNAME = "nickname";
        public const string CHAT_ID = "chatId";
        public const string CHAT_USER_ID = "userId";
        public const string CHAT_ALIAS = "alias";
        public const string CHAT_SECURE_KEY = "secureKey";
        public const string CHAT_ID_GENESYS = "idGenesys";
        public const string CHAT_TID = "tid";
        public const string CHAT_SID = "sid";
        public const string CHAT_NOME_DISPOSITIVO = "NOME_DISPOSITIVO";
        public const string CHAT_OS_MOBILE = "OS_MOBILE";
        public const string CHAT_OS = "OS";
        public const string CHAT_APP = "APP";
        public const string CHAT_APP_VER = "APP_VER";
        public const string CHAT_ID_DISPO = "ID_DISPOSITIVO";
        public const string CHAT_subject = "subject";

        //chat data urls 
        public const string CHAT_VCA = "userData[Versione_Configurazione_App]";
        /// <summary>
        /// These keys include the "userData[...]" brackets as part of the name, so they are sent
        /// and looked up with the brackets included.
        /// </summary>
        public const string CHAT_VAG = "userData[VAG]";
        public const string CHAT_URL_PAG_ORI = "userData[URL_PagWeb_Orig]";
        public const string CHAT_NOM_COGN = "userData[Nom_Cogn]";
        public const string CHAT_PRE_LOGIN = "chatPre";
        public const string CHAT_POST_LOGIN = "chatPost";
        public const string VOIP_PREPOST_LOGIN = "voipApp";

        public const string CHAT_CTA_DISSERVICE_RICHIEDI_SUPPORTO = "Richiedi supporto";

        /// <summary>
        /// ABILITA_* and SOGLIA_OVF are their own names written out. CHAT_SOGLIA_OVF_VAG has the
        /// same text as SOGLIA_OVF.
        /// </summary>
        public const string ABILITA_CHAT_APP = "ABILITA_CHAT_APP";
        public const string ABILITA_CHAT_APP_PRELOGIN = "ABILITA_CHAT_APP_PRELOGIN";
        public const string ABILITA_VOIP_APP = "ABILITA_VOIP_APP";
        public const string SOGLIA_OVF = "SOGLIA_OVF";

        /// <summary>
        /// CHAT_IN_APP and CHAT_IN_APP_PRELOGIN have the same text as
        /// REQUEST_PARAM_DISPOPERATORI_VAG_POSTLOGIN and _PRELOGIN.
        /// </summary>
        public const string CHAT_IN_APP = "ChatdaApp";
        public const string CHAT_IN_APP_PRELOGIN = "ChatdaAppPrelogin";
        public const string CHAT_SOGLIA_OVF_VAG = "SOGLIA_OVF";
        public const string CHAT_APP_SEZIONE = "APP_SEZIONE";
        public const string CHAT_SOURCE_CHANNEL = "sourceChannel";
        public const string REQUEST_PARAM_DISPOPERATORI_SYSTEM = "APPBEE";
        public const string REQUEST_PARAM_DISPOPERATORI_VAG_POSTLOGIN = "ChatdaApp";
        public const string REQUEST_PARAM_DISPOPERATORI_VAG_PRELOGIN = "ChatdaAppPrelogin";
        public const string REQUEST_PARAM_DISPOPERATORI_TIPO_CHAT_DESCR = "chat";

        public const string CHECK_RELOAD_FAB = "reloadFab";
        public const string FAB_VOIP = "fabVoip";
        public const string VOIP_NOT_ENABLED = "voipNotEnabled";
        #endregion

        #region --- GETDISP_CONSUMI_FARIA ---

        //server services

        public const string HOURLY_CONSUMPTION = "hourlyConsumption";
        /// <summary>
        /// DAILY_CONSUMPTION is a camelCase name, while REAL_CONSUMPTION_2G is a short upper-case
        /// code.
        /// </summary>
        public const string DAILY_CONSUMPTION = "dailyConsumption";
        public const string REAL_CONSUMPTION_2G = "RN";

        /// <summary>
        /// These error codes are strings. ERROR_DATA_COD3 is all digits but is still compared as
        /// text.
        /// </summary>
        public const string ERROR_DATA_COD1 = "WS2G067";
        public const string ERROR_DATA_COD2 = "WS2G072";
        public const string ERROR_DATA_COD3 = "2403";


        /// <summary>
        /// The braces are part of the marker, so it is filled with string.Replace. Using text that
        /// contains it as a string.Format pattern throws FormatException, because
        /// "{PLACEHOLDER_MULTIBILL}" is not a valid format item.
        /// </summary>
        public const string TAG_PLACEHOLDER_MB = "{PLACEHOLDER_MULTIBILL}";

        #endregion
    }
}
