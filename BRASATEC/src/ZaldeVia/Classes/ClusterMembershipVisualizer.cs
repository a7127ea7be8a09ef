using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Cluster.Visualizer;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Adapter from in-memory cluster memberships (produced by the cluster run) into
/// the visualizer's view-model shape.
/// </summary>
internal static class ClusterMembershipVisualizer
{
	/// <summary>
	/// Builds the visualizer's view-model from in-memory cluster memberships.
	///
	/// <paramref name="records"/> carry one (RecordId, GroupCount, ClusterLabel)
	/// row per record per group count. <paramref name="dendrograms"/> may supply
	/// one tree per group count, overlaid on the matching scatter; pass null or
	/// an empty collection to skip the overlay.
	///
	/// Returns null when there are no memberships to show.
	/// </summary>
	public static ClusterVisualizerViewModel BuildViewModel(
		ILighthouseProject lighthouseProject,
		ClusteringAnalysisModel analysisModel,
		IEnumerable<ClusterMembershipRecord> records,
		IEnumerable<ClusterDendrogramRecord> dendrograms)
	{
		var recordList = records?.ToList() ?? new List<ClusterMembershipRecord>();
		if (recordList.Count == 0)
			return null;

		// Rebuild the adjusted provider so the displayed coordinates are the same
		// standardized (and optionally orthogonalized) data the analysis used.
		IClusteringDataProvider provider = new ClusterRecordDataProvider(
			lighthouseProject, analysisModel.Variables, analysisModel.Filters);
		// Coordinates must match the data the analysis clustered, or the profiles and silhouettes
		// would describe different values.
		provider = ClusterDataAdjuster.Adjust(provider, analysisModel, treatCategoricalAsContinuous: false);

		// If an ID appears more than once in the provider, the last position wins.
		var indexById = new Dictionary<string, int>();
		for (var i = 0; i < provider.Count; i++)
			indexById[provider[i].ID] = i;

		// ToDictionary throws when two trees share a group count; trees with null roots are
		// dropped first.
		var dendrogramsByGroup = (dendrograms ?? Enumerable.Empty<ClusterDendrogramRecord>())
			.Where(record => record.Roots != null)
			.ToDictionary(record => record.GroupCount, record => record.Roots);

		var solutions = new List<ClusterGroupSolution>();

		foreach (var group in recordList.GroupBy(record => record.GroupCount).OrderBy(group => group.Key))
		{
			var membership = new GroupMembership(provider, group.Key);
			// Every point starts unassigned so records missing from this group count count as
			// outliers rather than keeping stale labels.
			for (var i = 0; i < provider.Count; i++)
				membership[i] = -1;

			foreach (var record in group)
			{
				// Records whose IDs are not in the rebuilt provider, e.g. excluded by the current
				// filters, are ignored.
				if (indexById.TryGetValue(record.RecordId, out var index))
					membership[index] = record.ClusterLabel;
			}

			var silhouette = SilhouetteCalculator.Compute(provider, membership);
			ComputeGroupProfile(provider, membership, group.Key, out var means, out var sizes, out var unassignedCount);
			dendrogramsByGroup.TryGetValue(group.Key, out var roots);
			var rootClusters = roots != null
				? ResolveRootClusters(roots, indexById, membership)
				: null;

			solutions.Add(new ClusterGroupSolution(
				groupCount: group.Key,
				silhouette: silhouette,
				variableLabels: provider.VariableLabels?.ToList(),
				groupMeans: means,
				groupSizes: sizes,
				unassignedCount: unassignedCount,
				dendrogramRoots: roots,
				dendrogramRootClusters: rootClusters));
		}

		// Reached only if grouping produced nothing; the empty-records case already returned
		// above.
		if (solutions.Count == 0)
			return null;

		return new ClusterVisualizerViewModel(analysisModel.Name, solutions);
	}


	/// <summary>
	/// Means are per cluster and per variable over assigned points only; labels outside
	/// 0..groupCount-1 count as unassigned.
	/// </summary>
	private static void ComputeGroupProfile(
		IClusteringDataProvider provider,
		GroupMembership membership,
		int groupCount,
		out double[][] means,
		out int[] sizes,
		out int unassignedCount)
	{
		// Every record is assumed to have as many variables as the first one.
		var variableCount = provider.Count > 0 ? provider[0].Variables.Length : 0;
		var sums = new double[groupCount][];
		for (var cluster = 0; cluster < groupCount; cluster++)
			sums[cluster] = new double[variableCount];
		sizes = new int[groupCount];
		unassignedCount = 0;

		for (var i = 0; i < provider.Count; i++)
		{
			var cluster = membership[i];
			if (cluster < 0 || cluster >= groupCount)
			{
				unassignedCount++;
				continue;
			}

			sizes[cluster]++;
			var variables = provider[i].Variables;
			var sum = sums[cluster];
			for (var v = 0; v < variableCount; v++)
				sum[v] += variables[v];
		}

		means = new double[groupCount][];
		for (var cluster = 0; cluster < groupCount; cluster++)
		{
			means[cluster] = new double[variableCount];
			// An empty cluster keeps an all-zero mean row rather than dividing by zero.
			if (sizes[cluster] <= 0)
				continue;

			for (var v = 0; v < variableCount; v++)
				means[cluster][v] = sums[cluster][v] / sizes[cluster];
		}
	}

	/// <summary>
	/// Assigns each dendrogram root the analysis cluster that contains the most of
	/// its records, so the tree can be colored by that cluster.
	/// </summary>
	private static int[] ResolveRootClusters(
		DendrogramNode[] roots,
		Dictionary<string, int> indexById,
		GroupMembership membership)
	{
		var rootClusters = new int[roots.Length];
		for (var root = 0; root < roots.Length; root++)
		{
			var counts = new Dictionary<int, int>();
			// A null root contributes no records.
			foreach (var recordId in roots[root]?.GetAllRecordIds() ?? System.Linq.Enumerable.Empty<string>())
			{
				if (!indexById.TryGetValue(recordId, out var pointIndex))
					continue;
				var cluster = membership[pointIndex];
				if (cluster < 0)
					continue;
				counts.TryGetValue(cluster, out var existing);
				counts[cluster] = existing + 1;
			}

			int bestCluster;
			int bestCount;
			// When a root has no assigned records its own index is used as the cluster; ties keep
			// the first cluster met in dictionary order.
			bestCluster = root;
			bestCount = -1;
			foreach (var pair in counts)
			{
				if (pair.Value > bestCount)
				{
					bestCount = pair.Value;
					bestCluster = pair.Key;
				}
			}
			rootClusters[root] = bestCluster;
		}
		return rootClusters;
	}
}
