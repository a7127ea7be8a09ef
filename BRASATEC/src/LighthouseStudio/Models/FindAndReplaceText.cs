/*
 * Holds a piece of text and a flag for whether the user changed it; the flag defaults to false.
 */
namespace BRASATEC.LighthouseStudio.Models
{
    public class FindAndReplaceText
    {
        public FindAndReplaceText(string text, bool selectionByUser = false)
        {
            Text = text;
            ChangeByUser = selectionByUser;
        }

        public string Text { get; set; }

        public bool ChangeByUser { get; set; }
    }
}
