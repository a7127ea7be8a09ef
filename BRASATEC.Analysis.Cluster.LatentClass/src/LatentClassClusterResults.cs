/*
 * Cluster results extended with fit statistics, one mean vector per component and the chosen
 * covariance model, all settable after construction.
 */
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    public class LatentClassClusterResults : ClusterResults
    {
        public LatentClassClusterResults() : base() { }

        public double LogLikelihood { get; set; }
        public double BIC { get; set; }
        public double[][] ComponentMeans { get; set; }
        public int DegreesOfFreedom { get; set; }
        public LatentClassCovarianceModel CovarianceModel { get; set; }
    }
}
