/*
 * Holds the batch k-means inputs as settable properties and expands them into one KMeansSettings
 * per group count. ToKMeansSettings copies the shared fields into each entry and sets its
 * GroupCount and a per-count seed. The batch runner clusters once per entry, and the report walks
 * the same MinGroups..MaxGroups range.
 */
using BRASATEC.Analysis.Cluster.Core;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cluster.KMeans
{
    [ExcludeFromCodeCoverage]
    public class BatchKMeansSettings : IBatchKMeansSettings, IClusterSeparationReportSettings, IClusterReproducibilityReportSettings
    {
        public int MinGroups { get; set; }
        public int MaxGroups { get; set; }
        public int ReplicationCount { get; set; }
        public int IterationCount { get; set; }
        public int MinimumGroupSize { get; set; }
        public double OutlierThreshold { get; set; }
        public KMeansStartStrategy StartStrategy { get; set; }
        public int RandomSeed { get; set; }
        public bool ShowSeparationStatistics { get; set; }
        /// <summary>
        /// A new settings object therefore gets the reproducibility tab but not the separation tab.
        /// </summary>
        public bool ShowReproducibility { get; set; } = true;
    }

    internal static class BatchKMeansSettingsExtensions
    {
        //batch settings is min / max groups - turn into individual settings per groups as well
        public static IList<KMeansSettings> ToKMeansSettings(this IBatchKMeansSettings batchSettings)
        {
            var result = new List<KMeansSettings>();
            // The range is inclusive: min 3 and max 5 gives three entries. If min is greater than
            // max the list is empty, so nothing is clustered.
            for (int groupCount = batchSettings.MinGroups; groupCount <= batchSettings.MaxGroups; groupCount++)
            {
                // Seed example: with base seed 100 and counts 3..5, the runs use seeds 103, 104
                // and 105.
                result.Add(new KMeansSettings()
                {
                    GroupCount = groupCount,
                    ReplicationCount = batchSettings.ReplicationCount,
                    IterationCount = batchSettings.IterationCount,
                    MinimumGroupSize = batchSettings.MinimumGroupSize,
                    OutlierThreshold = batchSettings.OutlierThreshold,
                    StartStrategy = batchSettings.StartStrategy,
                    RandomSeed = batchSettings.RandomSeed + groupCount //a distinct, repeatable seed per group count
                });
            }

            return result;
        }
    }

}
