/*
 * Builds the name/value parameter sets that the app's web views send, and turns them into a
 * form-encoded body or a query string. CreateParametersDictionary asks PrepareParameters for a
 * fixed list of shared names and merges the result with its own account entries. The two chat
 * builders and CreateEumetraParametersDictionary assemble their dictionaries directly. Values come
 * from SessionManager.Instance and from services resolved through ServiceBoot.Instance, so each
 * result reflects the session and device state at call time. CreateBodyWithparams and
 * CreateUrlWithparams accept any of these dictionaries, drop entries whose value is null or empty,
 * and URL-encode the remaining values.
 */
using System;
using System.Collections.Generic;
using NewLoyalty.Helper.Boot;
using System.Net;
using System.Text;
using NewLoyalty.Managers;
using NewLoyalty.Utils;
using NewLoyalty.Interface;
using System.Linq;
using NewLoyalty.Helper;

namespace NewLoyalty.WebViewFE
{
    public class WebViewUtility
    {
        public WebViewUtility()
        {
        }

        /// <summary>
        /// Adds userUPNCrypt and accountId only when the matching argument is non-null, so passing
        /// null for both yields only the shared device and session entries.
        /// </summary>
        public static Dictionary<string, string> CreateParametersDictionary(string accId, string userUPNCrypt)
        {
            var myCustomParameters = new Dictionary<string, string>();

            if(userUPNCrypt != null)
            {
                myCustomParameters.Add("userUPNCrypt", userUPNCrypt);
            }
            if (accId != null)
            {
                myCustomParameters.Add("accountId", accId);
            }

            // Each name here must match a case in PrepareParameters; a name with no matching case
            // adds nothing.
            var sharedParameters = new List<String> { "token", "ID_DISPOSITIVO", "nomeDispositivo", "APP_VER", "OS", "osmobile" };

            var params_dict = PrepareParameters(sharedParameters);

            // ToDictionary throws ArgumentException if a key appears on both sides; the two custom
            // keys differ from every shared name listed above, so this merge cannot collide as
            // written.
            return myCustomParameters.Concat(params_dict).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        /// <summary>
        /// Prepares the parameters for the http requests inside webview
        /// Called a single time per webview 
        /// </summary>
        /// <param name="parameters">Parameters needed for the webview</param>
        private static Dictionary<string, string> PrepareParameters(List<String> parameters)
		{
            // Both services are resolved once up front, even when the requested names need neither
            // of them.
            IGetDevice device = ServiceBoot.Instance.GetDevice;
            IAppVersionManager appversionmanager = ServiceBoot.Instance.GetVersionManager;
            var params_dict = new Dictionary<string, string>();

            // Dictionary.Add throws on a repeated key, so a name listed twice raises
            // ArgumentException; names without a case are skipped silently.
            foreach(var s in parameters) {
                switch (s)
                {
                    case "cf":
                        // When datiAnagraficiResponse or its cf is null, the entry becomes an
                        // empty string, which the body and URL builders then leave out.
                        params_dict.Add("cf", SessionManager.Instance.datiAnagraficiResponse?.cf ?? "");
                        break;
                    case "token":
                        // The token is stored as it is, possibly null; the builders skip a null
                        // value.
                        params_dict.Add("token", SessionManager.Instance.Token);
                        break;
                    case "disp":
                        params_dict.Add("disp", "S");
                        break;
                    case "platform":
                        params_dict.Add("platform", "app_ee");
                        break;
                    case "mobile":
                        params_dict.Add("mobile", "true");
                        break;
                    case "ID_DISPOSITIVO":
                        params_dict.Add("ID_DISPOSITIVO", device.ID);
                        break;
                    case "APP_VER":
                        params_dict.Add("APP_VER", appversionmanager.GetVersion());
                        break;
                    case "OS":
                        params_dict.Add("OS", device.OS);
                        break;
                    case "nomeDispositivo":
                        // Trimming and then removing every space turns a name such as " My Phone
                        // 12 " into "MyPhone12".
                        var nome_dispositivo = device.GetDeviceName().Trim();
                        nome_dispositivo = nome_dispositivo.Replace(" ", "");
                        params_dict.Add("nomeDispositivo", nome_dispositivo);
                        break;
                    case "osmobile":
                        params_dict.Add("osmobile", device.GetOsMobile());
                        break;
                }
            }

            return params_dict;
		}

		/// <summary>
		/// Creates the body with params.
		/// </summary>
		/// <returns>The body with params.</returns>
		/// <param name="myDictionary">My dictionary.</param>
		public static string CreateBodyWithparams(Dictionary<string, string> myDictionary)
		{
            string returnString = "";

            var returnStringDefault = new StringBuilder();
            returnStringDefault.Append(returnString);

            // A null dictionary yields the empty string.
            if (myDictionary != null)
            {
                int count = 0;

                foreach (KeyValuePair<string, string> kvp in myDictionary)
                {
                    string key = kvp.Key;
                    string value = kvp.Value;
                    // count advances for every entry, including skipped ones, so it can be
                    // compared with the full Count to detect the last entry.
                    count++;

                    // Null or empty values produce no pair at all.
                    if (value!=null && value.Length > 0)
                    {
                        // Only the value is encoded: WebUtility.UrlEncode turns "a b&c" into
                        // "a+b%26c", while the key is written unchanged.
                        returnStringDefault.Append(key + "=" + WebUtility.UrlEncode(value));

                        // The separator is omitted only after the dictionary's last entry; for
                        // {a:"1", b:""} the pair a=1 gets an '&' and b adds nothing, giving
                        // "a=1&".
                        if (count != myDictionary.Count)
                        {
                            returnStringDefault.Append("&");
                        }
                    }
                }
            }

            returnString = returnStringDefault.ToString();

            return returnString;

		}

        /// <summary>
        /// A null url is treated as empty, so the result then starts with '?'.
        /// </summary>
        public static String CreateUrlWithparams(string url, Dictionary<string, string> myDictionary)
        {
            String returnString = string.Empty;

            if (url != null)
            {
                returnString = url;  
            }

            // The separator is chosen from whether the url already has a query: "x?p=1" gets '&',
            // "x" gets '?'. It is appended even when the dictionary is null or every value is
            // skipped, so "x" with a null dictionary becomes "x?".
            returnString += returnString.Contains("?") ? "&" : "?";

            if (myDictionary != null)
            {
                int count = 0;

                foreach (KeyValuePair<string, string> kvp in myDictionary)
                {
                    string key = kvp.Key;
                    string value = kvp.Value;
                    count++;

                    if (value != null && value.Length > 0)
                    {
                        // As in the body builder, only the value is URL-encoded; keys are written
                        // as they are.
                        returnString += key + "=" + WebUtility.UrlEncode(value);

                        // Same last-entry rule as in CreateBodyWithparams, driven by the position
                        // counter rather than by how many pairs were written.
                        if (count != myDictionary.Count)
                        {
                            returnString += "&";
                        }
                    }
                }
            }

            return returnString;
        }
        
        /// <summary>
        /// Builds the chat parameters for a logged-in session; name, surname and userUPN can be
        /// null when a ?. chain breaks, and such entries are later dropped by the builders.
        /// </summary>
        public static Dictionary<string,string> CreatePostLoginChatParametersDictionary(){
            IGetDevice device = ServiceBoot.Instance.GetDevice;
            IAppVersionManager appversionmanager = ServiceBoot.Instance.GetVersionManager;

            // The chat device name is trimmed and stripped of spaces in the same way as
            // nomeDispositivo in PrepareParameters.
            var nome_dispositivo = device.GetDeviceNameForChat().Trim();
            nome_dispositivo = nome_dispositivo.Replace(" ", "");

            // ID_DISPOSITIVO here is read from shared settings, whereas PrepareParameters takes
            // device.ID.
            var deviceId = ServiceBoot.Instance.GetShareSettings.GetString("ID_DISPOSITIVO", false);

            var myCustomParameters = new Dictionary<string, string>();

            myCustomParameters.Add("sorgente", "App_post_login");

            myCustomParameters.Add("token", SessionManager.Instance.Token);

            myCustomParameters.Add("firstname", SessionManager.Instance.datiAnagraficiResponse?.name);
            myCustomParameters.Add("lastname", SessionManager.Instance.datiAnagraficiResponse?.surname);

            // Chat identifiers are stored under keys prefixed with the current Username, e.g.
            // "u1chatId" for user "u1", so each user keeps separate values; a missing value
            // becomes an empty string and is then omitted by the builders.
            myCustomParameters.Add("chatId", ServiceBoot.Instance.GetShareSettings.GetString(SessionManager.Instance.Username + "chatId", true) ?? "");
            myCustomParameters.Add("userId", ServiceBoot.Instance.GetShareSettings.GetString(SessionManager.Instance.Username + "userId", true) ?? "");
            myCustomParameters.Add("alias", ServiceBoot.Instance.GetShareSettings.GetString(SessionManager.Instance.Username + "alias", true) ?? "");
            myCustomParameters.Add("secureKey", ServiceBoot.Instance.GetShareSettings.GetString(SessionManager.Instance.Username + "secureKey", true) ?? "");
            myCustomParameters.Add("idGenesys", ServiceBoot.Instance.GetShareSettings.GetString(SessionManager.Instance.Username + "idGenesys", true) ?? "");

            // tid is a new GUID on every call, so two calls never share a tid.
            myCustomParameters.Add("tid", Guid.NewGuid().ToString());
            myCustomParameters.Add("sid", SessionManager.Instance.SID.ToString());
            myCustomParameters.Add("NOME_DISPOSITIVO", nome_dispositivo);
            myCustomParameters.Add("OS_MOBILE", device.GetOsMobile());
            myCustomParameters.Add("OS", device.OS);
            myCustomParameters.Add("userUPN", SessionManager.Instance.loginResponse?.userUPN?.ToLower());
            myCustomParameters.Add("APP", Constants.ChannelKey);
            myCustomParameters.Add("APP_VER", appversionmanager.GetVersion());
            myCustomParameters.Add("ID_DISPOSITIVO", deviceId);

            // String concatenation treats null as empty, so with no personal data the nickname is
            // "_" rather than null and is still sent; userData[Nom_Cogn] below behaves the same
            // way.
            myCustomParameters.Add("nickname", SessionManager.Instance.datiAnagraficiResponse?.name + "_" + SessionManager.Instance.datiAnagraficiResponse?.surname);
            myCustomParameters.Add("userData[VAG]", "ChatdaApp");
            // The configuration version entry is added only when both AppConfig and its app are
            // present.
            if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null)
            {
                myCustomParameters.Add("userData[Versione_Configurazione_App]", SessionManager.Instance.AppConfig.app.versionNumber.ToString());
            }
            // IsChatFromForniture selects both this origin page and APP_SEZIONE below.
            myCustomParameters.Add("userData[URL_PagWeb_Orig]", SessionManager.Instance.IsChatFromForniture ? "supporto_sezione_consumi" : "supporto_postlogin");
            myCustomParameters.Add("userData[Nom_Cogn]", SessionManager.Instance.datiAnagraficiResponse?.name + "_" + SessionManager.Instance.datiAnagraficiResponse?.surname);

            myCustomParameters.Add("CHANNELKEY", Constants.ChannelKey);
            myCustomParameters.Add("SOGLIA_OVF", SessionManager.Instance.sogliaOvf);
            myCustomParameters.Add("APP_SEZIONE", SessionManager.Instance.IsChatFromForniture ? "FORNITURE" : "SUPPORTO");
            myCustomParameters.Add("sourceChannel", "APP");

            return myCustomParameters;
        }
        
        /// <summary>
        /// Pre-login variant: the five chat identifiers come from the in-memory ChatSession instead
        /// of per-user shared settings, and a null ChatSession turns all of them into empty
        /// strings. It has no token, name or nickname entries and uses fixed origin and section
        /// values.
        /// </summary>
        public static Dictionary<string,string> CreatePreLoginChatParametersDictionary(){
            IGetDevice device = ServiceBoot.Instance.GetDevice;
            IAppVersionManager appversionmanager = ServiceBoot.Instance.GetVersionManager;

            var nome_dispositivo = device.GetDeviceNameForChat().Trim();
            nome_dispositivo = nome_dispositivo.Replace(" ", "");

            var deviceId = ServiceBoot.Instance.GetShareSettings.GetString("ID_DISPOSITIVO", false);

            var myCustomParameters = new Dictionary<string, string>();

            myCustomParameters.Add("sorgente", "App_pre_login");

            myCustomParameters.Add("chatId", SessionManager.Instance.ChatSession?.ChatId ?? "");
            myCustomParameters.Add("userId", SessionManager.Instance.ChatSession?.UserId ?? "");
            myCustomParameters.Add("alias", SessionManager.Instance.ChatSession?.Alias ?? "");
            myCustomParameters.Add("secureKey", SessionManager.Instance.ChatSession?.SecureKey ?? "");
            myCustomParameters.Add("idGenesys", SessionManager.Instance.ChatSession?.IdGenesys ?? "");

            myCustomParameters.Add("tid", Guid.NewGuid().ToString());
            myCustomParameters.Add("sid", SessionManager.Instance.SID.ToString());
            myCustomParameters.Add("NOME_DISPOSITIVO", nome_dispositivo);
            myCustomParameters.Add("OS_MOBILE", device.GetOsMobile());
            myCustomParameters.Add("OS", device.OS);
            // Before login loginResponse may be absent; the ?. chain then yields null and the
            // builders leave userUPN out.
            myCustomParameters.Add("userUPN", SessionManager.Instance.loginResponse?.userUPN?.ToLower());
            myCustomParameters.Add("APP", Constants.ChannelKey);
            myCustomParameters.Add("APP_VER", appversionmanager.GetVersion());
            myCustomParameters.Add("ID_DISPOSITIVO", deviceId);

            myCustomParameters.Add("userData[VAG]", "ChatdaAppPrelogin");
            if (SessionManager.Instance.AppConfig != null && SessionManager.Instance.AppConfig.app != null)
            {
                myCustomParameters.Add("userData[Versione_Configurazione_App]", SessionManager.Instance.AppConfig.app.versionNumber.ToString());
            }
            myCustomParameters.Add("userData[URL_PagWeb_Orig]", "supporto_prelogin");

            myCustomParameters.Add("CHANNELKEY", Constants.ChannelKey);
            myCustomParameters.Add("SOGLIA_OVF", SessionManager.Instance.sogliaOvf);
            myCustomParameters.Add("APP_SEZIONE", "LOGIN");
            myCustomParameters.Add("sourceChannel", "APP");

            return myCustomParameters;
        }

        public static Dictionary<string, string> CreateEumetraParametersDictionary()
        {
            var requestDictionary = new Dictionary<string, string>();

            requestDictionary.Add("token", SessionManager.Instance.Token);
            // ToUpper makes the key "SID", unlike the lowercase "sid" used by the chat builders.
            requestDictionary.Add("sid".ToUpper(), SessionManager.Instance.SID.ToString());

            return requestDictionary;
        }


    }
}
