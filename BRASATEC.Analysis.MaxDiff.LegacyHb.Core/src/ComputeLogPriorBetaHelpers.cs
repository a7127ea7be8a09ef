/*
 * Allocates one variableCount-length scratch array, and readonly keeps that same array.
 */
namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Core;

class ComputeLogPriorBetaHelpers {
    public ComputeLogPriorBetaHelpers(int variableCount) {
        this.Temp = new double[variableCount];
    }

    public readonly double[] Temp; // [variableCount]
}
