using System;

namespace BRASATEC.LighthouseStudio.Core
{
    internal static class DateTimeConstants
    {
        /// <summary>
        /// Parsed with the current culture.
        /// </summary>
        public static readonly DateTime PerlEpoch = DateTime.Parse("1/1/1970");
    }
}
