/*
 * Response for GetURLDomiciliazione. UrlNepos has no attribute, while codiceCopy is read into a
 * list of CodiceCopy.
 */
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Models.Sia;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NewLoyalty.Models.Rest
{
	public class GetURLDomiciliazioneResponse : BaseResponse
    {
		public string UrlNepos { get; set; }

		[JsonProperty("codiceCopy")]
		public List<CodiceCopy> CodiceCopy { get; set; }
    }
}
