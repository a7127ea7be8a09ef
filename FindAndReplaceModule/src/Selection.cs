/*
 * Tracks a selection inside the current text as a start offset, length and caret position, plus
 * whether the user made it rather than a search.
 */
namespace FindAndReplaceModule
{
    public class Selection
    {
        public int Offset { get; set; }
        public int Length { get; set; }
        public int Caret { get; set; }
        public bool SelectionByUser { get; set; }

        public Selection(int offset, int length, int caret, bool selectionByUser = false)
        {
            Offset = offset;
            Length = length;
            Caret = caret;
            SelectionByUser = selectionByUser;
        }

        /// <summary>
        /// Collapses to an empty selection at the offset.
        /// </summary>
        public void SetSelectionToOffset(int offset)
        {
            Offset = offset;
            Caret = offset;
            Length = 0;
        }

        public Selection DeepCopy()
        {
            return new Selection(Offset, Length, Caret);
        }
    }
}
