namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Represents a list item in a docx.
    /// </summary>
    public class DocxListItem : DocxProcessable
    {
        /// <summary>
        /// Gets or sets the text of this list item.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the list ID this list item is bound to.
        /// </summary>
        public int NumberingId { get; set; }

        /// <summary>
        /// Gets or sets the indentation level of this list item.
        /// </summary>
        public int LevelIndex { get; set; }

        /// <summary>
        /// Initializes a new instance of DocxListItem.
        /// </summary>
        /// <param name="text">The text of this list item.</param>
        /// <param name="numberingId">The list this list item belongs to.</param>
        /// <param name="levelIndex">The indentation level of this list item.</param>
        public DocxListItem(string text, int numberingId, int levelIndex)
        {
            // NumberingId ties the item to a Word numbering list, and LevelIndex is its nesting
            // depth within that list.
            Text = text;
            NumberingId = numberingId;
            LevelIndex = levelIndex;
        }
    }
}
