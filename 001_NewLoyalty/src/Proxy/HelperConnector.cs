/*
 * Static helpers for the HTTP layer: composing microservice URLs, appending encoded query
 * parameters, building GET messages, serializing JSON bodies and reading mock responses from
 * embedded resources. ConfigureUri picks the base URL and path prefix from the service name and
 * from tags such as "gestione web" inside the relative path, strips the tags and joins the pieces.
 * PrepareRequestInGet calls ConfigureUri, then InseririsciParametriNellaUrl, and adds client IP,
 * transaction and session headers. The remaining helpers check connectivity, decide which paths
 * skip the token and validate JSON text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using NewLoyalty.Helper;
using NewLoyalty.Utils;
using System.Linq;
using NewLoyalty.Enumerators;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Reflection;
using NewLoyalty.Managers;
using NewLoyalty.Helper.Boot;

namespace NewLoyalty.Proxy
{
    public class HelperConnector
    {
        public enum TypeRequest
        {
            AutomaticShowAlert,
            ManualShowAlert,
            ManualShowAlertWithStatus
        }

        public static void SetTimeout()
        {
        }


        /// <summary>
        /// Builds the resource name as prefix + url + type after turning slashes into underscores
        /// and deleting the four gestione tags; returns an empty string if the resource is missing
        /// or reading fails.
        /// </summary>
        public static string GetMock(string url, string type = ".json")
        {
            System.IO.Stream stream = null;
            string shortResponse = string.Empty;
            try
            {
                Logger.Log("REQUEST MOCK:[" + url + "]");
                Assembly assembly = typeof(Connector).GetTypeInfo().Assembly;
                url = url.Replace("/", "_");
                url = url.Replace("gestione unique id", string.Empty);
                url = url.Replace("gestione app", string.Empty);
                url = url.Replace("gestione web", string.Empty);
                url = url.Replace("gestione 2g", string.Empty);
                stream = assembly.GetManifestResourceStream(ConstantConnector.PATH_FILE_MOCK + url + type);
                if (stream != null)
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                    {
                        shortResponse = reader.ReadToEnd();
                        Logger.Log("RESPONSE MOCK:[" + shortResponse + "]");
                        reader.Dispose();
                    }
                }
                return shortResponse;
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return shortResponse;
            }
            finally
            {
                // Disposes the stream also when no reader wrapped it or when reading threw.
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        public static string GetStringForAuthorizationHeader()
        {
            // Yields a new GUID, a pipe and the session SID on each call, e.g. "<guid>|<sid>".
            return Guid.NewGuid().ToString() + "|" + SessionManager.Instance.SID.ToString();
        }

        public static bool CheckNetwork()
        {
            return ServiceBoot.Instance.GetDevice.HasInternetConnection();
        }

        public static HttpContent StringContent(object payload, out string jsonRequest)
        {
            // Null properties are left out of the JSON; the raw string is also handed back through
            // jsonRequest.
            string jsonRequestTmp = JsonConvert.SerializeObject(payload,new JsonSerializerSettings() {
                        NullValueHandling = NullValueHandling.Ignore
                    });
            jsonRequest = jsonRequestTmp;
            StringContent content = new StringContent(jsonRequestTmp, Encoding.UTF8, "application/json");
            // Replacing the header drops the charset parameter that StringContent adds, leaving
            // plain application/json.
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

            return content;
        }

        public static Uri ConfigureUri(MicroservicesNames microServiceName, string url)
        {
            // Lowercased enum name; the three names below get dashed spellings, e.g. HP_EXTRA
            // becomes "hp-extra" rather than "hp_extra".
            string stringMicroServiceName = microServiceName.ToString().ToLower();
            if (microServiceName == MicroservicesNames.HP_EXTRA)
            {
                stringMicroServiceName = "hp-extra";
            }
            if (microServiceName == MicroservicesNames.AUTH_FIBRA)
            {
                stringMicroServiceName = "auth-fibra";
            }

            if (microServiceName == MicroservicesNames.ORDER_FIBRA_WITH_DASH)
            {
                stringMicroServiceName = "order-fibra";
            }

            string subpath = "/" + stringMicroServiceName + "/";
            string baseServiceUrl = UrlKeys.BaseServiceUrl;
            string endpath = string.Empty;
            // Tags in the path are checked before the service name, so a tagged CHAT path uses the
            // tag's prefix; only the unique-id tag also switches the base URL.
            if (url.Contains("gestione unique id"))
            {
                baseServiceUrl = UrlKeys.BaseServiceUrlUniqueID;
                endpath = "/msa/enelid";
            }
            else if (url.Contains("gestione 2g"))
            {
				endpath = "/msa/2g-ind/api";

            }
            else if (url.Contains("gestione web"))
            {
                endpath = "/msa/web";
            } else if (url.Contains("v1/generaToken"))
            { 
            	endpath = "/msa";
            } else if (microServiceName == MicroservicesNames.ORDER_FIBRA_WITH_DASH)
            {
                endpath = "/msa";
            } else if (microServiceName == MicroservicesNames.CHAT)
            {
                endpath = "/msa";
            } else {
                endpath = "/msa/app";
                // Example: HP_EXTRA with "v1/offerte" gives base +
                // "/msa/app/r3/hp-extra/v1/offerte" in production and base +
                // "/msa/app/hp-extra/v1/offerte" elsewhere.
                endpath = Helper.Constants.IsProd() ? endpath + "/r3" : endpath;
            }

            // Tags are removed only after the prefix is chosen; text around them is kept as is,
            // with no separator added.
            url = url.Replace("gestione unique id", string.Empty);
            url = url.Replace("gestione web", string.Empty);
            url = url.Replace("gestione app", string.Empty);
            url = url.Replace("gestione 2g", string.Empty);
            url = baseServiceUrl + endpath + subpath + url;
            url = RemovePathR3(url);              
            // Throws UriFormatException if the composed string is not a valid absolute URI.
            Uri uriNew = new Uri(url);
            Logger.Log("Composizione Url : " + url);
            return uriNew;
        }

        /// <summary>
        ///  Logica temporanea per gestire il doppio percorso per POC Chat.
        ///  Solo per v1/send il path /r3/ viene rimosso dalla url.
        /// </summary>

        private static string RemovePathR3 (string url){

            // Replace strips every "/r3/" segment in the URL, wherever it appears.
            if (url.Contains("v1/send")){
                 url = url.Replace("/r3/", "/");
                return url;
            } else {
                return url;
            }
        }

        public static HttpRequestMessage PrepareRequestInGet(string url, MicroservicesNames microServiceName, Dictionary<string,string> dict)
        {
            Uri uriNew = null;
            Uri uri = ConfigureUri(microServiceName, url);
            // Query parameters are added to the full composed URI, after any /r3 removal.
            uriNew = new Uri(InseririsciParametriNellaUrl(dict, uri.ToString()));
            HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, uriNew);
            // Each GET gets a new transaction id; the session id and device IP are read at call
            // time.
            var tid = Guid.NewGuid().ToString();
            var sid = SessionManager.Instance.SID.ToString();
            var clientIp = ServiceBoot.Instance.GetDevice.GetIpAddress();
            message.Headers.Add(ConstantConnector.CLIENT_IP, clientIp);
            message.Headers.Add(ConstantConnector.TID, tid);
            message.Headers.Add(ConstantConnector.SID, sid);

            return message;
        }

        /// <summary>
        /// Check if a request needs the token
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool NeedsToken(string url)
        {
            // Matching is exact and case-sensitive; null, empty and every other path need the
            // token.
            if (!string.IsNullOrEmpty(url))
            {
                if (url.Equals("v2/check"))
                {
                    return false;
                }

                if (url.Equals("v3/loginstrong"))
                {
                    return false;
                }
            }

            return true;
        }

        static public bool ValidateJSON(string s)
        {
            try
            {
                // Any single JSON token passes, including bare values like 42; only
                // JsonReaderException is turned into false.
                JToken.Parse(s);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        public static string InseririsciParametriNellaUrl(Dictionary<string, string> dict, string url)
        {
            string ulrParametrts = "";
            if (dict != null && dict.Count > 0)
            {
                // The first key comes from the dictionary's enumeration order. Example: {a:"1 2",
                // b:null, c:"x&y"} gives "?a=1+2&c=x%26y"; keys are not encoded.
                string firstKey = dict.Keys.ElementAt(0);
                string fistValue = null;
                dict.TryGetValue(firstKey, out fistValue);
                // A null first value is skipped; the query string then starts at the first
                // value that is set.
                if (fistValue != null)
                {                    
                    fistValue = WebUtility.UrlEncode(fistValue);                    
                    ulrParametrts = "?" + firstKey + "=" + fistValue;
                }
                foreach (string key in dict.Keys)
                {
                    if(key != firstKey)
                    {
                        string  value = null;
                        dict.TryGetValue(key, out value);
                        if (value != null)
                        {
                            value = WebUtility.UrlEncode(value);
                            // The separator depends on whether anything has been written yet, so
                            // the first written pair gets "?" and later ones "&".
                            ulrParametrts = ulrParametrts + (ulrParametrts.Length == 0 ? "?" : "&") + key + "=" + value;
                        }
                    }    
                }
            }
            // A null or empty dictionary returns the URL unchanged.
            return url + ulrParametrts;
        }

       
    }
}
