/*
 * Request body that sends one day of slot data under the JSON "data" key: pod, date, daily totals,
 * scan details and per-slot kwh and cost lists, all as strings.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Utils;
using Newtonsoft.Json;

namespace NewLoyalty.OreFree
{
	public class RequestDailySlot : HerokuBaseRequest
	{
		[JsonProperty("data")]
		public DataContent Content { get; set; }

		public class DataContent
		{
			public string pod { get; set; }

            public string date { get; set; }

            public string dailyKwh { get; set; }

            public string dailyCost { get; set; }

            public string dailykwhFree { get; set; }

            public string dailycostFree { get; set; }

            public string scanningType { get; set; }
            
            public string scanningDate { get; set; }

            public string freeSlot { get; set; }

            public string userCode { get; set; }

            /// <summary>
            /// Same shape as the kwh and cost lists in ResponseDailyConsumption.
            /// </summary>
            public List<string> kwh { get; set; }

            public List<string> cost { get; set; }
		}
	}
}
