/*
 * Response type for logout that adds no members to BaseResponse.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Account.Model
{
    public class LogoutResponse : BaseResponse
    {
        public LogoutResponse()
        {
        }
    }
}
