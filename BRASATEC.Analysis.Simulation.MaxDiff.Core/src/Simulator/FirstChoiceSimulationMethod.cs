/*
 * Gives each item a choice share of one unit, split evenly among the items tied at the highest
 * utility, with every other item getting zero; one pass finds the maximum and its tie count, a
 * second assigns shares.
 */
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Simulator
{
    /// <summary>
    /// Performs first choice simulation
    /// </summary>
    internal class FirstChoiceSimulationMethod : ISimulationMethod
    {
        public double[] GetShares(double[] utilitiesForIncludedItems)
        {
            var numItems = utilitiesForIncludedItems.Length;

            // Find the max utility.
            var maxUtility = utilitiesForIncludedItems[0];
            var numTies = 1;
            for (var i = 1; i < numItems; i++)
            {
                var utility = utilitiesForIncludedItems[i];
                if (utility > maxUtility)
                {
                    maxUtility = utility;
                    numTies = 1;
                }
                else if (utility == maxUtility)
                {
                    numTies++;
                }
            }

            // Assign shares to items with the max utility - split ties evenly.
            var shares = new double[numItems];
            for (var i = 0; i < numItems; i++)
            {
                // Example: utilities {2, 5, 5} give maxUtility 5 and numTies 2, so shares are {0,
                // 0.5, 0.5}.
                if (utilitiesForIncludedItems[i] == maxUtility)
                {
                    shares[i] += 1.0 / numTies;
                }
            }

            return shares;
        }
    }
}
