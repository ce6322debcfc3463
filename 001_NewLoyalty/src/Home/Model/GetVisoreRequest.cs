using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Home.Model
{
    /// <summary>
    /// Request body that extends HerokuBaseRequest and nests the app version under "data",
    /// serialized as {"data":{"appVer":...}}.
    /// </summary>
    public class GetVisoreRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content
        {
            get;
            set;
        }

        public class DataContent
        {
            [JsonProperty("appVer")]
            public string AppVer
            {
                get;
                set;
            }
        }
    }
}
