namespace BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions
{
    /// <summary>
    /// Defines methods which can be used for sampling from a normal distribution.
    /// </summary>
    public interface INormalDistributionSampler
    {
        /// <summary>
        /// Draws a normally distributed value from a standard normal distribution.
        /// </summary>
        /// <returns>
        /// A normally distributed value from a standard normal distribution.
        /// </returns>
        double DrawNormal();

        /// <summary>
        /// Draws a normally distributed value from a normal distribution with given mean and scale.
        /// </summary>
        /// <param name="dMean">The mean.</param>
        /// <param name="dVariance">The scale (standard deviation).</param>
        /// <returns>
        /// A normally distributed value from a normal distribution with given mean and scale.
        /// </returns>
        double DrawNormal(double dMean, double dVariance);

        /// <summary>
        /// Draws a vector of normally distributed values from a multivariate normal distribution with
        /// the fixed covariance matrix.
        /// </summary>
        /// <param name="aadCovariances">Covariance matrix.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        void DrawNormalVector(double[,] aadCovariances, ref double[] adVector);

        /// <summary>
        /// Draws a vector of normally distributed values from a multivariate normal distribution with
        /// the fixed covariance matrix.
        /// </summary>
        /// <param name="aadCovariances">Covariance matrix decomposition.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        void DrawNormalVector(double[][] aadCovariances, ref double[] adVector);

        /// <summary>
        /// Draws a vector of normally distributed values from a multivariate normal distribution with
        /// fixed mean and variance.
        /// </summary>
        /// <param name="adMeans">Vector of mean values.</param>
        /// <param name="aadCovariances">Covariance matrix.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        void DrawNormalVector(double[] adMeans, double[,] aadCovariances, ref double[] adVector);

        /// <summary>
        /// Draws a vector of normally distributed values from a multivariate normal distribution with
        /// fixed mean and variance.
        /// </summary>
        /// <param name="adMeans">Vector of mean values.</param>
        /// <param name="aadCovariances">Covariance matrix decomposition.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        void DrawNormalVector(double[] adMeans, double[][] aadCovariances, ref double[] adVector);
    }
}
