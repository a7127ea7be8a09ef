/*
 * Converts serialized CBC settings into analysis objects: best/worst build options, constraint
 * collections and their comparators. ToConstraintInfo passes each serialized constraint through
 * ToCbcConstraint. That method picks the concrete constraint type by runtime type test and
 * converts any comparator with ToCbcConstraintComparator.
 */
using System;
using System.Linq;

using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.LighthouseStudio.BinaryFormatter;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
    public static class CbcBinaryFormatExtensions
    {
        /// <summary>
        /// All three serialized options have a case and map by name.
        /// </summary>
        public static CbcBestWorstBuildOptions ToBestWorstTaskType(this CbcBestWorstBuildOptionsBinaryFormatter bfOptions)
        {
            switch (bfOptions)
            {
                case CbcBestWorstBuildOptionsBinaryFormatter.BestAndWorst:
                    return CbcBestWorstBuildOptions.BestAndWorst;
                case CbcBestWorstBuildOptionsBinaryFormatter.BestOnly:
                    return CbcBestWorstBuildOptions.BestOnly;
                case CbcBestWorstBuildOptionsBinaryFormatter.WorstOnly:
                    return CbcBestWorstBuildOptions.WorstOnly;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Constraints must be non-null. The result is a new array in the same order. One
        /// unsupported constraint subtype makes the whole conversion throw.
        /// </summary>
        public static ConstraintInfo ToConstraintInfo(this ConstraintInfoBinaryFormatter bfInfo)
        {
            return new ConstraintInfo
            {
                Enabled = bfInfo.Enabled,
                Constraints = bfInfo.Constraints.Select(c => c.ToCbcConstraint()).ToArray()
            };
        }

        /// <summary>
        /// Tests the three known subclasses in turn with as, and the first match wins. A null input
        /// fails every test, so it reaches NotSupportedException like any other subclass.
        /// </summary>
        public static CbcConstraint ToCbcConstraint(this CbcConstraintBinaryFormatter bfConstraint)
        {
            var bfLevelConstraint = bfConstraint as CbcLevelConstraintBinaryFormatter;
            if (bfLevelConstraint != null)
                return new CbcLevelConstraint(
                    bfLevelConstraint.Attribute,
                    bfLevelConstraint.Level1,
                    bfLevelConstraint.Level2);

            // A linear-zero constraint holds one attribute and a comparator, with no second
            // operand.
            var bfLinearZeroConstraint = bfConstraint as CbcLinearZeroConstraintBinaryFormatter;
            if (bfLinearZeroConstraint != null)
                return new CbcLinearZeroConstraint(
                    bfLinearZeroConstraint.Attribute,
                    bfLinearZeroConstraint.Comparator.ToCbcConstraintComparator());

            // The comparator is passed between the two attributes. This differs from the
            // serialized class, where Comparator is declared last.
            var bfTwoLinearsConstraint = bfConstraint as CbcTwoLinearsConstraintBinaryFormatter;
            if (bfTwoLinearsConstraint != null)
                return new CbcTwoLinearsConstraint(
                    bfTwoLinearsConstraint.Attribute1,
                    bfTwoLinearsConstraint.Comparator.ToCbcConstraintComparator(),
                    bfTwoLinearsConstraint.Attribute2);

            throw new NotSupportedException();
        }

        /// <summary>
        /// Both serialized comparators have a case, so only an out-of-range integer reaches the
        /// throw.
        /// </summary>
        public static CbcConstraintComparator ToCbcConstraintComparator(this CbcConstraintComparatorBinaryFormatter bfComparator)
        {
            switch (bfComparator)
            {
                case CbcConstraintComparatorBinaryFormatter.GreaterThan:
                    return CbcConstraintComparator.GreaterThan;
                case CbcConstraintComparatorBinaryFormatter.LessThan:
                    return CbcConstraintComparator.LessThan;
            }

            throw new NotImplementedException();
        }
    }
}
