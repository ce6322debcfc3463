/*
 * Flat set of string properties for a ConfermaDomiciliazione request. No attributes rename them,
 * so serializers that work by name use them as keys.
 */
namespace NewLoyalty.Models.Rest
{
    public class ConfermaDomiciliazioneRequest
    {
		public string numOrd { get; set; }
		public string iban { get; set; }
		public string titConto { get; set; }
		public string mail { get; set; }
		public string codFiscale { get; set; }
		public string numeroUtente { get; set; }
		public string esito { get; set; }
		public string idTrans { get; set; }
		public string canale { get; set; }
    }
}
