namespace BRASATEC.Analysis.MaxDiff.Abstractions
{
    /// <summary>
    /// Helper constants for holding data related to MaxDiff missing items.
    /// </summary>
    public static class MaxDiffMissingItemConstants
    {
        /// <summary>
        /// Specifies a default floor utility value, which is the 'negative infinity'
        /// value that is assigned in the models to indicate that an item was not
        /// available to a respondent.
        /// </summary>
        public const double UnavailableUtility = -20;
    }
}
