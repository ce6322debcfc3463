/*
 * Deserialisation shape for the list of subscription plans on offer. Each Plan carries its
 * identifiers, display label and colours, cost, kWh amount and small image link, all as strings.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class AllPlansResponse : BaseResponse
    {
        public List<Plan> planList { get; set; }
    }

    public class Plan
    {
        public string planId { get; set; }
        public string psmSmart { get; set; }
        public string packageId { get; set; }
        public string label { get; set; }
        public string cost { get; set; }
        public string kwh { get; set; }
        public string textColor { get; set; }
        public string backgroundColor { get; set; }
        public string smallImageLink { get; set; }
    }
}
