/*
 * Login response extended with a flag saying whether the user is a super user.
 */
using NewLoyalty.Login.Model;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.SuperUser
{
    public class TokenUser : LoginResponse
    {
        public TokenUser()
        {
        }

        public bool superUser { get; set; }
    }
}
