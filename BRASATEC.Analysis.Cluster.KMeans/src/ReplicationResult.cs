using System.Linq;

using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.KMeans
{
	/// <summary>
	/// The result of a specific replication.
	/// </summary>
	internal class ReplicationResult
	{
		/// <summary>
		/// Gets or sets the membership for a replication.
		/// </summary>
		public GroupMembership Membership { get; set; }

		/// <summary>
		/// Gets or sets the centroids for a replication.
		/// </summary>
		public double[][] Centroids { get; set; }

		/// <summary>
		/// Gets or sets the start strategy that was applied for this replication.
		/// </summary>
		public KMeansStartStrategy StartStrategy { get; set; }

		/// <summary>
		///	Determines if a replication meets the minimum group size.
		/// </summary>
		/// <param name="minimumGroupSize">The minimum group size.</param>
		/// <param name="groupCount">The group count.</param>
		/// <param name="recordCount">The data source record count.</param>
		/// <returns>True if the minimum group size was reached, otherwise false.</returns>
		public bool MeetsMinimumGroupSize(int minimumGroupSize, int groupCount, int recordCount)
		{
			// This is the used to count the number of members in a group.
			var groupCounts = new int[groupCount];

			// Count the number of items in each group.
			for (int r = 0; r < recordCount; r++)
			{
				int id = Membership[r];

				// Outliers belong to no group and do not count towards any group's size.
				if (id == -1) continue;

				groupCounts[id]++;
			}

			// Check if all groups meet/exceed the minimum group size.
			return groupCounts.All(c => c >= minimumGroupSize);
		}
	}
}
