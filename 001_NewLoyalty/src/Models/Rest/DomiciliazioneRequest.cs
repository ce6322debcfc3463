/*
 * String properties of a domiciliazione request, covering channel, customer name and tax code,
 * request type, domiciliation type, and the back and done URLs.
 */
namespace NewLoyalty.Models.Rest
{
    public class DomiciliazioneRequest
    {
		public string canale { get; set; }
		public string cognome { get; set; }
		public string commodity { get; set; }
		public string nome { get; set; }
		public string numeroUtente { get; set; }
		public string tipoRichiesta { get; set; }
		public string urlBack { get; set; }
		public string urlDone { get; set; }
		public string cf { get; set; }
		public string tipoDom { get; set; }
    }
}
