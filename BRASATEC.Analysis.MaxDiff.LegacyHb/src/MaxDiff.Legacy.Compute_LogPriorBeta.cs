/*
 * Supplies one readonly scratch array of variableCount doubles, allocated once when the helper is
 * constructed.
 */
namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    internal class ComputeLogPriorBetaHelpers
    {
        public readonly double[] Temp;

        public ComputeLogPriorBetaHelpers(int variableCount)
        {
            Temp = new double[variableCount];
        }
    }
}
