/*
 * Fixed Italian texts for the payment and direct-debit screens: header titles, success and failure
 * thank-you titles and subtitles, button labels and alert titles. The OK and KO texts come in
 * matching title and subtitle pairs for each section. Each member is const, so its value is copied
 * into every assembly that uses it when that assembly compiles. An edited text therefore reaches
 * other assemblies only after they are rebuilt.
 */
namespace NewLoyalty.Managers.Pagamenti
{
    public static class SiaPresenterConstant
    {
        /**
         *                  PAGAMENTI
         */

        public const string TITLE_HEADER_DEFAULT_PAGAMENTI = "Paga Ora";

        //THANK YOU
        public const string FIRST_BUTTON_TYP_PAGAMENTI = "CHIUDI";

        public const string TITLE_TYP_PAGAMENTI_DEFAULT_OK = "Il pagamento è stato effettuato con successo";

        /// <summary>
        /// The &lt;name&gt; token is plain text here, and nothing in this class replaces it. Any
        /// code that shows this subtitle has to put the user's name in itself.
        /// </summary>
        public const string SUBTITLE_TYP_PAGAMENTI_DEFAULT_OK = "Grazie <name>, il pagamento è andato a buon fine, riceverai per email la ricevuta di pagamento.";

        /// <summary>
        /// This KO title pairs with SUBTITLE_TYP_PAGAMENTI_DEFAULT_KO in the same way that the OK
        /// title pairs with its subtitle.
        /// </summary>
        public const string TITLE_TYP_PAGAMENTI_DEFAULT_KO = "Ops! Il pagamento non è andato a buon fine";

        public const string SUBTITLE_TYP_PAGAMENTI_DEFAULT_KO = "Grazie <name>, il pagamento non è andato a buon fine, ti chiediamo di riprovare.";

        /**
         *                  DOMICILIAZIONE
         */

        public const string TITLE_HEADER_DEFAULT_DOMICILIAZIONE = "Addebito diretto";

        //THANK YOU
        //TYP BOLLETTE
        public const string TITLE_TYP_DOMICILIAZIONE_DEFAULT_OK = "La domiciliazione è stata attivata con successo";

        /// <summary>
        /// The same &lt;name&gt; token appears here and in the other direct-debit subtitles and the
        /// success message.
        /// </summary>
        public const string SUBTITLE_TYP_DOMICILIAZIONE_DEFAULT_OK = "Grazie <name>,  ti comunichiamo che la domiciliazione è stata effettuata con successo. D'ora in poi i pagamenti verranno addebitati direttamente sul tuo conto corrente.";

        public const string TITLE_TYP_DOMICILIAZIONE_DEFAULT_KO = "Ops! La richiesta non è andata a buon fine";

        public const string SUBTITLE_TYP_DOMICILIAZIONE_DEFAULT_KO = "Ciao <name>, ti comunichiamo che la richiesta di domiciliazione non è andata a buon fine. Ti consigliamo di verificare le informazioni inserite e di riprovare.";

        /// <summary>
        /// This generic unavailability label has no section in its name.
        /// </summary>
        public const string LABEL_SERVIZION_NON_DISPONIBILE = "Servizio momentaneamente non disponibile";

        public const string TITLE_ATTIVA_ADDEBITO_CARTA_DI_CREDITO = "ATTIVA ADDEBITO SU CdC";

        public const string TITLE_MODIFICA_ADDEBITO_CARTA_DI_CREDITO = "MODIFICA ADDEBITO SU CdC";

        public const string SIA_MESSAGE_SUCCESS_DOMICILIAZIONE = "Grazie <name>, hai scelto di pagare le tue bollette attraverso l'addebito diretto su carta di credito.";

        public const string GENERIC_ALERT_TITLE = "Attenzione";

        public const string BUTTON_DONE = "FATTO";
    }
}
