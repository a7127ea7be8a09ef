/*
 * Holds one piece of document text as a DocxProcessable item, storing the text passed to its
 * constructor.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    internal class DocxText : DocxProcessable
    {
        public string Text { get; set; }

        public DocxText(string text)
        {
            this.Text = text;
        }
    }
}
