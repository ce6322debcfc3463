/*
 * Notification categories. NONE is zero, so an unset field reads as NONE.
 */
namespace NewLoyalty.Models.Rest
{
    public enum NotificaType
    {
        NONE,

        AUTOLETTURA,

        PROMOZIONE_SPOT,

        SCADENZA_BOLLETTA,

        SOGLIA_PUNTI,

        CALLMEBACK,

        SCADENZA_RATA
    }
}
