/*
 * Holds what is recorded for one replication at one group count: per-group solutions, covariances,
 * standard errors, respondent probabilities and membership, fit statistics, condition flags and an
 * iteration log.
 */
using System.Collections.Generic;

namespace BRASATEC.Analysis.MaxDiff.LatentClass
{
  public class MaxDiffLatentClassSolutionInfo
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
    /// <summary>
    /// Created with each instance and exposed without a setter, so iteration entries are added to
    /// this list rather than replacing it.
    /// </summary>
    public List<IterationInfo> Iterations { get; } = new List<IterationInfo>();

    /// <summary>
    /// One entry per logged iteration, holding its log-likelihood, gain and membership at that
    /// point.
    /// </summary>
    public class IterationInfo
    {
      public int Iteration { get; set; }
      public double LogLikelihood { get; set; }
      public double Gain { get; set; }
      public double[] Membership { get; set; }
    }
  }
}
