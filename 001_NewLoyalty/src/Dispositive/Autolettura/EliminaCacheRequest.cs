/*
 * Defines a request body that sends the app version, pod and commodity nested under a "data" JSON
 * object, on top of HerokuBaseRequest.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Dispositive.Autolettura
{
    public class EliminaCacheRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content { get; set; }

        public class DataContent
        {
            [JsonProperty("appVer")]
            public string AppVer { get; set; }

            [JsonProperty("pod")]
            public string pod { get; set; }

            [JsonProperty("commodity")]
            public string commodity { get; set; }
        }
    }
}
