using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    /// <summary>
    /// Escapes text for a DataTable LIKE filter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class LanguageStringHelpers
    {
       /// <summary>
       /// Builds an escaped string value for LIKE comparisons based on the provided
       /// value.
       /// </summary>
       /// <param name="valueWithoutWildcards">The expected value of the string, without
       /// having included any escaping characters needed by SQL comparisons.</param>
       /// <returns>Comparable string based on the provided value.</returns>
		public static string EscapeLikeValue(this string valueWithoutWildcards)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char c in valueWithoutWildcards)
            {
                switch (c)
                {
                    // Wildcard and bracket characters are wrapped in brackets to match literally,
                    // so "50%" becomes "50[%]".
                    case ']':
                    case '%':
                    case '*':
                    case '[':
                        sb.Append("[").Append(c).Append("]");
                        break;

                    // A single quote is doubled to stay inside the quoted filter literal, so
                    // "O'Neil" becomes "O''Neil".
                    case '\'':
                        sb.Append("''");
                        break;

                    default:
                        sb.Append(c);
                        break;
                }
            }

            return sb.ToString();
        }
    }
}
