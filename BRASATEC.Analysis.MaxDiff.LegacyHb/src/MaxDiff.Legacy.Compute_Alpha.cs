/*
 * Allocates scratch arrays for an alpha computation, sized once from the variable and covariate
 * counts. Some are per variable, one is per covariate, and several hold one entry for every
 * variable and covariate pair.
 */
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    internal class ComputeAlphaHelpers
    {
        public double[] Betas;

        public double[] Z;

        public double[][] V;

        public double[] LambdaInvBeta;

        public double[] ZpLambdaInvBeta;

        /// <summary>
        /// Readonly fixes only the array reference; its elements can still be written.
        /// </summary>
        public readonly double[] SumZpLambdaInvBStar;

        public double[] U;

        public double[] Alpha;

        public ComputeAlphaHelpers(int variableCount, int covariateCount)
        {
            Betas                  = new double[variableCount];
            Z                      = new double[covariateCount];
            V                      = MatrixExtensions.AllocateMatrix<double>(variableCount * covariateCount);
            // This sum, U and Alpha are flat arrays; for example, 10 variables and 3 covariates
            // give 30 doubles each.
            SumZpLambdaInvBStar    = new double[variableCount * covariateCount];
            LambdaInvBeta          = new double[variableCount];
            U                      = new double[variableCount * covariateCount];
            Alpha                  = new double[variableCount * covariateCount];
        }
    }
}
