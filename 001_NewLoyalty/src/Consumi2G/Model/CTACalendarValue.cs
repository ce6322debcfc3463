/*
 * Granularity options for the calendar CTA: day, day-and-hour, hour, none.
 */
namespace NewLoyalty.Consumi2G.Model
{
    public enum CTACalendarValue
    {
        DAY,
        DAY_HOUR,
        HOUR,
        NONE
    }
}
