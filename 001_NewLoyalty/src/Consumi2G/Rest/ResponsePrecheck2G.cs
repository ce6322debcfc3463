/*
 * Response model for the precheck call: BaseResponse plus a single boolean result, which stays
 * false when the payload omits it.
 */
using NewLoyalty.Models.REST.Responses;
namespace NewLoyalty.Consumi2G.Rest
{
    public class ResponsePrecheck2G : BaseResponse
    {

        public bool result { get; set; }

        public ResponsePrecheck2G()
        {
        }
    }
}
