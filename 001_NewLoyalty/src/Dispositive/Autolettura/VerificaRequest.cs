/*
 * Request body posted by the verification step, nesting the app version and the entered supply
 * code under a "data" JSON object.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Dispositive.Autolettura
{
    public class VerificaRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content { get; set; }

        public class DataContent
        {
            [JsonProperty("appVer")]
            public string AppVer { get; set; }

            [JsonProperty("codiceFornitura")]
            public string CodiceFornitura { get; set; }
        }
    }
}
