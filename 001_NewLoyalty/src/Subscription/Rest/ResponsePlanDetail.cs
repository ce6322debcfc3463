/*
 * Response shape for one plan's detail, holding both the current plan and a future plan. The two
 * nested types overlap but are not identical. FuturePlan adds the cap and the price beyond
 * threshold, PlanDetail adds a detail image link, and only the future plan uses PascalCase names.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class ResponsePlanDetail : BaseResponse
    {
        public PlanDetail plan { get; set; }

        public FuturePlan futurePlan { get; set; }

        /// <summary>
        /// Has no JsonProperty attributes, so camelCase keys in the response bind to these
        /// PascalCase properties through Newtonsoft's case-insensitive name matching on
        /// deserialisation.
        /// </summary>
        public class FuturePlan
        {
            public string PlanId { get; set; }
            public string PsmSmart { get; set; }
            public string PackageId { get; set; }
            public string Label { get; set; }
            public string Cost { get; set; }
            public string Kwh { get; set; }
            public string Cap { get; set; }
            public string PriceBeyondThreshold { get; set; }
            public string TextColor { get; set; }
            public string BackgroundColor { get; set; }
            public string SmallImageLink { get; set; }
            public string ShortDescription { get; set; }
            public string FullDescription { get; set; }
            public string ImageLink { get; set; }
            public string BoxImageLink { get; set; }
        }

        public class PlanDetail
        {
            public string planId { get; set; }
            public string psmSmart { get; set; }
            public string packageId { get; set; }
            public string label { get; set; }
            public string cost { get; set; }
            public string kwh { get; set; }
            public string textColor { get; set; }
            public string backgroundColor { get; set; }
            public string fullDescription { get; set; }
            public string shortDescription { get; set; }
            public string detailImageLink { get; set; }
            public string imageLink { get; set; }
            public string boxImageLink { get; set; }
            public string smallImageLink { get; set; }
        }
    }
}
