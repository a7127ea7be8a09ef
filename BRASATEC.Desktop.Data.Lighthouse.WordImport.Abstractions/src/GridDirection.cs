namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Undefined lets the reader tell apart a direction that was left out from one that was chosen.
    /// </summary>
    public enum GridDirection
    {
        /// <summary>
        /// Not specified in the Word document, default value.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Horizontal grid.
        /// </summary>
        Rows = 1,

        /// <summary>
        /// Vertical grid. It will be rows in the Word document.
        /// </summary>
        Columns = 2
    }
}
