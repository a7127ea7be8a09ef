/*
 * Declares a contract that turns utilities of included items into share values.
 */
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Simulator
{
    interface ISimulationMethod
    {
        double[] GetShares(double[] utilitiesForIncludedItems);
    }
}
