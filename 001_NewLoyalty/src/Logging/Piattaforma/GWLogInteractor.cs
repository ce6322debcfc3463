using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NewLoyalty.Enumerators;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Proxy;
using NewLoyalty.Utils;
using Newtonsoft.Json;

namespace NewLoyalty.Logging.Piattaforma
{
    /// <summary>
    /// Remote logging to the gateway's v1/log. Target lines are collected and sent together by
    /// FireLogging (or at once when asked); LogToServer sends one typed line. A failed post is
    /// only lost: the Connector raises no alert for v1/log.
    /// </summary>
    public static class GWLogInteractor
    {
        public const string URL_LOG = "v1/log";

        private static readonly List<string> targetLines = new List<string>();

        public class GWLogRequest : HerokuBaseRequest
        {
            [JsonProperty("data")]
            public DataContent Content { get; set; }

            public class DataContent
            {
                [JsonProperty("type")]
                public string type { get; set; }

                [JsonProperty("log")]
                public string log { get; set; }
            }
        }

        /// <summary>
        /// Collects a line of the user's path; with fire set the collected lines are sent now.
        /// </summary>
        public static void TragetLogging(string text, bool fire = false)
        {
            Logger.Log("TARGET " + text);
            lock (targetLines)
            {
                targetLines.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
            }
            SessionManager.Instance.TargetLogging = text;
            if (fire)
            {
                FireLogging();
            }
        }

        /// <summary>
        /// Sends the collected target lines as one log and starts a new collection.
        /// </summary>
        public static void FireLogging()
        {
            string log;
            lock (targetLines)
            {
                if (targetLines.Count == 0)
                {
                    return;
                }
                log = string.Join("\n", targetLines);
                targetLines.Clear();
            }
            LogToServer(log, GWLogTypes.TARGET_LOGGING);
        }

        public static void LogToServer(string log, GWLogTypes type)
        {
            Task.Run(async () =>
            {
                try
                {
                    var request = new GWLogRequest { Content = new GWLogRequest.DataContent { type = type.ToString(), log = log } };
                    await Connector.Instance.PostRequestAsync<BaseResponse>(URL_LOG, request, MicroservicesNames.UTILITY, TypeRequest.ManualShowAlert);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            });
        }
    }
}
