/*
 * Turns each (group count, membership) pair into one record per data point, matching provider IDs
 * to labels by position and yielding the records lazily.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Builds <see cref="ClusterMembershipRecord"/> entries from provider IDs and
/// per-group-count membership arrays.
/// </summary>
internal static class ClusterMembershipRecords
{
	public static IEnumerable<ClusterMembershipRecord> Build(
		IClusteringDataProvider provider,
		IEnumerable<(int GroupCount, GroupMembership Membership)> solutions)
	{
		// Build is an iterator, so these null checks throw only when enumeration begins, not when
		// Build is called.
		if (provider == null)
			throw new ArgumentNullException(nameof(provider));

		if (solutions == null)
			throw new ArgumentNullException(nameof(solutions));

		var ids = provider.IDs;
		foreach (var (groupCount, membership) in solutions)
		{
			if (membership == null)
				continue;

			var labels = (int[])membership;
			// Walks only as far as the shorter of the two lists, so 100 IDs with 98 labels yield
			// 98 records.
			var count = Math.Min(ids.Count, labels.Length);
			for (var i = 0; i < count; i++)
			{
				yield return new ClusterMembershipRecord
				{
					RecordId = ids[i],
					GroupCount = groupCount,
					ClusterLabel = labels[i],
				};
			}
		}
	}
}
