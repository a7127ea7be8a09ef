/*
 * Converts a constraint kind to its fixed small-integer code: Level gives 0, Linear gives 1,
 * TwoLinears gives 2.
 */
using System;
using BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Desktop.Data.Cbc.ConstraintInfo
{
    public static class ConstraintExtensions
    {
        public static short ToInt16(this CbcConstraintType enumType)
        {
            switch (enumType)
            {
                case CbcConstraintType.Level:
                    return 0;
                case CbcConstraintType.Linear:
                    return 1;
                case CbcConstraintType.TwoLinears:
                    return 2;
                // Any other enum value, including an undefined cast integer, is rejected rather
                // than given a code.
                default:
                    throw new ArgumentException("Unknown constraint type");
            }
        }
    }
}
