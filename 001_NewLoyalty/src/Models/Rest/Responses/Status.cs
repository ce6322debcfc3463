/*
 * Maps the JSON keys codice, descrizione and esito through private set-only properties onto code,
 * description and result. Those keys are read in but never written out, while the public
 * properties serialize under their own names.
 */
using System;
using Newtonsoft.Json;
namespace NewLoyalty.Models.Rest.Responses
{
    public class Status
    {
        [JsonProperty("codice")]
        String codice
        {
            set
            {
                this.code = value;
            }
        }

        [JsonProperty("descrizione")]
        String descrizione
        {
            set
            {
                this.description = value;
            }
        }

		[JsonProperty("esito")]
		String esito
        {
            set
            {
                this.result = value;
            }
        }

        public string code { get; set; }
        public string description { get; set; }
        public string result { get; set; }

        /// <summary>
        /// error code = -1 but success result
        /// </summary>
        public bool isSpecialCase { get; set; } = false;
    }
}
