/*
 * Request body for NBA tracking, sent with the shared gen section. Its data section carries the
 * app version, treatment code, response time and response type as strings.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
	public class TrackingNBARequest : HerokuBaseRequest
	{
        [JsonProperty("data")]
        public DataContent Data { get; set; }
		public class DataContent
		{
			[JsonProperty("appVersion")]
			public string AppVer { get; set; }

			[JsonProperty("cdTreatment")]
			public string CdTreatment { get; set; }

			[JsonProperty("responseDateTime")]
			public string ResponseDateTime { get; set; }

			[JsonProperty("responseType")]
			public string ResponseType { get; set; }
		}
	}
}
