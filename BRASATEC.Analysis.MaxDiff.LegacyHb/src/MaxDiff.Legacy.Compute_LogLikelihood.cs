/*
 * Carries a single XBeta array, which must be assigned from outside because the class sets no
 * initial value.
 */
namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    internal class ComputeLogLikelihoodHelpers
    {
        public double[] XBeta;
    }
}
