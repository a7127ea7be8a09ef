/*
 * Allocates per-variable working arrays once, plus a variableCount by variableCount matrix and a
 * covariate-length Z, so callers can reuse the same buffers.
 */
namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Core;

using BRASATEC.Extensions.Core;

class ComputeBetasHelpers {
    public ComputeBetasHelpers(int variableCount, int covariateCount) {
        this.Covariances = MatrixExtensions.AllocateMatrix<double>(variableCount); // [variableCount][variableCount]
        this.Z = new double[covariateCount];
        this.Betas = new double[variableCount];
        this.NewBetas = new double[variableCount];
        this.BetaDeltas = new double[variableCount];
        this.ConstrainedBetas = new double[variableCount];
        this.ConstrainedNewBetas = new double[variableCount];
        this.SumBeta = new double[variableCount];
        this.SumBetaSquared = new double[variableCount];
    }

    public double[][] Covariances; // [variableCount][variableCount]
    public double[] Z;
    public double[] Betas;
    public double[] NewBetas;
    public double[] BetaDeltas;
    public double[] ConstrainedBetas;
    public double[] ConstrainedNewBetas;
    /// <summary>
    /// SumBeta and SumBetaSquared are readonly, so the arrays themselves can't be replaced. Only
    /// their elements can change, and every element starts at zero.
    /// </summary>
    public readonly double[] SumBeta; // [variableCount]
    public readonly double[] SumBetaSquared; // [variableCount]
}
