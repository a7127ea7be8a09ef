namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// The middle column is kept in place only when the scale has an odd number of points.
    /// </summary>
    public enum SemanticDifferentialColumnRandomization
    {
        /// <summary>
        /// Not randomized. All columns (including opinion in the middle if
        /// odd / scale points) will be displayed in their original order.
        /// </summary>
        None = 0,

        /// <summary>
        /// All columns are randomized. The opinion middle column (if odd / scale
        /// points) stays in the middle, the rest of the columns are randomized.
        /// </summary>
        Columns = 1,

        /// <summary>
        /// Individual items inside all columns are randomized. The opinion middle
        /// column (if odd / scale points) stays in the middle.
        ///
        /// This is an Export only configuration. The Lighthouse UI supports (even
        /// only synchronized) randomization of whole columns I'd it becomes needed.
        /// Individual items wouldn't even be possible in Lighthouse.
        /// </summary>
        IndividualItems = 2
    }
}
