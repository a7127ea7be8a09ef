using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Represents one cluster membership solution for a specific group count,
/// used when writing cluster results as variables.
/// </summary>
public sealed class ClusterMembershipSolution
{
	/// <summary>
	/// The map is stored as given, not copied.
	/// </summary>
	public ClusterMembershipSolution(
		int groupCount,
		string defaultVariableName,
		IReadOnlyDictionary<string, int> groupByRecordId)
	{
		GroupCount = groupCount;
		DefaultVariableName = defaultVariableName;
		GroupByRecordId = groupByRecordId;
	}

	/// <summary>
	/// The group count this solution was computed for.
	/// </summary>
	public int GroupCount { get; }

	/// <summary>
	/// Auto-generated default variable name.
	/// </summary>
	public string DefaultVariableName { get; }

	/// <summary>
	/// Map of record ID to 1-based group number. Records not present in the map
	/// (outliers) are not assigned.
	/// </summary>
	public IReadOnlyDictionary<string, int> GroupByRecordId { get; }
}
