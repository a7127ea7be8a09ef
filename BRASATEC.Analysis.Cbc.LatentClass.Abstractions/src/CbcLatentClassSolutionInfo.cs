/*
 * Mutable record of one estimated solution for a given group count and replication. It holds
 * jagged per-group arrays of solutions, covariance matrices, standard errors and probabilities,
 * plus membership, conditioning and scale flags. It also carries fit statistics and an iteration
 * history. Every property except Iterations can be replaced freely.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass.Abstractions;

public class CbcLatentClassSolutionInfo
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

    /// <summary>
    /// This list is created with the object and has no setter, so it is never null; entries are
    /// added to it rather than the list being swapped.
    /// </summary>
    public List<IterationInfo> Iterations { get; } = new List<IterationInfo>();

    /// <summary>
    /// One entry of the iteration history, carrying its own membership array next to that step's
    /// log-likelihood and gain.
    /// </summary>
    public class IterationInfo
    {
        public int Iteration { get; set; }

        public double LogLikelihood { get; set; }

        public double Gain { get; set; }

        public double[] Membership { get; set; }
    }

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
