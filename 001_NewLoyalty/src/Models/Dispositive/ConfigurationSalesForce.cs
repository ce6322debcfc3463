/*
 * Builds the HTML page that hosts a Salesforce Lightning component inside the app's web view.
 * GetPropertyAsync loads the SFDC_CONSTANT properties once into the session-wide
 * SessionManager.Instance.ConstantHtmlSfdc list. AddProperty appends to that same list.
 * BuildConfigurationDynamic reads from it, so the list must be populated first. The build step
 * fills a template's ##TAG_…## markers with values for the current platform, the environment and
 * keys prefixed by the service key. The tag strings and the environment URL are static fields.
 */
using System;
using System.Collections.Generic; 
using System.Threading.Tasks;
using NewLoyalty.Dispositive.Services;
using NewLoyalty.Enumerators.Dispositive; 
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Models.Rest;
using NewLoyalty.Models.Rest.Responses;
using NewLoyalty.Utils;
namespace NewLoyalty.Models.Dispositive
{
    public class ConfigurationSalesForce
    {
		public ConfigurationSalesForce()
        {
			html = string.Empty;
        }
		/// <summary>
		/// Runs the fetch only while the session cache is null, so later calls do nothing. An empty
		/// or failed response leaves the cache null, and the next call retries.
		/// </summary>
		public static async Task GetPropertyAsync() {
			if (SessionManager.Instance.ConstantHtmlSfdc == null)
			{
				var dispositive = new DispositiveInteractor();
				var Response = await dispositive.GetPropertiesBy(EnPropertyCategoryEnum.SFDC_CONSTANT);
				if (Response != null && Response is GetPropertiesResponse)
				{
					List<EnProperty> TmConfResponse = (Response as GetPropertiesResponse).properties;
					if (TmConfResponse != null && TmConfResponse.Count >= 1)
					{
						SessionManager.Instance.ConstantHtmlSfdc = TmConfResponse;
					}
				}
			}
		}
		/// <summary>
		/// Precondition: GetPropertyAsync must already have filled ConstantHtmlSfdc; this appends
		/// to that list and does not create it.
		/// </summary>
		public static void AddProperty(string categoria,string chiave, string valore) {
			var obj = new EnProperty();
			obj.categoria = categoria;
			obj.chiave = chiave;
			obj.valore = valore;
			SessionManager.Instance.ConstantHtmlSfdc.Add(obj);
		}
		/// <summary>
		/// Delegates unchanged to BuildConfigurationDynamic and keeps the same null-on-failure
		/// result.
		/// </summary>
		public static string BuildConfiguration(string chiaveServizio,string responseHtml) {
			return BuildConfigurationDynamic(chiaveServizio,responseHtml);
		}
		/// <summary>
		/// Returns the finished HTML, or null when any step throws, for example when the session
		/// property list is still null.
		/// </summary>
		public static string BuildConfigurationDynamic(string chiaveServizio,string responseHtml) {
			try {
				var isIOS = ServiceBoot.Instance.GetDevice.OS.Equals(Constants.iOS);
				// Default template, used when responseHtml is null or empty. Its initContainer
				// parses a JSON container, reads TokenSFDC from it and starts the Lightning app in
				// the 'sc' div. onLoadCompleted runs the platform callback substituted below.
				var placeholder = "<html><head> <link rel='icon' href='data:;base64,iVBORw0KGgo='> <meta name='viewport' content='width=device-width, initial-scale=1, maximum-scale=1'> ##TAG_SRC##  <script src='##TAG_ENVIROMENT##/lightning/lightning.out.js'></script>   <script src='##TAG_DTM##'></script> <script>function getParameterByName(name, url) { if (!url) url = window.location.href; name = name.replace(/[\\[\\]]/g, '\\$&'); var regex = new RegExp('[?&]' + name + '(=([^ &#]*)|&|#|$)'), results = regex.exec(url); if (!results) return null; if (!results[2]) return ''; return decodeURIComponent(results[2].replace(/\\+/g, ' ')); } var comp; function sendToSF(dictParams){comp.helper.sendToSF( dictParams,comp );} function onLoadCompleted(){ ##TAG_LOAD_COMPLETED## } function initContainer(container){ var app = JSON.parse(container);var appName ='##TAG_APP_NAME##';var component = '##TAG_COMPONENT##';var enviroment = '##TAG_ENVIROMENT##';$Lightning.use(appName, function(){$Lightning.createComponent(component,{##TAG_CREATE_COMPONENT##},'sc',function(cmp){comp =cmp;intercept(comp.helper,'sendToContainer',log);});},enviroment,app.TokenSFDC);} function DTMTrack(params){ console.log('tracciamento richiesto ['+params.channel+']['+params.pageName+']['+params.nomeDispositiva+']['+params.azioneTrack+']'); _satellite.setVar('ee_channel',''+params.channel); _satellite.setVar('ee_pagename',''+params.pageName); _satellite.setVar('ee_nome_dispositiva',''+params.nomeDispositiva); console.log('tracciamento impostazione parametri ok'); _satellite.track(''+params.azioneTrack); console.log('tracciamento effettuato'); }</script> </head> <body onload='onLoadCompleted();'> <div id='sc'/> <script type='text/javascript'>_satellite.pageBottom(); console.log('tracciamento bottom'); console.log('tracciamento id: '+getParameterByName('adobe_mc')); </script> </body></html>";
				var responsePlaceholder = !string.IsNullOrEmpty(responseHtml) ? responseHtml : placeholder;
				string srcChosen=string.Empty;
				if (isIOS)
                {
					// iOS and other platforms inline different embedded wrapper scripts.
					srcChosen = $"<script>{EmbeddedUtils.GetContentFromFile (EmbeddedUtils.FileNames.LightningWrapper.ToString())}</script> ";
				}else {
					srcChosen = $"<script>{EmbeddedUtils.GetContentFromFile (EmbeddedUtils.FileNames.LightningWrapperDroid.ToString())}</script> ";
				}
				// On iOS the page signals load completion through a WebKit message handler;
				// elsewhere it calls a CSharp object exposed to the page.
				var actionOnload = isIOS ? "window.webkit.messageHandlers.onLoadCompleted.postMessage({ \"content\": \"test\"});" : "CSharp.OnHtmlLoadCompleted();";
				// Property keys are the service key plus a fixed suffix, e.g. chiaveServizio "X"
				// gives "X_CREATECOMPONENT", "X_APPNAME" and "X_COMPONENT".
				var KEY_CREATECOMPONENT = chiaveServizio+"_CREATECOMPONENT";   
				var KEY_APP_NAME = chiaveServizio+"_APPNAME";                 
				var KEY_COMPONENT = chiaveServizio+"_COMPONENT";  
				// Lookups upper-case both sides, so key case does not matter. A key that is absent
				// yields null, and Replace with a null value removes the tag from the page.
				var createComponentVal =  SessionManager.Instance.ConstantHtmlSfdc.Find(x => x.chiave.ToUpper() == KEY_CREATECOMPONENT.ToUpper())?.valore; 
				var appNameVal =  SessionManager.Instance.ConstantHtmlSfdc.Find(x => x.chiave.ToUpper() == KEY_APP_NAME.ToUpper())?.valore; 
				var componentVal =  SessionManager.Instance.ConstantHtmlSfdc.Find(x => x.chiave.ToUpper() == KEY_COMPONENT.ToUpper())?.valore;
				var adobePath = SessionManager.Instance.ConstantHtmlSfdc.Find(x => x.chiave.ToUpper() == "DTM_JS_PATH")?.valore;
				var adobePathEnv = ENVIROMENT; 
				adobePath = string.IsNullOrEmpty(adobePath) || adobePath.Contains("https:")?adobePath:"https:"+adobePath;
				if (string.IsNullOrEmpty(adobePath) ) {  
					// The fallback script URL depends on whether the service pointer is Prod or
					// not.
					adobePath = Constants.TYPE_SERVICE_POINTER == BasePointerService.Prod ? "https://assets.adobedtm.com/DTM_PROPERTY_ID/satelliteLib-DTM_LIBRARY_ID.js" : "https://assets.adobedtm.com/DTM_PROPERTY_ID/satelliteLib-DTM_LIBRARY_ID-staging.js";
				}
				responsePlaceholder = responsePlaceholder.Replace(TAG_DTM, adobePath);
				responsePlaceholder = responsePlaceholder.Replace(TAG_APP_NAME, appNameVal);
				responsePlaceholder = responsePlaceholder.Replace(TAG_COMPONENT, componentVal);
				// Replace substitutes every occurrence, and the template uses this tag twice: once
				// for the lightning.out.js source and once in initContainer.
				responsePlaceholder = responsePlaceholder.Replace(TAG_ENVIROMENT, adobePathEnv);
				responsePlaceholder = responsePlaceholder.Replace(TAG_CREATE_COMPONENT, createComponentVal);
				responsePlaceholder = responsePlaceholder.Replace(TAG_LOAD_COMPLETED, actionOnload);
				// The wrapper script is inserted last, so any ##TAG_…## text inside it is not
				// substituted.
				responsePlaceholder = responsePlaceholder.Replace(TAG_SRC, srcChosen);
				return responsePlaceholder;
			} catch (Exception e) {
				return null;
			}
		}
		/// <summary>
		/// Overwrites the DTM script tag in this instance's html with an inline stub. The stub
		/// defines a _satellite object whose setVar and track do nothing, so page tracking calls
		/// run without sending data.
		/// </summary>
		private void DisableAnalitycs(string dtmPath)
        {
			var analyticsMock = "'<\\script> <script> class SAT_MOCK { constructor() { var x = 1; } setVar = function(input){ input = input; } track=function(input){ input = input; }} var _satellite = new SAT_MOCK(); <\\script>";
			html = html.Replace(TAG_DTM, analyticsMock);
		}
	    static private string TAG_APP_NAME = "##TAG_APP_NAME##";
		static private string TAG_COMPONENT = "##TAG_COMPONENT##";
		static private string TAG_DTM = "##TAG_DTM##";
		static private string TAG_ENVIROMENT = "##TAG_ENVIROMENT##";
		static private string TAG_CREATE_COMPONENT = "##TAG_CREATE_COMPONENT##";
		static private string TAG_LOAD_COMPLETED = "##TAG_LOAD_COMPLETED##";
		static private string TAG_SRC = "##TAG_SRC##";
		/// <summary>
		/// Resolved once, when the type is first initialised, and reused for every page built.
		/// </summary>
		static private string ENVIROMENT = UrlKeys.GetEnviroment;
		public string html {get; set;}
        public List<ErrorCodes> listErrori { get; set; }

    }
}
