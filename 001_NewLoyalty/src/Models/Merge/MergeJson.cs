/*
 * Maps the parameters the page sends with each action, using upper-case wire names. MergeResponse
 * parses it from the raw string, and the presenter reads different fields depending on the action.
 * Track carries analytics data as either an action value or a page state.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Models.Merge
{
    public class MergeJson
    {
        [JsonProperty("ID_PROCESSO")]
        public string pid { get; set; }

        [JsonProperty("TIPO_OPERAZIONE")]
        public string tipoOperazione { get; set; }

        [JsonProperty("REQUEST_ACTION")]
        public string action { get; set; }
        [JsonProperty("ESITO")]
        public string esito { get; set; }
        [JsonProperty("CODICE_ESITO")]
        public string codiceEsito { get; set; }
        [JsonProperty("DESCR_ESITO")]
        public string descrEsito { get; set; }

        [JsonProperty("RESULT")]
        public string result { get; set; }

        [JsonProperty("RESULT_OIDC")]
        public string resultOidc { get; set; }

        [JsonProperty("URL_RECOVERY")]
        public string extLink { get; set; }
        [JsonProperty("URL")]
        public string url { get; set; }
        [JsonProperty("TID")]
        public string tid { get; set; }
        /// <summary>
        /// Has no JsonProperty, so it binds under its own name. The presenter reports trackAction
        /// in preference to trackState when both are present.
        /// </summary>
        public Track track { get; set; }
    }
    public class Track
    {
        public TrackAction trackAction { get; set; }

        public TrackState trackState { get; set; }
    }

    public class TrackAction
    {
        public string valueAction { get; set; }

    }

    public class TrackState
    {
        public string state { get; set; }

        public string pagename { get; set; }

        public string sezione { get; set; }

        public string sottoSezione { get; set; }
    }
}
