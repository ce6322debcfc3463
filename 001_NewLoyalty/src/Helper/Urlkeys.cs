/*
 * Resolves environment-specific host addresses from Constants.TYPE_SERVICE_POINTER and holds the
 * relative endpoint paths used with them. Each host property re-runs its switch on every read, and
 * any pointer value a switch does not list falls to the production address. BaseServiceUrl and
 * BaseServiceUrlUniqueID first check the NEWLOYALTY_BACKEND_URL environment variable, and a
 * non-empty value replaces the switch for both. The remaining public constants are plain path
 * texts. Many of them start with one of the KEY_PATH_* texts, which this class never substitutes.
 */
namespace NewLoyalty.Helper
{
	public static class UrlKeys
	{
		/// <summary>
		/// Main service hosts, chosen by BaseServiceUrl: Dev, Stage and Corr each have their own,
		/// and every other pointer value gets PROD.
		/// </summary>
		private const string WebServiceUrl_PROD = "https://api.provider.example";
		private const string WebServiceUrl_STAGE = "https://api-stage.provider.example";
		private const string WebServiceUrl_DEV = "https://api-dev.provider.example";
		private const string WebServiceUrl_CORR = "https://api-trial.provider.example";

		/// <summary>
		/// Unique-id service hosts, chosen by BaseServiceUrlUniqueID. STAGE and DEV hold the same
		/// text, and CORR holds the same text as WebServiceUrl_CORR, so in Corr the main and
		/// unique-id services share a host.
		/// </summary>
		private const string WebServiceUrlUID_PROD = "https://id.provider.example";
		private const string WebServiceUrlUID_STAGE = "https://id-coll1.provider.example";
		private const string WebServiceUrlUID_DEV = "https://id-coll1.provider.example";
		private const string WebServiceUrlUID_CORR = "https://api-trial.provider.example";

		/// <summary>
		/// Merge page addresses, each ending in a slash; GetUrlMerge appends a query string to PROD
		/// only, directly after that slash.
		/// </summary>
		private const string WebServiceUrl_OPEN_MERGE_PROD = "https://www.provider.example/uniqueid-merge/";
		private const string WebServiceUrl_OPEN_MERGE_COLL = "https://www-coll1.provider.example/uniqueid-merge/";
		private const string WebServiceUrl_OPEN_MERGE_CORR = "https://www-corr.provider.example/uniqueid-merge/";


		//--- ENVIROMENT
		private const string ENVIROMENT_SVIL = "https://crm-dev9.provider.example";
		/// <summary>
		/// Shared by Dev and Stage in GetEnviroment; only Svil selects the SVIL host.
		/// </summary>
		private const string ENVIROMENT_COLL = "https://crm-uat.provider.example";
		private const string ENVIROMENT_CORR = "https://crm-uatam.provider.example";
		private const string ENVIROMENT_PROD = "https://crm.provider.example";
		//--- END ENVIROMENT

		//----- LINK FIBRA
		private const string FIBRA_COLL = "https://www-coll1.provider.example/fibra/";
		private const string FIBRA_PROD = "https://www.provider.example/fibra";
		private const string FIBRA_CORR = "https://www-corr.provider.example/fibra/";

		/// <summary>
		/// Only Stage and Corr have their own fibra address; Dev, Svil and any other pointer value
		/// fall through to FIBRA_PROD. The result is recomputed on each read.
		/// </summary>
		public static string GetFibraUrl
		{
			get
			{
				switch (Constants.TYPE_SERVICE_POINTER)
				{
					case BasePointerService.Stage:
						return FIBRA_COLL;
					case BasePointerService.Corr:
						return FIBRA_CORR;
					default:
						return FIBRA_PROD;
				}
			}
		}

		/// <summary>
		/// Svil maps to the SVIL host, Dev and Stage both map to COLL, Corr maps to CORR, and every
		/// other pointer value maps to PROD.
		/// </summary>
		public static string GetEnviroment
		{
			get
			{
				switch (Constants.TYPE_SERVICE_POINTER)
				{
					case BasePointerService.Svil:
						return ENVIROMENT_SVIL;
					case BasePointerService.Dev:
						return ENVIROMENT_COLL;
					case BasePointerService.Stage:
						return ENVIROMENT_COLL;
					case BasePointerService.Corr:
						return ENVIROMENT_CORR;
					default:
						return ENVIROMENT_PROD;
				}
			}
		}

		/// <summary>
		/// Dev and Stage share the COLL merge page and Corr gets CORR. Any other value gets the
		/// PROD page, and when Constants.AddTestBusiness is true the result ends in
		/// uniqueid-merge/?testBusiness=true instead of uniqueid-merge/.
		/// </summary>
		public static string GetUrlMerge
		{
			get
			{
				switch (Constants.TYPE_SERVICE_POINTER)
				{
					case BasePointerService.Dev:
						return WebServiceUrl_OPEN_MERGE_COLL;
					case BasePointerService.Stage:
						return WebServiceUrl_OPEN_MERGE_COLL;
					case BasePointerService.Corr:
						return WebServiceUrl_OPEN_MERGE_CORR;
					default:
						if (Constants.AddTestBusiness)
							return WebServiceUrl_OPEN_MERGE_PROD + "?testBusiness=true";
						return WebServiceUrl_OPEN_MERGE_PROD;
				}
			}
		}

		/// <summary>
		/// When set, the backend address used in every environment, e.g. http://127.0.0.1:5080.
		/// </summary>
		internal static string BackendUrlSetting => System.Environment.GetEnvironmentVariable("NEWLOYALTY_BACKEND_URL");

		/// <summary>
		/// A non-empty NEWLOYALTY_BACKEND_URL wins over the pointer switch, while an unset or empty
		/// variable falls back to it. BackendUrlSetting reads the process environment on each
		/// access, twice here when the variable is set, so a change made while running takes effect
		/// on the next read.
		/// </summary>
		public static string BaseServiceUrl
		{

			get
			{
				if (!string.IsNullOrEmpty(BackendUrlSetting))
					return BackendUrlSetting;
				// Svil is not listed, so here it gets WebServiceUrl_PROD, even though
				// GetEnviroment gives it its own SVIL host.
				switch (Constants.TYPE_SERVICE_POINTER)
				{
					case BasePointerService.Dev:
						return WebServiceUrl_DEV;
					case BasePointerService.Stage:
						return WebServiceUrl_STAGE;
					case BasePointerService.Corr:
						return WebServiceUrl_CORR;
					default:
						return WebServiceUrl_PROD;
				}
			}
		}

		/// <summary>
		/// Applies the same override as BaseServiceUrl, so with the variable set, the main and
		/// unique-id services resolve to one address. Otherwise the same pointer-to-constant
		/// mapping applies, with Svil again falling to PROD.
		/// </summary>
		public static string BaseServiceUrlUniqueID
		{

			get
			{
				if (!string.IsNullOrEmpty(BackendUrlSetting))
					return BackendUrlSetting;
				switch (Constants.TYPE_SERVICE_POINTER)
				{
					case BasePointerService.Dev:
						return WebServiceUrlUID_DEV;
					case BasePointerService.Stage:
						return WebServiceUrlUID_STAGE;
					case BasePointerService.Corr:
						return WebServiceUrlUID_CORR;
					default:
						return WebServiceUrlUID_PROD;
				}
			}
		}

		/// <summary>
		/// Relative endpoint paths that carry their own version segment and no host; this class
		/// does not join them to any base address.
		/// </summary>
		public const string Url_fibra_lista_forniture = "v1/eleggibilitafibraapp";
		public const string Url_fibra_forniture = "v1/fibra/forniture";
		public const string Url_fibra_copertura_fornitura = "v1/coperturafibraapp";
		public const string Url_fibra_comune = "v1/getubiestcomune";
		public const string Url_fibra_indirizzo = "v1/getubiestindirizzo";
		public const string Url_fibra_cap = "v1/getubiestcivico";
		public const string Url_Fibra_Tracking = "v1/trackfibraapp";

		public const string Url_ricerca_SuperUser = "v1/rs/tabsuperuser/gestionesuperusr/ricerca";

		public const string Url_Token = "v1/getToken";
		/// <summary>
		/// Starts with the KEY_PATH_WEB text followed directly by the version segment with no
		/// separator, as do the other paths here that begin with a KEY_PATH_* text.
		/// </summary>
		public const string Url_StatoFornitura = "gestione webv1/sap/statoFornitura";

		public const string Url_invoices = "v1/invoices";


		//URLs Sap
		public const string Url_DettaglioFattura = "gestione webv1/sap/dettaglioFattura";
		public const string Url_ArchivioBollette = "gestione webv1/sap/archivioBollette";

		public const string Url_Pagabili = "gestione webv1/sap/pagabili";
		public const string Url_Pagate = "gestione webv1/sap/pagate";
		public const string Url_Piano_Di_Rientro = "gestione webv1/sap/pianoDiRientro";


		public const string Url_Elimina_Stato_Conti_Sap = "gestione webv2/util/deleteKey";
		public const string Url_Elimina_Stato_Conti_Sap_Clear = "gestione webv1/sap/clear";

		public const string Url_Get_MoneyBox = "gestione 2gv1/subscription/moneybox";
		public const string Url_API_Subsciption_Plan = "gestione 2gv1/subscription/plan";

		public const string Url_Get_ricevuta = "gestione 2gv1/subscription/faroML";

		// Daily_consumption
		public const string Url_Daily_Consumption = "gestione 2gv1/subscription/dailyconsumption";


		/// <summary>
		/// Each text appears verbatim at the start of path constants here: KEY_PATH_WEB in
		/// Url_StatoFornitura, KEY_PATH_2G in Url_Get_MoneyBox, KEY_PATH_UNIQUE_ID in
		/// Url_UI_ACCOUNT and KEY_PATH_CHAT in the voip paths. No path starts with KEY_PATH_APP.
		/// </summary>
		public const string KEY_PATH_UNIQUE_ID = "gestione unique id";
		public const string KEY_PATH_2G = "gestione 2g";
		public const string KEY_PATH_CHAT = "voip/";
		public const string KEY_PATH_WEB = "gestione web";
		public const string KEY_PATH_APP = "gestione app";

		/// <summary>
		/// Segments named after the KEY_PATH_* texts above, plus PATH_R3, which has no KEY_PATH_
		/// partner; nothing in this class relates the two sets.
		/// </summary>
		public const string PATH_UNIQUE_ID = "enelid";
		public const string PATH_2G = "2g-ind/api";
		public const string PATH_WEB = "web";
		public const string PATH_APP = "app";
		public const string PATH_R3 = "r3";

		//Qr Code

		public const string Url_qrcode_pagabilita = "v1/pagabilita";
		/// <summary>
		/// Unlike Url_qrcode_pagabilita just above, this QR path carries the KEY_PATH_WEB prefix.
		/// </summary>
		public const string Url_qrcode_mieipagamenti = "gestione webv1/bollette/fatture/qrcode";

		//Pagabilita

		public const string Url_Pagamenti = "gestione webv2/paga";
		public const string Url_Domiciliazione = "gestione webv2/dom";
		public const string Url_Annullamento_Sia = "gestione webv1/payDomWrong";
		public const string Url_Payment_Mode = "v1/modalitapagamento";
		public const string Url_Conferma_Domiciliazione = "gestione webv1/domBack";

		//Fine Pagabilita

		//Url Consumption2G
		public const string Url_ORE_FREE_DAILY_CONSUMPTION_LAST = "gestione 2gv1/dailyconsumption/last";
		public const string Url_ORE_FREE_DAILY_CONSUMPTION = "gestione 2gv1/dailyconsumption";
		/// <summary>
		/// Same text as Url_ORE_FREE_COMMAND_FREESLOT, and Url_ORE_FREE_QUERY_DEFAULT_SLOT matches
		/// Url_ORE_FREE_COMMAND_DEFAULT_SLOT. Each is a separate constant, so editing one leaves
		/// its twin unchanged.
		/// </summary>
		public const string Url_ORE_FREE_SLOT = "gestione 2gv1/freeslot";
		public const string Url_ORE_FREE_QUERY_DEFAULT_SLOT = "gestione 2gv1/defaultslot";
		public const string Url_ORE_FREE_DAILY_SLOT = "gestione 2gv1/dailyslot";
		public const string Url_ORE_FREE_FATTIBILITA2G = "gestione 2gv1/checkfeasibility";
		public const string Url_ORE_FREE_COMMAND_DEFAULT_SLOT = "gestione 2gv1/defaultslot";
		public const string Url_ORE_FREE_COMMAND_RESET_SLOT = "gestione 2gv1/resetslot";
		public const string Url_ORE_FREE_COMMAND_FREESLOT = "gestione 2gv1/freeslot";
		/// <summary>
		/// Holds a literal *** segment, as do Url_UI_UPDATE_CONSENTS and Url_UI_UPDATE_PHONE; this
		/// class never fills it in.
		/// </summary>
		public const string Url_ORE_FREE_OK_SAP = "gestione 2gv1/checkoksap/***";
        public const string Url_Cambio_Piano_Scegli_Tu = "v1/cambioPianoScegliTu";
        public const string URL_PRECHECK_2G = "gestione 2gv1/precheck2G";
        public const string URL_AGGREGATE_CONSUMPTION = "gestione 2gv1/aggregateConsumption";

		/// <summary>
		/// Unique-id paths with the KEY_PATH_UNIQUE_ID prefix. The version differs per endpoint, so
		/// the account match has separate v2 and v3 constants.
		/// </summary>
		public const string Url_UI_EXISTS_ACCOUNT = "gestione unique idv1/account/exists";
		public const string Url_UI_CONSENSI = "gestione unique idv1/account/consent";
		public const string Url_UI_OTP_REQUEST = "gestione unique idv2/otp/request";
		public const string Url_UI_OTP_VERIFY = "gestione unique idv2/otp/verify";
		public const string Url_UI_NATIONS = "gestione unique idv1/nation";
		public const string Url_UI_ACCOUNT = "gestione unique idv2/account";
		public const string Url_UI_ACCOUNT_MATCH = "gestione unique idv2/account/app";
		public const string Url_UI_ACCOUNT_MATCH_v3 = "gestione unique idv3/account/app";
		public const string Url_UI_ACCOUNT_V1 = "gestione unique idv1/account";
		public const string Url_UI_RECOVER_USERNAME = "gestione unique idv2/recovery/app/username";
		public const string Url_UI_RECOVER_PASSWORD = "gestione unique idv1/recovery/recoverpassword";
		public const string Url_UI_LEGACY_USER_CONSENTS = "gestione unique idv2/legacyusersandconsents";
		public const string Url_UI_LEGACY_USER = "gestione unique idv1/legacy/user";
		public const string Url_UI_UPDATE_CONSENTS = "gestione unique idv1/account/***/consent";
		public const string Url_UI_UPDATE_PHONE = "gestione unique idv2/account/***";
		public const string Url_UI_Change_Credenzial = "gestione unique idv1/usermgt/changecredential";

		public const string Url_ResetPassword = "gestione unique idv1/reset-password";
		public const string Url_Reset_Username = "gestione unique idv1/reset-username";

		public const string Url_DownloadFatture_Pdf = "gestione webv2/downloadFARO";

		public const string Url_GetSetAlias = "gestione webv1/forniture/alias";
		public const string Url_Lettura = "v2/lettura";
		public const string Url_RetrieveList = "v1/retrievelista";
		public const string Url_StatoContiInfo = "v2/statoconti";
		public const string Url_Verifica = "v1/verifica";
		public const string Url_eliminacacheverifica = "v1/eliminacacheverifica";

		public const string Url_FattibilitaMMP = "v1/fattibilitammp";
		public const string Url_RecuperaPWD = "v1/recuperapwd";
		public const string Url_StrongAuthentication = "v1/strong";
		public const string Url_Get_Contact = "v1/getcontattiinfo";
		public const string Url_leadConsensati = "v1/leadconsensati";
		public const string Url_GetProperties = "v1/getproperties";
		public const string Url_Unica_TrackingNBA = "v1/trackingnba";
		public const string Url_Log = "v1/log";
		public const string Url_GetDispositivesConfigurations = "v1/getdispositivesconfigurations";
		public const string Url_Get_Push_List = "v2/getpushlist";
		public const string Url_InserimentoCodificaCf = "v1/inserimento";
		public const string Url_RegPushNotification = "v1/regpushnotification";
		public const string Url_RicercaCodificaCf = "v1/ricerca";
		public const string Url_GetURLPagamenti = "v1/geturlpagamenti";
		public const string Url_GetURLDomiciliazione = "v1/geturldomiciliazione";
		public const string Url_Check_Version = "v2/check";
		public const string Url_Configurations = "v1/configurations";
		public const string Url_GetPromo = "v2/getpromo";
		public const string Url_LoginSilente = "v2/loginsilente";
		public const string Url_LoginStrong = "v3/loginstrong";
		public const string Url_Logout = "v1/logout";
		public const string Url_GetVisore = "v1/getvisore";
		public const string Url_GetCards = "v3/getcards";
		public const string Url_Anagrafica = "v1/getanagrafica";
		public const string Url_loyEnroll = "v1/loyenroll";
		public const string Url_Set_Anagrafica = "v1/setanagrafica";
		public const string Url_Province = "v1/getprovince";
		public const string Url_Comuni = "v1/getcomuni";
		public const string Url_Stati = "v1/getstati";
		public const string Url_hploy = "v1/gethploy";


		public const string Url_checkaddress = "v1/checkaddress";
		public const string Url_cfgenerator = "v1/cfgenerator";
		public const string Url_register = "v1/register";
		public const string Url_questions = "v1/send";
		public const string Url_GeneraToken = "v1/generaToken";


		public const string BANDYER_URL = "v1/bandyer/user";
		public const string Url_MobilePrefixes = "v2/getmobileprefix";
		public const string Url_encryption = "v1/encryption";
		public const string Url_deleteProfile = "v2/account";


		//  VOIP
		public const string Url_agentsAvailability = "voip/v1/dispoperatori";
		public const string Url_chatAvailability = "voip/v1/hermesparametri";

		/// <summary>
		/// Pre-login twins of the two paths above, differing only by the prelogin/ segment after
		/// voip/v1/.
		/// </summary>
		public const string Url_agentsAvailability_preLogin = "voip/v1/prelogin/dispoperatori";
		public const string Url_chatAvailability_preLogin = "voip/v1/prelogin/hermesparametri";

		/// <summary>
		/// The only path here that starts with a slash and has no version segment.
		/// </summary>
		public const string Url_PdfMultibill = "/documenti/files/pdf";
	}
}
