/*
 * Request models for payment operations. PaymentModeModelRequest extends HerokuBaseRequest with
 * account-holder, IBAN, payment-method and user data under the data key. PagamentiRequest is a
 * separate flat body that lists the invoices to pay together with the back and done URLs.
 */
using NewLoyalty.Models.REST.Commons;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
	public class PaymentModeModelRequest : HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Data { get; set; }

		public PaymentModeModelRequest(){}

		/// <summary>
		/// Every value is a string bound to an explicit key. The keys mix cases, such as appVer,
		/// TitolareConto and specificaAttivita.
		/// </summary>
		public class DataContent {
			[JsonProperty("appVer")]
			public string AppVer { get; set; }

			[JsonProperty("TitolareConto")]
			public string TitolareConto { get; set; }

			[JsonProperty("CodFiscTitConto")]
			public string CodFiscTitConto { get; set; }

			[JsonProperty("IBAN")]
			public string IBAN { get; set; }

			[JsonProperty("MetodoPagamento")]
			public string MetodoPagamento { get; set; }

			[JsonProperty("CodiceUtenza")]
			public string CodiceUtenza { get; set; }

			/// <summary>
			/// The key is spelled Comodity, matching the property, and not the commodity used by
			/// DomiciliazioneRequest.
			/// </summary>
			[JsonProperty("Comodity")]
			public string Comodity { get; set; }

			[JsonProperty("Login")]
			public string Login { get; set; }

			[JsonProperty("specificaAttivita")]
			public string SpecificaAttivita { get; set; }
		}
    }

	/// <summary>
	/// Does not extend HerokuBaseRequest, so it carries no gen or device section.
	/// </summary>
	public class PagamentiRequest
    {
        public PagamentiRequest()
        {
        }

		public string backPage { get; set; }
		public string canale { get; set; }
		public string codiceFiscale { get; set; }
		/// <summary>
		/// Null unless a caller assigns it, since the constructor creates no list.
		/// </summary>
		public List<DataPagamenti> inputList { get; set; }
		public string email { get; set; }
		public string tipoPagamento { get; set; }
		public string urlBack { get; set; }
		public string urlDone { get; set; }
		public string idUtente { get; set; }
    }

	public class DataPagamenti
	{
		/// <summary>
		/// One invoice entry. Due date and residual amount are strings, so their format is left to
		/// whoever fills them.
		/// </summary>
		public string idFattura { get; set; }

		public string numeroUtente { get; set; }
		public string dataScadenza { get; set; }
		public string importoResiduo { get; set; }
		public string tipoDocumento { get; set; }


    }
}
