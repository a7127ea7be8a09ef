/*
 * Holds a plain tree of values with no checking or notification. Children are created through
 * AddChild, which links each one to its parent. Extension methods walk the tree from a node down
 * through its descendants or up through its ancestors, calling an action on each value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BRASATEC.Shared.TreeNodes
{
    public class TreeNode<T>
    {
        public TreeNode(T value)
        {
            Value = value;
        }

        public T Value { get; }
        public TreeNode<T> Parent { get; private set; }

        public ReadOnlyCollection<TreeNode<T>> Children => _children.AsReadOnly();
        public TreeNode<T> this[int i] => _children[i];

        public TreeNode<T> AddChild(T value)
        {
            var node = new TreeNode<T>(value) { Parent = this };
            _children.Add(node);
            return node;
        }
        public IEnumerable<TreeNode<T>> AddChildren(params T[] values)
        {
            var nodes = new List<TreeNode<T>>(values.Length);

            foreach (var value in values)
                nodes.Add(AddChild(value));

            return nodes;
        }
        public bool RemoveChild(TreeNode<T> node) => _children.Remove(node);
        public void RemoveAllChildren() => _children.Clear();

        /// <summary>
        /// Pre-order and lazy: the node's value comes first, then each child's subtree in insertion
        /// order.
        /// </summary>
        public IEnumerable<T> Flatten() => new[] {Value}.Concat(_children.SelectMany(x => x.Flatten()));

        private readonly List<TreeNode<T>> _children = new List<TreeNode<T>>();
    }

    static class TreeNodeExtensions
    {
        /// <summary>
        /// Visits this node, then each child's subtree depth-first, so recursion depth equals the
        /// tree height.
        /// </summary>
        public static void TraverseDown<T>(this TreeNode<T> node, Action<T> action)
        {
            action(node.Value);

            foreach (var child in node.Children)
                TraverseDown(child, action);
        }

        /// <summary>
        /// Visits the node, then its parent, and so on up to the root, where Parent is null and the
        /// recursion stops.
        /// </summary>
        public static void TraverseUp<T>(this TreeNode<T> node, Action<T> action)
        {
            action(node.Value);

            if (node.Parent != null)
                TraverseUp(node.Parent, action);
        }
    }
}
