/*
 * Works out where the anchor and inferior threshold parameters sit in a coded utility vector, and
 * expands a coded vector into one with a trailing zero. Both rely on the same layout: ItemCount -
 * 1 item parameters, then the anchor if there is one, then the threshold if there is one.
 */
using BRASATEC.Data.MaxDiff.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.MaxDiff.Core
{
    public class MaxDiffUtilityIndexHelper
    {
        public int ItemCount { get; }
        public MaxDiffAnchorMethod AnchorMethod { get; }
        public bool HasCodedInferiorThresholdParameter { get; }

        public int CodedParameterCount { get; }
        public int CodedAnchorIndex { get; } = -1;
        public int CodedInferiorThresholdIndex { get; } = -1;
        public int UncodedAnchorIndex { get; } = -1;
        public int UncodedInferiorThresholdIndex { get; } = -1;

        public MaxDiffUtilityIndexHelper(int itemCount, MaxDiffAnchorMethod anchorMethod, IList<MaxDiffItemMissingReason> uniqueMissingItemReasons)
        {
            ItemCount = itemCount;
            AnchorMethod = anchorMethod;
            HasCodedInferiorThresholdParameter = uniqueMissingItemReasons.Contains(MaxDiffItemMissingReason.MissingInferior);

            // For example, 5 items with an anchor and a MissingInferior reason give 6 coded
            // parameters, the anchor at coded index 4 (uncoded 5) and the threshold at coded index
            // 5 (uncoded 6); unused indexes stay -1.
            CodedParameterCount = ItemCount - 1;

            if (AnchorMethod != MaxDiffAnchorMethod.None)
            {
                CodedParameterCount++;
                CodedAnchorIndex = CodedParameterCount - 1;
                UncodedAnchorIndex = CodedParameterCount;
            }

            if (HasCodedInferiorThresholdParameter)
            {
                CodedParameterCount++;
                CodedInferiorThresholdIndex = CodedParameterCount - 1;
                UncodedInferiorThresholdIndex = CodedParameterCount;
            }
        }

        /// <summary>
        /// Drops the last value when a threshold is coded, then appends 0, so with 4 items and no
        /// anchor [a, b, c] becomes [a, b, c, 0]. The input list is copied, not changed.
        /// </summary>
        public double[] Expand(IList<double> condensedUtilities)
        {
            var condensed = condensedUtilities.ToList();
            if (HasCodedInferiorThresholdParameter)
            {
                condensed.RemoveAt(condensed.Count - 1);
            }

            condensed.Add(0);

            return condensed.ToArray();
        }
    }
}
