using System.Collections.Generic;

namespace BRASATEC.Shared.SpellChecker.Hunspell
{
    /// <summary>
    /// Splits natural text into words with their positions. HTML tags are skipped; HTML entities
    /// such as "&amp;eacute;" stay inside the word, to be decoded by the checker.
    /// </summary>
    internal static class NaturalTextParser
    {
        public static IEnumerable<NaturalTextParseNode> Parse(string text)
        {
            var nodes = new List<NaturalTextParseNode>();
            if (string.IsNullOrEmpty(text))
                return nodes;

            int i = 0;
            while (i < text.Length)
            {
                // Skip a tag up to its closing bracket
                if (text[i] == '<')
                {
                    int tagEnd = text.IndexOf('>', i);
                    if (tagEnd > i)
                    {
                        i = tagEnd + 1;
                        continue;
                    }
                }

                if (IsWordStart(text, i) == false)
                {
                    i++;
                    continue;
                }

                int start = i;
                while (i < text.Length)
                {
                    if (char.IsLetterOrDigit(text[i]))
                        i++;
                    else if (text[i] == '&' && TryGetEntityLength(text, i, out int entityLength))
                        i += entityLength;
                    // An apostrophe or hyphen joins two parts of one word, e.g. "don't"
                    else if ((text[i] == '\'' || text[i] == '’' || text[i] == '-') && i + 1 < text.Length && char.IsLetterOrDigit(text[i + 1]))
                        i++;
                    else
                        break;
                }

                nodes.Add(new NaturalTextParseNode { Offset = start, Length = i - start, Text = text.Substring(start, i - start) });
            }

            return nodes;
        }

        private static bool IsWordStart(string text, int index)
        {
            return char.IsLetterOrDigit(text[index]) || (text[index] == '&' && TryGetEntityLength(text, index, out _));
        }

        /// <summary>
        /// An entity is "&amp;" followed by a name or "#" number and ";".
        /// </summary>
        private static bool TryGetEntityLength(string text, int index, out int length)
        {
            length = 0;
            int end = index + 1;
            while (end < text.Length && (char.IsLetterOrDigit(text[end]) || (end == index + 1 && text[end] == '#')))
                end++;

            if (end >= text.Length || text[end] != ';' || end == index + 1)
                return false;

            length = end - index + 1;
            return true;
        }
    }
}
