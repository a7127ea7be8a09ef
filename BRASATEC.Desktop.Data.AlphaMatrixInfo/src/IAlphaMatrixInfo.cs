/*
 * Declares the three alpha matrix modes and the contract AlphaMatrixInfo implements for reading
 * and changing the settings.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo
{
    public enum AlphaMatrixType
    {
        /// <summary>
        /// Because Default is 0, an unset type means default mode.
        /// </summary>
        Default = 0,
        CustomPrior = 1,
        Covariates = 2
    }

    public interface IAlphaMatrixInfo
    {
        AlphaMatrixType Type { get; set; }

        AlphaMatrixType DefaultType { get; }

        double[] CustomPriorAlphaMeans { get; set; }

        double[,] CustomPriorAlphaVariances { get; set; }

        int NumCovariates { get; }

        int NumIncludedCovariates { get; }

        IEnumerable<CovariateVariableInfo> CovariateInfo { get; set; }

        void SetCovariate(int idx, bool include, string label, BRASATEC.Data.Abstractions.VariableType covariateType, int categoryCount);

        void SetIncludeCovariate(int idx, bool include);

        int NumCodedCovariates { get; }

        /// <summary>
        /// Takes one value per covariate, and the result's length equals NumCodedCovariates.
        /// </summary>
        double[] CodeCovariates(double[] variables);
    }
}
