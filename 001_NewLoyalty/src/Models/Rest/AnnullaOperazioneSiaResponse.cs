/*
 * Response for the AnnullaOperazioneSia call. It adds an AnnullaOperazioneData that carries esito
 * and descrizione strings.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Models.Rest
{
    public class AnnullaOperazioneSiaResponse:BaseResponse
    {
		public AnnullaOperazioneData data { get; set; }
    }

	public class AnnullaOperazioneData : BaseResponse
	{
		public string esito { get; set; }
		public string descrizione { get; set; }
	}
}
