/*
 * Request body for the house-number lookup: it extends HerokuBaseRequest and serializes a nested
 * object under the JSON key "data", holding the street code and the typed house-number text.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class RequestNumeroCivicoFibra : HerokuBaseRequest
    {

        public RequestNumeroCivicoFibra()
        {
        }

        [JsonProperty("data")]
        public DataContent content { get; set; }
        public class DataContent
        {
            [JsonProperty("egonstrada")]
            public string egonstrada { get; set; }
            [JsonProperty("stringacivico")]
            public string stringacivico { get; set; }
        }
    }
}
