using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cluster.Dbscan;

public class HdbscanClustering
{
	public HdbscanClustering(IClusteringDataProvider provider, IHdbscanSettings settings, IClusterEngineConfiguration engineConfiguration)
	{
		_provider = provider;
		_settings = settings;
		_engineConfiguration = engineConfiguration;
	}

	/// <summary>
	/// Runs the stages in a fixed order on a worker thread, because each stage reads the field the
	/// one before it filled. Cancellation is checked only between stages, so a running stage always
	/// finishes first. The result carries Success, Cancelled or Error. Failures inside the stages
	/// become an Error result holding only the exception message. If the token is already cancelled
	/// before the worker starts, Task.Run cancels the task, so the await throws instead of
	/// returning a Cancelled result.
	/// </summary>
	public async Task<OperationResult<ClusterResults>> Cluster(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
	{
		return await Task.Run
		(
			() =>
			{
				try
				{
					// Progress runs from 0 to 1 and is reported at the start of each stage, not at
					// its end.
					progress?.Report(new ProgressUpdate(0, "Computing core distances..."));
					ComputeCoreDistances();
					cancellationToken.ThrowIfCancellationRequested();

					progress?.Report(new ProgressUpdate(0.2, "Computing mutual reachability distances..."));
					ComputeMutualReachabilityDistances();
					cancellationToken.ThrowIfCancellationRequested();

					progress?.Report(new ProgressUpdate(0.4, "Building minimum spanning tree..."));
					BuildMinimumSpanningTree();
					cancellationToken.ThrowIfCancellationRequested();

					progress?.Report(new ProgressUpdate(0.6, "Building cluster hierarchy..."));
					BuildClusterHierarchy();
					cancellationToken.ThrowIfCancellationRequested();

					progress?.Report(new ProgressUpdate(0.8, "Extracting flat clustering..."));
					var labels = ExtractFlatClustering();
					cancellationToken.ThrowIfCancellationRequested();

					progress?.Report(new ProgressUpdate(1.0, "Building results..."));
					var res = BuildResults(labels);

					return new OperationResult<ClusterResults>(OperationResultStatus.Success, null, res);
				}
				catch (OperationCanceledException)
				{
					return new OperationResult<ClusterResults>(OperationResultStatus.Canceled, null, null);
				}
				catch (Exception ex)
				{
					return new OperationResult<ClusterResults>(OperationResultStatus.Failure, ex.Message, null);
				}
			},
			cancellationToken
		)
		.ConfigureAwait(false);
	}

	/// <summary>
	/// The core distance of a point is its distance to its (MinPoints - 1)-th nearest other point.
	/// Each point keeps its sorted nearest distances, and later stages use only the last one. For
	/// example, with MinPoints = 5 the four nearest distances are kept and the fourth is the core
	/// distance. With MinPoints &lt;= 1 nothing is kept and the core distance counts as 0. The work
	/// is O(n^2) distances.
	/// </summary>
	private void ComputeCoreDistances()
	{
		int n = _provider.Count;
		_coreDistances = new double[n][];

		Parallel.For(0, n, new ParallelOptions
		{
			MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism
		}, i =>
		{
			var distances = new double[n - 1];
			int idx = 0;
			for (int j = 0; j < n; j++)
			{
				if (i != j)
				{
					distances[idx++] = Functions.EuclideanDistance
									  (_provider[i].Variables, _provider[j].Variables);
				}
			}
			Array.Sort(distances);
			// Take clamps to what is there, so MinPoints larger than n keeps all n - 1 distances.
			_coreDistances[i] = distances.Take(_settings.MinPoints - 1).ToArray();
		});
	}

	/// <summary>
	/// This fills a full n x n symmetric matrix, so memory is O(n^2). Each entry is max(distance,
	/// coreI, coreJ). For example, distance 1, coreI 2 and coreJ 0.5 give 2. The diagonal stays 0.
	/// Each parallel iteration writes only pairs whose smaller index is its own i, so no cell is
	/// written twice.
	/// </summary>
	private void ComputeMutualReachabilityDistances()
	{
		int n = _provider.Count;
		_mutualReachabilityDistances = new double[n, n];

		Parallel.For(0, n, new ParallelOptions
		{
			MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism
		}, i =>
		{
			for (int j = i + 1; j < n; j++)
			{
				double distance = Functions.EuclideanDistance
								(_provider[i].Variables, _provider[j].Variables);
				double coreI = _coreDistances[i].Length > 0 ? _coreDistances[i].Last() : 0.0;
				double coreJ = _coreDistances[j].Length > 0 ? _coreDistances[j].Last() : 0.0;
				double mutualReachDist = Math.Max(distance, Math.Max(coreI, coreJ));

				_mutualReachabilityDistances[i, j] = mutualReachDist;
				_mutualReachabilityDistances[j, i] = mutualReachDist;
			}
		});
	}

	/// <summary>
	/// This is dense Prim, O(n^2), rooted at point 0. The matrix is complete, so every point is
	/// reached and the tree gets exactly n - 1 edges. The edge weight is the distance at the moment
	/// the point is taken into the tree.
	/// </summary>
	private void BuildMinimumSpanningTree()
	{
		int n = _provider.Count;
		_mst = new MinimumSpanningTree();

		// Prim's algorithm with mutual reachability distances
		var visited = new bool[n];
		var distances = new double[n];
		var parent = new int[n];

		for (int i = 0; i < n; i++)
		{
			distances[i] = double.MaxValue;
			parent[i] = -1;
		}
		// Starting value 0 makes point 0 the first vertex picked. Its parent stays -1, so it adds
		// no edge.
		distances[0] = 0;

		for (int count = 0; count < n; count++)
		{
			int u = -1;
			for (int i = 0; i < n; i++)
			{
				if (!visited[i])
				{
					if (u == -1 || distances[i] < distances[u])
					{
						u = i;
					}
				}
			}

			if (u == -1) break; // No more reachable vertices

			visited[u] = true;

			for (int v = 0; v < n; v++)
			{
				if (!visited[v] && _mutualReachabilityDistances[u, v] < distances[v])
				{
					parent[v] = u;
					distances[v] = _mutualReachabilityDistances[u, v];
				}
			}

			// The root has no parent. Every other vertex adds the edge that reached it, at the
			// cheapest weight found.
			if (parent[u] != -1)
			{
				_mst.AddEdge(parent[u], u, distances[u]);
			}
		}
	}

	private void BuildClusterHierarchy()
	{
		int n = _provider.Count;

		// Step 6 of Campello et al: full single-linkage dendrogram from the MST.
		var hierarchy = BuildSingleLinkageTree(n);

		// Step 7: collapse the dendrogram into the condensed cluster tree.
		int minClusterSize = Math.Max(2, _settings.MinClusterSize);
		_condensedTree = CondenseTree(hierarchy, n, minClusterSize);
		var stability = ComputeStability(_condensedTree, n);

		// Step 8: pick the most stable / fittest clusters.
		_selectedClusters = SelectClusters
		(
			_condensedTree,
			stability,
			n,
			_settings.ClusterSelectionMethod,
			_settings.AllowSingleCluster
		);
	}

	private int[] ExtractFlatClustering()
	{
		return LabelPoints(_condensedTree, _selectedClusters, _provider.Count);
	}

	// Edge of the condensed tree from a cluster (ids >= n) to a sub-cluster or a point (ids < n).
	private readonly struct CondensedEdge(int parent, int child, double lambdaVal, int childSize)
	{
		public int Parent { get; } = parent;
		public int Child { get; } = child;
		public double LambdaVal { get; } = lambdaVal; // 1 / distance at which they split off
		public int ChildSize { get; } = childSize;
	}

	/// <summary>
	/// HDBSCAN* step 6: single-linkage dendrogram. Each merge of two components
	/// becomes an internal node; the distances produced by Prim's MST, sorted
	/// ascending, serve as the level (distance) axis of each merge.
	/// </summary>
	private HierarchyNode[] BuildSingleLinkageTree(int n)
	{
		// Sort the minimum spanning tree edges by weight (level).
		var orderedEdges = _mst.GetEdges().OrderBy(e => e.Weight).ToList();

		// tree[i] is the merge that the union-find labels n + i. That is why hierarchy[node - n]
		// is used elsewhere, and why the last merge, 2n - 2, is the root.
		var tree = new HierarchyNode[orderedEdges.Count];
		var unionFind = new DendrogramUnionFind(n);

		for (int i = 0; i < orderedEdges.Count; i++)
		{
			var edge = orderedEdges[i];
			// Edges are merged by their current component roots, so Left and Right may be merge
			// ids (>= n) rather than points.
			int left = unionFind.FastFind(edge.From);
			int right = unionFind.FastFind(edge.To);

			tree[i] = new HierarchyNode
			{
				Left = left,
				Right = right,
				Distance = edge.Weight,
				Size = unionFind.Size(left) + unionFind.Size(right),
			};

			unionFind.Union(left, right);
		}

		return tree;
	}

	/// <summary>
	/// HDBSCAN* steps 7 and 7a: walk the dendrogram top-down and collapse it so
	/// that, wherever a component divides, only the children that are still
	/// large enough (>= minimum cluster size) survive as clusters. Smaller
	/// splits shrink the mother cluster, until the mother itself becomes too
	/// small and is closed off as a leaf. Splits where both halves are too
	/// small tear the whole component apart.
	/// </summary>
	private List<CondensedEdge> CondenseTree(HierarchyNode[] hierarchy, int n, int minClusterSize)
	{
		var result = new List<CondensedEdge>();
		if (hierarchy.Length == 0) return result;

		// These ids assume n >= 2. With fewer points the hierarchy is empty and the method has
		// already returned.
		int rootId = (2 * n) - 2;          // id of the last dendrogram node
		int nextLabel = n + 1;             // ids for freshly born clusters

		var relabel = new int[(2 * n) - 1];
		var ignore = new bool[(2 * n) - 1];
		relabel[rootId] = n; // root cluster keeps the lowest cluster id

		// BFS visits parents before children. So relabel[node] is always set before a child reads
		// it, and ignore is set before fallen-out nodes come up.
		foreach (int node in BfsFromHierarchy(hierarchy, rootId, n))
		{
			if (ignore[node] || node < n) continue;

			var current = hierarchy[node - n];
			int left = current.Left;
			int right = current.Right;
			// A merge at distance 0, such as between duplicate points, gets an infinite lambda.
			double lambda = current.Distance > 0 ? 1.0 / current.Distance : double.PositiveInfinity;

			int leftSize = left >= n ? hierarchy[left - n].Size : 1;
			int rightSize = right >= n ? hierarchy[right - n].Size : 1;

			if (leftSize >= minClusterSize && rightSize >= minClusterSize)
			{
				// True split: both children survive as new clusters.
				relabel[left] = nextLabel++;
				// New cluster ids grow in BFS order, so a sub-cluster always has a higher id than
				// its mother. SelectClusters depends on this.
				result.Add(new CondensedEdge(relabel[node], relabel[left], lambda, leftSize));

				relabel[right] = nextLabel++;
				result.Add(new CondensedEdge(relabel[node], relabel[right], lambda, rightSize));
			}
			else if (leftSize < minClusterSize && rightSize < minClusterSize)
			{
				// Both children too small: the whole component falls out.
				FallOut(hierarchy, left, n, relabel[node], lambda, ignore, result);
				FallOut(hierarchy, right, n, relabel[node], lambda, ignore, result);
			}
			else if (leftSize < minClusterSize)
			{
				// Only the left child too small: the mother survives on the right.
				relabel[right] = relabel[node];
				FallOut(hierarchy, left, n, relabel[node], lambda, ignore, result);
			}
			else
			{
				// Only the right child too small: the mother survives on the left.
				relabel[left] = relabel[node];
				FallOut(hierarchy, right, n, relabel[node], lambda, ignore, result);
			}
		}

		return result;
	}

	// Every point inside a subtree that did not make the cut simply falls out of
	// the mother cluster at the splitting level, including sub-splits below it.
	private static void FallOut(HierarchyNode[] hierarchy, int subtreeRoot, int n, int parentCluster, double lambda, bool[] ignore, List<CondensedEdge> result)
	{
		// Merge nodes are marked ignored too, so the main walk skips the rest of this subtree.
		foreach (int leaf in BfsFromHierarchy(hierarchy, subtreeRoot, n))
		{
			if (leaf < n)
			{
				result.Add(new CondensedEdge(parentCluster, leaf, lambda, 1));
			}
			ignore[leaf] = true;
		}
	}

	/// <summary>
	/// HDBSCAN* step 7b: stability of a cluster is the area of the life-lambda
	/// triangle swept by its points - sum(child_size * (lambda_child - lambda_birth)).
	/// </summary>
	private static Dictionary<int, double> ComputeStability(List<CondensedEdge> tree, int n)
	{
		var stability = new Dictionary<int, double>();
		if (tree.Count == 0) return stability;

		// The root cluster is n, the smallest parent id.
		int rootId = tree.Min(e => e.Parent);

		// The birth lambda of each in-tree cluster is the lambda at which it
		// detached from its mother.
		var birthLambda = new Dictionary<int, double>();
		foreach (var edge in tree)
		{
			if (edge.Child >= n)
			{
				birthLambda[edge.Child] = edge.LambdaVal;
			}
		}

		// A cluster that never detaches from its mother is alive from level 0.
		birthLambda[rootId] = 0.0;

		foreach (var edge in tree)
		{
			double birth = birthLambda.TryGetValue(edge.Parent, out var lambda) ? lambda : 0.0;

			if (!stability.ContainsKey(edge.Parent)) stability[edge.Parent] = 0.0;
			// For example, a child of size 3 leaving at lambda 0.5 from a cluster born at 0.2 adds
			// 3 * 0.3 = 0.9.
			stability[edge.Parent] += (edge.LambdaVal - birth) * edge.ChildSize;
		}

		return stability;
	}

	/// <summary>
	/// HDBSCAN* step 8: pick extracted clusters. Excess of Mass walks the
	/// cluster tree bottom-up - when the summed stability of its children
	/// exceeds the stability of the mother, the mother is deselected and takes
	/// over their summed stability, otherwise the mother is kept and all its
	/// descendants are deselected.
	/// Leaf clusters simply takes every childless cluster.
	/// </summary>
	private static HashSet<int> SelectClusters
	(
		List<CondensedEdge> tree,
		Dictionary<int, double> stability,
		int n,
		HdbscanClusterSelectionMethod method,
		bool allowSingleCluster
	)
	{
		// An empty tree gives no selection, so every point becomes noise.
		if (stability.Count == 0) return [];

		int rootId = tree.Min(e => e.Parent);

		// Direct sub-clusters (excluding point children) of every cluster.
		var clusterChildren = new Dictionary<int, List<int>>();
		foreach (var edge in tree)
		{
			if (edge.Child >= n)
			{
				if (!clusterChildren.TryGetValue(edge.Parent, out var kids))
				{
					kids = [];
					clusterChildren[edge.Parent] = kids;
				}
				kids.Add(edge.Child);
			}
		}

		if (method == HdbscanClusterSelectionMethod.LeafClusters)
		{
			// Leaf clusters are clusters with no sub-cluster children, whatever their stability.
			var selection = new HashSet<int>(stability.Keys.Where(c => !clusterChildren.ContainsKey(c)));
			if (!allowSingleCluster) selection.Remove(rootId);
			return selection;
		}

		// Excess of Mass: deepest clusters first (higher id = later born).
		var sortedClusters = stability.Keys.OrderByDescending(c => c).ToList();
		// Without the root in the list, the root can be neither selected nor compared with its
		// children.
		if (!allowSingleCluster) sortedClusters.Remove(rootId);

		var isSelected = sortedClusters.ToDictionary(c => c, _ => true);

		// Bottom-up stability propagation: a parent only inherits the summed
		// stability of its children if that is strictly better than its own,
		// in which case the parent itself is deselected.
		var propagatedStability = new Dictionary<int, double>(stability);

		foreach (int clusterId in sortedClusters)
		{
			double childStability = 0.0;
			if (clusterChildren.TryGetValue(clusterId, out var kids))
			{
				childStability = kids.Sum(kid => propagatedStability[kid]);
			}

			// TryGetValue leaves kids null for a childless cluster, so a leaf is always kept in
			// this pass.
			if (kids != null && childStability > propagatedStability[clusterId])
			{
				isSelected[clusterId] = false;
				propagatedStability[clusterId] = childStability;
			}
			else
			{
				// Deselect all descendants of the cluster we keep.
				foreach (int desc in BfsClusters(clusterChildren, clusterId))
				{
					if (desc != clusterId && isSelected.ContainsKey(desc))
					{
						isSelected[desc] = false;
					}
				}
			}
		}

		return new HashSet<int>(isSelected.Where(kv => kv.Value).Select(kv => kv.Key));
	}

	/// <summary>
	/// HDBSCAN* step 9: assign every point to its selected cluster;
	/// points whose branch collapsed outside any selected cluster are noise (-1).
	/// </summary>
	private static int[] LabelPoints(List<CondensedEdge> tree, HashSet<int> selectedClusters, int n)
	{
		var labels = new int[n];
		for (int i = 0; i < n; i++) labels[i] = -1;

		if (tree.Count == 0 || selectedClusters.Count == 0) return labels;

		var clusters = selectedClusters.OrderBy(c => c).ToList();

		var labelIndex = new Dictionary<int, int>();
		// Output labels 0..k-1 follow ascending cluster id.
		for (int i = 0; i < clusters.Count; i++) labelIndex[clusters[i]] = i;

		// Union-find over every id in the condensed tree, points and clusters alike.
		var unionFind = new LabelUnionFind(tree.Max(e => Math.Max(e.Parent, e.Child)) + 1);
		foreach (var edge in tree)
		{
			// Edges into selected clusters are skipped, so each selected cluster stays the root of
			// its own part. A point then finds its nearest selected ancestor, or an unselected
			// root.
			if (!selectedClusters.Contains(edge.Child))
			{
				unionFind.Union(edge.Parent, edge.Child);
			}
		}

		for (int point = 0; point < n; point++)
		{
			int cluster = unionFind.Find(point);
			labels[point] = selectedClusters.Contains(cluster) ? labelIndex[cluster] : -1;
		}

		return labels;
	}

	// breadth-first: parents appear before their children
	private static List<int> BfsFromHierarchy(HierarchyNode[] hierarchy, int root, int n)
	{
		var result = new List<int>();
		var queue = new Queue<int>();
		queue.Enqueue(root);

		while (queue.Count > 0)
		{
			int next = queue.Dequeue();
			result.Add(next);
			if (next >= n)
			{
				var node = hierarchy[next - n];
				queue.Enqueue(node.Left);
				queue.Enqueue(node.Right);
			}
		}

		return result;
	}

	private static IEnumerable<int> BfsClusters(Dictionary<int, List<int>> clusterChildren, int root)
	{
		var result = new List<int>();
		var queue = new Queue<int>();
		queue.Enqueue(root);

		while (queue.Count > 0)
		{
			int node = queue.Dequeue();
			result.Add(node);
			if (clusterChildren.TryGetValue(node, out var kids))
			{
				foreach (int kid in kids) queue.Enqueue(kid);
			}
		}

		return result;
	}

	// node above the leaves (indices >= n are in-tree nodes)
	private struct HierarchyNode
	{
		public int Left;
		public int Right;
		public double Distance;
		public int Size;
	}

	private ClusterResults BuildResults(int[] labels)
	{
		int n = _provider.Count;

		int groupCount = labels.Where(l => l >= 0).Distinct().Count();

		GroupMembership groups = new(_provider, groupCount);
		for (int i = 0; i < labels.Length; i++)
		{
			groups[i] = labels[i];
		}

		if (groupCount == 0)
		{
			return new ClusterResults
			{
				RecordCount = n,
				VariableCount = _provider[0].Variables.Length,
				GroupCount = 0,
				Clusters = [],
				Membership = groups
			};
		}

		var clusters = new double[groupCount][];
		// Labels are 0..groupCount-1 as LabelPoints assigns them, so each iteration writes its own
		// slot.
		Parallel.For(0, groupCount, new ParallelOptions
		{
			MaxDegreeOfParallelism = _engineConfiguration.MaxDegreeOfParallelism
		}, cluster =>
		{
			var clusterPoints = new List<double[]>();

			for (int i = 0; i < n; i++)
			{
				if (labels[i] == cluster)
				{
					clusterPoints.Add(_provider[i].Variables);
				}
			}

			if (clusterPoints.Count > 0)
			{
				var centroid = new double[_provider[0].Variables.Length];
				foreach (var point in clusterPoints)
				{
					for (int j = 0; j < centroid.Length; j++)
					{
						centroid[j] += point[j];
					}
				}
				for (int j = 0; j < centroid.Length; j++)
				{
					centroid[j] /= clusterPoints.Count;
				}
				clusters[cluster] = centroid;
			}
		});

		return new ClusterResults
		{
			RecordCount = n,
			VariableCount = _provider[0].Variables.Length,
			GroupCount = groupCount,
			Clusters = clusters,
			Membership = groups
		};
	}

	// monodirectional minimum spanning tree
	// guarantees V - 1 edges (not general)
	private class MinimumSpanningTree
	{
		public void AddEdge(int from, int to, double weight)
		{
			_edges.Add(new MSTEdge { From = from, To = to, Weight = weight });
		}

		public IEnumerable<MSTEdge> GetEdges()
		{
			return _edges;
		}

		private readonly List<MSTEdge> _edges = [];
	}

	private class MSTEdge
	{
		public int From { get; set; }
		public int To { get; set; }
		public double Weight { get; set; }
	}

	// Disjoint-set sized for the full 2n-1 dendrogram (leaves plus merge nodes).
	// Each merge consumes exactly one new label, so the labels of the n-1 merges
	// occupy [n, 2n-2], filling the array exactly.
	private class DendrogramUnionFind
	{
		private readonly int[] _parent;
		private readonly int[] _size;
		private int _nextLabel;

		public DendrogramUnionFind(int n)
		{
			_parent = new int[(2 * n) - 1];
			_size = new int[(2 * n) - 1];
			for (int i = 0; i < _parent.Length; i++) _parent[i] = -1;
			for (int i = 0; i < n; i++) _size[i] = 1;
			_nextLabel = n;
		}

		public int Size(int node) => _size[node];

		public int FastFind(int node)
		{
			// find root
			int root = node;
			while (_parent[root] != -1) root = _parent[root];

			// compress path
			while (_parent[node] != -1 && _parent[node] != root)
			{
				int next = _parent[node];
				_parent[node] = root;
				node = next;
			}

			return root;
		}

		/// <summary>
		/// a and b must be component roots. Both get the next fresh id, whose size is the sum of
		/// theirs.
		/// </summary>
		public void Union(int a, int b)
		{
			// both components merge into a fresh label
			_parent[a] = _nextLabel;
			_parent[b] = _nextLabel;
			_size[_nextLabel] = _size[a] + _size[b];
			_nextLabel++;
		}
	}

	private class LabelUnionFind
	{
		private readonly int[] _parent;

		public LabelUnionFind(int size)
		{
			_parent = new int[size];
			for (int i = 0; i < size; i++) _parent[i] = i;
		}

		public int Find(int x)
		{
			// Path halving: each step points x at its grandparent.
			while (_parent[x] != x)
			{
				_parent[x] = _parent[_parent[x]];
				x = _parent[x];
			}
			return x;
		}

		public void Union(int parent, int child)
		{
			int a = Find(parent), b = Find(child);
			// The root of the parent side stays the root of the merged set.
			if (a != b) _parent[b] = a;
		}
	}

	private readonly IClusteringDataProvider _provider;
	private readonly IHdbscanSettings _settings;
	private readonly IClusterEngineConfiguration _engineConfiguration;

	private double[][] _coreDistances;
	private double[,] _mutualReachabilityDistances;
	private MinimumSpanningTree _mst;
	private List<CondensedEdge> _condensedTree;
	private HashSet<int> _selectedClusters;
}
