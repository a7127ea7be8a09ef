using System;

namespace EnterpriseDT.Net.Ftp.Wrapper.Internal
{
    /// <summary>
    /// Each prefix property is rebuilt on every read with the current local time to millisecond
    /// precision. The month abbreviation follows the current culture. Each prefix ends with a space
    /// before the message.
    /// </summary>
    internal static class InternalUtilities
    {
        /// <summary>
        /// Gets the information log category.
        /// </summary>
        /// <value>
        /// The information log category.
        /// </value>
        public static string GetInfoCategory => "INFO [FTPConnectionWrapper] " + DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff") + " ";

        /// <summary>
        /// Gets the warning log category.
        /// </summary>
        /// <value>
        /// The warning log category.
        /// </value>
        public static string GetWarningCategory => "WARNING [FTPConnectionWrapper] " + DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff") + " ";

        /// <summary>
        /// Gets the error log category.
        /// </summary>
        /// <value>
        /// The error log category.
        /// </value>
        public static string GetErrorCategory => "ERROR [FTPConnectionWrapper] " + DateTime.Now.ToString("d MMM yyyy HH:mm:ss.fff") + " ";
    }
}
