/*
 * Wraps the coverage search models (towns, streets and house numbers) in Android-side objects, and
 * unwraps them back.
 */
using System.Collections.Generic;
using NewLoyalty.Droid.Application.Fibra.Models;
using NewLoyalty.Fibra.autocomplete.Model;

namespace NewLoyalty.Droid.Application.Core.Util
{
    /// <summary>
    /// Android-side helpers of the core models.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Moves the coverage search results between the core models and the Java objects the
        /// autocomplete adapters hold.
        /// </summary>
        public static class ConverterUtilities
        {
            /// <summary>
            /// Each create method keeps the input order and returns an empty Java list for null
            /// input, never null.
            /// </summary>
            public static Java.Util.IList createComuneFibraAndroidLinkedList(List<ComuneFibra> comuni)
            {
                var list = new Java.Util.LinkedList();
                comuni?.ForEach(comune => list.Add(ConvertToComuneFibraAndroid(comune)));
                return list;
            }

            public static Java.Util.IList createIndirizzoFibraAndroidLinkedList(List<IndirizzoFibra> indirizzi)
            {
                var list = new Java.Util.LinkedList();
                indirizzi?.ForEach(indirizzo => list.Add(ConvertToIndirizzoFibraAndroid(indirizzo)));
                return list;
            }

            public static Java.Util.IList createNumeroCivicoFibraAndroidLinkedList(List<NumeroCivicoFibra> numeri)
            {
                var list = new Java.Util.LinkedList();
                numeri?.ForEach(numero => list.Add(ConvertToNumeroCivicoFibraAndroid(numero)));
                return list;
            }

            /// <summary>
            /// Each forward conversion wraps the model in a new Android object through that
            /// object's constructor.
            /// </summary>
            public static ComuneFibraAndroid ConvertToComuneFibraAndroid(ComuneFibra comune) => new ComuneFibraAndroid(comune);

            public static IndirizzoFibraAndroid ConvertToIndirizzoFibraAndroid(IndirizzoFibra indirizzo) => new IndirizzoFibraAndroid(indirizzo);

            public static NumeroCivicoFibraAndroid ConvertToNumeroCivicoFibraAndroid(NumeroCivicoFibra numero) => new NumeroCivicoFibraAndroid(numero);

            /// <summary>
            /// Each reverse conversion returns the model the wrapper exposes, and returns null for
            /// a null wrapper.
            /// </summary>
            public static ComuneFibra ConvertToComuneFibra(ComuneFibraAndroid comune) => comune?.Comune;

            public static IndirizzoFibra ConvertToIndirizzoFibra(IndirizzoFibraAndroid indirizzo) => indirizzo?.Indirizzo;

            public static NumeroCivicoFibra ConvertToNumeroCivicoFibra(NumeroCivicoFibraAndroid numero) => numero?.NumeroCivico;
        }
    }
}
