/*
 * Raw invoice record in which every field is a string, amounts and dates included. HelperFattura
 * reads it to build a display Bolletta and to work out that bill's payment state.
 */
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Utils;

namespace NewLoyalty.ServiziStatoConti.Rest
{
	public class Fattura
	{
		public string Tipodocumento { get; set; }
		public string Numerodocumento { get; set; }
		public string Dataemissione { get; set; }
		public string Numerorataidentificativounivno { get; set; }
		public string Numeropianorata { get; set; }
		public string Importofattura { get; set; }
		public string Datascadenza { get; set; }
		public string Importoresiduo { get; set; }
		public string ImportocanoneTV { get; set; }
		public string ImportoresiduocanoneTV { get; set; }
		public string Datapagamento { get; set; }
		public string Domiciliata { get; set; }
		public string Esistenzadimostratopagamento { get; set; }
		/// <summary>
		/// Payment status text. SetDescAndColorPay and GetListaDaPagare both match it upper-cased
		/// and throw when it is null.
		/// </summary>
		public string Statopagabilita { get; set; }
		public string totaleRate { get; set; }

		public string Idmodulodipagamentorata { get; set; }

		public string Cup { get; set; }
		public string Plico { get; set; }
	}
}
