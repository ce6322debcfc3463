// Stand-in for the VoIP call the supplier's call page places from the app's web view (the page's call library
// and the call centre behind it): the host's "voip" command dials, connects and hangs up, and the page reports
// each step on its console, as the call library does, to the app's chrome client.
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Android.Webkit;

namespace Android.Host
{
    public static class VoiceCall
    {
        /// <summary>
        /// The console lines the page writes for a step: "call" (the page is loaded and its call button
        /// tapped), "connect" (the call reaches the call centre: an operator answers when the backend has one
        /// on the page's line, its "vag" parameter, at this time; else no operator), "end" (hung up).
        /// </summary>
        public static string[] Lines(string step, string pageUrl) => step switch
        {
            "call" => new[] { "page_loaded", "click button" },
            "connect" => new[] { OperatorAnswers(pageUrl) ? "ICE Complete" : "err_op_not_available" },
            "end" => new[] { "stopping peer" },
            _ => null
        };

        /// <summary>Asks the backend's operator availability for the line (voip/v1/prelogin/dispoperatori).</summary>
        private static bool OperatorAnswers(string pageUrl)
        {
            var query = System.Web.HttpUtility.ParseQueryString(new Uri(pageUrl).Query);
            string backend = Environment.GetEnvironmentVariable("NEWLOYALTY_BACKEND_URL");
            if (string.IsNullOrEmpty(backend) || query["vag"] == null)
                return false;
            var body = new JsonObject { ["data"] = new JsonObject { ["system"] = query["system"], ["vag"] = query["vag"], ["tipoChatDescr"] = "voip" } };
            try
            {
                using var client = new HttpClient();
                var answer = client.PostAsync(backend.TrimEnd('/') + "/msa/chat/voip/v1/prelogin/dispoperatori",
                    new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
                return JsonNode.Parse(answer)?["data"]?["isOperatoreAvailable"]?.GetValue<bool>() == true;
            }
            catch (AggregateException)
            {
                return false;
            }
        }
    }
}
