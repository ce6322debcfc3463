/*
 * Response carrying a receipt as an HTML document string, alongside a code and a description.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Subscription.Rest
{
    public class ResponseDownloadRicevuta : BaseResponse
    {
        public string description { get; set; }
        public string code { get; set; }
        public string htmlDoc { get; set; }
    }
}
