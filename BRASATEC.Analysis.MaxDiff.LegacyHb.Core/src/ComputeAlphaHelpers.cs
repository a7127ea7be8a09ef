/*
 * Allocates working arrays sized from a variable count and a covariate count so repeated
 * computations can reuse them. Vectors that combine both counts have variableCount *
 * covariateCount entries.
 */
namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Core;

using BRASATEC.Extensions.Core;

class ComputeAlphaHelpers {
    public ComputeAlphaHelpers(int variableCount, int covariateCount) {
        this.Betas = new double[variableCount];
        this.Z = new double[covariateCount];
        // With 3 variables and 2 covariates the combined length is 6, so V is 6 by 6 and
        // SumZpLambdaInvBStar, U and Alpha hold 6 values each.
        this.V = MatrixExtensions.AllocateMatrix<double>(variableCount * covariateCount);
        this.SumZpLambdaInvBStar = new double[variableCount * covariateCount];
        this.LambdaInvBeta = new double[variableCount];
        this.U = new double[variableCount * covariateCount];
        this.Alpha = new double[variableCount * covariateCount];
    }

    public double[] Betas;
    public double[] Z;
    public double[][] V; // [variableCount * covariateCount][variableCount * covariateCount]
    public double[] LambdaInvBeta;
    public double[] ZpLambdaInvBeta;
    public readonly double[] SumZpLambdaInvBStar; // [variableCount * covariateCount]
    public double[] U;
    public double[] Alpha;
}
