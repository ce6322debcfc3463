/*
 * Wraps the most recent plan change and derives display states from it. It reports whether the
 * plan is missing or still being updated, which consumption threshold applies, and the
 * whole-number part of the consumption figure. Each helper tolerates a null lastChangePlan.
 */
using NewLoyalty.Forniture.Utility;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class ResponseLastPlan : BaseResponse
    {
        public LastChangePlan lastChangePlan { get; set; }

        /// <summary>
        /// True only when a plan with a psmSmart value exists but its consumption or measureDate is
        /// still empty. With no plan or no psmSmart it is false, so it never overlaps GetInError.
        /// </summary>
        public bool GetInUpdate()
        {
            if (lastChangePlan != null && !string.IsNullOrEmpty(lastChangePlan.psmSmart))
            {
                if (string.IsNullOrEmpty(lastChangePlan.consumption) || string.IsNullOrEmpty(lastChangePlan.measureDate))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when there is no plan or its psmSmart is null or empty, which is exactly the case
        /// GetInUpdate excludes.
        /// </summary>
        public bool GetInError()
        {
            if (lastChangePlan == null || string.IsNullOrEmpty(lastChangePlan.psmSmart))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same mapping as Recap: "1", "2" and "3" give SOGLIA_1 to SOGLIA_3. A null plan,
        /// an empty threshold or any other value gives EMPTY.
        /// </summary>
        public ConsumiSubscription.ConsumiSubscriptionType GetConsumiSubscriptionType
        {
            get
            {
                if (lastChangePlan == null || string.IsNullOrEmpty(lastChangePlan.threshold))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.EMPTY;
                }

                if (lastChangePlan.threshold.ToUpper().Equals("1"))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_1;
                }

                if (lastChangePlan.threshold.ToUpper().Equals("2"))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_2;
                }

                if (lastChangePlan.threshold.ToUpper().Equals("3"))
                {
                    return ConsumiSubscription.ConsumiSubscriptionType.SOGLIA_3;
                }
                return ConsumiSubscription.ConsumiSubscriptionType.EMPTY;
            }
        }

        /// <summary>
        /// Keeps the text before the first comma: "12,75" gives "12", "300" stays "300" and ",5"
        /// gives an empty string. A null plan or empty consumption also gives an empty string.
        /// </summary>
        public string GetIntegerConsumptionPart()
        {
            string result = string.Empty;

            if (lastChangePlan != null && !string.IsNullOrEmpty(lastChangePlan.consumption))
            {
                string[] array = lastChangePlan.consumption.Split(',');
                if (array != null)
                {
                    result = array[0];
                }
            }

            return result;
        }
    }

    public class LastChangePlan
    {
        public string planId { get; set; }
        public string psmSmart { get; set; }
        public string packageId { get; set; }
        public string changeRequestDate { get; set; }
        public string label { get; set; }
        public string textColor { get; set; }
        public string backgroundColor { get; set; }
        public string cost { get; set; }
        public string consumption { get; set; }
        public string maxMonthlyConsumption { get; set; }
        public string threshold { get; set; }
        public string measureDate { get; set; }
        public string startDateConsumption { get; set; }
    }
}
