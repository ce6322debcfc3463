/*
 * Request body that sends a contact lead. It is a HerokuBaseRequest whose "data" object holds the
 * phone number, first and last name, a URL, an offer description, a fiber flag and the address
 * split into town, street and house number.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;

namespace NewLoyalty.Fibra.autocomplete.Model.request
{
    public class RequestLeadConsensati : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content
        {
            get;
            set;
        }

        public RequestLeadConsensati()
        {
        }

        public class DataContent
        {
            [JsonProperty("numeroTelefono")]
            public string numeroTelefono
            {
                get;
                set;
            }

            [JsonProperty("nome")]
            public string nome
            {
                get;
                set;
            }

            [JsonProperty("cognome")]
            public string cognome
            {
                get;
                set;
            }

            [JsonProperty("url")]
            public string url
            {
                get;
                set;
            }

            [JsonProperty("descrizioneOfferta")]
            public string descrizioneOfferta
            {
                get;
                set;
            }

            /// <summary>
            /// Typed as string rather than bool, so whatever text the caller sets is sent
            /// unchanged.
            /// </summary>
            [JsonProperty("flagFibra")]
            public string flagFibra
            {
                get;
                set;
            }

            [JsonProperty("comune")]
            public string comune
            {
                get;
                set;
            }

            /// <summary>
            /// The address travels as three separate keys, so each part must be filled on its own.
            /// </summary>
            [JsonProperty("indirizzo")]
            public string indirizzo
            {
                get;
                set;
            }

            [JsonProperty("civico")]
            public string civico
            {
                get;
                set;
            }
        }
    }
}
