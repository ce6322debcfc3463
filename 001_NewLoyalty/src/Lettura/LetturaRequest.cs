/*
 * Request and response shapes for the meter-reading window call. The request wraps the date range,
 * commodity, pod and app version in a "data" object. The response lists InfoLetturaWindow items,
 * each with its reading window, meter details, last readings and whether a reading can be sent.
 */
using NewLoyalty.Models.REST.Responses;
using System.Collections.Generic;
using Newtonsoft.Json;
using NewLoyalty.Utils.Core;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Proxy;
using System.Net.Http;

namespace NewLoyalty.Lettura
{
	public class LetturaRequest:HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{

			[JsonProperty("endDate")]
			public string endDate { get; set; }

			[JsonProperty("startDate")]
			public string startDate { get; set; }

			[JsonProperty("commodity")]
			public string Commodity { get; set; }

			[JsonProperty("pod")]
			public string Pod { get; set; }

			[JsonProperty("appVer")]
			public string AppVer { get; set; }
		}
	}

	public class LetturaResponse:BaseResponse
	{
		/// <summary>
		/// Properties without JsonProperty bind by name, which Newtonsoft matches
		/// case-insensitively by default. Numeric fields missing from the JSON stay 0 and booleans
		/// stay false.
		/// </summary>
		public List<InfoLetturaWindow> infoLetturaWindow { get; set; }

		public class InfoLetturaWindow
		{
			public string pod { get; set; }

			public string commodity { get; set; }

			public string indFornitura { get; set; }

			public string inizioFinestraTemporale { get; set; }

			public string fineFinestraTemporale { get; set; }

			public bool isElight { get; set; }

			public int numeroSegnanti { get; set; }

			public string flagProdotto { get; set; }

			public int numeroDigit { get; set; }

			public int numeroDigitMisuratore { get; set; }

			public int letturaMisuratore { get; set; }

			public int letturaCorrettore { get; set; }

			public int letturaF1 { get; set; }

			public int letturaF2 { get; set; }

			public int letturaF3 { get; set; }

			public string dataLettura { get; set; }

			public string tipologiaLettura { get; set; }

			public string statoTrasmissioneLettura { get; set; }

			public bool canSend { get; set; }


			public string code { get; set; }

			public string result { get; set; }

			public string description { get; set; }

		}


	}
}
