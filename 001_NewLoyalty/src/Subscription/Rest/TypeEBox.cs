/*
 * eBox item kinds. STORICO is the zero default.
 */
namespace NewLoyalty.Subscription.Rest
{
    public enum TypeEBox
    {
        STORICO,

        HEADER,

        CARD,

        OTHER_INFO,
    }
}
