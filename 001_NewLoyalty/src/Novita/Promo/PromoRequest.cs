/*
 * Request body for the promo list, sending the user profile and category under the JSON "data"
 * key.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Utils;

namespace NewLoyalty.Novita.Promo
{
    public class PromoRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public string userProfile { get; set; }
            public string category { get; set; }
        }
    }
}
