using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Cluster.Core
{
    /// <summary>
    /// GroupMembership contains the groups to which underlying clusters (of n_clusters) belong.
    /// </summary>
    public class GroupMembership
    {
        private readonly ConcurrentDictionary<int, int> _membership =
            new ConcurrentDictionary<int, int>();

        private readonly IList<ClusterDataRecord> _records;

        public GroupMembership(IList<ClusterDataRecord> records, int groupCount)
        {
            _records = records;
            GroupCount = groupCount;
        }

        public int GroupCount { get; }
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Index operator allows reading and writing a zero-based groupNumber to
        /// an individual index, where the zero-based index is mapped to one whose
        /// underlying cluster is in group groupNumber.
        /// </summary>
        /// <param name="idx">The index.</param>
        /// <returns>System.Int32.</returns>
        public int this[int idx]
        {
            get => _membership[idx];
            set
            {
                // A missing key counts as a change, so the first assignment always marks the
                // membership dirty. Writing the same value again leaves the dirty flag alone.
                if (!_membership.TryGetValue(idx, out var val) || value != val)
                {
                    _membership[idx] = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Converts this instance to an array of int, which can be used by ggplot2-based cluster reports.
        /// </summary>
        /// <param name="membership">The membership.</param>
        public static explicit operator int[](GroupMembership membership)
        {
            // Sorts by record index so that array position i is respondent i. Group numbers stay
            // zero-based, and -1 marks an unassigned respondent.
            return membership._membership.OrderBy(x => x.Key).Select(x => x.Value).ToArray();
        }

        public void ResetDirty()
        {
            IsDirty = false;
        }

        /// <summary>
        /// Reorders cluster labels so that the largest cluster -- if there is one -- is
        /// numbered 1, the second largest 2, etc.  In the process, clusters are reordered
        /// as well.
        /// </summary>
        /// <param name="clusters"></param>
        public void Relabel(ref double[][] clusters)
        {
            var groupSizes = new int[GroupCount];

            foreach (var k in _membership.Values)
            {
                // A label of -1 marks an unassigned respondent and is left out of the group sizes.
                // Any label at or above GroupCount throws here.
                if (k >= 0)
                    groupSizes[k]++;
            }

            // Don't mutate an input parameter in a closure.  Drop the ref.
            var nonRefClusters = clusters;

            // Orders groups by size, largest first. Ties go to the larger first coordinate of the
            // cluster center. For example, sizes [3,7,7] with first coordinates [.., 0.2, 0.9]
            // give the order [2,1,0].
            var newOrder = groupSizes
                .Select((x, i) => new { Size = x, Index = i })
                .OrderByDescending(x => x.Size)
                .ThenByDescending(x => nonRefClusters[x.Index][0])
                .Select(x => x.Index)
                .ToArray();

            // If the order is already the identity, nothing changes, neither the clusters nor the
            // dirty flag.
            if (newOrder.SequenceEqual(Enumerable.Range(0, GroupCount)))
                return;

            Trace.WriteLine($"performing a relabel {newOrder.FormatString()}");

            var newClusters = new List<double[]>();

            foreach (var i in newOrder)
                newClusters.Add(clusters[i]);

            clusters = newClusters.ToArray();

            // Inverts the ordering. newOrder maps new label to old label, and this array maps old
            // label to new. With newOrder [2,1,0], old label 2 becomes 0.
            var oldToNewLabel = new int[GroupCount];
            for (var i = 0; i < newOrder.Length; i++)
            {
                oldToNewLabel[newOrder[i]] = i;
            }

            // Takes a snapshot before writing back, so the loop never enumerates the dictionary it
            // is changing. -1 stays -1.
            var dictionary = _membership.ToDictionary(k => k.Key,
                v => (v.Value == -1) ? -1 : oldToNewLabel[v.Value]);

            foreach (var kv in dictionary)
            {
                // Writes go straight to the dictionary and bypass the indexer, so a relabel does
                // not set IsDirty.
                _membership[kv.Key] = kv.Value;
            }
        }

        public int GetGroup(string id)
        {
            // Finds the first record with a matching ID. An unknown ID yields an index with no
            // entry, and the lookup then throws.
            var idx = _records.IndexOf(r => id == r.ID);
            return _membership[idx];
        }

        /// <summary>
        /// Returns a list of replication IDs (not indices) in a group.
        /// </summary>
        /// <param name="group"></param>
        public IList<string> GetMembersOfGroup(int group)
        {
            // Returns IDs sorted by ordinal string order. An unknown group gives an empty array.
            return _membership
                .Where((kv) => kv.Value == group)
                .Select((kv) => _records[kv.Key].ID)
                .OrderBy((k) => k)
                .ToArray();
        }
    }
}
