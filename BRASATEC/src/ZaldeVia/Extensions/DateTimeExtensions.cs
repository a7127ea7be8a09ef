/*
 * Formats time intervals and Unix timestamps in a chosen Windows time zone, converts Windows zone
 * IDs to IANA IDs, and builds compact timestamp strings. Zone lookups fall back to US Eastern when
 * an ID can't be resolved.
 */
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// Midnight UTC, 1 January 1970, in the Gregorian calendar.
        /// </summary>
        public static readonly DateTime PerlEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string FormatIntervalTime(int timeInSeconds)
        {
            var timeSpan = TimeSpan.FromSeconds(timeInSeconds);

            // For example, 3725 seconds gives 1h 2m 5s.
            return timeSpan.ToString(@"h\h\ m\m\ s\s");
        }

        public static string FormatTime(int val, string timeZoneId)
        {
            // UTC timestamp in seconds
            var utc = DateTimeOffset.FromUnixTimeSeconds(val);

            // Windows timezone ID
            TimeZoneInfo tz;
            // Any lookup failure, including an unknown or null ID, falls back to Eastern Standard
            // Time.
            try
            {
                tz = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }
            catch (Exception)
            {
                tz = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            }

            var local = TimeZoneInfo.ConvertTimeFromUtc(utc.DateTime, tz);

            // Determine if DST is in effect
            var tzAbbr = tz.SupportsDaylightSavingTime && tz.IsDaylightSavingTime(local)
                ? tz.DaylightName   // e.g. "Eastern Daylight Time"
                : tz.StandardName;  // e.g. "Eastern Standard Time"

            // The zone's full standard or daylight name is appended, chosen by whether the
            // converted local time falls in daylight saving time.
            return $"{local:dd MMM yyyy - HH:mm:ss} {tzAbbr}";
        }

        public static string TimeZoneIdToIana(string timeZoneId)
        {
            try
            {
                // The 001 territory asks for the default IANA zone of that Windows ID; any failure
                // returns America/New_York.
                return TimeZoneConverter.TZConvert.WindowsToIana(timeZoneId, "001");
            }
            catch
            {
                return "America/New_York";
            }
        }

        public static string GetDateString()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        public static string AppendTimestamp(this DateTime dt, string str)
        {
            // The pattern gives year, two-digit day and unpadded month, then hour, minute and
            // second, joined to str by a hyphen.
            var timeStamp = dt.ToString("yyyy-dd-M--HH-mm-ss");
            return str + "-" + timeStamp;
        }
    }
}
