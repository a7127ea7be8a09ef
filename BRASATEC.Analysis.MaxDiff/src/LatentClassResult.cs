/*
 * Holds the outputs of a latent class run: a result status with error text, and per-solution
 * records of group count, replication, estimate arrays, fit statistics and a per-iteration log of
 * log likelihood, gain and membership. The types only carry data and compute nothing themselves.
 */
using System.Collections.Generic;
using BRASATEC;
using BRASATEC.Analysis;

namespace BRASATEC.Analysis.MaxDiff
{
	public class LatentClassResult
	{
        public LatentClassResultStatus Status { get; set; }

        /// <summary>
        /// Defaults to an empty string rather than null, so readers can use it without a null
        /// check.
        /// </summary>
        public string Error { get; set; } = string.Empty;
    }

    public class LatentClassSolutionInfo
    {
        public int GroupCount { get; set; }

        public int Replication { get; set; }

        public double[][] Solutions { get; set; }

        public double[][][] Covariances { get; set; }

        public double[][] StandardErrors { get; set; }

        public double[][] Probabilities { get; set; }

        public double[] Membership { get; set; }

        public bool IllConditioned { get; set; }

        public bool ScaleWasConstrained { get; set; }

        public bool[] IsRandomSolution{ get; set; }

        public double NullLogLikelihood { get; set; }

        public double LogLikelihood { get; set; }

        public double PctCert { get; set; }

        public double AIC { get; set; }

        public double CAIC { get; set; }

        public double BIC { get; set; }

        public double ABIC { get; set; }

        public double ChiSq { get; set; }

        public double RelChiSq { get; set; }

        /// <summary>
        /// Get-only and created with the object, so callers append entries instead of replacing the
        /// list.
        /// </summary>
        public List<IterationInfo> Iterations { get; } = new List<IterationInfo>();

        public class IterationInfo
        {
            public int Iteration { get; set; }

            public double LogLikelihood { get; set; }

            public double Gain { get; set; }

            public double[] Membership { get; set; }
        }
    }
}
