/*
 * Request body for a fiber coverage check. It is a HerokuBaseRequest whose "data" object carries a
 * street id, a house-number id, the house number text and a podPdr value, each mapped to its JSON
 * key by a Newtonsoft attribute.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Fibra.autocomplete.Model.request
{
    public class RequestCoperturaFibraApp : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content
        {
            get;
            set;
        }

        public RequestCoperturaFibraApp()
        {
        }

        public class DataContent
        {
            [JsonProperty("idstrada")]
            public string idstrada
            {
                get;
                set;
            }

            [JsonProperty("idhousenumber")]
            public string idhousenumber
            {
                get;
                set;
            }

            [JsonProperty("numeroCivico")]
            public string numeroCivico
            {
                get;
                set;
            }

            /// <summary>
            /// Sent as plain text; if left null, Newtonsoft's default settings write it as a JSON
            /// null rather than omitting it.
            /// </summary>
            [JsonProperty("podPdr")]
            public string podPdr
            {
                get;
                set;
            }
        }
    }
}
