/*
 * Holds one respondent's utility results for a run and compares instances by value over the same
 * seven properties in Equals and GetHashCode, so equal objects hash alike. The two double arrays
 * go through the default comparer, which for arrays checks reference identity. Two instances
 * holding separate arrays with the same numbers are therefore unequal.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
    public class LighthouseUtilityData : IEquatable<LighthouseUtilityData>
    {
        /// <summary>
        /// -1 stays in both latent-class fields until a caller sets a group.
        /// </summary>
        public LighthouseUtilityData()
        {
            LatentClassGroupMembership = -1;
            LatentClassGroupNumber = -1;
        }

        public string RespondentNumberOnRun { get; set; }
        public int LatentClassGroupNumber { get; set; }
        public int LatentClassGroupMembership { get; set; }
        public double[] Importances { get; set; }
        public double Weight { get; set; }
        public double UtilityFit { get; set; }
        public double[] Utilities { get; set; }

        /// <summary>
        /// Routes through the object overload so both equality paths share one comparison; a null
        /// argument fails the type test there and gives false.
        /// </summary>
        public bool Equals(LighthouseUtilityData other)
            => Equals((object)other);

        public override bool Equals(object obj)
        {
            if (obj is LighthouseUtilityData other)
                return RespondentNumberOnRun == other.RespondentNumberOnRun
                    && LatentClassGroupNumber == other.LatentClassGroupNumber
                    && LatentClassGroupMembership == other.LatentClassGroupMembership
                    && EqualityComparer<double[]>.Default.Equals(Importances, other.Importances)
                    && Weight == other.Weight
                    && UtilityFit == other.UtilityFit
                    && EqualityComparer<double[]>.Default.Equals(Utilities, other.Utilities);
            return false;
        }

        public override int GetHashCode()
        {
            // Folds each field in by multiply-and-add; int overflow wraps in the default unchecked
            // context, and a null string or array contributes 0.
            int hashCode = -140671649;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(RespondentNumberOnRun);
            hashCode = hashCode * -1521134295 + LatentClassGroupNumber.GetHashCode();
            hashCode = hashCode * -1521134295 + LatentClassGroupMembership.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<double[]>.Default.GetHashCode(Importances);
            hashCode = hashCode * -1521134295 + Weight.GetHashCode();
            hashCode = hashCode * -1521134295 + UtilityFit.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<double[]>.Default.GetHashCode(Utilities);
            return hashCode;
        }
    }
}
