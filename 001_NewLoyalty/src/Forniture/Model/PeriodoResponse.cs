/*
 * Period lookup response, mapped to the JSON by property name: period, invoice type description,
 * sending type and title.
 */
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;

namespace NewLoyalty.Forniture.Model
{
	public class PeriodoResponse : BaseResponse
	{
		public string periodo {
			get;
			set;
		}

		public string tipoFatturaDesc {
			get;
			set;
		}

		public string tipoInvioFattura {
			get;
			set;
		}

		public string title {
			get;
			set;
		}
	}
}
