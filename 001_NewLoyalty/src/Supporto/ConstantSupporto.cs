/*
 * Italian labels for the support screen, grouped by the section and item comments below.
 */
namespace NewLoyalty.Supporto
{
    public class ConstantSupporto
    {
        /// <summary>
        /// These are const, so their values are copied into calling code at compile time, and other
        /// assemblies must be rebuilt to see a change.
        /// </summary>
        public const string title = "Supporto";

        public const string desc = "Consulta la sezione per ricevere informazioni sul servizio";

        // Title section
        public const string aiuto = "Hai bisogno di aiuto?";

        // Item 1
        public const string domande = "Domande frequenti";
        public const string domandeSubtitle = "Trova una soluzione alle tue richieste";

        // Item 2
        public const string trova = "Spazio Clienti";

        // Title 2 section
        public const string altriCanali = "Altri canali";

        // Item 3
        public const string chiama = "Chiamaci";
        public const string chiamaSubtitle = "Contatta un nostro operatore tramite chiamata Voip";

        // Item 4
        public const string scrivici = "Scrivici";
        public const string noAccesso = "Non riesco ad accedere";

        // Item 5
        public const string altriCanaliSubtitle = "Tutti gli altri modi per contattarci";
        public const string telephoneNumber = "123456789";
        public const string operatore = "Contatta un operatore";
        public const string chat = "Live Chat";
    }
}
