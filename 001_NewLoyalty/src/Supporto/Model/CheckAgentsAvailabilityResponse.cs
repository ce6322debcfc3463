/*
 * Defines the payloads for checking agent availability. The request sends system, vag and
 * tipoChatDescr nested under a JSON "data" object. The response returns two flags, session
 * identifiers, and separate title and body messages for the in-fascia and fuori-fascia cases.
 */
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Supporto.Model
{
    public class CheckAgentsAvailabilityRequest: HerokuBaseRequest
    {
        /// <summary>
        /// Newtonsoft writes Content under the "data" key instead of its property name.
        /// </summary>
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public string system { get; set; }
            public string vag { get; set; }
            public string tipoChatDescr { get; set; }
        }
    }

    public class CheckAgentsAvailabilityResponse : BaseResponse
    {
        public bool isInFascia { get; set; }
        public bool isOperatoreAvailable { get; set; }

        public string sessionId { get; set; }
        public string idGenesys { get; set; }

        public string infoMessageChatTitleInFascia { get; set; }
        public string infoMessageChatBodyInFascia { get; set; }

        public string infoMessageChatTitleFuoriFascia { get; set; }
        public string infoMessageChatBodyFuoriFascia { get; set; }
    }
}
