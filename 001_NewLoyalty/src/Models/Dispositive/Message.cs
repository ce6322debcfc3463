using Newtonsoft.Json;

namespace NewLoyalty.Models.Dispositive
{
    /// <summary>
    /// A message of the Salesforce web flow, exchanged in both directions inside MessageJson.
    /// Names are upper case like the other blocks of the flow.
    /// </summary>
    public class Message
    {
        [JsonProperty("REQUEST_ACTION")]
        public string RequestAction { get; set; }

        [JsonProperty("FLOW_DATA")]
        public FlowData FlowData { get; set; }

        [JsonProperty("TRACKING_ANALYTICS")]
        public Tracking TrackingAnalytics { get; set; }

        [JsonProperty("LOG_SFDC")]
        public LogSFDC LogSFDC { get; set; }
    }

    public class FlowData
    {
        public string ID_PROCESSO { get; set; }
        public string NOME_PROCESSO { get; set; }
        public string ESITO { get; set; }
        public string CODICE_ESITO { get; set; }
        public string CODICE_PROMO { get; set; }
        public string TIPOLOGIA_ESITO { get; set; }
    }
}
