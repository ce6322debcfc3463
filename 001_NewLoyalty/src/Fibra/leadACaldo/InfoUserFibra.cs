/*
 * Builds the contact fields of the fiber lead form for one lead type. Values are prefilled from
 * the session's personal data and the interactor's consent email and phone. The constructor then
 * picks which fields go into center, the list the view shows and the presenter validates. Only
 * items that are both editable and mandatory are checked, so making a field non-editable takes it
 * out of validation.
 */
using System.Collections.Generic;
using NewLoyalty.Managers;
namespace NewLoyalty.Fibra.leadACaldo
{
    public class InfoUserFibra
    {
        /// <summary>
        /// Filled only in the constructor; the view may hand back a changed instance through the
        /// presenter's ListenerContactInfo.
        /// </summary>
        public List<ContactInfo> center { get; set; }

        /// <summary>
        /// Readonly fields can still be reassigned in the constructor, which the update lead types
        /// below do for nome, cognome and cellulare.
        /// </summary>
        public readonly ContactInfo nome = new ContactInfo(true, true, "Nome*", "Nome", "", TypeInfoUserFibra.nome);
        public readonly ContactInfo cognome = new ContactInfo(true, true, "Cognome*", "Cognome", "", TypeInfoUserFibra.cognome);
        public readonly ContactInfo cellulare = new ContactInfo(true, true, "Telefono Cellulare*", "Telefono Cellulare", "", TypeInfoUserFibra.telefono_cellulare);
        /// <summary>
        /// Set when the object is built from the session tax code, and marked non-editable, so
        /// validation skips it.
        /// </summary>
        public readonly ContactInfo codiceFiscale = new ContactInfo(false, true, "Codice Fiscale", "Codice Fiscale", SessionManager.Instance.datiAnagraficiResponse.cf, TypeInfoUserFibra.codice_fiscale);
        public readonly ContactInfo email = new ContactInfo(true, true, "Email*", "Email", "", TypeInfoUserFibra.email);

        public InfoUserFibra(TypeLeadFibra type)
        {
            InteractorFibra interactor = InteractorFibra.Instance;
            center = new List<ContactInfo>();

            // The consent email and phone prefill the editable fields, so a user with stored
            // contacts may find submit already valid.
            string em = interactor.GetConsensiEmail();
            string num = interactor.GetConsensiNumero();
            email.value = em;
            cellulare.value = num;

            // A null session name or surname becomes an empty string, which keeps the field
            // failing the mandatory check.
            nome.value = SessionManager.Instance.datiAnagraficiResponse.name!=null? SessionManager.Instance.datiAnagraficiResponse.name:string.Empty;
            cognome.value = SessionManager.Instance.datiAnagraficiResponse.surname!=null?SessionManager.Instance.datiAnagraficiResponse.surname:string.Empty;

            switch (type)
            {
                case TypeLeadFibra.RichiestaAggiornamentoIndirizzo:
                case TypeLeadFibra.RichiestaAggiornamentoCopertura:
                    // For both update types, the name and surname are rebuilt as non-editable
                    // items holding the raw session values, and the phone is rebuilt with the same
                    // number. The list ends with five items: name, surname, tax code, phone,
                    // email.
                    nome = new ContactInfo(false, true, "Nome", "Nome", SessionManager.Instance.datiAnagraficiResponse.name, TypeInfoUserFibra.nome); center.Add(nome);
                    cognome = new ContactInfo(false, true, "Cognome", "Cognome", SessionManager.Instance.datiAnagraficiResponse.surname, TypeInfoUserFibra.cognome); center.Add(cognome);
                    center.Add(codiceFiscale);
                    cellulare = new ContactInfo(true,true,"Telefono Cellulare*","Telefono Cellulare",num,TypeInfoUserFibra.telefono_cellulare); center.Add(cellulare);
                    center.Add(email);
                    break;
                // Activation lists only name, surname and phone, all editable and mandatory; email
                // is prefilled but not shown or checked.
                case TypeLeadFibra.RichiestaAttivazione:
                    center.Add(nome);
                    center.Add(cognome);
                    center.Add(cellulare);
                    break;
                // Any other type leaves center empty, so CheckContactInfoFields returns false and
                // submit stays disabled.
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// One form field: its editable and mandatory flags, label, hint, current value and a type tag
    /// that picks its validation rule.
    /// </summary>
    public class ContactInfo
    {
        public bool isEdit { get; set; }

        public bool isMandatory { get; set; }

        public string title { get; set; }

        public string hint { get; set; }

        public string value { get; set; }
        public TypeInfoUserFibra type { get; set; }

        public ContactInfo(bool isEdit, bool isMandatory, string title, string hint, string value, TypeInfoUserFibra type)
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
