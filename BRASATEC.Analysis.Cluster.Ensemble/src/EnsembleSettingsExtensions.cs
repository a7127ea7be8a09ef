/*
 * Translates portfolio entries into per-method clustering settings. Hierarchical entries are
 * merged by linkage, while each k-means and latent class entry becomes its own single-replication
 * run with a seed derived from the ensemble seed. The output lists hierarchical settings first,
 * then k-means, then latent class, regardless of the entry order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Analysis.Cluster.LatentClass;
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.Ensemble
{
    public static class EnsembleSettingsExtensions
    {
        public static IList<IClusterMethodSettings> ToPortfolioSettings(this IEnsembleSettings ensembleSettings)
        {
            if (ensembleSettings.EnsemblePortfolio is null || ensembleSettings.EnsemblePortfolio.Count == 0)
            {
                throw new Exception("The ensemble portfolio is blank.");
            }

            var entries = ensembleSettings.EnsemblePortfolio;
            var portfolio = new List<IClusterMethodSettings>();

            // Hierarchical entries without a linkage are dropped. Example: linkage A with counts 2
            // and 4, plus linkage B with count 3, gives two settings, A with {2, 4} and B with
            // {3}.
            var hierarchicalEntriesByLinkage = entries.Where(s => s.Method == EnsemblePortfolioClusteringMethod.Hierarchical && s.LinkageMethod.HasValue)
                                                      .GroupBy(s => s.LinkageMethod.Value);
            if (hierarchicalEntriesByLinkage is not null && hierarchicalEntriesByLinkage.Any())
            {
                foreach (var linkageEntries in hierarchicalEntriesByLinkage)
                {
                    portfolio.Add(new HierarchicalSettings
                    {
                        LinkageMethod = linkageEntries.Key,
                        GroupSolutions = linkageEntries.Select(s => s.RequestedGroupCount).ToArray()
                    });
                }
            }

            var kMeansEntries = entries.Where(s => s.Method == EnsemblePortfolioClusteringMethod.KMeans);
            if (kMeansEntries is not null && kMeansEntries.Any())
            {
                // Seeding the offset generator with the ensemble seed makes every k-means seed
                // reproducible: each seed is the ensemble seed plus 0 to 999, drawn in entry
                // order.
                var innerSeedGenerator = new Random(ensembleSettings.RandomSeed);
                foreach (var kMeansEntry in kMeansEntries)
                {
                    // Fixed run parameters apply here, and the ensemble's own ReplicationCount and
                    // IterationCount are not read. A missing start strategy becomes the enum
                    // default.
                    portfolio.Add(new KMeansSettings
                    {
                        GroupCount = kMeansEntry.RequestedGroupCount,
                        ReplicationCount = 1,
                        IterationCount = 100,
                        MinimumGroupSize = 1,
                        OutlierThreshold = 0.0,
                        StartStrategy = kMeansEntry.KMeansStartStrategy.GetValueOrDefault(),
                        RandomSeed = ensembleSettings.RandomSeed + innerSeedGenerator.Next(1000)
                    });
                }
            }

            var latentClassEntries = entries.Where(s => s.Method == EnsemblePortfolioClusteringMethod.LatentClass);
            if (latentClassEntries is not null && latentClassEntries.Any())
            {
                // Adding 47 gives latent class runs a different offset sequence from the k-means
                // runs for the same ensemble seed.
                var innerSeedGenerator = new Random(ensembleSettings.RandomSeed + 47);
                foreach (var latentClassEntry in latentClassEntries)
                {
                    portfolio.Add(new LatentClassSettings
                    {
                        GroupCount = latentClassEntry.RequestedGroupCount,
                        ReplicationCount = 1,
                        IterationCount = 100,
                        ConvergenceThreshold = 0.001,
                        BestReplicationCriterion = LatentClassReplicationCriterion.LogLikelihood,
                        CovarianceType = LatentClassCovarianceType.Diagonal,
                        RandomSeed = ensembleSettings.RandomSeed + innerSeedGenerator.Next(1000)
                    });
                }
            }

            return portfolio;
        }
    }
}
