/*
 * Maps HB graph data choices to legacy indices and back: PopulationAverages is 1, exponential
 * moving averages is 2, and other choices throw. Going back, 2 gives moving averages and every
 * other integer gives PopulationAverages.
 */
using BRASATEC.Analysis.LegacyHb;
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class HbGraphDataExtensions
    {
        public static int HbGraphDataToLegacyIndex(this GraphData graphData)
        {
            return graphData switch
            {
                GraphData.PopulationAverages => 1,
                GraphData.PopulationExponentialMovingAverages => 2,
                _ => throw new NotImplementedException()
            };
        }

        public static GraphData LegacyIndexToHbGraphData(this int index)
        {
            var graphData = index == 2 ? GraphData.PopulationExponentialMovingAverages : GraphData.PopulationAverages;
            return graphData;
        }
    }
}
