/*
 * Login request body: every credential, device and version field is serialized under the JSON
 * "data" object with the names given by its JsonProperty attributes.
 */
using NewLoyalty.Models.REST.Commons;

using Newtonsoft.Json;

namespace NewLoyalty.Login.Model
{
    public class LoginRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            [JsonProperty("username")]
            public string Username { get; set; }
            [JsonProperty("password")]
            public string Password { get; set; }
            [JsonProperty("context")]
            public string Context { get; set; }
            [JsonProperty("device")]
            public string Device { get; set; }
            [JsonProperty("resolution")]
            public string Resolution { get; set; }
            [JsonProperty("osVer")]
            public string OsVer { get; set; }
            [JsonProperty("idDispositivo")]
            public string IdDispositivo { get; set; }
            [JsonProperty("os")]
            public string Os { get; set; }
            [JsonProperty("appVer")]
            public string AppVer { get; set; }
            /// <summary>
            /// These are plain bools and cannot be null, so an unset flag carries false.
            /// </summary>
            [JsonProperty("isStrongAuthenticated")]
            public bool IsStrongAuthenticated { get; set; }
            [JsonProperty("rememberme")]
            public bool RememberMe { get; set; }
            /// <summary>
            /// migrationToken and oidcToken keep lowercase C# names; their JSON names still come
            /// from the attributes.
            /// </summary>
            [JsonProperty("migrationToken")]
            public string migrationToken { get; set; }
            [JsonProperty("oidcToken")]
            public string oidcToken { get; set; }

        }
    }
}
