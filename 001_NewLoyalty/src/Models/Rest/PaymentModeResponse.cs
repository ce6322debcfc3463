/*
 * Response for the payment mode call. Besides BaseResponse, it carries upper-case string fields
 * such as IMPORTO, VALUTA, NUMORD, URLDONE, URLBACK and MAC, along with idPagamento, fattureList
 * and numOrd in lower or camel case. None of these properties has a JSON attribute.
 */
using NewLoyalty.Models.REST.Responses;
using System.Collections.Generic;

namespace NewLoyalty.Models.Rest
{
    public class PaymentModeResponse: BaseResponse
    {
		public string url { get; set; }
		public string IMPORTO { get; set; }
		public string VALUTA { get; set; }
		public string LINGUA { get; set; }
		public string IDNEGOZIO { get; set; }
		public string NUMORD { get; set; }
		public string URLDONE { get; set; }
		public string URLBACK { get; set; }
		public string URLMS { get; set; }
		public string TCONTAB { get; set; }
		public string TAUTOR { get; set; }
		public string OPTIONS { get; set; }
		public string EMAIL { get; set; }
		public string EMAILESERC { get; set; }
		public string TAXID { get; set; }
		public string NOME { get; set; }
		public string COGNOME { get; set; }
		public string DESCRORD { get; set; }
		public string URLMSHEADER { get; set; }
		public string MAC { get; set; }
		public string DSDATA { get; set; }

		public string idPagamento { get; set; }
		/// <summary>
		/// Null when the key is absent, so check it before iterating.
		/// </summary>
		public List<string> fattureList { get; set; }
		public string numOrd { get; set; }
    }
}
