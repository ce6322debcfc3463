/*
 * Request and response bodies for switching a supply point to another plan. The request nests the
 * pod, user number, date and target plan id under "data", and the response adds nothing beyond the
 * base response fields.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class ChangePlan
    {
    }

    public class ChangePlanRequest : HerokuBaseRequest
    {
        [JsonProperty("data")]
        public DataContent content { get; set; }

        public class DataContent
        {
            [JsonProperty("pod")]
            public string Pod { set; get; }

            [JsonProperty("userNumber")]
            public string UserNumber { set; get; }

            [JsonProperty("date")]
            public string Date { set; get; }

            [JsonProperty("planId")]
            public string PlanId { set; get; }
        }
    }

    public class ChangePlanResponse : BaseResponse
    {
    }
}
