/*
 * Response shape for a supply's plan-change history. changePlanList holds one entry per change,
 * with the plan identifiers, request date, label and colours as strings.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class PlanHistoryResponse : BaseResponse
    {
        public List<PlanHistory> changePlanList { get; set; }
    }

    public class PlanHistory
    {
        public string planId { get; set; }
        public string psmSmart { get; set; }
        public string packageId { get; set; }
        public string changeRequestDate { get; set; }
        public string label { get; set; }
        public string textColor { get; set; }
        public string backgroundColor { get; set; }
    }
}
