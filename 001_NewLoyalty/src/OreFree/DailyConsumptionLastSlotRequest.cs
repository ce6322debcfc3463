/*
 * Request body that sends a single pod field under the JSON "data" key.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Utils;

namespace NewLoyalty.OreFree
{
    public class DailyConsumptionLastSlotRequest : HerokuBaseRequest
    {
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{
			public string pod { get; set; }
		}
	}

}
