using NewLoyalty.Fibra.autocomplete.Model;

namespace NewLoyalty.Droid.Application.Fibra.Models
{
    /// <summary>
    /// A street of the coverage search wrapped as a Java object for the autocomplete adapters.
    /// </summary>
    public class IndirizzoFibraAndroid : Java.Lang.Object
    {
        public IndirizzoFibraAndroid(IndirizzoFibra indirizzo)
        {
            Indirizzo = indirizzo;
        }

        public IndirizzoFibra Indirizzo { get; }

        public string descStrada => Indirizzo?.descStrada;
    }
}
