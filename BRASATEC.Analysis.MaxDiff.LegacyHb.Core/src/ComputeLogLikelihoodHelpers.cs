/*
 * Holds one XBeta array, which no constructor allocates, so it starts null.
 */
namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Core;

class ComputeLogLikelihoodHelpers {
    public double[] XBeta;
}
