/*
 * Defines the JSON shapes for the province, comune and foreign-state lookups. Responses extend
 * BaseResponse and carry their lists under the names given by JsonProperty. Requests extend
 * HerokuBaseRequest and wrap their payload in a "data" object, while properties without
 * JsonProperty use their own names.
 */
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Models.REST.Commons;
using System.Collections.Generic;
using Newtonsoft.Json;
using NewLoyalty.Utils;
using NewLoyalty.Bollette.Model;

namespace NewLoyalty.Account.DatiPersonali.Model
{
	public class ProvinceResponse:BaseResponse
	{
		[JsonProperty("provinceList")]
		public List<ProvinciaResponse> list { get; set; }
	}

	public class ProvinceRequest:HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContentProvinceRequest Content { get; set; }
	}

	public class ComuneRequest:HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContentComuneRequest Content { get; set; }

	}


	public class ComuneResponse:BaseResponse
	{
		[JsonProperty("comuniList")]
		public List<Comune> list { get; set; }

	}

	public class Comune
	{
		/// <summary>
		/// The presenter drops entries with an empty cadastral code and shows city as the picker
		/// text.
		/// </summary>
		public string cadastralCode { get; set; }

		public string city { get; set; }

	}

	public class ProvinciaResponse
	{
		/// <summary>
		/// The JSON "id" binds to idTable; the presenter uses only code.
		/// </summary>
		[JsonProperty("id")]
		public string idTable { get; set; }
		public string code { get; set; }

		public string name { get; set; }
	}

	public class DataContentComuneRequest
	{
		[JsonProperty("appVer")]
		public string AppVer { get; set; }

		public string regionId { get; set; }
	}

	public class DataContentProvinceRequest
	{
		[JsonProperty("appVer")]
		public string AppVer { get; set; }
	}

	public class StatiEsteriRequest:HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{
			[JsonProperty("search")]
			public string search { get; set; }
		}
	}

	public class StatiEsteriResponse:BaseResponse
	{
		[JsonProperty("statiList")]
		public List<StatoEsteroResponse> list { get; set; }

	}

	public class StatoEsteroResponse
	{
		public string cadastralCode { get; set; }

		public string state { get; set; }

	}


}
