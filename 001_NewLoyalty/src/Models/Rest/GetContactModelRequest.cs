using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
    /// <summary>
    /// Request for the customer's contacts and consents, carrying the app version in the data
    /// envelope.
    /// </summary>
    public class GetContactModelRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            [JsonProperty("appVer")]
            public string AppVer { get; set; }
        }
    }
}
