/*
 * JSON body for the version check: Newtonsoft writes Content under "data", with each field under
 * the name given in its JsonProperty.
 */
using Newtonsoft.Json;
using NewLoyalty.Managers;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.CheckVersion
{
    public class CheckVersionRequest: HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            [JsonProperty("appVersion")]
            public string AppVersion { get; set; }

            [JsonProperty("so")]
            public string So { get; set; }

            [JsonProperty("idDispositivo")]
            public string IdDispositivo { get; set; }

            [JsonProperty("provenienza")]
            public string Provenienza { get; set; }

            [JsonProperty("device")]
            public string Device { get; set; }

            /// <summary>
            /// Has no JsonProperty, so Newtonsoft writes it under its own name, appConfigVersion.
            /// </summary>
            public int appConfigVersion { get; set; }
        }
    }
}
