/*
 * Carries one municipality suggestion: descriptive labels plus the egonComune code that the
 * presenter passes on to the street search.
 */
using Newtonsoft.Json;

namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class ComuneFibra
    {
        public ComuneFibra()
        {
        }
        public string descRegione { get; set; }
        public string descProvincia { get; set; }
        public string descComune { get; set; }
        public string descCAP { get; set; }

        public string egonComune { get; set; }

    }
}
