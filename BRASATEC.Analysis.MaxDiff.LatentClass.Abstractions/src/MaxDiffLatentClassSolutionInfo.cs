/*
 * Holds one estimated replication for one group count, with its estimate arrays and fit
 * statistics, and records each iteration's log likelihood and gain in Iterations.
 */
using System.Collections.Generic;

namespace BRASATEC.Analysis.MaxDiff.LatentClass.Abstractions;

public class MaxDiffLatentClassSolutionInfo
{
    public int GroupCount { get; set; }
    public int Replication { get; set; }
    /// <summary>
    /// None of the array properties gets a default value, so each stays null until a caller assigns
    /// it.
    /// </summary>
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
    /// The list is created empty with the instance and the property is get-only, so it is never
    /// null and entries are added to this same list.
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
