/*
 * Names the internal key of the total segment and maps that key, and only it, to a display label;
 * other labels return unchanged.
 */
namespace BRASATEC.Analysis.KeyDriver
{
    public static class KeyDriverAnalysisDataProviderConstants
    {
        public const string TotalSegmentKey = "TOTAL@INTERNAL";
        public const string TotalSegmentFriendlyLabel = "Total";

        public static string ToFriendlyLabel(this string label)
        {
            if (label == TotalSegmentKey)
            {
                return TotalSegmentFriendlyLabel;
            }

            return label;
        }

    }
}
