using NewLoyalty.Fibra.autocomplete.Model;

namespace NewLoyalty.Droid.Application.Fibra.Models
{
    /// <summary>
    /// A town of the coverage search wrapped as a Java object, so it can sit in the Java lists of
    /// the autocomplete adapters.
    /// </summary>
    public class ComuneFibraAndroid : Java.Lang.Object
    {
        public ComuneFibraAndroid(ComuneFibra comune)
        {
            Comune = comune;
        }

        public ComuneFibra Comune { get; }

        public string descComune => Comune?.descComune;
        public string descProvincia => Comune?.descProvincia;
        public string descRegione => Comune?.descRegione;
    }
}
