/*
 * Defines the chat-availability payloads. The request sends sistemaChiamante nested under "data".
 * The response returns its settings as a list of name/value HermesParam pairs, not as typed
 * fields.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Supporto.Model
{
    public class CheckChatAvailabilityResponse : BaseResponse
    {
        public List<HermesParam> parametri { get; set; }
    }

    public class CheckChatAvailabilityRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public string sistemaChiamante { get; set; }
        }
    }

    /// <summary>
    /// Each entry gives a day with its opening and closing times, all as strings.
    /// </summary>
    public class OrarioApp
    {
        public string giorno { get; set; }
        public string oraApertura { get; set; }
        public string oraChiusura { get; set; }
    }

    public class HermesParam
    {
        public string nomeCampo { get; set; }
        public string valoreCampo { get; set; }
    }
}
