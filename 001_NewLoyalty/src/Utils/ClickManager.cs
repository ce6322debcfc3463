/*
 * CanClick accepts a key at most once per MIN_CLICK_INTERVAL milliseconds of UTC wall-clock time,
 * keeping the last accepted time per key in one dictionary behind a lock.
 */
using System;
using System.Collections.Generic;

namespace NewLoyalty.Utils
{
    /// <summary>
    /// Throttles repeated taps: a second tap with the same key within the interval is refused.
    /// </summary>
    public static class ClickManager
    {
        public const long MIN_CLICK_INTERVAL = 1000;

        private static readonly Dictionary<string, long> lastClicks = new Dictionary<string, long>();

        public static bool CanClick(string key)
        {
            lock (lastClicks)
            {
                long now = GetCurrentTimeMillis();
                // A null key shares the empty-string slot. With taps at 5000 and 5999 ms, the
                // second is refused (999 < 1000); a tap at 6000 passes.
                if (lastClicks.TryGetValue(key ?? string.Empty, out long last) && now - last < MIN_CLICK_INTERVAL)
                {
                    // A refused tap leaves the stored time alone, so the interval counts from the
                    // last accepted tap.
                    return false;
                }
                lastClicks[key ?? string.Empty] = now;
                return true;
            }
        }

        public static long GetCurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
