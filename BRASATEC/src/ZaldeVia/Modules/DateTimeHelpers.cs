/*
 * Formats durations and Unix timestamps as text, maps Windows time zone IDs to IANA names, and
 * builds timestamp strings from the local clock or a given DateTime. When a zone lookup throws,
 * both zone methods fall back to US Eastern time.
 */
using System;
using TimeZoneConverter;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class DateTimeHelpers
    {
        internal static string FormatIntervalTime(int timeInSeconds) // "13h 29m 7s"
        {
            TimeSpan ts = TimeSpan.FromSeconds(timeInSeconds);

            // Backslashes make the letters and spaces literal, so 48547 seconds gives "13h 29m
            // 7s". Only the hours component (0 to 23) is printed, so whole days are not included.
            return ts.ToString(@"h\h\ m\m\ s\s");
        }

        internal static string FormatTime(int val, string timeZoneId)
        {
            var time_offset = DateTimeOffset.FromUnixTimeSeconds(val);

            TimeZoneInfo tzi = null;
            try
            {
                tzi = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }
            catch (Exception)
            {
                tzi = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            }
            
            // time_offset.DateTime holds the UTC clock time, so converting it from UTC gives the
            // wall-clock time in tzi.
            var time_local = TimeZoneInfo.ConvertTimeFromUtc(time_offset.DateTime, tzi);
            string dateStr = time_local.ToString("dd MMM yyyy - HH:mm:ss");
            string tzStr = tzi.SupportsDaylightSavingTime && tzi.IsDaylightSavingTime(time_local) ? tzi.DaylightName : tzi.StandardName;

            return dateStr + " " + tzStr;
        }

        internal static string TimeZoneIdToIana(string timeZoneId)
        {
            string ians = null;
            try
            {               
                ians = TZConvert.WindowsToIana(timeZoneId,"001");
            }
            catch
            {
                ians = "America/New_York";
            }

            return ians;
        }

        internal static string GetDateString()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        public static string AppendTimestamp(string str, DateTime dt)
        {
            // The day comes before the month, and the month has no zero padding.
            var ts = dt.ToString("yyyy-dd-M--HH-mm-ss");
            return str + "-" + ts;
        }
    }
}
