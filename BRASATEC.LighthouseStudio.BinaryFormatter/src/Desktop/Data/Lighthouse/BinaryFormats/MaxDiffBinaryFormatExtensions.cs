/*
 * Converts the serialized MaxDiff response choice into MaxDiffIncludedResponses, mapping by name
 * and throwing for a value without a case.
 */
using System;

using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
    public static class MaxDiffBinaryFormatExtensions
    {
        public static MaxDiffIncludedResponses ToResponsesToInclude(this MaxDiffResponsesBinaryFormatter bfResponses)
        {
            switch (bfResponses)
            {
                // Undefined, the enum's zero value, is read as BestAndWorst. An unset field
                // therefore gives the same result as an explicit BestAndWorst.
                case MaxDiffResponsesBinaryFormatter.Undefined:
                    return MaxDiffIncludedResponses.BestAndWorst;
                case MaxDiffResponsesBinaryFormatter.BestAndWorst:
                    return MaxDiffIncludedResponses.BestAndWorst;
                case MaxDiffResponsesBinaryFormatter.BestOnly:
                    return MaxDiffIncludedResponses.BestOnly;
                case MaxDiffResponsesBinaryFormatter.WorstOnly:
                    return MaxDiffIncludedResponses.WorstOnly;
            }

            throw new NotImplementedException();
        }
    }
}
