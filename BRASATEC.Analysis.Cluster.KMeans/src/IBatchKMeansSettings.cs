using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.KMeans
{
	/// <summary>
	///     Represents the settings for batch k-means runs.
	/// </summary>
	public interface IBatchKMeansSettings : IClusterSeparationReportSettings, IClusterReproducibilityReportSettings
	{
		/// <summary>
		///     Gets the minimum number of clusters.
		/// </summary>
		int MinGroups { get; }

		/// <summary>
		///     Gets the maximum number of clusters.
		/// </summary>
		int MaxGroups { get; }

		/// <summary>
		///     Gets the number of times the algorigthm should run.
		///     The replicate that produces the closest match the the mean provided by the dataset will be chosen as the results.
		///     This can not be zero, and 1 is the default replication count.
		/// </summary>
		int ReplicationCount { get; }

		/// <summary>
		///     Gets the number of iterations performed for each replicate in an analysis.
		/// </summary>
		int IterationCount { get; }

		/// <summary>
		///     Gets the minimum group size allowed during analysis.
		/// </summary>
		int MinimumGroupSize { get; }

		/// <summary>
		///     Gets a value indicating if outliers should be detect during analysis.
		/// </summary>
		double OutlierThreshold { get; }

		/// <summary>
		///     Gets the start strategy of which the cluster is initialized at the first iteration.
		/// </summary>
		KMeansStartStrategy StartStrategy { get; }

		/// <summary>
		///     Defines the random seed used by the replication node for a consistent outcome
		/// </summary>
		int RandomSeed { get; }
	}
}
