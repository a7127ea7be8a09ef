namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Semantic diff questions (ratings, likert scales, %-style scales) have a number of
    /// ways they can be asked to a respondent (visually displayed).
    /// </summary>
    public enum SemanticDifferentialInputType
    {
        /// <summary>
        /// Undefined is first, so it is the default value and means no input type was set.
        /// </summary>
        Undefined,

        /// <summary>
        /// An slider is a non-discrete line between left and right scale ends.
        /// </summary>
        Slider,

        /// <summary>
        /// A radio button displays a collection of discrete radio buttons in between
        /// the left and right scale ends.  Only one radio button may be chosen.
        /// </summary>
        RadioButton,
    }
}
