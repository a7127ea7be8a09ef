/*
 * Maps each constraint type to a fixed 16-bit code: Level is 0, LinearZero is 1 and TwoLinears is
 * 2. Any other enum value throws ArgumentException instead of producing a code.
 */
using BRASATEC.Analysis.Cbc.Constraints;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Cbc.Constraints
{
    [ExcludeFromCodeCoverage]
    public static class CbcConstraintTypeExtensions
    {
        public static short ToInt16(this CbcConstraintType constraintType)
        {
            switch (constraintType)
            {
                case CbcConstraintType.Level:
                    return 0;
                case CbcConstraintType.LinearZero:
                    return 1;
                case CbcConstraintType.TwoLinears:
                    return 2;
                default:
                    throw new System.ArgumentException("Unknown constraint type");
            }
        }
    }
}
