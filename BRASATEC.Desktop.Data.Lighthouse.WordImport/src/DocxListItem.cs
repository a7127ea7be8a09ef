/*
 * Holds a list item's text with its numbering id and level index, as one of the processable
 * document items.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    internal class DocxListItem : DocxProcessable
    {
        public string Text { get; set; }
        public int NumberingId { get; set; }
        public int LevelIndex { get; set; }

        /// <summary>
        /// Stores the arguments as given, without checking them.
        /// </summary>
        public DocxListItem(string text, int numberingId, int levelIndex)
        {
            this.Text = text;
            this.NumberingId = numberingId;
            this.LevelIndex = levelIndex;
        }
    }
}
