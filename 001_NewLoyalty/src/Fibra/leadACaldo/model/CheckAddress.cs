/*
 * Models the address block of the fiber lead form as three editable, mandatory fields:
 * municipality, street and house number. center holds the same instances as the named fields, so a
 * value the view writes into a list item can be read back by LeadConsensati through comune,
 * indirizzo and civico.
 */
using System.Collections.Generic;
namespace NewLoyalty.Fibra.leadACaldo.model
{
    public class CheckAddress
    {
        public List<CheckAddressModel> center { get; set; }

        public readonly CheckAddressModel comune = new CheckAddressModel(true, true, "Comune*", "Comune", "", TypeAddress.comune);
        public readonly CheckAddressModel indirizzo = new CheckAddressModel(true, true, "Indirizzo*", "Indirizzo", "", TypeAddress.indirizzo);
        public readonly CheckAddressModel civico = new CheckAddressModel(true, true, "Numero Civico*", "Civico", "", TypeAddress.civico);

        /// <summary>
        /// Every field starts empty, so CheckAddressFields stays false until the view fills all
        /// three.
        /// </summary>
        public CheckAddress()
        {
            center = new List<CheckAddressModel>();
            center.Add(comune);
            center.Add(indirizzo);
            center.Add(civico);
        }
    }


    /// <summary>
    /// One address field: editable and mandatory flags, label, hint, value and its address type.
    /// </summary>
    public class CheckAddressModel
    {
        public bool isEdit { get; set; }

        public bool isMandatory { get; set; }

        public string title { get; set; }

        public string hint { get; set; }

        public string value { get; set; }
        public TypeAddress type { get; set; }

        public CheckAddressModel(bool isEdit, bool isMandatory, string title, string hint, string value,TypeAddress type)
        {
            this.isEdit = isEdit;
            this.isMandatory = isMandatory;
            this.title = title;
            this.hint = hint;
            this.value = value;
            this.type = type;
        }
    }
}
