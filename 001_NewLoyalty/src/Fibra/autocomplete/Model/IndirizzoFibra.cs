/*
 * Carries one street suggestion inside a chosen municipality: descriptive labels plus the
 * egonStrada code used for the house-number search and the coverage check.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class IndirizzoFibra
    {
        public IndirizzoFibra()
        {
        }
        public string descRegione { get; set; }
        public string descProvincia { get; set; }
        public string descComune { get; set; }
        public string descStrada { get; set; }
        public string descCAP { get; set; }

        public string egonStrada { get; set; }

    }
}
