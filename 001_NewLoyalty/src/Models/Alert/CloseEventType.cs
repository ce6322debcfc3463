/*
 * Events that can close an alert or page. No member has an explicit value, so each gets its
 * position from zero and NONE is the default. Inserting or reordering members shifts the number of
 * every later member. That matters wherever these values are stored or compared as integers.
 */
namespace NewLoyalty.Models.Alert
{
    public enum CloseEventType
    {
        NONE,

        REGISTRAZIONE,

        DISPOSITIVA,

        ACCOUNT,

        SIAWEBVIEW,

        AUTOLETTURA_CONTO_TERZI,

        LOGIN_CREDENZIALI_ERRATE,

        RECUPERA_PASSWORD,

        ASSISTENZA,

        RETTIFICA_NUMERO,

        RETTIFICA_NUMERO_PROSPECT,

        COMPLETE_PROFILE_PROSPECT,

        COMPLETE_PROFILE,

        COMPLETE_PROFILE_LOGIN,

        COMPLETE_PROFILE_MERGE,

        RETTIFICA_NUMERO_MERGE,

        CHANGE_CREDENTIAL,

        FIBRA,

        PIANO_SUBSCRIPTION,

        PIANO_SCEGLI_TU,

        RECOVERY_ACCESS_DATA,

        LOGIN_BUSINESS_ERROR,

        DETAIL_ARCHIVIO_BOLLETTE,

        CHAT,

        ELIMINA_PROFILO,

        /// <summary>
        /// Several members share each of these lines but keep numbering in sequence after
        /// ELIMINA_PROFILO. Later names mix casing styles.
        /// </summary>
        HOME, SNODO, LOGIN, CLOSE, RIPRENDI_PRODOTTO, CLOSE_KO_USERNAME_PASSWORD_FIRST_ACCESS, MOSTRADATI_PAGAMENTO,
        BACK_TO_LOYALTY_CARD, MODIFICA_PAGAMENTO, LOG_OUT_ALERT, GoToSnodo, GoToSalesForce, GoToSalesforceAndContinuousQualification,
        GoToProfile, RedirectedNewPontsQRGoesToLogin, ActivateAccountGoesToLogin, AccountDeletedGoesToLogin
        
    }
}
