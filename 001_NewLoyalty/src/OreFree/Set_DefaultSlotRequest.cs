/*
 * Request_SetDefaultSlot sends pod, date, default slot and asset id under the JSON "data" key;
 * Response_SetDefaultSlot adds nothing, so callers read only what BaseResponse provides.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.Utils;
using Newtonsoft.Json;

namespace NewLoyalty.OreFree
{
    public class Response_SetDefaultSlot : BaseResponse
    {
	    public Response_SetDefaultSlot()
	    {
		}       
    }

    public class Request_SetDefaultSlot : HerokuBaseRequest
    {
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{
			public string pod { get; set; }

			public string date { get; set; }

			public string defaultSlot { get; set; }
			
			public string idAsset { get; set; }
		}
	}
}
