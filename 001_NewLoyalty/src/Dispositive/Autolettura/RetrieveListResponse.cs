/*
 * Response model whose "List" JSON array deserializes into AutoReading items, each with user
 * number, commodity, address ("Indirizzo"), podPdr and account id; the JSON names differ from the
 * C# names, so renames must keep the attributes.
 */
using NewLoyalty.Models.REST.Responses;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NewLoyalty.Dispositive.Autolettura
{
    public class RetrieveListResponse : BaseResponse
    {
        [JsonProperty("List")]
        public List<AutoReading> autoreadingsList { get; set; }

        public class AutoReading
        {
            [JsonProperty("numeroUtente")]
            public string userNumber { get; set; }

            [JsonProperty("commodity")]
            public string commodity { get; set; }

            [JsonProperty("Indirizzo")]
            public string address { get; set; }

            [JsonProperty("podPdr")]
            public string podPdr { get; set; }

            [JsonProperty("accountId")]
            public string accountId { get; set; }
        }
    }
}
