/*
 * Drives a web-based support call screen. ConstantVoipCall holds script snippets for the view to
 * run in the page and the log strings the page sends back; LogWebView maps each log string to one
 * IVoipCall action. VoipCallPresenter also builds support page URLs from AppConfig links plus
 * device and form parameters, and builds the SIP payload script from device data and, when logged
 * in, session profile data. For "Scrivici", OpenScrivici posts the session's unique id to an
 * encryption endpoint and stores the returned cf and mail; OpenFormSupporto then builds the form
 * URL and hands it to the view.
 */
using System;
using NewLoyalty.Enumerators;
using NewLoyalty.Models;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using System.Net;
using Newtonsoft.Json;
using System.Collections.Generic;
using NewLoyalty.Managers;
using System.Threading.Tasks;
using NewLoyalty.Supporto.Model;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Fab;
using NewLoyalty.Utils;
using System.Linq;
using NewLoyalty.ServiceError.Model;
using NewLoyalty.Helper;
namespace NewLoyalty.Supporto
{
	/// <summary>
	/// Members holding JavaScript are meant to be run in the web page. The short event names must
	/// equal exactly what the page logs, because LogWebView switches on them.
	/// </summary>
	public class ConstantVoipCall
    {
        public const string chiama = "Chiamaci";
        public const string scrivici = "Scrivici";
        public const string noAccesso = "Non riesco ad accedere";
        public const string valuta = "Valuta il servizio";
		
        public const string supportoPage = "NewLoyalty.Droid.Application.Snodo.SnodoActivity";

		//WEB GESTIONE VOIP

		//STOP CHIAMATA IN CORSO
		public const string stopDialingCall = "window.closeCall = true;$('#callDialingModal').removeClass('opened'); embrace.stopAudio(); embrace.hangupAll(); window.hangBefoeCall = true;";
		public const string stopEmbraceFunc = "var exampleFunc = async function() { await embrace; embrace.stopAudio(); embrace.hangupAll(); window.hangBefoeCall = true; }; ";

		//CHIUDI SCHERMATA MODAL CHIAMA
		public const string scriptCloseDial = "$('#callDialingModal').removeClass('opened'); ";

		//APRI SCHERMATA MODAL CHIAMA
		public const string scriptOpenDial = "startCallModalUtility.setAudioStatus(true, false, componentProperties);";

		//CHIAMATA VOIP SIP
		public const string scriptMappingSipCall = "voipUtility.mappingJsonSipCall(obj);";

		//AUDIO INTERNO
		public const string scriptAddInternalSpeaker = "$('.speaker').addClass('internal');";
		public const string scriptRemoveInternalSpeaker = "$('.speaker').removeClass('internal');";

		//RETRY CHIAMATA
		public const string scriptRetry = "main.initializeConfigToken()";

		//APRI MODAL CHIAMATA IN CARICAMENTO
		public const string showEndCallModalOnLoading = "voipTrakingUtility.voipTrakingApp('voip_uscita', 'trakObject');" +
						"operatorModalUtility.closeOperatorDialingModal();" +
                        "endCallModalUtility.openEndCallDialingModal(component" +
                        "Properties, isApp);";

		//APRI MODAL CHIAMATA IN CORSO
		public const string showEndCallModalOnActive = "voipAppAnalytics.app_latochiusura = 'utente';" +
                         "voipTrakingUtility.voipTrakingApp('voip_chiamata_terminata', 'trakObject');" +
						 "operatorModalUtility.closeOperatorDialingModal();";

		//CAMBIA AUDIO TRA CUFFIE E SPEAKER
		public const string scriptChangeSpeaker = "main.changeAudioDestination();";


		//ANDROID CALL EVENTS
		//CLICK PULSANTE CORNETTA ANIMATO (AVVIO CHIAMATA)
		public const string clickCallButton = "click button";
		//CHIUSURA TOGGOLE PRIMA DI CHIAMATA (START STOP RAPIDO)
		public const string closeVoipBeforeStart = "end_call_pre_call";
		//AVVIO CHIAMATA VOIP
		public const string startVoip = "ICE Complete";
		//CHIUSURA CHIAMATA VOIP
		public const string stopVoip = "stopping peer";
		//CHIAMATA VERSO GSM (CHIUSURA CHIAMATA VOIP)
		public const string switchCallAudio = "onSIPCallActive";
		//RITENTA CHIAMATA IN CASO DI ERRORE
		public const string errorRetry = "call_retry";
		//ERRORE PERMESSI SU IOS
		public const string permissionErrorReloadIOS = "Device or Permission Error";
		//VOIP NON DISPONIBILE
		public const string errorVoipUnavailable = "err_op_not_available";

		//CALLBACK LOG WEB

		//CLICK RICHIESTA ASSISTENZA DA PAGINA INIZIALE
		public const string clickSupportRequest = "request_support";

		//CLICK TASTO AUDIO/SPEAKER
		public const string clickSpeaker = "click_speaker";

		//CLICK TASTO NASCONDI
		public const string clickMinimize = "request_background";

		//INIZIO VALUTAZIONE DEL SERVIZIO
		public const string startEvaluation = "start_evaluation";

		//TORNA ALLA HOME
		public const string backToHome = "back_to_home";

		//PAGINA CARICATA
		public const string pageLoaded = "page_loaded";

		//VAI ALLO STORE
		public const string goToStore = "go_to_store";

    }

	public class VoipCallPresenter
	{
		IVoipCall iview;
		/// <summary>
		/// Set only on a successful encryption response and appended to the Scrivici URL without
		/// URL encoding. Until then it is null, which concatenates as empty.
		/// </summary>
		string cfbase64;
		string usermailbase64;

		/// <summary>
		/// Captured at construction. ComposeScriviciUrl reads the form keys from this snapshot but
		/// two of its enable flags from SessionManager's current config, so the two can differ if
		/// that config is replaced.
		/// </summary>
		AppConfig appConfig = SessionManager.Instance.AppConfig;

		public VoipCallPresenter (IVoipCall iview)
		{
			this.iview = iview;
		}

		/// <summary>
		/// Destroys the floating button only when it is in its VoIP state. Session state decides
		/// whether the logged-in manager or the pre-login manager is checked.
		/// </summary>
		public void DestroyFab() {
			if (SessionManager.Instance.IsUserLoggedIn())
			{
				if (FabManager.Shared.LastStatus() == FabState.FabVoip)
					FabManager.Shared.Destroy();
			}
			else if (FabPreLoginManager.Shared.LastStatus() == FabPreLoginManager.FabPreLoginState.FabVoip)
				FabPreLoginManager.Shared.Destroy();
		}

		/// <summary>
		/// Matches log strings exactly. Unknown strings are ignored, except the iOS permission
		/// text, which fires only when the log contains it and comes from Safari. A null log
		/// reaches default and is skipped by the null check.
		/// </summary>
		public void LogWebView(string log, bool fromSafari) {

			switch(log) {

		
				//CLICK RICHIESTA ASSISTENZA DA PAGINA INIZIALE
				case ConstantVoipCall.clickSupportRequest:
					iview.SupportoRequestAction();
					break;

				//PAGINA CARICATA
				case ConstantVoipCall.pageLoaded:
					iview.PageLoadedAction();
					break;

				//CLICK PULSANTE CORNETTA ANIMATO (AVVIO CHIAMATA)
				case ConstantVoipCall.clickCallButton: 
					iview.StartVoipAction();
					break;

				//CHIUSURA TOGGOLE PRIMA DI CHIAMATA (START STOP RAPIDO)
				case ConstantVoipCall.closeVoipBeforeStart: 
					iview.StopVoipAction();
					break;

				//AVVIO CHIAMATA
				case ConstantVoipCall.startVoip: 
					iview.StartCallAction();
					break;

				//STOP CHIAMATA
				case ConstantVoipCall.stopVoip: 
					iview.StopCallAction();
					break;

				//CHIAMATA VOIP CONVERTITA IN CHIAMATA TELEFONICA
				case ConstantVoipCall.switchCallAudio: 
					iview.SwitchAudioAction();
					break;

				//RITENTA CHIAMATA
				case ConstantVoipCall.errorRetry: 
					iview.ErrorRetryAction();
					break;

				//VOIP NON DISPONIBILE
				case ConstantVoipCall.errorVoipUnavailable:
					iview.VoipUnavailableAction(ConstantVoipCall.chiama);
					break;

				//CLICK TASTO AUDIO/SPEAKER
				case ConstantVoipCall.clickSpeaker:
					iview.SpeakerAction();
					break;

				//CLICK TASTO NASCONDI
				case ConstantVoipCall.clickMinimize: 
					iview.MinimizeAction();
					break;

				//INIZIO VALUTAZIONE DEL SERVIZIO
				case ConstantVoipCall.startEvaluation:
					iview.StartEvaluation();
					break;
				
				//TORNA ALLA HOME
				case ConstantVoipCall.backToHome:
					iview.BackToHomeAction();
					break;

				//VAI ALLO STORE
				case ConstantVoipCall.goToStore:
					ServiceBoot.Instance.GetErrorManager.GoToStore();
					break;

				//ERRORE PERMESSI SU IOS
				default:
					if (log != null && log.Contains(ConstantVoipCall.permissionErrorReloadIOS) && fromSafari) {
						iview.PermissionErrorAction();
					}
					break;
				}
		}

		public void ShowAlertOnTimeout() {
			// After the alert is dismissed, the view goes back.
			ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.ErrorServiziNonDisponibileRiprovare(), (sender, e) => {
				iview.GoBackOnTimeout();
			});
		}

		/// <summary>
		/// Example: "chiamataVoip" while logged in gives link +
		/// "&amp;system=APPEE&amp;vag=APP2_VOIP"; logged out, vag is APP_VOIP. Only this key passes
		/// false to GetUrl.
		/// </summary>
		private string ComposeUrl(string keyUrl) {
			switch (keyUrl) {
				case "chiamataVoip":

					string system = "APPEE";
					string vag = "APP_VOIP";
					if (SessionManager.Instance.IsUserLoggedIn())
					{
						vag = "APP2_VOIP";
					}
					return AppConfig.Link.GetUrl(keyUrl, false) + "&system=" + system + "&vag=" + vag;
				
				case "nonRiescoAdAccedere":
					// If either flag is set, appends OS, device name and the pre-login channel
					// value, URL-encoded, under keys taken from config. The keys themselves are
					// not encoded.
					if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersEnabled || 
					    SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersSimpleParamsEnabled) 
					{
						string keyFormSO = SessionManager.Instance.AppConfig.app.formSupporto.formSO;
						string keyFormDeviceType = SessionManager.Instance.AppConfig.app.formSupporto.formDeviceType;
                        string channelKey = SessionManager.Instance.AppConfig.app.formSupporto.channel;
						string channelValue = SessionManager.Instance.AppConfig.app.formSupporto.formPrelogin;
						return AppConfig.Link.GetUrl(keyUrl, true) 
						+ "&" + keyFormSO + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS) 
						+ "&" + keyFormDeviceType + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName())
						+ "&" + channelKey + "=" + WebUtility.UrlEncode(channelValue);
					}
					return AppConfig.Link.GetUrl(keyUrl, true);

				default:
					return AppConfig.Link.GetUrl(keyUrl, true);
			}
		}

		public void LoadWebView(string keyUrl) {
			// The loader is shown here; hiding it is left to the view.
			iview.Loader(true);
			iview.OpenUrl(ComposeUrl(keyUrl));
		}

		/// <summary>
		/// Returns a script that declares obj from a JSON dictionary and then calls the SIP mapping
		/// function. Example: "let obj = {\"urlPage\":\"App prelogin\",...};
		/// voipUtility.mappingJsonSipCall(obj);". The pre-login values and empty identity fields
		/// are the defaults; a logged-in session overwrites them.
		/// </summary>
		public string MappingJsonSipCall() {

			Dictionary<string, string> dict = new Dictionary<string, string>();

			string so = ServiceBoot.Instance.GetDevice.OS;
			// Spaces are removed from the model name; on iOS the device name replaces it.
			string device = ServiceBoot.Instance.GetDevice.Device.Replace(" ",string.Empty);
			if (so.Equals("iOS")) {
				device = ServiceBoot.Instance.GetDevice.GetDeviceName();
			}
			string resolution = ServiceBoot.Instance.GetDevice.GetResolution();
			string so_version = ServiceBoot.Instance.GetDevice.GetSystemVersion();
			string app_version = ServiceBoot.Instance.GetVersionManager.GetVersion();
			string app_conf_version = ServiceBoot.Instance.GetVersionManager.GetBuild();

			dict.Add("urlPage", "App prelogin");
			dict.Add("serviceName", "App prelogin");
			dict.Add("clientName", ""); //name surname
			dict.Add("documentId", "");
			dict.Add("codCli", ""); //userUpn
			dict.Add("phone", "");
			dict.Add("tipologia_so", so);
			dict.Add("modello_device", device);
			dict.Add("risoluzione", resolution);
			dict.Add("versione_so", so_version);
			dict.Add("versione_dispositivo", app_version);
			dict.Add("versione_configurazione_dispositivo", app_conf_version);
		
			if (SessionManager.Instance.IsUserLoggedIn()) {

                 
                if (SessionManager.Instance.datiAnagraficiResponse != null) {
					string name = SessionManager.Instance.datiAnagraficiResponse.name != null ? SessionManager.Instance.datiAnagraficiResponse.name : "";
					string surname = SessionManager.Instance.datiAnagraficiResponse.surname != null ? SessionManager.Instance.datiAnagraficiResponse.surname : "";
					string cf = SessionManager.Instance.datiAnagraficiResponse.cf != null ? SessionManager.Instance.datiAnagraficiResponse.cf : "";

					// Missing parts become "", so a user with only a name gets clientName with a
					// trailing space.
					dict["clientName"] = name + " " + surname;
					dict["documentId"] = cf;

				}



				if (SessionManager.Instance.loginResponse != null) {
					string userUpn = SessionManager.Instance.loginResponse.userUPN != null ? SessionManager.Instance.loginResponse.userUPN : "";
					dict["codCli"] = userUpn;
				}

				if (SessionManager.Instance.contatti != null) {
					// The mobile number is preferred; the landline is used when the mobile is null
					// or empty.
					string phone = SessionManager.Instance.contatti.telefonoCellulare != null ? SessionManager.Instance.contatti.telefonoCellulare : "";
					if (string.IsNullOrEmpty(phone)) {
						phone = SessionManager.Instance.contatti.telefonoFisso != null ? SessionManager.Instance.contatti.telefonoFisso : "";
					}
					dict["phone"] = phone;
				}

				dict["serviceName"] = "App postlogin";
				dict["urlPage"] = "App postlogin";
			}

			string json = Newtonsoft.Json.JsonConvert.SerializeObject(dict);
			return "let obj = " + json + "; " + ConstantVoipCall.scriptMappingSipCall;
		}

		/// <summary>
		/// Every path ends in OpenFormSupporto. It gets true only when Data is an
		/// EncryptionResponse and IsResponseSuccess holds; any other response, or an exception,
		/// opens the form without CF and email. The return value matches that choice.
		/// </summary>
		public async Task<TypeResponseEncryption> EncryptionSupport()
		{
			try
			{
                EncryptionRequest request = CreateBaseEncryptionRequest();

                BaseResponse response = await Connector.Instance.PostRequestAsync<EncryptionResponse>("v1/encryption", request, MicroservicesNames.FEINTEGRATION);
    
				if (response != null && response.Data != null && response.Data is EncryptionResponse)
				{
					EncryptionResponse dataResult = response.Data as EncryptionResponse;

					if (response.IsResponseSuccess())
					{

						cfbase64 = dataResult.cf;
						usermailbase64 = dataResult.mail;

						OpenFormSupporto(true);
						return TypeResponseEncryption.OK;
					}
					else
					{
						OpenFormSupporto(false);
						return TypeResponseEncryption.ERROR;
					}
				}
				else
				{
					OpenFormSupporto(false);
					return TypeResponseEncryption.ERROR;
				}
			}
			catch (Exception e)
			{
				Logger.Log(e);
				OpenFormSupporto(false);
				return TypeResponseEncryption.ERROR;
			}
		}

        /// <summary>
        /// Reads evvanixId from loginResponse. If loginResponse is null this throws inside
        /// EncryptionSupport's try, which falls back to the plain form.
        /// </summary>
        private EncryptionRequest CreateBaseEncryptionRequest()
        {
            return new EncryptionRequest()
            {
                Content = new EncryptionRequest.DataContent()
                {
                    UniqueId = SessionManager.Instance.loginResponse.evvanixId
                }
            };
        }

        /// <summary>
        /// The URL is always non-empty, so GoToScrivici is called once, at the end, with the
        /// composed URL, for a whitelisted username as for every other user.
        /// </summary>
        public void OpenFormSupporto(bool resultEncryptionOk) {
			//Scrivici messenger whitelist
			AppConfig.FunzionalitaDinamiche messengerScriviciFunzioalita;
			// TryGetValue leaves the variable null when the key is missing, and the check below
			// handles that.
			SessionManager.Instance.AppConfig.app.funzionalitaDinamiche.TryGetValue("messengerScrivici", out messengerScriviciFunzioalita);

			string url = "";
			if (resultEncryptionOk) {
				url = AppConfig.Link.GetUrl("scrivici", true) + "&CF=" + cfbase64 + "&email=" + usermailbase64;
			} else {
				url = AppConfig.Link.GetUrl("scrivici", true);
			}

			if (messengerScriviciFunzioalita != null && messengerScriviciFunzioalita.enable && messengerScriviciFunzioalita.whitelist != null) {
				// Entries are lowercased in place on the shared config object on each call. The
				// username is trimmed but not lowercased before Contains.
				messengerScriviciFunzioalita.whitelist = messengerScriviciFunzioalita.whitelist.Select(x => x.ToLower()).ToList();
				if (messengerScriviciFunzioalita.whitelist.Contains(SessionManager.Instance.Username.Trim()))
				{
					
					if (resultEncryptionOk) {
						url = AppConfig.Link.GetUrl("scrivici", true) + "&CF=" + cfbase64 + "&email=" + usermailbase64;
					} else {
						url = AppConfig.Link.GetUrl("scrivici", true);
					}
				}
			}
			if (!String.IsNullOrEmpty(url)) {
				string urlComposed = ComposeScriviciUrl(url);
				iview.GoToScrivici(urlComposed);
			}
		}

        /// <summary>
        /// async void, so OpenScrivici returns before the request ends. EncryptionSupport catches
        /// its own exceptions, so its task completes normally.
        /// </summary>
        public async void StartEncryption()
        {
            await EncryptionSupport();
        }

        public void OpenScrivici()
        {
            StartEncryption();
        }
			
		/// <summary>
		/// Each flag appends its group independently. With both of the first two flags set, the OS,
		/// device and channel parameters appear twice. The third group adds loginResponse.cf and
		/// UserEmail, URL-encoded. Unlike ComposeUrl's pre-login block, the channel value here is
		/// formPostLogin.
		/// </summary>
		private string ComposeScriviciUrl(string url) {

			if (appConfig.app.formSupporto.supportFormParametersEnabled) {
				string keyStringOs = appConfig.app.formSupporto.formSO;
				string keyStringDevice = appConfig.app.formSupporto.formDeviceType;
                string keyStringForm = appConfig.app.formSupporto.channel;
                string formPostLogin = appConfig.app.formSupporto.formPostLogin;
				url = url +  
					"&" + keyStringOs + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS) 
					+ "&" + keyStringDevice + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName())
					+ "&" + keyStringForm + "=" + WebUtility.UrlEncode(formPostLogin);
			}

			if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersSimpleParamsEnabled)
			{
				string keyStringOs = appConfig.app.formSupporto.formSO;
				string keyStringDevice = appConfig.app.formSupporto.formDeviceType;
                string keyStringForm = appConfig.app.formSupporto.channel;
                string formPostLogin = appConfig.app.formSupporto.formPostLogin;
				url = url +
					"&" + keyStringOs + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.OS)
					+ "&" + keyStringDevice + "=" + WebUtility.UrlEncode(ServiceBoot.Instance.GetDevice.GetDeviceName())
					+ "&" + keyStringForm + "=" + WebUtility.UrlEncode(formPostLogin);
			}

			if (SessionManager.Instance.AppConfig.app.formSupporto.supportFormParametersScriviciEnabled) {
				string keyStringUserName = appConfig.app.formSupporto.formUsername;
				string keyStringCF = appConfig.app.formSupporto.formCF;

				url = url + "&" + keyStringCF + "=" + WebUtility.UrlEncode(SessionManager.Instance.loginResponse.cf)
				+ "&" + keyStringUserName + "=" + WebUtility.UrlEncode(SessionManager.Instance.UserEmail);
			}
			return url;
		}

        /// <summary>
        /// The first callback closes the alert through the view; the second does nothing.
        /// </summary>
        public void ShowAlertOnBackCall()
        {
            ServiceBoot.Instance.GetErrorManager.ShowAlert(ErrorModel.AlertChiamataInCorso(), (sender, e) =>
            {
                iview.CloseAlertAction();
            }, (sender, e) =>
            {
            });
        }
    }
}
