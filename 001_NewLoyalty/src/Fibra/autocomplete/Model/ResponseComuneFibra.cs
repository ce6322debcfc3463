/*
 * Response type that adds the list of matching towns to BaseResponse; the list stays null unless
 * set.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class ResponseComuneFibra : BaseResponse
    {
        public ResponseComuneFibra()
        {
        }

        public List<ComuneFibra> Comuni
        {
            get;
            set;
        }
    }
}
