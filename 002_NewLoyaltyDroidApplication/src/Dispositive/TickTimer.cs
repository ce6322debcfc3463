/*
 * Delegates for a countdown: one receives the remaining milliseconds on each tick, the other
 * signals the end.
 */
namespace NewLoyalty.Droid.Application.Dispositive
{
    public delegate void TickEvent(long millisUntilFinished);
    public delegate void FinishEvent();
}
