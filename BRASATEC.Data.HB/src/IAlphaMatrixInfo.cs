using System.Collections.Generic;

namespace BRASATEC.Data.HB
{
    /// <summary>
    /// The alpha matrix settings of an HB estimation, as the alpha matrix and covariate views edit
    /// them.
    /// </summary>
    public interface IAlphaMatrixInfo
    {
        AlphaMatrixType Type { get; set; }

        /// <summary>
        /// One mean per parameter.
        /// </summary>
        double[] CustomPriorAlphaMeans { get; set; }

        double[,] CustomPriorAlphaVariances { get; set; }

        /// <summary>
        /// In the order of the covariate indices that SetIncludeCovariate takes.
        /// </summary>
        IEnumerable<CovariateVariableInfo> CovariateInfo { get; }

        void SetIncludeCovariate(int index, bool include);
    }
}
