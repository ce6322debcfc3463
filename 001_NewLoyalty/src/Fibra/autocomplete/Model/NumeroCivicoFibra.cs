/*
 * Holds one house-number entry as two strings, its display text and its egon code.
 */
namespace NewLoyalty.Fibra.autocomplete.Model
{
    public class NumeroCivicoFibra
    {
        public NumeroCivicoFibra()
        {
        }

        public string descCivico
        {
            get;
            set;
        }

        public string egonCivico
        {
            get;
            set;
        }
    }
}
