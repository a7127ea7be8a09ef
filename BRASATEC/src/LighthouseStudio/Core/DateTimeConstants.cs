using System;

namespace BRASATEC.LighthouseStudio.Core
{
    internal static class DateTimeConstants
    {
        /// <summary>
        /// Midnight UTC, 1 January 1970, in the Gregorian calendar.
        /// </summary>
        public static readonly DateTime PerlEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
}
