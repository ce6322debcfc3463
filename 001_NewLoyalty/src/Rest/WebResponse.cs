/*
 * Extends HttpResponseMessage with the JSON data and status fields of a backend reply, plus two
 * checks of status against success codes.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Serialization;

namespace NewLoyalty.Rest
{
    public class WebResponse : HttpResponseMessage
    {
        public WebResponse()
        {
            
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; set; }

        [JsonProperty("status")]
        public StatusWeb Status { get; set; }

        /// <summary>
        /// Every condition must hold: codice "0" and esito "OK" are compared exactly, while
        /// descrizione is compared case-insensitively against two accepted texts.
        /// </summary>
        public bool IsResponseSuccess()
        {
            return this.Status != null &&
                    this.Status.codice.Equals ("0") &&
                      this.Status.esito.Equals ("OK") &&
                     (this.Status.descrizione.ToUpper().Equals("SUCCESS") ||
                     this.Status.descrizione.ToUpper().Equals("OK PROCESSO ATTIVABILE"));
        }

        /// <summary>
        /// A second success convention: codice "WS1-00" together with esito "0".
        /// </summary>
        public bool IsResponseWebServiceSuccess()
        {
            return this.Status != null && this.Status.codice.Equals("WS1-00") && this.Status.esito.Equals("0");

        }

    }

public class StatusWeb{
	public string codice { get; set; }
	public string descrizione { get; set; }
	public string esito { get; set; }
	public StatusWeb(){}
}

}
