/*
 * Stores the results of one latent-class solution for a given group count and replication. It
 * holds the per-iteration history, per-group solutions with covariances, standard errors and
 * probabilities, membership shares, and fit statistics such as log-likelihood, AIC and BIC.
 */
using System.Collections.Generic;

namespace BRASATEC.Analysis.CBC
{
	public class LatentClassSolutionInfo
	{
		/// <summary>
		/// One iteration's snapshot: log-likelihood, gain and membership at that point.
		/// </summary>
		public class IterationInfo
		{
			public int Iteration { get; set; }
			public double LogLikelihood { get; set; }
			public double Gain { get; set; }
			public double[] Membership { get; set; }
		}

		/// <summary>
		/// Created empty and filled by the caller; the property has no setter, so the list instance
		/// never changes.
		/// </summary>
		public List<IterationInfo> Iterations { get; } = new List<IterationInfo>();
		public int GroupCount { get; set; }
		public int Replication { get; set; }
		public double[][] Solutions { get; set; }
		public double[][][] Covariances { get; set; }
		public double[][] StandardErrors { get; set; }
		public double[][] Probabilities { get; set; }
		public double[] Membership { get; set; }
		public bool IllConditioned { get; set; }
		public bool ScaleWasConstrained { get; set; }
		/// <summary>
		/// Flags, per entry, whether a solution is random.
		/// </summary>
		public bool[] IsRandomSolution { get; set; }
		public double NullLogLikelihood { get; set; }
		public double LogLikelihood { get; set; }
		public double PctCert { get; set; }
		public double AIC { get; set; }
		public double CAIC { get; set; }
		public double BIC { get; set; }
		public double ABIC { get; set; }
		public double ChiSq { get; set; }
		public double RelChiSq { get; set; }
	}
}
