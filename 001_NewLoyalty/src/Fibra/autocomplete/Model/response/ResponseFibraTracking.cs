/*
 * Response type that adds a list of provisioning records to BaseResponse; the list stays null
 * unless set.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Fibra.autocomplete.Model.response
{
    public class ResponseFibraTracking : BaseResponse
    {

        public List<Provisioning> Provisioning
        {
            get;
            set;
        }

        public ResponseFibraTracking()
        {
        }
    }
}
