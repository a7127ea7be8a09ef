/*
 * Converts an element's text content to Windows line endings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    [ExcludeFromCodeCoverage]
    public static class XElementExtensions
    {
        public static string ToPCNewLine(this XElement element)
        {
            // Value joins all descendant text, so nested text is converted too; for example "a\nb"
            // becomes "a\r\nb".
            return element.Value.Replace("\n", "\r\n");
        }
    }
}
