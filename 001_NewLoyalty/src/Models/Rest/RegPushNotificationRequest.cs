/*
 * Registers a device for push notifications by placing the token, app version, registration id,
 * operating system and device type in a data object, using the lowercase JSON names given by the
 * attributes.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
    public class RegPushNotificationRequest : HerokuBaseRequest
    {
        public class DataContent
        {
            [JsonProperty("token")]
            public string Token { get; set; }

            [JsonProperty("appVer")]
            public string AppVersion { get; set; }

            [JsonProperty("registrationID")]
            public string RegistrationID { get; set; }

            [JsonProperty("so")]
            public string SO { get; set; }

            [JsonProperty("deviceType")]
            public string DeviceType { get; set; }
        }

        [JsonProperty("data")]
        public DataContent Data { get; set; }
    }
}
