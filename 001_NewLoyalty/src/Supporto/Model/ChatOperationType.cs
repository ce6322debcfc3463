/*
 * Lists the two chat operation values, AVVIA_CHAT (zero) and RICHIEDI_SUPPORTO (one).
 */
namespace NewLoyalty.Supporto.Model
{
    public enum ChatOperationType
    {
        AVVIA_CHAT, RICHIEDI_SUPPORTO
    }
}
