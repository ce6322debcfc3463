/*
 * Response body for the super-user search, listing the matching user UPNs as strings.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.SuperUser
{
    public class SearchUserResponse : BaseResponse
    {
        public SearchUserResponse()
        {
        }
        public List<string> userUpnList { get; set; }
    }
}
