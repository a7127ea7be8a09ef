/*
 * Turns included-item utilities into preference shares by exponentiating each one and normalizing
 * the resulting array.
 */
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Mathematics.Statistics;


namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Simulator
{
    class ShareOfPreferenceSimulationMethod : ISimulationMethod
    {
        public double[] GetShares(double[] utilitiesForIncludedItems) => MathFunctions.Exp(utilitiesForIncludedItems).Normalize();     
    }
}
