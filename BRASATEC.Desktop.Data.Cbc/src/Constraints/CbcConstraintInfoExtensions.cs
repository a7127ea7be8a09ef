/*
 * Produces copies of constraint sets that share no constraint objects with the source. The
 * ConstraintInfo overload builds a new instance with the same Enabled flag and a fresh array,
 * filling it by calling the CbcConstraint overload on each constraint. That overload switches on
 * Type, casts to the matching concrete class and constructs a new object from its fields.
 */
using BRASATEC.Desktop.Data.Cbc.Constraints;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CbcConstraints = BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Desktop.Data.Cbc.Constraints
{
    [ExcludeFromCodeCoverage]
    public static class CbcConstraintInfoExtensions
    {
        /// <summary>
        /// The copy starts with default dirty state and no DirtyChanged handlers, because only
        /// Enabled and the constraints are carried over.
        /// </summary>
        public static ConstraintInfo Clone(this ConstraintInfo info)
        {
            return new ConstraintInfo()
            {
                Enabled = info.Enabled,
                Constraints = info.Constraints.Select(c => c.Clone()).ToArray()
            };
        }

        public static CbcConstraints.CbcConstraint Clone(this CbcConstraints.CbcConstraint constraint)
        {
            switch (constraint.Type)
            {
                case CbcConstraints.CbcConstraintType.Level:
                    var levelCon = (CbcConstraints.CbcLevelConstraint)constraint;
                    return new CbcConstraints.CbcLevelConstraint()
                    {
                        Attribute = levelCon.Attribute,
                        Comparator = levelCon.Comparator,
                        Level1 = levelCon.Level1,
                        Level2 = levelCon.Level2
                    };
                case CbcConstraints.CbcConstraintType.LinearZero:
                    var linZeroCon = (CbcConstraints.CbcLinearZeroConstraint)constraint;
                    return new CbcConstraints.CbcLinearZeroConstraint(linZeroCon.Attribute, linZeroCon.Comparator);
                case CbcConstraints.CbcConstraintType.TwoLinears:
                    var twoLinCon = (CbcConstraints.CbcTwoLinearsConstraint)constraint;
                    return new CbcConstraints.CbcTwoLinearsConstraint(twoLinCon.Attribute1, 
                        twoLinCon.Comparator, twoLinCon.Attribute2);
                // Types outside the three handled cases yield null, so a cloned ConstraintInfo
                // would hold null in that position.
                default:
                    return null;
            }
        }
    }
}
