using BRASATEC.Analysis.Cbc.Constraints;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Cbc.Constraints
{
    [ExcludeFromCodeCoverage]
    public static class CbcConstraintTypeExtensions
    {
        /// <summary>
        /// Maps each constraint type to a fixed short code; any other value throws rather than
        /// producing a code.
        /// </summary>
        public static short ToInt16(this CbcConstraintType constraintType)
        {
            switch (constraintType)
            {
                case CbcConstraintType.LevelConstraint:
                    return 0;
                case CbcConstraintType.LinearZeroConstraint:
                    return 1;
                case CbcConstraintType.TwoLinearsConstraint:
                    return 2;
                default:
                    throw new System.ArgumentException("Unknown constraint type");
            }
        }
    }
}
