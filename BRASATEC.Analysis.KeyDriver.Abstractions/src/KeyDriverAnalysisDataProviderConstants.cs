/*
 * Defines the internal key that marks the whole-sample segment and maps that key to the display
 * label "Total", returning any other label unchanged.
 */
namespace BRASATEC.Analysis.KeyDriver.Abstractions
{
    public static class KeyDriverAnalysisDataProviderConstants
    {
        public const string TotalSegmentKey = "TOTAL@INTERNAL";
        public const string TotalSegmentFriendlyLabel = "Total";

        public static string ToFriendlyLabel(string label)
        {
            if (label == TotalSegmentKey)
                return TotalSegmentFriendlyLabel;
            return label;
        }
    }
}
