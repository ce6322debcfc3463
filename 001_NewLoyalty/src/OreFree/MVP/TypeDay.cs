/*
 * Day selection modes. CalendarDay is zero, the default.
 */
namespace NewLoyalty.OreFree.MVP
{
    public enum TypeDay
    {
        CalendarDay,

        NextDay,

        PreviewDay
    }
}
