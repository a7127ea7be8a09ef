/*
 * Holds one token's offset, length and text within the checked string, and copies those three
 * values into a new SpellCheckIssue.
 */
using BRASATEC.Shared.SpellChecker.Abstractions;

namespace BRASATEC.Shared.SpellChecker.Hunspell
{
    internal class NaturalTextParseNode
    {
        public int Offset { get; set; }
        public int Length { get; set; }
        public string Text { get; set; }

        public SpellCheckIssue ToSpellCheckIssue()
        {
            return new SpellCheckIssue
            {
                Offset = Offset,
                Length = Length,
                Text = Text
            };
        }
    }
}
