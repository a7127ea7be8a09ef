/*
 * Allocates working arrays for a beta computation: per-variable vectors, one covariate-sized
 * vector, and a covariance matrix built by MatrixExtensions.AllocateMatrix. All are sized at
 * construction.
 */
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    internal class ComputeBetasHelpers
    {
        public double[][] Covariances;

        public double[] Z;

        public double[] Betas;

        public double[] NewBetas;

        public double[] BetaDeltas;

        public double[] ConstrainedBetas;

        public double[] ConstrainedNewBetas;

        /// <summary>
        /// SumBeta and SumBetaSquared are readonly, so each stays the same array object while its
        /// elements are still written.
        /// </summary>
        public readonly double[] SumBeta;

        public readonly double[] SumBetaSquared;

        public ComputeBetasHelpers
        (
            int variableCount,
            int covariateCount
        )
        {
            // Only Z depends on covariateCount; every other buffer here is sized by variableCount.
            Covariances   = MatrixExtensions.AllocateMatrix<double>(variableCount);
            Z             = new double[covariateCount];
            Betas         = new double[variableCount];
            NewBetas      = new double[variableCount];

            BetaDeltas         = new double[variableCount];
            ConstrainedBetas   = new double[variableCount];
            ConstrainedNewBetas = new double[variableCount];

            SumBeta        = new double[variableCount];
            SumBetaSquared = new double[variableCount];
        }
    }
}
