/*
 * Carries one utility record as plain settable data: an identifier, a nullable fit, an array of
 * utilities, a segment value and a nullable weight value.
 */
using System;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    public class UtilityRecord2
    {
        public String Id { get; set; }
        public Double? Fit { get; set; }
        public Double[] Utilities { get; set; }

        public String SegmentValue { get; set; }
        public Double? WeightValue { get; set; }
    }
}
