/*
 * Notification search keys numbered from 1, so default value 0 matches no member.
 */
namespace NewLoyalty.Enumerators
{
    public enum ChiaviRicercaNotificheEnum
    {
        ALL = 1,
        LOYALTY = 2,
        UNREAD = 3,
        COMMERCIALE = 4,
        NONE = 5,
        SUBSCRIPTION = 6,
        SLIDER = 7
    }
}
