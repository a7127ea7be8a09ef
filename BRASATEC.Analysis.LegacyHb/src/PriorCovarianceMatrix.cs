using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>
    /// Prior covariance matrices of the betas.
    /// </summary>
    public static class PriorCovarianceMatrix
    {
        /// <summary>
        /// Prior for MaxDiff items coded against a reference item (the last, left out). With every
        /// item's score given prior variance v, each coded parameter is a difference to the
        /// reference, so its variance is 2v and any two parameters share covariance v.
        /// </summary>
        public static double[][] MaxDiff(double priorVariance, int variableCount)
        {
            var prior = MatrixExtensions.AllocateMatrix<double>(variableCount);
            for (int i = 0; i < variableCount; i++)
            {
                for (int j = 0; j < variableCount; j++)
                {
                    prior[i][j] = (i == j) ? 2.0 * priorVariance : priorVariance;
                }
            }
            return prior;
        }
    }
}
