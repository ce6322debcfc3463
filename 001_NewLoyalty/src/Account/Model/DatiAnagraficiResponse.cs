/*
 * BaseResponse extended with flat string fields that Json.NET fills from keys of the same names.
 * The fields are birthday, sex, city, prov, job_type, job, family, cf, name, surname and cap, the
 * same set as SetDatiAnagraficiRequest.Anagrafica. Every field is a plain string, so no date or
 * code format is checked on deserialization, and absent keys leave the fields null.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Account.Model
{
    public class DatiAnagraficiResponse : BaseResponse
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
