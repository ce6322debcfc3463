using NewLoyalty.Fibra.autocomplete.Model;

namespace NewLoyalty.Droid.Application.Fibra.Models
{
    /// <summary>
    /// A house number of the coverage search wrapped as a Java object for the autocomplete
    /// adapters.
    /// </summary>
    public class NumeroCivicoFibraAndroid : Java.Lang.Object
    {
        public NumeroCivicoFibraAndroid(NumeroCivicoFibra numeroCivico)
        {
            NumeroCivico = numeroCivico;
        }

        public NumeroCivicoFibra NumeroCivico { get; }

        public string descCivico => NumeroCivico?.descCivico;
    }
}
