/*
 * Mutable record of one spelling issue: its offset, length, text and ignored flag.
 */
namespace BRASATEC.Shared.SpellChecker.Abstractions
{
    public class SpellCheckIssue
    {
        public int Offset { get; set; }
        public int Length { get; set; }
    	public string Text { get; set; }
        public bool Ignored { get; set; }
    }
}
