/*
 * Groups flat membership records by group count into solutions that map record IDs to 1-based
 * group numbers, each with a cleaned default variable name. A companion method builds the matching
 * categorical variable with categories Group 1 to N. The helpers make names valid and resolve
 * clashes with a numeric suffix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Builds <see cref="ClusterMembershipSolution"/> instances from a flat list of
/// <see cref="ClusterMembershipRecord"/> entries.
/// </summary>
internal static class ClusterMembershipVariableBuilder
{
	public static IReadOnlyList<ClusterMembershipSolution> Build(
		string runName,
		IEnumerable<ClusterMembershipRecord> records)
	{
		if (records == null)
			return System.Array.Empty<ClusterMembershipSolution>();

		var solutions = new List<ClusterMembershipSolution>();

		foreach (var group in records.GroupBy(r => r.GroupCount).OrderBy(g => g.Key))
		{
			var map = new Dictionary<string, int>();
			foreach (var record in group)
			{
				// Convert zero-based cluster label to 1-based group number.
				// Negative labels are outliers and are skipped.
				if (record.ClusterLabel < 0)
					continue;

				// If a record ID appears twice under the same group count, the label seen last
				// wins.
				map[record.RecordId] = record.ClusterLabel + 1;
			}

			// For run "My Run" with 3 groups, the raw name "My Run_3_Groups" becomes
			// "My_Run_3_Groups".
			solutions.Add(new ClusterMembershipSolution(
				groupCount: group.Key,
				defaultVariableName: MakeVariableName($"{runName}_{group.Key}_Groups"),
				groupByRecordId: map));
		}

		return solutions;
	}

	public static MergedVariable CreateGroupMembershipVariable(string variableName, int groupCount)
	{
		var variable = new MergedVariable
		{
			Name = variableName,
			DataType = typeof(long),
			VariableType = MergedVariableType.Categorical,
		};

		// Category values 1 to groupCount match the 1-based numbers that Build stores. A
		// groupCount of 0 or less adds no categories.
		for (var i = 1; i <= groupCount; i++)
			variable.Categories.Add(new System.Collections.Generic.KeyValuePair<string, System.ValueType>(
				$"Group {i}", i));

		return variable;
	}

	public static string MakeVariableName(string raw)
	{
		if (string.IsNullOrWhiteSpace(raw))
			return "ClusterGroups";

		var sb = new StringBuilder(raw.Length);
		foreach (var c in raw)
			sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');

		// Characters that were replaced become underscores, which are then trimmed from both ends
		// before the digit check. For example, "3 groups!" becomes "3_groups_", then "3_groups",
		// then "_3_groups".
		var result = sb.ToString().Trim('_');

		if (result.Length == 0)
			return "ClusterGroups";

		if (char.IsDigit(result[0]))
			result = "_" + result;

		if (result.Length > 60)
			result = result.Substring(0, 60);

		return result;
	}

	public static string MakeUniqueVariableName(string desiredName, ISet<string> existingNames)
	{
		if (!existingNames.Contains(desiredName))
			return desiredName;

		// Suffixes start at 2, so if "X" and "X_2" already exist, "X_3" is returned.
		var counter = 2;
		while (true)
		{
			var candidate = $"{desiredName}_{counter}";
			if (!existingNames.Contains(candidate))
				return candidate;
			counter++;
		}
	}
}
