/*
 * Holds a fixed piece of text with a flag that stays false unless the constructor is given true.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions
{
    public class FindAndReplaceText
    {
        public string Text { get; }
        public bool ChangeByUser { get; }

        public FindAndReplaceText(string text, bool changeByUser = false)
        {
            Text = text;
            ChangeByUser = changeByUser;
        }
    }
}
