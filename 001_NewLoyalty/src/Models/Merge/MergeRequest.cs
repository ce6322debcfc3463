/*
 * Defines the JSON payload handed to the page on startProcess, along with its metadata and consent
 * items. Members with JsonProperty are written under those names, while members without it, such
 * as personalIdCountry or consents, use their C# names. The presenter serializes it with null
 * values ignored, so unset members disappear from the output.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NewLoyalty.Registration;

namespace NewLoyalty.Models.Merge
{
    public class MergeRequest
    {
        public MergeRequest()
        {
        }
        [JsonProperty("CLIENT_IP")]
        public string ip_address { get; set; }
        [JsonProperty("ID_PROCESSO")]
        public string idProcesso { get; set; }
        [JsonProperty("TIPO_OPERAZIONE")]
        public string tipoOperazione { get; set; }

        [JsonProperty("REQUEST_ACTION")]
        public string requestAction { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }
        [JsonProperty("firstName")]
        public string firstName { get; set; }
        [JsonProperty("lastName")]
        public string lastName { get; set; }
        [JsonProperty("countryCode")]
        public string countryCode { get; set; }
        public string personalIdCountry { get; set; }
        public string preferredContactType { get; set; }

        public string personalId { get; set; }
        public string evvanixId { get; set; }

        [JsonProperty("phoneNumber")]
        public string phoneNumber { get; set; }


        /// <summary>
        /// Filled only by the first-access payload. A merge payload leaves it null, so it is
        /// omitted.
        /// </summary>
        public List<RegistrationAccountRequest.Attributes> attributes { get; set; }

        [JsonProperty("token")]
        public string token { get; set; }

        [JsonProperty("jwtToken")]
        public string jwtToken { get; set; }
        [JsonProperty("sourceChannel")]
        public string sourceChannel { get; set; }
        [JsonProperty("touchpoint")]
        public string touchpoint { get; set; }
        [JsonProperty("legacyUserId")]
        public string legacyUserId { get; set; }
        [JsonProperty("migrationChannel")]
        public string migrationChannel { get; set; }
        /// <summary>
        /// Set only for a migration; when no consent list exists it is an empty list and is
        /// serialized as an empty array.
        /// </summary>
        public List<ConsentsMerge> consents { get; set; }
        public MetaData metaData { get; set; }
    }

    public class MetaData
    {
        public string language { get; set; }

        public string processChannel { get; set; }
    }

    public class ConsentsMerge
    {
        /// <summary>
        /// Registration consent ids parsed to int, with -1 for any id that does not parse.
        /// </summary>
        public int id { get; set; }

        public string channel { get; set; }

        public string group { get; set; }

        public string language { get; set; }

        /// <summary>
        /// Being a bool, it is always serialized, even with null values ignored. The presenter sets
        /// it to true for every consent.
        /// </summary>
        public bool given { get; set; }
    }

}
