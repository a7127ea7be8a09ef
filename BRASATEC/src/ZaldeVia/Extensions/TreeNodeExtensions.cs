using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Extensions
{
	/// <summary>
	/// Extension methods for the <see cref="TreeNode" /> class.
	/// </summary>
	public static class TreeNodeExtensions
	{
		/// <summary>
		/// Search the tree nodes using a breadth first search, until a node is found with the name property
		/// set to <paramref name="name" />.
		/// </summary>
		/// <param name="treeNodeCollection">The tree node collection.</param>
		/// <param name="name">The name.</param>
		/// <returns>
		///  the tree node that matches the given name.
		/// </returns>
		public static TreeNode FindBreadthFirstSearch(this TreeNodeCollection treeNodeCollection, string name)
		{
			// Root-level nodes are matched before any children are queued, so the shallowest match
			// wins and, at equal depth, the earliest sibling wins.
			var toVisitQueue = new Queue<TreeNode>();

			foreach (TreeNode treeNode in treeNodeCollection)
			{
				if (treeNode.Name == name)
				{
					return treeNode;
				}

				toVisitQueue.Enqueue(treeNode);
			}

			while (toVisitQueue.Count > 0)
			{
				foreach (var childTreeNode in toVisitQueue.Dequeue().Nodes.Cast<TreeNode>())
				{
					if (childTreeNode.Name == name)
					{
						return childTreeNode;
					}

					toVisitQueue.Enqueue(childTreeNode);
				}
			}

			// Null means no node in any level has this name; the comparison is exact and
			// case-sensitive.
			return null;
		}

		/// <summary>
		/// Search the tree nodes using a breadth first search.
		/// </summary>
		/// <param name="rootTreeNode">The root tree node.</param>
		/// <returns>
		/// This root node and all descendents, sorted by the rules for <see cref="BreadthFirstSearch(TreeNode)" />.
		/// </returns>
		public static IEnumerable<TreeNode> BreadthFirstSearch(this TreeNode rootTreeNode)
		{
			var toVisitQueue = new Queue<TreeNode>();

			toVisitQueue.Enqueue(rootTreeNode);

			while (toVisitQueue.Count > 0)
			{
				var treeNode = toVisitQueue.Dequeue();

				// Iteration is lazy, so children are read only as enumeration reaches each node;
				// changing the tree while enumerating affects what is returned.
				yield return treeNode;

				foreach (var node in treeNode.Nodes)
				{
					toVisitQueue.Enqueue(node as TreeNode);
				}
			}
		}

		/// <summary>
		/// Search the tree nodes using a breadth first search.
		/// </summary>
		/// <param name="treeNodeCollection">The tree node collection.</param>
		/// <returns>
		/// This root tree node and all descendents, sorted by the rules for <see cref="BreadthFirstSearch(TreeNode)" />.
		/// </returns>
		public static IEnumerable<TreeNode> BreadthFirstSearch(this TreeNodeCollection treeNodeCollection)
		{
			var toVisitQueue = new Queue<TreeNode>();

			// All top-level nodes are queued first, so every root comes out before any child.
			foreach (var node in treeNodeCollection.Cast<TreeNode>())
			{
				toVisitQueue.Enqueue(node);
			}

			while (toVisitQueue.Count > 0)
			{
				var treeNode = toVisitQueue.Dequeue();

				yield return treeNode;

				foreach (var node in treeNode.Nodes)
				{
					toVisitQueue.Enqueue(node as TreeNode);
				}
			}
		}

		/// <summary>
		/// Search the tree nodes using a depth first search with a postOrder traversal.
		/// </summary>
		/// <param name="rootTreeNode">The root tree node.</param>
		/// <returns>
		/// This root node and all descendents, sorted by the rules for
		/// <see cref="DepthFirstSearchPostOrder(TreeNode)" />.
		/// </returns>
		public static IEnumerable<TreeNode> DepthFirstSearchPostOrder(this TreeNode rootTreeNode)
		{
			var toVisitQueue = new Stack<TreeNode>();
			var visitedQueue = new Stack<TreeNode>();

			toVisitQueue.Push(rootTreeNode);

			while (toVisitQueue.Count > 0)
			{
				// The node is peeked, not popped, so a parent stays on the stack until all its
				// children have been yielded.
				var currentTreeNode = toVisitQueue.Peek();

				if (currentTreeNode.Nodes.Count > 0)
				{
					// The visited stack marks a parent whose children are already pushed; seeing
					// it on top again means those children are done and the parent is yielded.
					if (visitedQueue.PeekOrDefault() != currentTreeNode)
					{
						visitedQueue.Push(currentTreeNode);

						// Children are pushed in reverse so they pop in their original order, for
						// example A, B, C yields A, B, C and then the parent.
						foreach (var childNode in currentTreeNode.Nodes.Cast<TreeNode>().Reverse())
							toVisitQueue.Push(childNode);

						continue;
					}
					else
					{
						visitedQueue.Pop();
					}
				}

				yield return currentTreeNode;
				toVisitQueue.Pop();
			}
		}

    /// <summary>
    /// The comparer.
    /// </summary>
    public static readonly TreeNodeComparer Comparer = new TreeNodeComparer();

    /// <summary>
    /// Sorts the nodes in the tree
    /// </summary>
    /// <param name="rootTreeNode">
    /// The root tree node.
    /// </param>
    /// <param name="comparer">
    /// Specific comparer, if <c>null</c> uses <see cref="Comparer"/>
    /// </param>
    public static void Sort(this TreeNode rootTreeNode, IComparer<TreeNode> comparer = null)
    {
      comparer ??= Comparer;

      var nodes = new TreeNode[rootTreeNode.Nodes.Count];
      rootTreeNode.Nodes.CopyTo(nodes, 0);

      // This is an unstable sort, so nodes with equal Text may change their relative order.
      Array.Sort(nodes, comparer.Compare);

      // Each index gets exactly one node, and each child subtree is sorted recursively within its
      // own branch.
      for (var i = 0; i < nodes.Length; i++)
      {
        rootTreeNode.Nodes[i] = nodes[i];
        rootTreeNode.Nodes[i].Sort(comparer);
      }
    }
  }

	/// <summary>
	/// A comparer to sort TreeViews.
	/// </summary>
	public class TreeNodeComparer : IComparer<TreeNode>
	{
		private static readonly NaturalStringComparer _naturalStringComparer = new NaturalStringComparer();

		/// <summary>
		/// Compares the specified tree nodes.
		/// </summary>
		/// <param name="x">
		/// The x.
		/// </param>
		/// <param name="y">
		/// The y.
		/// </param>
		/// <returns>
		/// Natural string comparison where <see cref="TreeNode.Text"/> is known, nulls are larger than non-nulls
		/// </returns>
		public int Compare(TreeNode x, TreeNode y)
		{
			if (x == null && y == null)
			{
				return 0;
			}

			if (x == null)
			{
				// Returning 1 for a null x sorts nulls after all non-null nodes.
				return 1;
			}

			if (y == null)
			{
				return -1;
			}

			// Natural comparison orders embedded numbers by value, so "Item 2" sorts before "Item
			// 10".
			return _naturalStringComparer.Compare(x.Text, y.Text);
		}
	}
}
