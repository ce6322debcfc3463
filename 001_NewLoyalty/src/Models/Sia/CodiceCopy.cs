/*
 * Code/description pair serialised with lowercase JSON keys "codice" and "descrizione".
 */
using Newtonsoft.Json;

namespace NewLoyalty.Models.Sia
{
    public class CodiceCopy
    {
        [JsonProperty("codice")]
        public string Codice { get; set; }

        [JsonProperty("descrizione")]
        public string Descrizione { get; set; }
    }
}
