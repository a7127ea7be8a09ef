/*
 * Describes one covariate: whether it is used, its label, its variable type and its category
 * count. Equality and hashing cover all four fields. AlphaMatrixInfo relies on this equality to
 * decide whether a new covariate list differs from the stored one.
 */
namespace BRASATEC.Desktop.Data.AlphaMatrixInfo
{
    public class CovariateVariableInfo
    {
        public bool Include
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        public BRASATEC.Data.Abstractions.VariableType Type
        {
            get;
            set;
        }

        public int CategoryCount
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to an included categorical covariate with two categories, which codes to a
        /// single column.
        /// </summary>
        public CovariateVariableInfo()
        {
            this.Include = true;
            this.Label = "Covariate";
            this.Type = BRASATEC.Data.Abstractions.VariableType.Categorical;
            this.CategoryCount = 2;
        }

        public CovariateVariableInfo(bool include, string label, BRASATEC.Data.Abstractions.VariableType covariateType, int categoryCount)
        {
            this.Include = include;
            this.Label = label;
            this.Type = covariateType;
            this.CategoryCount = categoryCount;
        }

        public CovariateVariableInfo Clone()
        {
            return new CovariateVariableInfo(this.Include, this.Label, this.Type, this.CategoryCount);
        }

        public override int GetHashCode()
        {
            // Combines all four fields with the usual 17/31 multiply-and-add; a null Label counts
            // as 0.
            int hash = 17;
            hash = hash * 31 + this.Include.GetHashCode();
            hash = hash * 31 + (this.Label == null ? 0 : this.Label.GetHashCode());
            hash = hash * 31 + this.Type.GetHashCode();
            hash = hash * 31 + this.CategoryCount.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            // Null, or any object of another type, is unequal.
            return obj is CovariateVariableInfo info ? this.Equals(info) : false;
        }

        public bool Equals(CovariateVariableInfo info)
        {
            if(this.Include != info.Include)
            {
                return false;
            }

            // string.CompareTo is a culture-sensitive comparison, not an ordinal one.
            if (this.Label.CompareTo(info.Label) != 0)
            {
                return false;
            }

            if (this.Type != info.Type)
            {
                return false;
            }

            if (this.CategoryCount != info.CategoryCount)
            {
                return false;
            }

            return true;
        }

    }
}
