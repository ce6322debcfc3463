/*
 * FreeSlot returns a list of slot-and-date pairs, and SetFreeSlotRequest sends a pod, an asset id
 * and one Slot under the JSON "data" key.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NewLoyalty.OreFree
{
    public class FreeSlot : BaseResponse
    {
	    public FreeSlot()
	    {
		}

		public List<ResponseFreeSlot> freeSlotList { get; set; }
	}

	public class ResponseFreeSlot
	{
		public string slot { get; set; }
		public string date { get; set; }
	}

	public class SetFreeSlotRequest : HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{
			public string pod { get; set; }

			public string idAsset { get; set; }

			/// <summary>
			/// A nested object, so the JSON carries freeSlot as an object with date and slot.
			/// </summary>
			public Slot freeSlot { get; set; }
		}

		public class Slot
		{
			public string date { get; set; }

			public string slot { get; set; }
		}
	}
}
