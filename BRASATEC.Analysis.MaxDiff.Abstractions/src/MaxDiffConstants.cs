namespace BRASATEC.Analysis.MaxDiff.Abstractions
{
    /// <summary>
    /// Constants for use when parsing MaxDiff related response data.
    /// </summary>
    public static class MaxDiffConstants
    {
        /// <summary>
        /// The header value that specifies the anchor column in MaxDiff response data.
        /// </summary>
        public const string AnchorLabel = @"Anchor";
    }
}
