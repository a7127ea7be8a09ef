/*
 * Builds the default portfolio of base clusterings. For each of fourteen group counts it adds five
 * entries: k-means with distance, random and hierarchical starts, Ward hierarchical, and latent
 * class. That gives 70 entries.
 */
namespace BRASATEC.Analysis.Cluster.Ensemble;

using System.Diagnostics.CodeAnalysis;

using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Analysis.Cluster.KMeans;

[ExcludeFromCodeCoverage]
public static class DefaultEnsemblePortfolioEntries {
    public static IList<EnsemblePortfolioEntry> GetDefaultEntries() {
        List<EnsemblePortfolioEntry> entries = [];
        // Counts run densely from 2 to 10 and sparsely above that, up to 30.
        int[] groupCounts = [2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 16, 20, 25, 30];
        // Entries come grouped by group count, five per count, in the order written below.
        foreach (int groupCount in groupCounts) {
#pragma warning disable format
            entries.Add(new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.KMeans, groupCount, KMeansStartStrategy.Distance));
            entries.Add(new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.KMeans, groupCount, KMeansStartStrategy.Random));
            entries.Add(new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.KMeans, groupCount, KMeansStartStrategy.Hierarchical));
            entries.Add(new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.Hierarchical, groupCount, linkageMethod: HierarchicalLinkageMethod.Wards));
            entries.Add(new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.LatentClass, groupCount));
#pragma warning restore format
        }
        return entries;
    }
}
