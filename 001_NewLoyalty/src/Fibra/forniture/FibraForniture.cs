/*
 * Response type holding the list of supplies offered for fiber; the list stays null unless set.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Fibra.forniture
{
    public class FibraForniture : BaseResponse
    {
        public List<ItemFornituraFibra> forniture
        {
            get;
            set;
        }

        public FibraForniture()
        {
        }
    }
}
