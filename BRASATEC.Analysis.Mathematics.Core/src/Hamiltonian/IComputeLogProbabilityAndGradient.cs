namespace BRASATEC.Analysis.Mathematics.Core.Hamiltonian
{
    /// <summary>
    /// Encapsulates methods which calculate the log probability and gradient of a theta vector.
    /// </summary>
    public interface IComputeLogProbabilityAndGradient
    {
        /// <summary>
        /// Initializes fixed properties for the estimation procedure.
        /// </summary>
        /// <param name="x">Explanatory variables.</param>
        /// <param name="y">Response variables.</param>
        /// <param name="conceptCounts">Number of concepts.</param>
        /// <param name="covariances">Covariance matrix.</param>
        /// <param name="oldTheta">Initial solution to the NUTS algorithm.</param>
        /// <param name="alpha">
        /// Additional vector of per-variable values used by the estimation procedure.
        /// </param>
        void Initialize(double[][] x, double[] y, int[] conceptCounts, double[][] covariances, double[] oldTheta, double[] alpha);

        /// <summary>
        /// Computes the gradient vector.
        /// </summary>
        /// <param name="theta">Solution vector to the estimation procedure.</param>
        /// <returns>
        /// Gradient vector of the log probability with respect to theta.
        /// </returns>
        double[] ComputeGradient(double[] theta);

        /// <summary>
        /// Computes both the log probability and the gradient vector.
        /// </summary>
        /// <param name="theta">
        /// Solution vector to the estimation procedure.
        /// </param>
        /// <returns>
        /// A tuple of the log probability of theta and the corresponding gradient vector.
        /// </returns>
        (double, double[]) ComputeLogProbabilityAndGradient(double[] theta);
    }
}
