/*
 * Request body for saving personal data: HerokuBaseRequest plus "data", which wraps an Anagrafica
 * object under the key "base". Anagrafica's fields and JSON keys match DatiAnagraficiResponse one
 * for one, so values read from that response can be copied across field by field.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Account.Model
{
    public class SetDatiAnagraficiRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent Content { get; set; }

        public class DataContent
        {
            /// <summary>
            /// The extra "base" level puts the fields at data.base.birthday and so on, not at
            /// data.birthday.
            /// </summary>
            [JsonProperty("base")]
            public Anagrafica Anagrafica { get; set; }
        }

        public class Anagrafica
        {
            [JsonProperty("birthday")]
            public string birthday { get; set; }

            [JsonProperty("sex")]
            public string sex { get; set; }

            [JsonProperty("city")]
            public string city { get; set; }

            [JsonProperty("prov")]
            public string prov { get; set; }

            [JsonProperty("job_type")]
            public string job_type { get; set; }

            [JsonProperty("job")]
            public string job { get; set; }

            [JsonProperty("family")]
            public string family { get; set; }

            [JsonProperty("cf")]
            public string cf { get; set; }

            [JsonProperty("name")]
            public string name { get; set; }

            [JsonProperty("surname")]
            public string surname { get; set; }

            [JsonProperty("cap")]
            public string cap { get; set; }
        }
    }
}
