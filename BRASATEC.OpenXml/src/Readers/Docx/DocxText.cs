namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Represents a piece of text read from a docx.
    /// </summary>
    public class DocxText : DocxProcessable
    {
        /// <summary>
        /// Gets or sets the value of this piece of text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Initializes a new instance of DocxText.
        /// </summary>
        /// <param name="text">The value of this piece of text.</param>
        public DocxText(string text)
        {
            // Holds a run of plain document text that is not a tag or a list item.
            Text = text;
        }
    }
}
