/*
 * Phases start at 1, PAGE_LOADED = 1; LOADING_DURATION is set to 5, leaving 4 unnamed.
 */
namespace NewLoyalty.Enumerators.Dispositive
{
    public enum SFDCPhase
    {
        PAGE_LOADED = 1,
        ABORT_DURATION,
        NAV_DURATION,
        LOADING_DURATION = 5,
        TIMEOUT,
        FIRST_LOADING_DURATION,
    }
}
