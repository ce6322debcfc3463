/*
 * Response for GetDispositivesConf, adding tokens, HTML content, component and asset identifiers,
 * contact details and error codes to BaseResponse. Each property is bound to an explicit JSON key.
 * CodiceErrore, CfUtente and TokenApplicativo use capitalised keys, while the rest use camelCase.
 */
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NewLoyalty.Models.Rest
{
    public class GetDispositivesConfResponse:BaseResponse
    {
		[JsonProperty("tokenSFDC")]
		public string TokenSFDC { get; set; }

		[JsonProperty("html")]
		public string HTML { get; set; }

		[JsonProperty("nomeComponente")]
		public string NomeComponente { get; set; }

		[JsonProperty("idComponente")]
		public string IdComponente { get; set; }

		[JsonProperty("assetId")]
		public string AssetId { get; set; }

		[JsonProperty("accountId")]
		public string AccountId { get; set; }

		[JsonProperty("indirizzoEmail")]
		public string IndirizzoEmail { get; set; }

		[JsonProperty("cellulare")]
		public string Cellulare { get; set; }

		[JsonProperty("telefonoFisso")]
		public string TelefonoFisso { get; set; }

		[JsonProperty("idContactTitolare")]
		public string IdContactTitolare { get; set; }

		/// <summary>
		/// A list of codice/descrizione pairs. It stays null when the key is absent from the
		/// response, so readers must check it before iterating.
		/// </summary>
		[JsonProperty("CodiceErrore")]
		public List<ErrorCodes> CodiceErrore { get; set; }

		[JsonProperty("CfUtente")]
		public string CfUtente { get; set; }

		[JsonProperty("TokenApplicativo")]
		public string TokenApplicativo { get; set; }
    }

	/// <summary>
	/// A single error entry with code and description as strings, so numeric codes arrive as text.
	/// </summary>
	public class ErrorCodes
	{
		[JsonProperty("codice")]
		public string Codice { get; set; }

		[JsonProperty("descrizione")]
		public string Descrizione { get; set; }
	}
	

}
