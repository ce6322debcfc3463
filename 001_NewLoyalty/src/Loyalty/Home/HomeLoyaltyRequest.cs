/*
 * The request body shape: HerokuBaseRequest fields plus a nested "data" object holding appVer,
 * with JSON key names set by the JsonProperty attributes.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Loyalty.Home {
    public class HomeLoyaltyRequest : HerokuBaseRequest {
        [JsonProperty("data")]
        public DataContent Content { get; set; }
        public class DataContent {
            [JsonProperty("appVer")]
            public string appVer {
                get;
                set;
            }
        }
    }
}
