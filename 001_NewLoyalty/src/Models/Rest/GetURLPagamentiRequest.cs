/*
 * Holds the GetURLPagamenti request and response. The request adds appVer, userUPN and
 * numeroUtente to the shared HerokuBaseRequest body.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using NewLoyalty.Models.Sia;
using System.Collections.Generic;

namespace NewLoyalty.Models.Rest
{
    public class GetURLPagamentiRequest: HerokuBaseRequest
    {
		[JsonProperty("data")]
		public DataContent Data { get; set; }
		public class DataContent
		{
			[JsonProperty("appVer")]
			public string AppVersion { get; set; }

			[JsonProperty("userUPN")]
			public string UserUPN { get; set; }

			[JsonProperty("numeroUtente")]
			public string NumeroUtente { get; set; }
		}
    }

    /// <summary>
    /// Adds a URL, SAP partner, account and contract identifiers, and account and asset ids to
    /// BaseResponse. Only the last three properties carry explicit JSON keys; the others are
    /// matched by their own names.
    /// </summary>
    public class GetURLPagamentiResponse:BaseResponse
    {
		public string UrlNepos { get; set; }
		public string businessPartnerSap { get; set; }
		public string contractAccountSap { get; set; }
		public string contrattoSAP { get; set; }

		[JsonProperty("idAccount")]
		public string IdAccount { get; set; }

		[JsonProperty("idAsset")]
		public string IdAsset { get; set; }

		[JsonProperty("codiceCopy")]
		public List<CodiceCopy> CodiceCopy { get; set; }
    }
}
