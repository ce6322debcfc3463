/*
 * Response type that adds the list of house-number entries to BaseResponse; the list stays null
 * unless set.
 */
using System.Collections.Generic;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Fibra.autocomplete.Model.response
{
    public class ResponseNumeroCivicoFibra : BaseResponse
    {
        public ResponseNumeroCivicoFibra()
        {
        }

        public List<NumeroCivicoFibra> Civici
        {
            get;
            set;
        }
    }
}
