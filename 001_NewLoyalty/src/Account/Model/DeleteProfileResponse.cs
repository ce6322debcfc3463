/*
 * Response type for profile deletion that adds no members to BaseResponse.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Account.Model
{
    public class DeleteProfileResponse : BaseResponse
    {
        public DeleteProfileResponse()
        {
        }
    }
}
