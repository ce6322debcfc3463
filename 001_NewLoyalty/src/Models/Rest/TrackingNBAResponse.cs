/*
 * Adds no members, so a tracking reply exposes only what BaseResponse declares.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Models.REST.Responses;
using Newtonsoft.Json;

namespace NewLoyalty.Models.Rest
{
    public class TrackingNBAResponse : BaseResponse
    {
        public TrackingNBAResponse()
        {
        }
    }
}
