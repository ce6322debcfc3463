/*
 * Response shape for the top e-box. A MoneyBox holds the invoice and cumulative amounts for a
 * reference period, and a Summary holds the cumulative trend and cap status. BalanceFormatted
 * holds an amount already split into integer and decimal parts, with a colour and a sign flag.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class ResponseTopEbox: BaseResponse
    {
        public MoneyBox moneyBox { get; set; }
        public Summary summary { get; set; }

        /// <summary>
        /// Amounts and dates stay strings; invoiceTypeIsReal and cumulativeTypeIsReal are the only
        /// booleans. StoricoEBoxResponse and ModelStoricoEBox reuse this type.
        /// </summary>
        public class MoneyBox
        {
            public string pod {get;set;}
            public string userNumber { get; set; }
            public string refPeriodStartDate { get; set; }
            public string refPeriodEndDate { get; set; }
            public string invoiceNumber { get; set; }
            public string invoiceAmount { get; set; }
            public bool invoiceTypeIsReal { get; set; }
            public string invoiceIssueDate { get; set; }
            public string cumulativeValidityStartDate { get; set; }
            public string cumulativeAmount { get; set; }
            public bool cumulativeTypeIsReal { get; set; }
            public string planId { get; set; }
            public string planKwh { get; set; }
            public string monetizationFlag { get; set; }
        }
        public class Summary
        {
            public string refPeriodEndDate { get; set; }
            public string cumulativeAmount { get; set; }
            public string cumulativeTrend { get; set; }
            public string cap { get; set; }
            public string capStatus { get; set; }
        }
    }

    public class BalanceFormatted
    {
        public string integerPart { get; set; }
        public string decimalPart { get; set; }
        public string textColor { get; set; }
        public bool isPositive { get; set; }
    }
}
