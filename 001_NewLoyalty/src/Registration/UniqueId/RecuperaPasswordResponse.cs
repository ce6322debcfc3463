/*
 * Response type for the password recovery call, adding nothing to BaseResponse.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Registration.UniqueId
{
    public class RecuperaPasswordResponse : BaseResponse
    {
    }
}
