namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Undefined is first, so a new GridQuestion starts with no input type until one is set.
    /// </summary>
    public enum GridInputType
    {
        /// <summary>
        /// The grid has not had an input type defined.  This is an
        /// error in the Lighthouse Studio implementation of grids.
        /// </summary>
        Undefined,

        /// <summary>
        /// The radio button grid is the most common input for grids.  In
        /// this scenario, the person taking a survey may select multiple rows,
        /// but only one column per row.
        /// </summary>
        RadioButton,

        /// <summary>
        /// The checkbox grid is the rarest of elementary grids.  This input type
        /// allows respondents to pick more than one variable within a column.  These
        /// types of grids are flagged for removal in BRASATEC Web, and are no longer supported,
        /// in that there are no "good" interfaces for this elementary question, type.
        /// </summary>
        Checkbox,

        /// <summary>
        /// Numeric grids allow respondents to select a number for each row using a discrete
        /// scale (usually starting at 0).
        /// </summary>
        Numeric,

        /// <summary>
        /// Open-end grids provide an open-ended text box rather than radio buttons.
        /// </summary>
        OpenEnd,
    }
}
