/*
 * Request body for GetDispositivesConf, sent with the shared gen section from HerokuBaseRequest.
 * The service-specific fields are grouped in DataContent under the data key.
 */
using NewLoyalty.Models.REST.Commons;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
	public class GetDispositivesConfRequest : HerokuBaseRequest
    {
		[JsonProperty("data")]
		public DataContent content { get; set; }
		public class DataContent
		{
			[JsonProperty("appVersion")]
			public string AppVersion { get; set; }

			[JsonProperty("chiaveServizio")]
			public string ChiaveServizio { get; set; }

			[JsonProperty("codiceFornitura")]
			public string CodiceFornitura { get; set; }

			[JsonProperty("idHtml")]
			public string IdHtml { get; set; }

			[JsonProperty("versioneServizio")]
			public string VersioneServizio { get; set; }

			/// <summary>
			/// As a bool this is false when left unset, while the string fields stay null.
			/// </summary>
			[JsonProperty("contoTerzi")]
			public bool isContoTerzi { get; set; }
		}
    }
}
