/*
 * Defines the strong-authentication payloads. The response adds a token and an effEnergetica flag
 * to BaseResponse. The request nests its fields under a JSON "data" object whose property names
 * are fixed by the JsonProperty attributes.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;

namespace NewLoyalty.Login.AutenticazioneForte
{
    public class StrongAuthenticationResponse: BaseResponse
    {
        public bool effEnergetica { get; set; }
        /// <summary>
        /// A non-empty token is what the interactor persists as the session token and what the
        /// presenter requires before navigating.
        /// </summary>
        public string token { get; set; }
        public StrongAuthenticationResponse()
        {
        }
    }
    public class StrongAuthenticationRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content { get; set; }

        public class DataContent
        {
            [JsonProperty("userUPN")]
            public string UserUPN { get; set; }

            [JsonProperty("numeroCliente")]
            public string NumeroCliente { get; set; }

            [JsonProperty("numeroContratto")]
            public string NumeroContratto { get; set; }

            [JsonProperty("username")]
            public string Username { get; set; }

            [JsonProperty("appVer")]
            public string AppVer { get; set; }

            [JsonProperty("countryFiscalCode")]
            public string CountryFiscalCode { get; set; }

            [JsonProperty("evvanixId")]
            public string EvvanixId { get; set; }
        }
    }
}
