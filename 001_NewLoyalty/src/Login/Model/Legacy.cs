/*
 * Declares an empty Legacy class holding only a default constructor.
 */
using NewLoyalty.Models.REST.Commons;
using NewLoyalty.Registration;
using Newtonsoft.Json;

namespace NewLoyalty.Login.Model
{
    public class Legacy
    {
        public Legacy()
        {
        }
    }
}
