/*
 * Turns a flat list of prior utilities into ordering constraints on attributes and their levels.
 * Code walks the attributes of an IAttributeModel in order, moving one shared offset through the
 * priors by each attribute's level count. The rule it applies depends on the attribute's coding
 * method: part-worth attributes give pairwise level orderings, while linear, log-linear and
 * piecewise attributes give at most one sign constraint each. Priors equal to MissingPriorValue
 * are skipped. The two enums give the direction and the kind of each constraint.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Acbc.Constraints
{
    /// <summary>
    /// One constraint on an attribute. For Level constraints, Code puts the level with the higher
    /// prior in Level1. For LinearZero constraints, Code sets only Attribute and Comparator, so
    /// Level1 and Level2 stay 0.
    /// </summary>
    public class AcbcConstraint
    {
        public AcbcConstraintComparator Comparator { get; set; }
        public AcbcConstraintType Type { get; set; }
        public int Attribute { get; set; }
        public int Level1 { get; set; }
        public int Level2 { get; set; }

        /// <summary>
        /// Marker for a missing prior, matched by exact equality. Double.Epsilon is the smallest
        /// positive double, so it counts as positive in sign tests. A real prior of exactly this
        /// value is treated as missing.
        /// </summary>
        public const double MissingPriorValue = Double.Epsilon;

        /// <summary>
        /// Copies all five properties into a new instance. Each property is a value type, so
        /// changing the copy leaves the original untouched.
        /// </summary>
        public AcbcConstraint Clone()
        {
            return new AcbcConstraint
            {
                Type = Type,
                Comparator = Comparator,
                Attribute = Attribute,
                Level1 = Level1,
                Level2 = Level2,
            };
        }

        /// <summary>
        /// Generate constraints for an array of priors.
        /// When priors are set to Double.Epsilon, they are considered to be missing and do not generate constraints.
        /// </summary>
        public static IList<AcbcConstraint> Code(IList<double> priors, IAttributeModel attributeModel, int summedAttribute)
        {
            IList<AcbcConstraint> constraints = new List<AcbcConstraint>();

            // Offset of the current attribute's first prior. Each case except the throwing default
            // advances it by the attribute's level count, so priors must hold at least the sum of
            // all level counts.
            int priorIndex = 0;
            for (var attributeIndex = 0; attributeIndex < attributeModel.Count; attributeIndex++)
            {
                var attributeLevelCount = attributeModel[attributeIndex].Count;
                switch (attributeModel.AttributeCodingMethods[attributeIndex])
                {
                    case AttributeCodingMethod.PartWorth:
                        // When every prior in the block is equal, no pair could yield an ordering,
                        // so the pair loops are skipped.
                        if (LevelsRequireConstraint(priorIndex, attributeLevelCount))
                        {
                            // Visits each unordered pair of levels once, giving n*(n-1)/2
                            // comparisons for n levels. A pair is skipped if either of its priors
                            // is missing.
                            for (var level1 = 0; level1 < attributeLevelCount - 1; level1++)
                            {
                                if (priors[priorIndex + level1] != MissingPriorValue)
                                {
                                    for (var level2 = level1 + 1; level2 < attributeLevelCount; level2++)
                                    {
                                        if (priors[priorIndex + level2] != MissingPriorValue)
                                        {
                                            // Equal priors add nothing. Otherwise Level1 is the
                                            // level with the higher prior. Example: priors 1.0,
                                            // 0.5, 2.0 give three GreaterThan constraints: 0 over
                                            // 1, 2 over 0 and 2 over 1.
                                            if (priors[priorIndex + level1] > priors[priorIndex + level2])
                                            {
                                                constraints.Add(new AcbcConstraint
                                                {
                                                    Type = AcbcConstraintType.Level,
                                                    Comparator = AcbcConstraintComparator.GreaterThan,
                                                    Attribute = attributeIndex,
                                                    Level1 = level1,
                                                    Level2 = level2,
                                                });
                                            }
                                            else if (priors[priorIndex + level1] < priors[priorIndex + level2])
                                            {
                                                constraints.Add(new AcbcConstraint
                                                {
                                                    Type = AcbcConstraintType.Level,
                                                    Comparator = AcbcConstraintComparator.GreaterThan,
                                                    Attribute = attributeIndex,
                                                    Level1 = level2,
                                                    Level2 = level1,
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        priorIndex += attributeLevelCount;

                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Piecewise:
                        // The summed attribute is constrained only by the sign of its first prior.
                        // Negative gives LessThan, positive gives GreaterThan, and zero or missing
                        // gives none. The rest of its block is not read.
                        if (attributeIndex == summedAttribute)
                        {
                            // If the summed attribute is exclusively positive in the utility interval, then constrain its first prior to be negative
                            if (priors[priorIndex] < 0d && priors[priorIndex] != MissingPriorValue)
                            {
                                constraints.Add(new AcbcConstraint
                                {
                                    Type = AcbcConstraintType.LinearZero,
                                    Comparator = AcbcConstraintComparator.LessThan,
                                    Attribute = attributeIndex
                                });
                            }
                            // If the summed attribute is exclusively negative in the utility interval, then constrain its first prior to be positive
                            else if (priors[priorIndex] > 0d && priors[priorIndex] != MissingPriorValue)
                            {
                                constraints.Add(new AcbcConstraint
                                {
                                    Type = AcbcConstraintType.LinearZero,
                                    Comparator = AcbcConstraintComparator.GreaterThan,
                                    Attribute = attributeIndex
                                });
                            }
                            // Advanced inside each branch rather than after the if/else, so both
                            // paths skip the same block of priors.
                            priorIndex += attributeLevelCount;
                        }
                        else
                        {
                            if (LevelsRequireConstraint(priorIndex, attributeLevelCount))
                            {
                                // If both utilities are negative and the scale increases to the right, or both are positive and the scale decreases to the right,
                                // then enforce the zero-crossing to occur to the right of the first attribute level.
                                // In all other three situations, enforce the zero-crossing to be on the left.
                                if (priors[priorIndex] != MissingPriorValue && priors[priorIndex + attributeLevelCount - 1] != MissingPriorValue)
                                {
                                    var utilityDiff = priors[priorIndex] - priors[priorIndex + attributeLevelCount - 1];
                                    var levelDiff = attributeModel[attributeIndex][0].Value - attributeModel[attributeIndex][attributeLevelCount - 1].Value;
                                    // The product is negative when utility falls as the level
                                    // value rises. Example: priors 5 and 2 at level values 10 and
                                    // 30 give 3 * -20 = -60, so LessThan. Priors 2 and 5 give -3 *
                                    // -20 = 60, so GreaterThan. Equal end level values give 0 and
                                    // no constraint.
                                    if (utilityDiff * levelDiff < 0)
                                    {
                                        constraints.Add(new AcbcConstraint
                                        {
                                            Type = AcbcConstraintType.LinearZero,
                                            Comparator = AcbcConstraintComparator.LessThan,
                                            Attribute = attributeIndex
                                        });
                                    }
                                    else if (utilityDiff * levelDiff > 0)
                                    {
                                        constraints.Add(new AcbcConstraint
                                        {
                                            Type = AcbcConstraintType.LinearZero,
                                            Comparator = AcbcConstraintComparator.GreaterThan,
                                            Attribute = attributeIndex
                                        });
                                    }
                                }
                            }
                            priorIndex += attributeLevelCount;
                        }
                        break;
                    // User-specified attributes use up their priors but never produce constraints.
                    case AttributeCodingMethod.UserSpecified:
                        priorIndex += attributeLevelCount;
                        break;
                    default:
                        // Any other coding method aborts the whole call, and the constraints
                        // gathered so far are not returned.
                        throw new NotSupportedException("Unsupported attribute coding method");
                }
            }

            return constraints;

            // Local helper that reads the captured priors. It returns true as soon as any prior in
            // the block differs from the first one, treating missing markers like any other value.
            // A single-level block returns false.
            bool LevelsRequireConstraint(int startIndex, int count)
            {
                var firstPrior = priors[startIndex];
                for (var otherIndex = 1; otherIndex < count; otherIndex++)
                {
                    if (priors[startIndex + otherIndex] != firstPrior)
                    { 
                        return true;
                    }
                }

                return false;
            }
        }
    }

    /// <summary>
    /// Direction of a constraint. Code emits only GreaterThan for Level constraints, and either
    /// value for LinearZero.
    /// </summary>
    public enum AcbcConstraintComparator
    {
        LessThan,
        GreaterThan
    }

    /// <summary>
    /// Level orders two levels of one attribute. LinearZero names only an attribute and a
    /// direction, chosen from the signs of its priors.
    /// </summary>
    public enum AcbcConstraintType
    {
        Level,
        LinearZero
    }
}
