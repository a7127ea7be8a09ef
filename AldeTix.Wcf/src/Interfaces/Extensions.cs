/*
 * Helper extensions: PeekOrDefault for stacks, InvokeIfRequired for ToolStrip items, menu items
 * and WPF dispatcher objects, and lazy tree-node traversals. Each InvokeIfRequired runs the
 * delegate synchronously on the target's UI thread when called from another thread, otherwise
 * directly. A Func's result is returned through a captured local. The traversals yield nodes one
 * at a time and read a node's children only after yielding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AldeTix.Wcf.Interfaces
{
    internal static class StackExtensions
    {
        public static T PeekOrDefault<T>(this Stack<T> s)
        {
            // Returns default (null for reference types) on an empty stack instead of throwing;
            // the post-order traversals rely on this on their first check.
            return s.Count != 0 ? s.Peek() : default;
        }
    }

    public static class ToolStripItemExtensions
    {
        private static void IfRequired(this ToolStripItem toolStripMenuItem, Delegate method)
        {
            // The item must currently sit on a ToolStrip, which is the control whose thread is
            // checked; Control.Invoke blocks until the delegate has run.
            var control = (Control) toolStripMenuItem.GetCurrentParent();
            if (control.InvokeRequired)
            {
                control.Invoke(method);
            }
            else
            {
                method.DynamicInvoke();
            }
        }

        public static T InvokeIfRequired<T>(this ToolStripItem toolStripMenuItem, Func<T> method)
        {
            var retVal = default(T);
            // Because Invoke is synchronous, retVal is assigned before it is returned; wrapping
            // the Func in an Action lets one IfRequired serve both overloads.
            IfRequired(toolStripMenuItem, (Action) (() => { retVal = method(); }));
            return retVal;
        }

        public static void InvokeIfRequired(this ToolStripItem toolStripMenuItem, Action method)
        {
            IfRequired(toolStripMenuItem, method);
        }
    }

    public static class ToolStripMenuItemExtensions
    {
        private static void IfRequired(this ToolStripMenuItem toolStripMenuItem, Delegate method)
        {
            var control = (Control) toolStripMenuItem.GetCurrentParent();
            if (control.InvokeRequired)
            {
                control.Invoke(method);
            }
            else
            {
                method.DynamicInvoke();
            }
        }

        public static T InvokeIfRequired<T>(this ToolStripMenuItem toolStripMenuItem, Func<T> method)
        {
            var retVal = default(T);
            IfRequired(toolStripMenuItem, (Action) (() => { retVal = method(); }));
            return retVal;
        }

        public static void InvokeIfRequired(this ToolStripMenuItem toolStripMenuItem, Action method)
        {
            IfRequired(toolStripMenuItem, method);
        }
    }

    internal static class TreeViewExtensions
    {
        /// <summary>
        /// Level-order: A with children B and C, and D under B, yields A, B, C, D.
        /// </summary>
        public static IEnumerable<TreeNode> BreadthFirstSearch(this TreeNode node)
        {
            var tovisit = new Queue<TreeNode>();
            tovisit.Enqueue(node);
            while (tovisit.Count > 0)
            {
                var n = tovisit.Dequeue();
                yield return n;
                foreach (TreeNode c in n.Nodes) tovisit.Enqueue(c);
            }
        }

        public static IEnumerable<TreeNode> BreadthFirstSearch(this TreeNodeCollection root)
        {
            var tovisit = new Queue<TreeNode>();
            foreach (TreeNode c in root.Cast<TreeNode>()) tovisit.Enqueue(c);
            while (tovisit.Count > 0)
            {
                var n = tovisit.Dequeue();
                yield return n;
                foreach (TreeNode c in n.Nodes) tovisit.Enqueue(c);
            }
        }

        /// <summary>
        /// Children are pushed in reverse so the first child is popped first; the tree above yields
        /// A, B, D, C.
        /// </summary>
        public static IEnumerable<TreeNode> DepthFirstSearchPreOrder(this TreeNode node)
        {
            var tovisit = new Stack<TreeNode>();
            tovisit.Push(node);
            while (tovisit.Count > 0)
            {
                var n = tovisit.Pop();
                yield return n;
                foreach (TreeNode c in n.Nodes.Cast<TreeNode>().Reverse()) tovisit.Push(c);
            }
        }

        public static IEnumerable<TreeNode> DepthFirstSearchPreOrder(this TreeNodeCollection root)
        {
            var tovisit = new Stack<TreeNode>();
            // Roots are also pushed reversed, so the first root is visited first.
            foreach (TreeNode c in root.Cast<TreeNode>().Reverse()) tovisit.Push(c);
            while (tovisit.Count > 0)
            {
                var n = tovisit.Pop();
                yield return n;
                foreach (TreeNode c in n.Nodes.Cast<TreeNode>().Reverse()) tovisit.Push(c);
            }
        }

        /// <summary>
        /// A node with children is seen twice. The first time, it is marked in visited and its
        /// children are pushed above it. When it is on top again, visited's top is that node, so it
        /// is unmarked and yielded after all its descendants. The example tree yields D, B, C, A.
        /// </summary>
        public static IEnumerable<TreeNode> DepthFirstSearchPostOrder(this TreeNode node)
        {
            var tovisit = new Stack<TreeNode>();
            var visited = new Stack<TreeNode>();
            tovisit.Push(node);
            while (tovisit.Count > 0)
            {
                var n = tovisit.Peek();
                if (n.Nodes.Count > 0 && visited.PeekOrDefault() != n)
                {
                    visited.Push(n);
                    foreach (TreeNode c in n.Nodes.Cast<TreeNode>().Reverse()) tovisit.Push(c);
                    continue;
                }

                if (n.Nodes.Count > 0) visited.Pop();
                yield return n;
                tovisit.Pop();
            }
        }

        public static IEnumerable<TreeNode> DepthFirstSearchPostOrder(this TreeNodeCollection root)
        {
            var tovisit = new Stack<TreeNode>();
            var visited = new Stack<TreeNode>();
            foreach (TreeNode c in root.Cast<TreeNode>().Reverse()) tovisit.Push(c);
            while (tovisit.Count > 0)
            {
                var n = tovisit.Peek();
                if (n.Nodes.Count > 0 && visited.PeekOrDefault() != n)
                {
                    visited.Push(n);
                    foreach (TreeNode c in n.Nodes.Cast<TreeNode>().Reverse()) tovisit.Push(c);
                    continue;
                }

                if (n.Nodes.Count > 0) visited.Pop();
                yield return n;
                tovisit.Pop();
            }
        }
    }

    public static class WPFDispatcherInvokeExtensions
    {
        private static void IfRequired(this System.Windows.Threading.DispatcherObject dispatcherObject, Delegate method)
        {
            // CheckAccess is false on any thread other than the dispatcher's; Dispatcher.Invoke
            // then runs the delegate synchronously on the dispatcher's thread.
            if (!dispatcherObject.Dispatcher.CheckAccess())
                dispatcherObject.Dispatcher.Invoke(method);
            else
                method.DynamicInvoke();
        }

        public static T InvokeIfRequired<T>(this System.Windows.Threading.DispatcherObject dispatcherObject, Func<T> method)
        {
            var retVal = default(T);
            IfRequired(dispatcherObject, (Action)(() => { retVal = method(); }));
            return retVal;
        }

        public static void InvokeIfRequired(this System.Windows.Threading.DispatcherObject dispatcherObject, Action method)
        {
            IfRequired(dispatcherObject, method);
        }
    }
}
