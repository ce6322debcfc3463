/*
 * Holds the request fields for this call as upper-case JSON keys: access and login tokens, channel
 * key, account id, request action and source channel, each named through Newtonsoft.Json
 * attributes.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Models.Fibra
{
    public class FibraRequest
    {
        [JsonProperty("ACCESS_TOKEN")]
        public string accessToken { get; set; }

        [JsonProperty("CHANNEL_KEY")]
        public string channelKey { get; set; }

        [JsonProperty("ID_ACCOUNT")]
        public string idAccount { get; set; }

        [JsonProperty("REQUEST_ACTION")]
        public string requestAction { get; set; }

        [JsonProperty("SOURCE_CHANNEL")]
        public string sourceChannel { get; set; }

        [JsonProperty("LOGIN_TOKEN")]
        public string loginToken { get; set; }
    }
}
