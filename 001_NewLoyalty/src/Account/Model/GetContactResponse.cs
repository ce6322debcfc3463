/*
 * Deserializes the contact payload held under "contatti". The consent keys in the JSON are longer
 * than the C# names; for example, consensoMktgTelefonoFisso maps to consensoFisso and
 * consensoTerziEmail to terziEmail. ContattiEConsensiPresenter reads this Contact and builds a new
 * one of the same type for display, filling absent values with "NON ESPRESSO".
 */
using Newtonsoft.Json;
using NewLoyalty.Models.REST.Responses;

namespace NewLoyalty.Account.Model
{
    public class GetContactResponse : BaseResponse
    {
        [JsonProperty("contatti")]
        public Contact contatti { get; set; }

        public class Contact
        {
            [JsonProperty("telefonoFisso")]
            public string telefonoFisso { get; set; }

            /// <summary>
            /// Not read by the presenter's merge, which builds the mobile display from prefisso and
            /// numeroTelefono.
            /// </summary>
            [JsonProperty("telefonoCellulare")]
            public string telefonoCellulare { get; set; }

            [JsonProperty("email")]
            public string email { get; set; }

            [JsonProperty("consensoMktgTelefonoFisso")]
            public string consensoFisso { get; set; }

            [JsonProperty("consensoMktgTelefonoCellulare")]
            public string consensoCellulare { get; set; }

            [JsonProperty("consensoMktgEmail")]
            public string consensoEmail { get; set; }

            [JsonProperty("consensoTerziTelefonoFisso")]
            public string terziFisso { get; set; }

            [JsonProperty("consensoTerziTelefonoCellulare")]
            public string terziCellulare { get; set; }

            [JsonProperty("consensoTerziEmail")]
            public string terziEmail { get; set; }

            [JsonProperty("consensoProfilazione")]
            public string consensoProfilazione { get; set; }

            [JsonProperty("prefisso")]
            public string prefisso { get; set; }

            [JsonProperty("numeroTelefono")]
            public string numeroTelefono { get; set; }

            /// <summary>
            /// Returns "-" for null, empty, or "NON ESPRESSO" in any casing, and otherwise returns
            /// the value unchanged. Example: Clear("non espresso") returns "-", Clear("SI") returns
            /// "SI", and a whitespace-only string is returned as is.
            /// </summary>
            public string Clear(string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "-";
                }
                else if ("NON ESPRESSO".ToUpper().Equals(value.ToUpper()))
                {
                    value = "-";
                }
                else if ("".ToUpper().Equals(value))
                {
                    value = "-";
                }
                return value;
            }
        }
    }
}
