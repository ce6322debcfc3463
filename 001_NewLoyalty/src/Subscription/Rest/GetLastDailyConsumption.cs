/*
 * Response shape for a subscription's latest daily consumption: a list of per-day readings plus a
 * Recap with the plan, the monthly cumulative consumption and a threshold code. Recap turns that
 * threshold code into the subscription consumption type.
 */
using System.Collections.Generic;
using NewLoyalty.Forniture.Utility;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class GetLastDailyConsumption
    {
    }

    public class GetLastDailyConsumptionResponse : BaseResponse
    {
        public List<SubscriptionDailyConsumption> subscriptionDailyConsumptionList { get; set; }
        public Recap recap { get; set; }
    }

    public class Recap
    {
        public string pod { get; set; }
        public string userNumber { get; set; }
        public string totCumulativeMonthlyConsumption { get; set; }
        public string planId { get; set; }
        public string kWhPacket { get; set; }
        public string label { get; set; }
        public string textColor { get; set; }
        public string backgroundColor { get; set; }
        public string threshold { get; set; }

        /// <summary>
        /// Maps threshold "1", "2" or "3" to SOGLIA_1, SOGLIA_2 or SOGLIA_3. Null, empty or any
        /// other value, for example "4" or "01", gives EMPTY. The check is an exact match on the
        /// upper-cased string, so surrounding spaces also give EMPTY.
        /// </summary>
        public ConsumiSubscription.ConsumiSubscriptionType GetConsumiSubscriptionType
        {
            get
            {
                if (string.IsNullOrEmpty(threshold))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.EMPTY;
                }

                if (threshold.ToUpper().Equals("1"))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_1;
                }

                if (threshold.ToUpper().Equals("2"))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_2;
                }

                if (threshold.ToUpper().Equals("3"))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_3;
                }
                return ConsumiSubscription.ConsumiSubscriptionType.EMPTY;
            }
        }
    }

    /// <summary>
    /// One day's reading. The real flag is carried as received, and the date, time and total stay
    /// unparsed strings here.
    /// </summary>
    public class SubscriptionDailyConsumption
    {
        public string startDateConsumption { get; set; }
        public string totDailyConsumption { get; set; }
        public bool real { get; set; }
        public string measureDate { get; set; }
        public string measureTime { get; set; }
    }
}
