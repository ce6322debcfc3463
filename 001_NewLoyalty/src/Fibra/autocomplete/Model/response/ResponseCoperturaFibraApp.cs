/*
 * Coverage-check result that adds coverage, street id, address id and house numbers to
 * BaseResponse as plain strings. With no JsonProperty attributes, JSON keys are matched to these
 * property names.
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Fibra.autocomplete.Model.response
{
    public class ResponseCoperturaFibraApp : BaseResponse
    {
        public ResponseCoperturaFibraApp()
        {
        }

        public string copertura
        {
            get;
            set;
        }

        public string streetId
        {
            get;
            set;
        }

        public string addressId
        {
            get;
            set;
        }

        public string houseNumbers
        {
            get;
            set;
        }
    }
}
