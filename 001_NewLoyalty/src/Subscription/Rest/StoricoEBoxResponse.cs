/*
 * History response for e-boxes: a list of ResponseTopEbox.MoneyBox entries plus a summary.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;
using NewLoyalty.OreFree.Utilities;

namespace NewLoyalty.Subscription.Rest
{
    public class StoricoEBoxResponse: BaseResponse
    {
        public List<ResponseTopEbox.MoneyBox> moneyBoxList { get; set; }
        public Summary summary { get; set; }
    }

    /// <summary>
    /// This is a separate type from ResponseTopEbox.Summary despite having identical fields, so one
    /// cannot be assigned to the other.
    /// </summary>
    public class Summary
    {
        public string refPeriodEndDate { get; set; }
        public string cumulativeAmount { get; set; }
        public string cumulativeTrend { get; set; }
        public string cap { get; set; }
        public string capStatus { get; set; }
    }
}
