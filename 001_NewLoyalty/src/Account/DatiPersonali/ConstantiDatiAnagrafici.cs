/*
 * Holds the fixed Italian labels for the personal-data section, meaning the field titles, the
 * section title and the save, edit and cancel button texts.
 */
namespace NewLoyalty.Account.DatiPersonali
{
    public static class ConstantiDatiAnagrafici
    {
        public const string Title_SESSO = "Sesso";
        public const string Title_NOME = "Nome";
        public const string Title_COGNO = "Cognome";
        public const string Title_COD_FISC = "Codice Fiscale";
        public const string Title_CITTA = "Città";
        public const string Title_PROVINCIA = "Provincia";
        public const string Title_DATA_NASCITA = "Data di nascita";
        public const string Title_CAP = "CAP";
        public const string Title_PROFESSIONE = "Professione";
        public const string Title_TIPOLOGIA_FAMIGLIA = "Tipologia di famiglia";
        /// <summary>
        /// These are const strings, so their values are copied into each caller at compile time,
        /// and changing one needs every using assembly rebuilt.
        /// </summary>
        public const string Title_Sezione = "Dati personali";
        public const string Title_Button_salva = "Salva";
        public const string Title_Button_edit = "Modifica";
        public const string Title_ModificaDati = "Modifica i tuoi dati";
        public const string Title_Button_Annulla = "Annulla";

    }
}
