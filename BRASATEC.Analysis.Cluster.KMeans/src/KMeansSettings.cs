using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.KMeans
{
	/// <summary>
	/// Represents the start strategy for the different replications of the k-means algorithm.
	/// </summary>
	public enum KMeansStartStrategy
	{
		/// <summary>
		/// Apparently, the original approach of the k-means algorithm. In each replication
		/// a number of k points are chosen randomly in the cluster space.
		/// </summary>
		Random,

		/// <summary>
		/// k centers are chosen based on a maximal distance strategy; each new center is placed where the
		/// existing centers are maximally distanced apart from each other (Redmond U. and Heneghan C. 2007).
		/// </summary>
		Distance,

		/// <summary>
		/// The kmeans approach is initialized with k clusters by an underlying hclust (using Ward's distance) approach,
		/// which is then used to initialize kmeans clustering.
		/// </summary>
		Hierarchical,

		/// <summary>
		/// k centers are chosen approximately as the k largest points excluding neighbours, applied to the
		/// kmeans algorithm directly, instead of using the first example as suggested in the R documentation.
		/// </summary>
		Density,

		/// <summary>
		/// Combination of the four previous starting approaches
		/// </summary>
		Mixed
	};

	/// <summary>
	///     Represents the settings for k-means cluster analysis.
	/// </summary>
	public class KMeansSettings : IKMeansSettings
	{
		#region IKMeansSettings Implementation
		/// <summary>
		///     Gets or sets the number of clusters.
		/// </summary>
		public int GroupCount { get; set; }

		/// <summary>
		///     Gets or sets the number of times the algorigthm should run.
		///     The replicate that produces the closest match the the mean provided by the dataset will be chosen as the resuls.
		///     This can not be zero, and 1 is the default replication count.
		/// </summary>
		public int ReplicationCount { get; set; }

		/// <summary>
		///     Gets or sets the number of iterations performed for each replicate in an analysis.
		/// </summary>
		public int IterationCount { get; set; }

		/// <summary>
		///     Gets or sets the minimum group size allowed during analysis.
		/// </summary>
		public int MinimumGroupSize { get; set; }

		/// <summary>
		///     Gets or sets a value indicating if outliers should be detect during analysis.
		/// </summary>
		public double OutlierThreshold	{ get; set; }

		/// <summary>
		///     Gets or sets the start strategy of which the cluster is initialized at the first iteration.
		/// </summary>
		public KMeansStartStrategy StartStrategy { get; set; }

		/// <summary>
		///     Defines the random seed used by the replication node for a consistent outcome
		/// </summary>
		public int RandomSeed { get; set; }
		#endregion
	}
}
