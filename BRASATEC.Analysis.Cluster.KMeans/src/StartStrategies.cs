using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Cluster.KMeans
{
	/// <summary>
	/// Generates initial cluster centroids for k-means replications.
	/// </summary>
	/// <remarks>
	/// Implements the three non-random initialisation strategies available in kcca's kmeans:
	/// distance (centroids maximally distant apart), hierarchical (Ward linkage on a random subsample)
	/// and density (centroids ranked by adjacency-matrix row sums). Each falls back to <see cref="KMeansStartStrategy.Random"/>
	/// when the dataset is too small for the requested number of groups.
	/// </remarks>
	internal static class StartStrategies
	{
		private static readonly KMeansStartStrategy[] _mixedCycle =
		{
			KMeansStartStrategy.Random,
			KMeansStartStrategy.Distance,
			KMeansStartStrategy.Hierarchical,
			KMeansStartStrategy.Density
		};

		private const int DistanceSampleDivisor = 4;

		/// <summary>
		/// Resolves the effective strategy for a given replication. For non-Mixed strategies the same
		/// strategy applies to every replication; for Mixed the replication number cycles through
		/// Random, Distance, Hierarchical, Density.
		/// </summary>
		public static KMeansStartStrategy Resolve(KMeansStartStrategy strategy, int replication)
		{
			if (strategy != KMeansStartStrategy.Mixed)
				return strategy;

			int cycleCount = _mixedCycle.Length;
			// The double modulo keeps a negative replication number in range; replication 5 maps
			// to Distance, index 1.
			int cycleIndex = ((replication % cycleCount) + cycleCount) % cycleCount;
			return _mixedCycle[cycleIndex];
		}

		/// <summary>
		/// User-friendly, one-word-suffixed label for a (resolved) start strategy.
		/// </summary>
		public static string DisplayName(KMeansStartStrategy strategy) => strategy switch
		{
			KMeansStartStrategy.Distance => "distance start",
			KMeansStartStrategy.Hierarchical => "hierarchical start",
			KMeansStartStrategy.Density => "density start",
			KMeansStartStrategy.Mixed => "mixed start",
			_ => "random start"
		};

		/// <summary>
		/// Generates <paramref name="groupCount"/> centroids for a replication using the chosen strategy.
		/// Falls back to <see cref="KMeansStartStrategy.Random"/> when the dataset has fewer records
		/// than the algorithm needs to initialise meaningfully.
		/// </summary>
		public static double[][] Generate(KMeansStartStrategy strategy, IList<ClusterDataRecord> records, int variableCount, int groupCount, double[] mins, double[] maxs, Random random)
		{
			// Non-random strategies need at least one sample point per group; for 30 records and
			// 40 groups this falls back to random.
			if (strategy != KMeansStartStrategy.Random && GetTestCaseCount(records.Count, 10) >= groupCount)
			{
				return strategy switch
				{
					KMeansStartStrategy.Distance => DistanceStart(records, groupCount, random),
					KMeansStartStrategy.Hierarchical => HierarchicalStart(records, variableCount, groupCount, random),
					KMeansStartStrategy.Density => DensityStart(records, groupCount, random),
					_ => RandomStart(variableCount, groupCount, mins, maxs, random)
				};
			}

			return RandomStart(variableCount, groupCount, mins, maxs, random);
		}

		/// <summary>
		/// Number of records the R implementation considers when generating centroids for non-random strategies.
		/// </summary>
		public static int GetTestCaseCount(int recordCount, int divisor = 10)
		{
			// Small sets are used in full; otherwise the count is recordCount / divisor clamped to
			// 50..250, so 1000 records with divisor 10 gives 100.
			if (recordCount <= 50) return recordCount;
			return Math.Min(Math.Max(recordCount / divisor, 50), 250);
		}

		/// <summary>
		/// Mirrors R's <c>sample(testCount)</c>: a Fisher-Yates shuffle of <c>0..recordCount-1</c>
		/// driven by the supplied <see cref="Random"/>.
		/// </summary>
		public static int[] GetRandomSequence(int recordCount, Random random)
		{
			var sequence = Enumerable.Range(0, recordCount).ToArray();
			for (int i = recordCount - 1; i > 0; i--)
			{
				int j = random.Next(i + 1);
				(sequence[i], sequence[j]) = (sequence[j], sequence[i]);
			}
			return sequence;
		}

		private static double[][] RandomStart(int variableCount, int groupCount, double[] mins, double[] maxs, Random random)
		{
			var centroids = new double[groupCount][];
			for (int i = 0; i < groupCount; i++)
				centroids[i] = Extensions.GenerateCentroid(random, variableCount, mins, maxs);
			return centroids;
		}

		private static double[][] DistanceStart(IList<ClusterDataRecord> records, int groupCount, Random random)
		{
			// This function corresponds to the R implementation (kcca code).
			int testCount = GetTestCaseCount(records.Count, 4);
			int[] sequence = GetRandomSequence(records.Count, random);

			var centroids = new double[groupCount][];
			for (int i = 0; i < groupCount; i++)
				centroids[i] = records[sequence[i]].Variables.Copy();

			FindClosestPair(centroids, groupCount, out double minDistance, out int pointA, out int pointB);

			// Iterate over the remaining data points in the test sample, and replace one of the current
			// centroids whenever doing so increases the minimum inter-centroid distance.
			for (int i = groupCount; i < testCount; i++)
			{
				double[] candidate = records[sequence[i]].Variables;

				var candidateDistances = new double[groupCount];
				double candidateMin = double.MaxValue;
				for (int c = 0; c < groupCount; c++)
				{
					candidateDistances[c] = Functions.EuclideanDistance(centroids[c], candidate);
					candidateMin = Math.Min(candidateMin, candidateDistances[c]);
				}

				// A candidate is taken only if it is farther from every centroid than the current
				// closest pair is from each other, so the minimum separation never shrinks.
				if (candidateMin <= minDistance)
					continue;

				// Of the closest pair, the member nearer to the candidate is replaced.
				int replaced = candidateDistances[pointA] < candidateDistances[pointB] ? pointA : pointB;
				centroids[replaced] = candidate.Copy();
				FindClosestPair(centroids, groupCount, out minDistance, out pointA, out pointB);
			}

			return centroids;
		}

		private static void FindClosestPair(double[][] centroids, int groupCount, out double minDistance, out int pointA, out int pointB)
		{
			minDistance = double.MaxValue;
			pointA = 0;
			// With one group there is no pair; the loops do not run and minDistance stays at
			// MaxValue, so no candidate is accepted.
			pointB = groupCount > 1 ? 1 : 0;

			for (int i = 0; i < groupCount - 1; i++)
			{
				for (int j = i + 1; j < groupCount; j++)
				{
					double distance = Functions.EuclideanDistance(centroids[i], centroids[j]);
					if (distance < minDistance)
					{
						minDistance = distance;
						pointA = i;
						pointB = j;
					}
				}
			}
		}

		private static double[][] HierarchicalStart(IList<ClusterDataRecord> records, int variableCount, int groupCount, Random random)
		{
			// This function corresponds to the R implementation (kcca code).
			// Hierarchical agglomeration of clusters using Ward's method on a random subsample,
			// using a recursive formulation of Ward's distance: Sun, Vardar & Wang (DSI 2005).
			int testCount = GetTestCaseCount(records.Count, 10);
			int[] sequence = GetRandomSequence(records.Count, random);

			var clusters = new double[testCount][];
			for (int i = 0; i < testCount; i++)
				clusters[i] = records[sequence[i]].Variables.Copy();

			int[] sizes = new int[testCount];
			bool[] active = new bool[testCount];
			for (int i = 0; i < testCount; i++)
			{
				sizes[i] = 1;
				active[i] = true;
			}

			// Ward distance table; diagonal is never consulted, so it keeps its default value.
			var distanceTable = new double[testCount][];
			for (int i = 0; i < testCount; i++)
				distanceTable[i] = new double[testCount];

			for (int i = 0; i < testCount - 1; i++)
			{
				for (int j = i + 1; j < testCount; j++)
				{
					// Initial Ward distance between singletons is half the squared Euclidean
					// distance.
					double distance = 0.5 * Functions.EuclideanDistanceSquared(clusters[i], clusters[j]);
					distanceTable[i][j] = distance;
					distanceTable[j][i] = distance;
				}
			}

			// Merge clusters until the requested number of groups remains.
			for (int processed = testCount; processed > groupCount; processed--)
			{
				double minDistance = double.MaxValue;
				int minIndexU = -1;
				int minIndexV = -1;

				for (int u = 0; u < testCount - 1; u++)
				{
					if (!active[u]) continue;
					for (int v = u + 1; v < testCount; v++)
					{
						if (!active[v]) continue;
						if (distanceTable[u][v] < minDistance)
						{
							minDistance = distanceTable[u][v];
							minIndexU = u;
							minIndexV = v;
						}
					}
				}

				int sizeU = sizes[minIndexU];
				int sizeV = sizes[minIndexV];
				double distanceUV = distanceTable[minIndexU][minIndexV];

				for (int k = 0; k < testCount; k++)
				{
					if (!active[k] || k == minIndexU || k == minIndexV) continue;

					int sizeK = sizes[k];
					// Lance-Williams update for Ward linkage, giving the merged cluster's distance
					// to k from the two old distances without rescanning points.
					double newDistance = ((sizeU + sizeK) * distanceTable[minIndexU][k] + (sizeV + sizeK) * distanceTable[minIndexV][k] - sizeK * distanceUV) / (sizeU + sizeV + sizeK);

					distanceTable[minIndexU][k] = newDistance;
					distanceTable[k][minIndexU] = newDistance;
				}

				for (int v = 0; v < variableCount; v++)
					clusters[minIndexU][v] += clusters[minIndexV][v];

				sizes[minIndexU] = sizeU + sizeV;
				// The merged cluster keeps index U and V is retired, so each pass reduces the
				// active count by one.
				active[minIndexV] = false;
			}

			var centroids = new double[groupCount][];
			int centroidIndex = 0;
			for (int i = 0; i < testCount && centroidIndex < groupCount; i++)
			{
				if (!active[i]) continue;

				var centroid = new double[variableCount];
				for (int v = 0; v < variableCount; v++)
					centroid[v] = clusters[i][v] / sizes[i];

				centroids[centroidIndex++] = centroid;
			}

			return centroids;
		}

		private static double[][] DensityStart(IList<ClusterDataRecord> records, int groupCount, Random random)
		{
			// This function corresponds to the R implementation (kcca code).
			int testCount = GetTestCaseCount(records.Count, 10);
			int[] sequence = GetRandomSequence(records.Count, random);

			var points = new double[testCount][];
			for (int i = 0; i < testCount; i++)
				points[i] = records[sequence[i]].Variables.Copy();

			var adjacency = new double[testCount][];
			for (int i = 0; i < testCount; i++)
				adjacency[i] = new double[testCount];

			// Pairwise similarity = 1 / (1 + euclidean distance).
			// The diagonal is left at zero.
			for (int i = 0; i < testCount - 1; i++)
			{
				for (int j = i + 1; j < testCount; j++)
				{
					double similarity = 1.0 / (1.0 + Functions.EuclideanDistance(points[i], points[j]));
					adjacency[i][j] = similarity;
					adjacency[j][i] = similarity;
				}
			}

			// Iteratively pick the point with the largest total similarity as a new centroid, then
			// subtract its influence from the adjacency matrix. The next outer iteration
			// recomputes row totals against the reduced adjacency matrix.
			var centroids = new double[groupCount][];
			var totals = new double[testCount];
			var rowMax = new double[testCount];
			var contribution = new double[testCount];
			var claimed = new bool[testCount];

			for (int g = 0; g < groupCount; g++)
			{
				for (int p = 0; p < testCount; p++)
				{
					totals[p] = 0.0;
					rowMax[p] = double.NegativeInfinity;
					// Claimed flags are cleared only before the first round, so a point chosen earlier
					// is never chosen again.
					if (g == 0) claimed[p] = false;
				}

				for (int i = 0; i < testCount; i++)
				{
					for (int j = 0; j < testCount; j++)
					{
						if (adjacency[i][j] > rowMax[j])
							rowMax[j] = adjacency[i][j];
						totals[j] += adjacency[i][j];
					}
				}

				double maxTotal = double.NegativeInfinity;
				int maxIndex = 0;
				for (int j = 0; j < testCount; j++)
				{
					if (claimed[j]) continue;
					if (totals[j] > maxTotal)
					{
						maxTotal = totals[j];
						maxIndex = j;
					}
				}
				claimed[maxIndex] = true;
				centroids[g] = points[maxIndex].Copy();

				double contributionToMax = rowMax[maxIndex];
				for (int j = 0; j < testCount; j++)
					contribution[j] = adjacency[j][maxIndex];
				contribution[maxIndex] = contributionToMax;

				// Scale each row's contribution by this round's row maximum (zero when that maximum is zero).
				for (int i = 0; i < testCount; i++)
					totals[i] = contributionToMax != 0 ? contribution[i] / contributionToMax : 0;

				for (int i = 0; i < testCount - 1; i++)
				{
					for (int j = i + 1; j < testCount; j++)
					{
						adjacency[i][j] -= contribution[i] * totals[j];
						// Subtraction can overshoot, so similarities are clamped at zero to keep
						// row totals non-negative.
						if (adjacency[i][j] < 0) adjacency[i][j] = 0;
						adjacency[j][i] = adjacency[i][j];
					}
				}
			}

			return centroids;
		}
	}
}
