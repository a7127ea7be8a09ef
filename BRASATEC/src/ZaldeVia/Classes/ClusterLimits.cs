/*
 * Holds Default/Min/Max triples for the numeric cluster settings: one block for K-Means runs and
 * one for latent-class (EM) runs, plus default enum and flag choices. Every numeric Default here
 * lies inside its own Min to Max range.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Analysis.Cluster.LatentClass;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Validation ranges and defaults for the numeric inputs in the cluster analysis
/// editor and wizard.
/// </summary>
[ExcludeFromCodeCoverage]
internal static class ClusterLimits
{
	// K-Means / replication / iteration / size bounds.
	public const int MinGroups_Default = 2;
	/// <summary>
	/// The minimum and maximum group-count settings share the same 2 to 30 span, and their defaults
	/// of 2 and 5 start as an increasing pair.
	/// </summary>
	public const int MinGroups_Min = 2;
	public const int MinGroups_Max = 30;
	public const int MaxGroups_Default = 5;
	public const int MaxGroups_Min = 2;
	public const int MaxGroups_Max = 30;
	public const int ReplicationCount_Default = 30;
	public const int ReplicationCount_Min = 1;
	public const int ReplicationCount_Max = 1000;
	public const int IterationCount_Default = 1000;
	public const int IterationCount_Min = 1;
	public const int IterationCount_Max = 10000;
	public const int MinimumGroupSize_Default = 1;
	public const int MinimumGroupSize_Min = 1;
	public const int MinimumGroupSize_Max = 1000000;
	/// <summary>
	/// The outlier threshold defaults to its own minimum of 0.0, so a new setting starts at the
	/// bottom of the range.
	/// </summary>
	public const double OutlierThreshold_Default = 0.0;
	public const double OutlierThreshold_Min = 0.0;
	public const double OutlierThreshold_Max = 10.0;
	public const double ConvergenceThreshold_Default = 0.001;
	/// <summary>
	/// The floor of 0.00001 keeps the convergence threshold above zero, and the default of 0.001
	/// sits two orders of magnitude above that floor.
	/// </summary>
	public const double ConvergenceThreshold_Min = 0.00001;
	public const double ConvergenceThreshold_Max = 100;
	public const int RandomSeed_Default = 1;
	public const int RandomSeed_Min = 0;
	public const int RandomSeed_Max = 10000;

	// LC (EM) bounds.
	public const int MinClusterSize_Default = 15;
	public const int MinClusterSize_Min = 1;
	public const int MinClusterSize_Max = 30;
	public const int MinPoints_Default = 10;
	public const int MinPoints_Min = 1;
	public const int MinPoints_Max = 50;
	public const double Alpha_Default = 1.0;
	public const double Alpha_Min = 0.5;
	public const double Alpha_Max = 2.0;
	public static readonly LatentClassCovarianceType CovarianceType_Default = LatentClassCovarianceType.Auto;
	public const bool ShowSeparationStatistics_Default = false;
	public static readonly LatentClassReplicationCriterion BestReplicationCriterion_Default = LatentClassReplicationCriterion.LogLikelihood;
	public const bool ShowReproducibility_Default = false;
	public static readonly KMeansStartStrategy StartStrategy_Default = KMeansStartStrategy.Distance;
}
