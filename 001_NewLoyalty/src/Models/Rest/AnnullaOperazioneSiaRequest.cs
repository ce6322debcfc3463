/*
 * Holds the string fields of an AnnullaOperazioneSia request, plus enums that list the named
 * values for some of those fields.
 */
namespace NewLoyalty.Models.Rest
{
    public class AnnullaOperazioneSiaRequest
    {
		public string processo { get; set; }
		public string tipoOperazione { get; set; }
		public string paginaDestinazione { get; set; }
		public string numeroOrdine { get; set; }
		public string idPagamento { get; set; }
		public string tipoPagamento { get; set; }

		public AnnullaOperazioneSiaRequest(){}

		/// <summary>
		/// Members start at 1, so default(Processo) is 0 and matches no member, while pagamento is
		/// 2. The other two enums follow the same numbering.
		/// </summary>
		public enum Processo
		{
			domiciliazione = 1,
			pagamento
		}
		public enum TipoOperazione
		{
			Annulla = 1,
			Back,
			Atterraggio
		}
		public enum TipoPagamento
		{
			M = 1,
			QRCODE
		}
    }
}
