using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Extensions to the TimeSpan class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class TimeExtensions
    {
        /// <summary>
        /// Friendly for hours and not days.
        /// </summary>
        /// <param name="ts">The time span to display.</param>
        /// <returns>The string without the days.</returns>
        public static string ToHourlyTimeString(this TimeSpan ts)
        {
            // Days are folded into the hour count. For example, 1 day and 2 hours 3 minutes 4
            // seconds gives "26:03:04".
            return string.Format("{0}:{1,2:D2}:{2,2:D2}", Math.Truncate(ts.TotalHours), ts.Minutes, ts.Seconds);
        }

        /// <summary>
        /// Friendly for for ETA formatting.
        /// </summary>
        /// <param name="ts">The time span to display.</param>
        /// <returns>The string without the days.</returns>
        public static string ToFriendlyTimeString(this TimeSpan ts)
        {
            if (ts.TotalSeconds < 60)
            {
                // Convert.ToInt32 rounds halves to even, so 59.6 seconds shows as "60 seconds".
                return string.Format("{0} seconds", Convert.ToInt32(ts.TotalSeconds));
            }
            else if (ts.TotalMinutes < 60)
            {
                // For spans under an hour, this gives minutes and seconds, for example "5:07".
                return string.Format("{0}:{1,2:D2}", ts.Minutes, ts.Seconds);
            }
            else
            {
                return string.Format("{0}:{1,2:D2}:{2,2:D2}", Math.Truncate(ts.TotalHours), ts.Minutes, ts.Seconds);
            }
        }

        /// <summary>
        /// Friendly for saving files.
        /// </summary>
        /// <param name="dateTime">The DateTime to interogate.</param>
        /// <returns>The string without the days.</returns>
        public static string ToFilenameFriendlyString(this DateTime dateTime)
        {
            // The 12-hour clock with tt keeps times distinct. Month names follow the current
            // culture, so the names differ between locales.
            return dateTime.ToString("yyyy-MMM-dd hh-mm-ss-tt");
        }

        /// <summary>
        /// Returns the remaining time of the event if expanded by the percentage
        /// (i.e. for a 50% elapsed as an input, it will say how much time remains
        /// to get to 100%).
        /// </summary>
        /// <param name="elapsed">The current time elapsed timespan.</param>
        /// <param name="percentage">The percentage of elapsed completion.</param>
        /// <returns>The remaining time as expected.</returns>
        public static TimeSpan ToRemainingTime(this TimeSpan elapsed, double percentage)
        {
            // Remaining time is elapsed times (1 - p) / p. For example, 30 s at 0.25 gives 90 s. A
            // percentage of 0 gives an infinite or NaN value, which throws.
            return TimeSpan.FromSeconds((elapsed.TotalSeconds / percentage) * (1 - percentage));
        }
    }
}
