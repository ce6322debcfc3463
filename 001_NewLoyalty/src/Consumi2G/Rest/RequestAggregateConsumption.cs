/*
 * Request body for the aggregate consumption call. It adds to the base request a content object
 * serialized under the JSON key data, whose fields get fixed names through JsonProperty.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Proxy;
using Newtonsoft.Json;

namespace NewLoyalty.Consumi2G.Rest
{
    public class RequestAggregateConsumption : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content { get; set; }

        public class DataContent
        {
            [JsonProperty("pod")]
            public string Pod { get; set; }

            [JsonProperty("userNumber")]
            public string UserNumber { get; set; }

            /// <summary>
            /// ValidityFrom and ValidityTo are plain strings, so their format is whatever the
            /// caller supplies.
            /// </summary>
            [JsonProperty("validityFrom")]
            public string ValidityFrom { get; set; }

            [JsonProperty("validityTo")]
            public string ValidityTo { get; set; }

            /// <summary>
            /// Sent as a JSON array under ruleReferenceIds.
            /// </summary>
            [JsonProperty("ruleReferenceIds")]
            public List<string> RuleReferenceIDs { get; set; }
        }
    }
}
