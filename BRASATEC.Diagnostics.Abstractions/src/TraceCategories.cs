using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Diagnostics.Abstractions
{
    /// <summary>
    /// Each property builds its prefix when read, so the timestamp is the moment of the call, not
    /// of type load; cache the result and every message shares one stale time.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class TraceCategories
    {
        /// <summary>
        /// Gives us a category for information tracing. Useful for debugging process output.
        /// </summary>
        public static string InfoCategory
        {
            get
            {
                // DateTime.Now with the current culture, e.g. "5 Mar 2024 14:07:09.042 " in
                // English; month names follow that culture.
                return "INFO [AutoUploader] " + DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff") + " ";
            }
        }

        /// <summary>
        /// Gives us a category for warning tracing. Useful for debugging process output.
        /// </summary>
        public static string WarningCategory
        {
            get
            {
                return "WARNING [AutoUploader] " + DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff") + " ";
            }
        }

        /// <summary>
        /// Gives us a category for error tracing. Useful for debugging process output.
        /// </summary>
        public static string ErrorCategory
        {
            get
            {
                return "ERROR [AutoUploader] " + DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff") + " ";
            }
        }
    }
}
