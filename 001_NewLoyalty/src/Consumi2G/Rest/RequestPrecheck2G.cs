/*
 * Request body for the precheck call: the base request plus a data object carrying pod and
 * userNumber, with JSON names fixed by JsonProperty.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Proxy;
using Newtonsoft.Json;

namespace NewLoyalty.Consumi2G.Rest
{
    public class RequestPrecheck2G : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content { get; set; }

    
        public class DataContent
        {
            [JsonProperty("pod")]
            public string Pod { get; set; }

            [JsonProperty("userNumber")]
            public string UserNumber { get; set; }
        }

        public RequestPrecheck2G()
        {
        }
    }
}
