/*
 * Measures how closely replications of a clustering agree. Compute builds a contingency table from
 * two label arrays, greedily permutes the second labelling's columns to line the labels up, and
 * rescales the matched fraction so that chance agreement lands near zero. ComputeMatrix applies
 * Compute to every pair of replications, averages each row, and reports the replication with the
 * highest average in a ReplicationReproducibility.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Analysis.Cluster.Core
{
    [ExcludeFromCodeCoverage]
    public sealed class ReplicationReproducibility
    {
        public int GroupCount { get; set; }
        public double[][] Pairwise { get; set; }
        public double[] Averages { get; set; }
        public int BestReplicationIndex { get; set; }
        public string[] ReplicationLabels { get; set; }
        /// <summary>
        /// Derived from Averages, so it is 0 until Averages is set.
        /// </summary>
        public int ReplicationCount => Averages?.Length ?? 0;
        /// <summary>
        /// Defaults to true and is not assigned by ComputeMatrix.
        /// </summary>
        public bool MinimumGroupSizeMet { get; set; } = true;
    }

    /// <summary>
    /// Upstream reproducibility module.  Follows 'Reprod.java' function by the same name.
    /// </summary>
    public static class Reproducibility
    {
        public static ReplicationReproducibility ComputeMatrix(int groupCount, IReadOnlyList<int[]> memberships,
            IReadOnlyList<string> labels = null)
        {
            if (memberships == null)
                throw new ArgumentNullException(nameof(memberships));

            var n = memberships.Count;
            var pairwise = new double[n][];

            for (var i = 0; i < n; i++)
            {
                pairwise[i] = new double[n];
                // A replication agrees fully with itself; this diagonal is left out of the
                // averages below.
                pairwise[i][i] = 1d;
            }

            for (var first = 0; first < n; first++)
            {
                for (var second = first + 1; second < n; second++)
                {
                    // Each unordered pair is computed once, with the lower index as the first
                    // argument, and mirrored into both cells.
                    var value = Compute(groupCount, memberships[first], memberships[second]);
                    pairwise[first][second] = value;
                    pairwise[second][first] = value;
                }
            }

            var averages = new double[n];
            // With no replications the best index stays -1; with one replication it is 0 and its
            // average is NaN.
            var bestIndex = n > 0 ? 0 : -1;
            var bestAverage = double.MinValue;

            for (var i = 0; i < n; i++)
            {
                if (n < 2)
                {
                    averages[i] = double.NaN;
                    continue;
                }

                var sum = 0d;
                for (var j = 0; j < n; j++)
                {
                    if (j == i) continue;
                    sum += pairwise[i][j];
                }

                averages[i] = sum / (n - 1);

                // The strict comparison keeps the earliest index among tied averages.
                if (averages[i] > bestAverage)
                {
                    bestAverage = averages[i];
                    bestIndex = i;
                }
            }

            return new ReplicationReproducibility
            {
                GroupCount = groupCount,
                Pairwise = pairwise,
                Averages = averages,
                BestReplicationIndex = bestIndex,
                ReplicationLabels = labels != null ? labels.ToArray() : null
            };
        }

        /// <summary>
        /// Labels must lie in -1..groupCount-1 and both arrays must align element by element; -1 is
        /// shifted to row and column 0, and any other out-of-range value indexes outside the table.
        /// </summary>
        public static double Compute(int groupCount, int[] firstMembership, int[] secondMembership)
        {
            if (groupCount <= 0)
                throw new ArgumentOutOfRangeException(nameof(groupCount), "Group count must be positive.");

            if (firstMembership == null)
                throw new ArgumentNullException(nameof(firstMembership));

            if (secondMembership == null)
                throw new ArgumentNullException(nameof(secondMembership));

            if (firstMembership.Length != secondMembership.Length)
                throw new ArgumentException("Membership arrays must have the same length.");

            if (firstMembership.Length < 2)
                throw new ArgumentException("Membership arrays must each contain at least two elements.");

            var contingency = new int[groupCount + 1, groupCount + 1];
            var count = firstMembership.Length;

            for (var i = 0; i < count; i++)
            {
                var gi = firstMembership[i] + 1;
                var gj = secondMembership[i] + 1;
                contingency[gi, gj]++;
            }

            // A swap exchanges two columns of the second labelling whenever that raises the
            // diagonal by -score, so the diagonal sum only grows and is capped by the element
            // count, which ends the loop. Example with groupCount 2, first [0,0,1,1] and second
            // [1,1,0,0]: cells [1,2] and [2,1] each hold 2, the score for columns 1 and 2 is
            // 0+0-2-2 = -4, and the swap moves both counts onto the diagonal.
            var swapped = true;

            while (swapped)
            {
                swapped = false;
                for (var g1 = 0; g1 < groupCount; g1++)
                {
                    // Pairs include index 0, so the second labelling's unassigned column can also
                    // be exchanged with a group column.
                    for (var g2 = g1 + 1; g2 < groupCount + 1; g2++)
                    {
                        var score = contingency[g1, g1] + contingency[g2, g2]
                            - contingency[g1, g2] - contingency[g2, g1];

                        if (score < 0)
                        {
                            swapped = true;

                            for (var k = 0; k < groupCount + 1; k++)
                            {
                                var temp = contingency[k, g2];
                                contingency[k, g2] = contingency[k, g1];
                                contingency[k, g1] = temp;
                            }
                        }
                    }
                }
            }

            var overlap = 0d;
            for (var k = 0; k < groupCount + 1; k++)
            {
                overlap += contingency[k, k];
            }

            // Fraction of elements whose labels match after alignment.
            overlap /= count;

            // Rescales so that chance-level agreement 1/groupCount gives 0 and full agreement
            // gives 1; with groupCount 2, 0.75 becomes (1.5 - 1) / 1 = 0.5.
            overlap = (overlap * groupCount - 1d) / (groupCount - 1d);

            return overlap;
        }
    }
}
