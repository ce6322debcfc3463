/*
 * Data shapes for the QR-code bill payment exchange. RequestInfoQRcode sends the three fields cut
 * from a scanned code under a "data" JSON key. ReponseBollettaQRcode holds the bill summary
 * returned for that code, and ReponseArchivioQRcode lists past payments.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.QRCode.Model
{
	public class QRCodeRest
	{
		public QRCodeRest()
		{
		}
	}

	public class RequestInfoQRcode : HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		/// <summary>
		/// All three values stay strings exactly as sliced from the code text, and importo is the
		/// raw six-character amount field rather than a parsed number.
		/// </summary>
		public class DataContent
		{
			[JsonProperty("gln")]
			public string gln { get; set; }

			[JsonProperty("riferimentoDocumento")]
			public string riferimentoDocumento { get; set; }

			[JsonProperty("importo")]
			public string importo { get; set; }
		}
	}

	public class ReponseBollettaQRcode : BaseResponse
	{
		public ReponseBollettaQRcode() { }

		public string Commodity { get; set; }
		public string NumeroDocumento { get; set; }
		public string Businesspartner { get; set; }
		public string Contratto { get; set; }
		public string TipologiaDocumento { get; set; }
		public string ImportoDaPagare { get; set; }
		public string Datascadenza { get; set; }
		public string QrcodeInput { get; set; }
		public string ImportoResiduo { get; set; }
		public string NumeroFornitura { get; set; }
		public string DataDilazione { get; set; }
		/// <summary>
		/// QRCodePresenter branches on this value: "000" means payable, and the other codes choose
		/// an error message.
		/// </summary>
		public string CodiceEsito { get; set; }
		public string DescrizioneEsito { get; set; }
		public string Controcontrattuale { get; set; }
	}

	/// <summary>
	/// QR-code payment history: one entry per payment.
	/// </summary>
	public class ReponseArchivioQRcode : BaseResponse
	{
		public List<ArchivioQRcode> pagamenti { get; set; }
	}

	public class ArchivioQRcode
	{
		public string dataPagamento { get; set; }
		public string numeroDocPagato { get; set; }
		public string numeroCliente { get; set; }
		public string importo { get; set; }
	}
}
