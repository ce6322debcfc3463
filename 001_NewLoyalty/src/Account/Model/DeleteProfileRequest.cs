/*
 * Request body that nests under "data" the identity fields, a verification id and code, and a list
 * of per-country attribute groups, each holding name/value claims. DataContent, Attributes and
 * Claims carry no JsonProperty attributes, so their JSON keys are the C# property names as
 * written, for example firstName, country and value, while only the outer key is renamed to data.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Account.Model
{
    public class DeleteProfileRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        /// <summary>
        /// The Class DataContent.
        /// </summary>
        public class DataContent
        {
            public string firstName { get; set; }

            public string lastName { get; set; }

            public string countryCode { get; set; }

            public string phoneNumber { get; set; }

            public string email { get; set; }

            public string verificationId { get; set; }

            public string code { get; set; }

            public List<Attributes> attributes { get; set; }
        }

        public class Attributes
        {
            public string country { get; set; }

            public List<Claims> claims { get; set; }

        }

        public class Claims
        {
            public string name { get; set; }

            public string value { get; set; }
        }
    }

}
