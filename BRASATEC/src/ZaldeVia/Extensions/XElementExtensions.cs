using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// XElement extension methods.
    /// </summary>
    internal static class XElementExtensions
    {
        /// <summary>
        /// Extension method to local <see cref="XElement"/>.
        /// <para>
        /// Fixes newline characters within this XElements value.
        /// </para>
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>
        /// Returns the fixed values as a string.
        /// </returns>
        public static string FixNewline(this XElement element)
        {
            // Normalizes LF to CRLF. Text that already has CRLF becomes CR CR LF, since each
            // existing LF is replaced too.
            return element.Value.Replace("\n", "\r\n");
        }
    }
}
