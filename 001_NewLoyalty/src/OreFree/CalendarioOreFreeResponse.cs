/*
 * Response shapes for daily consumption. DailyConsumption wraps one ResponseDailyConsumption with
 * per-day totals and the kwh and cost lists. DailyConsumptionLastSlot wraps only a date, and
 * DailySlot adds nothing to BaseResponse.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.OreFree
{
    public class DailyConsumptionLastSlot : BaseResponse
    {
        public ResponseDailyConsumptionLastSlot dailySlot { get; set; }

        public class ResponseDailyConsumptionLastSlot
        {
            public string date { get; set; }
        }
    }

    public class DailyConsumption : BaseResponse
    {
        public DailyConsumption()
        {
        }

        public ResponseDailyConsumption dailySlot { get; set; }
    }

    public class ResponseDailyConsumption
    {
        public string pod { get; set; }
        public string date { get; set; }
        public string dailyCost { get; set; }
        public string dailyCostFree { get; set; }
        public string freeSlot { get; set; }
        public string scanningDate { get; set; }
        public string scanningType { get; set; }
        public string userCode { get; set; }
        public string dailyKwhFree { get; set; }
        public string dailyKwh { get; set; }
        /// <summary>
        /// Values here and in the totals above are kept as strings, so any arithmetic needs parsing
        /// first.
        /// </summary>
        public List<string> kwh { get; set; }
        public List<string> cost { get; set; }
    }

    public class DailySlot : BaseResponse
    {
        public DailySlot()
        {
        }
    }
}
