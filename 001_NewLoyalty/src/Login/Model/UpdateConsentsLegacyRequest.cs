/*
 * Request body that sends the list of legacy consents to update, wrapped in the JSON "data"
 * object.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Registration;

using Newtonsoft.Json;

namespace NewLoyalty.Login.Model
{
    public class UpdateConsentsLegacyRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            public List<ConsentsLegacy> consents { get; set; }
        }
    }
}
