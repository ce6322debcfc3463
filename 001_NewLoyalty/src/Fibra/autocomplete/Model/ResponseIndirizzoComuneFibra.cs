/*
 * Response type that adds the list of matching addresses to BaseResponse; the list stays null
 * unless set.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class ResponseIndirizzoComuneFibra : BaseResponse
    {
        public ResponseIndirizzoComuneFibra()
        {
        }

        public List<IndirizzoFibra> Indirizzi
        {
            get;
            set;
        }
    }
}
