/*
 * Builds the three inputs of the coverage form in order: municipality, then street, then house
 * number. Each input is a LabelHint whose title and hint come from the fiber settings in
 * SessionManager's app configuration. Each one starts with an empty value.
 */
using System.Collections.Generic;
using NewLoyalty.Managers;

namespace NewLoyalty.Fibra.autocomplete
{
    public class ModelCityAutocompleteBody
    {

        public List<LabelHint> center { get; set; }
        public ModelCityAutocompleteBody()
        {
            center = new List<LabelHint>();
            // Only this first input starts enabled; the presenter enables the street input after a
            // municipality is chosen, and the number input after a street is chosen.
            center.Add(new LabelHint(SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.titleComune, SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.hintComune, true,TypeLabelHint.comune));
            center.Add(new LabelHint(SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.titleIndirizzo, SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.hintIndirizzo, false, TypeLabelHint.indirizzo));
            center.Add(new LabelHint(SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.titleNumero, SessionManager.Instance.AppConfig.app.fibra.verificaCoperturaFibra.hintNumero, false, TypeLabelHint.civico));

        }

    }

    public class LabelHint
    {
        public string label { get; set; }
        public string hint { get; set; }
        public string value { get; set; }
        public bool enable { get; set; }
        public TypeLabelHint type { get; set; }
        public LabelHint(string label, string hint, bool enable, TypeLabelHint type)
        {
            this.label = label;
            this.hint = hint;
            this.enable = enable;
            // The value always starts as an empty string, never null, whatever the other arguments
            // are.
            this.value = string.Empty;
            this.type = type;
        }
        

    }
}
