/*
 * Wraps the app version and a category in a nested data object, serialized under the lowercase
 * names appVer, categoria and data.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
    public class GetPropertiesRequest : HerokuBaseRequest
    {
        public class DataContent
        {
            [JsonProperty("appVer")]
            public string AppVer { get; set; }

            [JsonProperty("categoria")]
            public string Categoria { get; set; }
        }

        [JsonProperty("data")]
        public DataContent Data { get; set; }
    }
}
