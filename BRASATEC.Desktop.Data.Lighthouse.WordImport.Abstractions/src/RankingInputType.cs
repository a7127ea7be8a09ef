namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Values 3 to 5 are the drag-and-drop types checked by RankingQuestion.IsDragAndDrop.
    /// </summary>
    public enum RankingInputType
    {
        /// <summary>
        /// Not specified in the Word document, default value.
        /// </summary>
        Undefined = 0,

        Numeric = 1,

        Dropdown = 2,

        SortVertically = 3,

        SortHorizontally = 4,

        DragToContainer = 5
   }
}
