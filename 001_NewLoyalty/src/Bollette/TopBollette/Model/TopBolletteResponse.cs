/*
 * JSON shape of the top-bill cards: the list is written as "topBills", and each card carries its
 * display texts together with the Bolletta it was built from.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using static NewLoyalty.Bollette.TopBollette.Model.StatoContiResponse;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Bollette.TopBollette.Model
{
	public class TopBolletteResponse : BaseResponse
	{
		/// <summary>
		/// This JSON name is the key clients read for the list.
		/// </summary>
		[JsonProperty("topBills")]
		public List<TopBollette> listTopBill { get; set; }
	}

	public class TopBollette
	{
		public string title { get; set; }
		public string subtitle { get; set; }
		public string value { get; set; }
		public string stato { get; set; }
		public string tipoDocumento { get; set; }
		public string numeroDocumento { get; set; }
		public string idModuloDiPagamentoRata { get; set; }
		public NewLoyalty.Bollette.Model.DettaglioStatoPagamento dettaglioStatoPagamento { get; set; }
		public NewLoyalty.Bollette.Model.Bolletta bolletta { get; set; }
	}
}
