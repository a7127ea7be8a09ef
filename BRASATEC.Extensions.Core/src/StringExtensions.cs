namespace BRASATEC.Extensions.Core
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// Extends the string type with various user-friendly methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class StringExtensions
    {
        /// <summary>
        /// Detects whether the ending of a string is a number, useful
        /// for determining about which string to increment / decrement
        /// when copying items programmatically.
        /// </summary>
        /// <param name="str">The string to check.</param>
        /// <returns>True if the string ends with a digit.</returns>
        public static bool EndsWithDigit(this string str)
        {
            // An empty string throws IndexOutOfRangeException, because there is no last character.
            return char.IsDigit(str[str.Length - 1]);
        }

        /// <summary>
        /// Helper method to append lines to a string builder.
        /// </summary>
        /// <param name="strb">The string builder.</param>
        /// <param name="str">The string to add.</param>
        /// <param name="parameters">The parameters to use with the format string.</param>
        public static void AppendLine(this StringBuilder strb, string str, params object[] parameters)
        {
            // str is a composite format, so literal braces in it must be doubled.
            strb.AppendFormat(str, parameters);
            strb.AppendLine();
        }

        /// <summary>
        /// Contains functionality built into it the automatches
        /// missing in the later versions of .NET Core 2.0.
        /// </summary>
        /// <param name="source">The source string to check.</param>
        /// <param name="str">The string to look for.</param>
        /// <param name="comp">The string comparison method.</param>
        /// <returns>True if the string contains the string to check.</returns>
        public static bool Contains(this string source, string str, StringComparison comp)
        {
            return source.IndexOf(str, comp) >= 0;
        }

        /// <summary>
        /// Tokenizes a string into a value list by separating with a space or a tab.
        /// </summary>
        /// <param name="str">The string to split.</param>
        /// <returns>The tokenized string.</returns>
        public static string[] Tokenize(this string str)
        {
            // Runs of spaces or tabs give no empty tokens. Other whitespace, such as newlines, is
            // not a separator.
            return str.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Tokenizes a string into a value list by separating with arbitrary characters.
        /// </summary>
        /// <param name="str">The string to split.</param>
        /// <param name="ch">The primary character to split with.</param>
        /// <param name="chars">The rest of the characters to split with.</param>
        /// <returns>The tokenized string.</returns>
        public static IEnumerable<string> Tokenize(this string str, char ch, params char[] chars)
        {
            // ch is added after the chars from params. Order does not matter to Split.
            List<char> separator = new List<char>(chars) { ch };
            return str.Split(separator.ToArray(), StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Unquotes a string.
        /// </summary>
        /// <param name="str">The quoted string to trim.</param>
        /// <returns>The string without " characters at the beginning or ending.</returns>
        public static string Unquote(this string str)
        {
            // A single quote character `"` is counted as both the start and the end and becomes
            // empty, because Substring(1, -1) would throw... Substring(1, 0) returns "".
            return str.StartsWith("\"") && str.EndsWith("\"") ? str.Substring(1, Math.Max(0, str.Length - 2)) : str;
        }

        /// <summary>
        /// Determines if a string can be converted into an integer by trying first.
        /// </summary>
        /// <param name="str">The string to test.</param>
        /// <returns>True if the string is an integer; otherwise, false.</returns>
        public static bool IsInteger(this string str)
        {
            try
            {
                int result;
                // TryParse uses the current culture and the Integer style, so leading and trailing
                // whitespace and a sign are allowed.
                return int.TryParse(str, out result);
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Determines if a string can be converted into a positive integer
        /// by first trying the parsing of the integer.
        /// </summary>
        /// <param name="str">The string to test.</param>
        /// <returns>True if the string is an integer; otherwise, false.</returns>
        public static bool IsPositiveInteger(this string str)
        {
            try
            {
                int result;
                // Zero passes this check. IsIntegerGreaterThanZero leaves it out.
                return int.TryParse(str, out result) ? result >= 0 : false;
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Determines if a string can be converted into a positive integer
        /// by first trying the parsing of the integer.
        /// </summary>
        /// <param name="str">The string to test.</param>
        /// <returns>True if the string is an integer; otherwise, false.</returns>
        public static bool IsIntegerGreaterThanZero(this string str)
        {
            try
            {
                int result;
                return int.TryParse(str, out result) ? result > 0 : false;
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Determines if a string can be converted into a number by
        /// trying first.
        /// </summary>
        /// <param name="str">The string to test.</param>
        /// <param name="locale">The locale to use.</param>
        /// <param name="allowextraformatting">Whether or not to allow extra formatting on the number.</param>
        /// <returns>True if the string is a number; otherwise, false.</returns>
        public static bool IsNumber(this string str, CultureInfo locale, bool allowextraformatting = false)
        {
            // Float allows a sign, a decimal point, an exponent and whitespace around the number.
            // The extra flags add currency symbols and thousands separators for the locale.
            NumberStyles numericstyle = NumberStyles.Float;
            if (allowextraformatting)
            { numericstyle |= NumberStyles.AllowCurrencySymbol | NumberStyles.AllowThousands; }

            return IsNumber(str, locale, numericstyle);
        }

        /// <summary>
        /// Determines if a string can be converted into a number by
        /// trying first.
        /// </summary>
        /// <param name="str">The string to test.</param>
        /// <param name="locale">The locale to use.</param>
        /// <param name="numericstyle">The kind of numeric style to use.</param>
        /// <returns>True if the string is a number; otherwise, false.</returns>
        public static bool IsNumber(this string str, CultureInfo locale, NumberStyles numericstyle)
        {
            try
            {
                return double.TryParse(str, numericstyle, locale, out double result);
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Strips all returns from the string (i.e. \r\n, \n, and \r)
        /// by replacing them with a single space.
        /// </summary>
        /// <param name="str">The string to strip.</param>
        /// <returns>The string without returns.</returns>
        public static string StripReturns(this string str)
        {
            // "\r\n" is replaced first, so a CRLF pair gives one space rather than two.
            var s = str.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
            return s;
        }

        /// <summary>
        /// Strips all output by array (i.e. "&gt", "&lt", etc.).
        /// </summary>
        /// <param name="str">The string to strip.</param>
        /// <param name="parameters">The elements to remove.</param>
        /// <returns>The string without the elements.</returns>
        public static string StripAll(this string str, params string[] parameters)
        {
            string result = str;
            foreach (var p in parameters)
            {
                // The replacements run in order, so removing one string can join text that a later
                // parameter then matches.
                result = result.Replace(p, "");
            }
            return result;
        }

        /// <summary>
        /// Strips all output by array (i.e. 'A', 'a', etc.).
        /// </summary>
        /// <param name="str">The string to strip.</param>
        /// <param name="parameters">The elements to remove.</param>
        /// <returns>The string without the elements.</returns>
        public static string StripAll(this string str, params char[] parameters)
        {
            string result = str;
            foreach (var ch in parameters)
            { result = result.Replace(ch.ToString(), string.Empty); }
            return result;
        }

        /// <summary>
        /// Replaces a word with another word while being careful about boundaries.
        /// </summary>
        /// <param name="source">The source string to search within.</param>
        /// <param name="oldword">The old word to look for.</param>
        /// <param name="newword">The new word to replace with.</param>
        /// <param name="locale">The locale to use (for their separator).</param>
        /// <param name="additionalboundaries">The additional boundaries to search within.</param>
        /// <returns>The string with replaced values.</returns>
        public static string ReplaceWord(this string source, string oldword, string newword, CultureInfo locale = null, params char[] additionalboundaries)
        {
            if (locale == null) { locale = CultureInfo.InvariantCulture; }
            string sreturn = source;
            // Only the first character of the list separator counts as a boundary. The start and
            // end of the string also count as boundaries.
            char[] punct = new char[] { ' ', '\t', '"', locale.TextInfo.ListSeparator[0] };
            if (additionalboundaries != null)
            { punct = punct.Concat(additionalboundaries).ToArray(); }
            // IndexOf with a string uses culture-sensitive comparison under the current culture.
            int index = sreturn.IndexOf(oldword);
            while (index > -1)
            {
                bool hasBoundaryBefore = true;
                if (index > 0)
                { hasBoundaryBefore = punct.Contains(sreturn[index - 1]); }

                bool hasBoundaryAfter = true;
                // This checks that a character follows the match. At the end of the string, the
                // match counts as bounded.
                if (index + oldword.Length <= sreturn.Length - 1)
                { hasBoundaryAfter = punct.Contains(sreturn[index + oldword.Length]); }

                if (hasBoundaryBefore && hasBoundaryAfter)
                {
                    string striffy = sreturn.Substring(0, index);
                    string aftfy = sreturn.Substring(index + oldword.Length);
                    sreturn = striffy + newword + aftfy;
                    // The search goes on after the inserted word, so a newword that contains
                    // oldword is not matched again.
                    index = striffy.Length + newword.Length - 1;
                }
                // Matches that lack a boundary are skipped by moving one position forward.
                index = sreturn.IndexOf(oldword, index + 1);
            }
            return sreturn;
        }

        /// <summary>
        /// Determines if a string is alphanumeric (composed of letters
        /// and / or digits).
        /// </summary>
        /// <param name="str">The string to check.</param>
        /// <returns>True if the string is composed only of letters and / or digits.</returns>
        public static bool IsAlphaNumeric(this string str)
        {
            // An empty string returns true, because All holds for an empty sequence.
            return str.All(c => char.IsLetterOrDigit(c));
        }

        /// <summary>
        /// Determines if a string contains any of a set of strings.
        /// </summary>
        /// <param name="str">The string to check.</param>
        /// <param name="parameters">The params to look for.</param>
        /// <returns>A true value if the string contains any of the params.</returns>
        public static bool ContainsAny(this string str, params string[] parameters)
        {
            return parameters.Any(p => str.Contains(p));
        }

        /// <summary>
        /// Determines if a string contains any of a set of characters.
        /// </summary>
        /// <param name="str">The string to check.</param>
        /// <param name="parameters">The params to look for.</param>
        /// <returns>A true value if the string contains any of the params.</returns>
        public static bool ContainsAny(this string str, params char[] parameters)
        {
            return parameters.Any(p => str.Contains(p));
        }

        /// <summary>
        /// Returns the first position of any of the string parameters or -1
        /// if none of the string parameters are found.
        /// </summary>
        /// <param name="str">The string to check.</param>
        /// <param name="parameters">The params to look for.</param>
        /// <returns>The first found position if the string contains any of the items; otherwise, -1.</returns>
        public static int IndexOfAny(this string str, params string[] parameters)
        {
            foreach (string param in parameters)
            {
                // The first parameter that matches wins, in the order given. This is not the
                // smallest position over all parameters.
                var ofs = str.IndexOf(param);
                if (ofs > -1) { return ofs; }
            }
            return -1;
        }

        /// <summary>
        /// Converts a string to a base64-encoded string.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>The base64 converted string.</returns>
        public static string ToBase64(this string str)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }

        /// <summary>
        /// Converts a base64 string to a normal, unneocded string.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>The decoded string.</returns>
        public static string FromBase64(this string str)
        {
            // Invalid Base64 throws FormatException, and bytes that are not valid UTF-8 become
            // replacement characters.
            return Encoding.UTF8.GetString(Convert.FromBase64String(str));
        }

        /// <summary>
        /// Returns a string if the original string is null or empty.
        /// </summary>
        /// <param name="originalString">The original string to check.</param>
        /// <param name="defaultString">The default string to use</param>
        /// <returns>The original string, or the default string if the original is null or empty.</returns>
        public static string DefaultIfNullOrEmpty(this string originalString, string defaultString)
        {
            if (string.IsNullOrEmpty(originalString))
                return defaultString;
            else
                return originalString;
        }

    }
}
