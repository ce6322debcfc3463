/*
 * Lazily created shared logger for HTTP exchanges. SendAync logs request and response headers,
 * bodies and timing for a completed response, then sends a timing line to the server log. ToLog
 * writes four caller-supplied strings in labelled sections. Both methods return at once on iOS
 * when SSL pinning is disabled, log only when LogEnable is set, and swallow exceptions after
 * logging them.
 */
using NewLoyalty.Enumerators;
using NewLoyalty.Helper;
using NewLoyalty.Helper.Boot;
using NewLoyalty.Logging.Piattaforma;
using NewLoyalty.Utils;
using System;
using System.Net.Http;

namespace NewLoyalty.Proxy
{
    public class LoggerHttp
    {
        /// <summary>
        /// Guards lazy creation so concurrent first callers share one instance; every read of
        /// Instance takes the lock.
        /// </summary>
        private static object lockerSFInterface = new object();
        private static LoggerHttp instance;
		
        /// <summary>
        /// Public, so callers can still create separate instances besides the shared one.
        /// </summary>
        public LoggerHttp()
        {
            
        }
      
        public static LoggerHttp Instance
        {
            get
            {
                lock (lockerSFInterface)
                {
                    if (instance == null)
                    {
                        instance = new LoggerHttp();
                    }
                    return instance;
                }
            }
        }

        public void SendAync(HttpResponseMessage response, string jsonResponse,string jsonRequest,string time)
        {
            try
            {
                // On iOS without SSL pinning this method returns before any logging, local or
                // server.
                if (ServiceBoot.Instance.GetDevice.OS == Constants.iOS && !Constants.IsPinningSSLEnabled)
                {
                    return;
                }
                

                // Unlike HttpLoggingHandler, the server timing line here also depends on
                // LogEnable; a null response or request message throws and is caught below.
                if (Constants.LogEnable && !IsLogService(response.RequestMessage.RequestUri.ToString()))
                {
                    Logger.Log("####### START CONNECTOR: " + response?.RequestMessage?.RequestUri?.ToString());
                    Logger.Log("\nHEADER REQUEST:\n" + response?.RequestMessage?.Headers?.ToString());
                    Logger.Log("\nBODY REQUEST:\n" + jsonRequest?.ToString());
                    Logger.Log("\nHEADER RESPONSE:" + response?.Headers?.ToString());
                    Logger.Log("\nBODY RESPONSE:\n" + jsonResponse?.ToString() + "\n");
                    Logger.Log("\n TEMPO DI RISPOSTA :\n " + time + " milli secondi");
                    Logger.Log("####### STOP CONNECTOR: " + response?.RequestMessage?.RequestUri?.ToString() + "\n\n");

                    var log = String.Format("requestUrl[{0}] statusCode[{1}] millis[{2}]", response.RequestMessage.RequestUri.ToString(), (int)response?.StatusCode, time);
                    GWLogInteractor.LogToServer(log, GWLogTypes.TIMETRACK);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e.Message);
            }
        }


        public void ToLog(string request, string response, string header, string body)
        {
            try
            {
                if (ServiceBoot.Instance.GetDevice.OS == Constants.iOS && !Constants.IsPinningSSLEnabled)
                {
                    return;
                }

                if (Constants.LogEnable)
                {
                    Logger.Log("################## Request :");
                    // A null part still prints its section header, just without content.
                    if (request != null)
                    {
                        Logger.Log(request);
                    }
                    Logger.Log("");
                    Logger.Log("################## Headers :");
                    if (header != null)
                    {
                        Logger.Log(header);
                    }
                    Logger.Log("");
                    Logger.Log("################## Response :");
                    if (response != null)
                    {
                        Logger.Log(response);
                    }
                    Logger.Log("################## Response Body:");
                    if (body != null)
                    {
                        Logger.Log(body);
                    }
                    Logger.Log(" ##############################");
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        private bool IsLogService(string url)
        {
            // Same case-insensitive suffix test as HttpLoggingHandler.IsLogService.
            return url.EndsWith("v1/log", StringComparison.CurrentCultureIgnoreCase);

        }
    }
}
