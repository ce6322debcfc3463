/*
 * Request body for the legacy user lookup: a single token sent inside the JSON "data" object.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Registration;
using Newtonsoft.Json;

namespace NewLoyalty.Login.Model
{
    public class LegacyUserRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public string token { get; set; }
        }
    }
}
