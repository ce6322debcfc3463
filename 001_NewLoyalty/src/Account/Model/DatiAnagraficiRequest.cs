/*
 * Request body that adds to HerokuBaseRequest a "data" object holding only the app version,
 * serialized as appVer.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Account.Model
{
    public class DatiAnagraficiRequest : HerokuBaseRequest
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
