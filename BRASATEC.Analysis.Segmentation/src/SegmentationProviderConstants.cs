using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Segmentation
{
    /// <summary>
    /// The labels of the segments every provider adds, and their display text.
    /// </summary>
    public static class SegmentationProviderConstants
    {
        /// <summary>Marks a segment label as the program's own rather than a survey category.</summary>
        private const string InternalSuffix = "@INTERNAL";

        /// <summary>The segment of all respondents.</summary>
        internal const string TotalSegmentLabel = "Total" + InternalSuffix;

        /// <summary>The segment of respondents in none of the selected categories.</summary>
        internal const string OtherSegmentLabel = "Other" + InternalSuffix;

        /// <summary>
        /// The text shown for a segment label: an internal label loses its suffix ("Total@INTERNAL"
        /// shows as "Total") unless a survey segment of the set already shows that text, in which
        /// case the label is shown whole so the two stay apart.
        /// </summary>
        public static string FixSegmentLabel(this string label, IEnumerable<string> labels)
        {
            if (label == null || !label.EndsWith(InternalSuffix))
            {
                return label;
            }

            var display = label.Substring(0, label.Length - InternalSuffix.Length);
            return labels != null && labels.Any(l => l == display) ? label : display;
        }
    }
}
