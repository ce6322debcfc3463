/*
 * Request body for a street lookup within a town. It is a HerokuBaseRequest whose "data" object
 * carries the town text, the street text and the town's egon code.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class RequestComuneIndirizzo : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content
        {
            get;
            set;
        }

        public RequestComuneIndirizzo()
        {
        }

        public class DataContent
        {
            [JsonProperty("stringacomune")]
            public string stringacomune
            {
                get;
                set;
            }

            [JsonProperty("stringastrada")]
            public string stringastrada
            {
                get;
                set;
            }

            /// <summary>
            /// Unlike the two lowercase keys above, this JSON key is camelCase; the attribute fixes
            /// the exact spelling that is sent.
            /// </summary>
            [JsonProperty("egonComune")]
            public string egonComune
            {
                get;
                set;
            }
        }
    }
}
