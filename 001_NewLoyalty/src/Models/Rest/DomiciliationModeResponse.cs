/*
 * Response for the domiciliation mode call, adding upper-case string fields such as URL, NUMORD,
 * MAC and DSDATA to BaseResponse. Without JsonProperty attributes, the property names themselves
 * are the keys that serializers that work by name will match.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Models.Rest
{
    public class DomiciliationModeResponse:BaseResponse
    {
		public string URL { get; set; }
		public string NUMORD { get; set; }
		public string IDNEGOZIO { get; set; }
		public string REQREFNUM { get; set; }
		public string URLBACK { get; set; }
		public string URLDONE { get; set; }
		public string EMAIL { get; set; }
		public string TIPORICHIESTA { get; set; }
		public string CODUTENZA { get; set; }
		public string DESCRSOTT { get; set; }
		public string CODIND { get; set; }
		public string CODUTENTE { get; set; }
		public string MAC { get; set; }
		public string DSDATA { get; set; }
    }
}
