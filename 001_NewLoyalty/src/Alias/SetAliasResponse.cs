/*
 * Reply type for the alias call; it adds no fields to BaseResponse.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Alias
{
    public class SetAliasResponse : BaseResponse
    {
    }
}
