/*
 * Maps each ConstraintType value to a fixed short code: Level gives 0, LinearZero gives 1 and
 * TwoLinears gives 2. Any other value, such as an undefined integer cast to the enum, throws
 * ArgumentException.
 */
using System;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.CBC {
    public static class ConstraintExtensions {
        public static short ToInt16(this ConstraintType enumType) {
            switch (enumType) {
                case ConstraintType.Level:
                    return 0;
                case ConstraintType.LinearZero:
                    return 1;
                case ConstraintType.TwoLinears:
                    return 2;
                default:
                    throw new ArgumentException("Unknown contraint type");
            }
        }
    }
}
