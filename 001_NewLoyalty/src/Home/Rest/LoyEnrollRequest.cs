using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Home.Rest
{
    /// <summary>
    /// Enrollment request body that extends HerokuBaseRequest. The subscription email and
    /// acceptance flag are nested under "data".
    /// </summary>
    public class LoyEnrollRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content
        {
            get;
            set;
        }

        public class DataContent
        {
            [JsonProperty("subscriptionEmail")]
            public string subscriptionEmail
            {
                get;
                set;
            }

            /// <summary>
            /// Serialized as JSON true or false; it stays false when never set.
            /// </summary>
            [JsonProperty("acceptanceFlag")]
            public bool acceptanceFlag
            {
                get;
                set;
            }
        }
    }
}
