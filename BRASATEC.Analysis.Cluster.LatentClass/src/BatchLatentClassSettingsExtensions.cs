using System.Collections.Generic;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    /// <summary>
    /// Extension methods for <see cref="IBatchLatentClassSettings"/>.
    /// </summary>
    public static class BatchLatentClassSettingsExtensions
    {
        /// <summary>
        /// Converts a <see cref="IBatchLatentClassSettings"/> object to a list of <see cref="LatentClassSettings"/> objects.
        /// </summary>
        /// <param name="batchSettings">The <see cref="IBatchLatentClassSettings"/> object.</param>
        /// <returns>A <see cref="LatentClassSettings"/> for each group count in the range specified in the batch settings.</returns>
        public static IList<LatentClassSettings> ToLatentClassSettings(this IBatchLatentClassSettings batchSettings)
        {
            var settingsList = new List<LatentClassSettings>();

            // Produces one entry per group count from MinGroups to MaxGroups inclusive, so
            // MinGroups 2 and MaxGroups 5 gives four settings. If MinGroups exceeds MaxGroups the
            // list is returned empty.
            for (var groupCount = batchSettings.MinGroups; groupCount <= batchSettings.MaxGroups; groupCount++)
            {
                // Each run's seed is the batch seed plus its group count, so seed 100 gives 102
                // for two groups and 105 for five, keeping runs distinct yet repeatable.
                settingsList.Add(new LatentClassSettings
                    {
                        GroupCount = groupCount,
                        ReplicationCount = batchSettings.ReplicationCount,
                        IterationCount = batchSettings.IterationCount,
                        ConvergenceThreshold = batchSettings.ConvergenceThreshold,
                        BestReplicationCriterion = batchSettings.BestReplicationCriterion,
                        CovarianceType = batchSettings.CovarianceType,
                        RandomSeed = batchSettings.RandomSeed + groupCount,
                    });
            }

            return settingsList;
        }
    }
}
