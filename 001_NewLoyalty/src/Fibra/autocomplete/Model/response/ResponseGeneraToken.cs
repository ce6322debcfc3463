/*
 * Response type that adds a single token string to BaseResponse.
 */
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Fibra.autocomplete.Model.response
{
    public class ResponseGeneraToken : BaseResponse
    {
        public ResponseGeneraToken()
        {
        }

        public string token
        {
            get;
            set;
        }
    }
}
