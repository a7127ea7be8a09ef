/*
 * Describes a text selection by offset, length and caret; code outside this assembly can set these
 * only through the constructor.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions
{
    public class Selection
    {
        public int Offset { get; internal set; }

        public int Length { get; internal set; }

        public int Caret { get; internal set; }

        public bool SelectionByUser { get; internal set; }

        public Selection(int offset, int length, int caret, bool selectionByUser = false)
        {
            Offset = offset;
            Length = length;
            Caret = caret;
            SelectionByUser = selectionByUser;
        }

        /// <summary>
        /// Collapses the selection to an empty one at the given offset, with the caret there too;
        /// SelectionByUser keeps its value.
        /// </summary>
        internal void SetSelectionToOffset(int offset)
        {
            Offset = offset;
            Caret = offset;
            Length = 0;
        }
    }
}
