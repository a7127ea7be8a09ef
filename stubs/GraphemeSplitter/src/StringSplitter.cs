// Stand-in for GraphemeSplitter's StringSplitter (the library is not served here): the text elements
// come from System.Globalization.StringInfo, so surrogate pairs and combining marks stay together.
using System.Collections.Generic;
using System.Globalization;

namespace GraphemeSplitter
{
    public static class StringSplitter
    {
        /// <summary>
        /// The grapheme clusters (text elements) of <paramref name="str"/>, in order.
        /// </summary>
        public static IEnumerable<string> GetGraphemes(this string str)
        {
            var elements = StringInfo.GetTextElementEnumerator(str ?? string.Empty);
            while (elements.MoveNext())
            {
                yield return elements.GetTextElement();
            }
        }
    }
}
