/*
 * JSON body for the alias PUT. Each property is serialized under its own name, and descFornitura
 * carries the alias text.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Alias
{
    public class SetAliasRequest
    {
        [JsonProperty("codeFornitura")]
        public string codeFornitura
        {
            get;
            set;
        }

        [JsonProperty("descFornitura")]
        public string descFornitura
        {
            get;
            set;
        }

        [JsonProperty("commodity")]
        public string commodity
        {
            get;
            set;
        }
    }
}
