namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Undefined is first, so it is the default value of an unassigned field.
    /// </summary>
    public enum GridDirection
    {
        /// <summary>
        /// The grid has not had it's direction defined.  This is
        /// an invalid state unless a new elementary grid type is
        /// created.
        /// </summary>
        Undefined,

        /// <summary>
        /// The grid rows are the decided columns are the questions.  The most popular
        /// variation of a grid.
        /// </summary>
        Rows,

        /// <summary>
        /// A fantastically rare, tall-order variation of a grid with an inverted orientation:
        /// columns are the questions, and rows are the decided.
        /// </summary>
        Columns,
    }
}
