/*
 * Exposes a WinForms TreeView to scripts as JintTreeNode wrappers: the selected node, the
 * top-level nodes, and three whole-tree orderings taken from traversal helpers over Control.Nodes.
 * Every read builds new wrapper objects, each linked back to this view. SelectNode finds a node by
 * walking a path of node texts one level at a time, moves to the UI thread itself when needed, and
 * leaves the selection unchanged if any segment is missing.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;

#pragma warning disable CA1851, CA1822

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsTreeView : BaseJintWinFormsControl<System.Windows.Forms.TreeView>
    {
        public JintWinFormsTreeView(System.Windows.Forms.TreeView treeview, string? key = null)
        {
            // Initialize gets no key here; the next two lines set Control and Key directly, so a
            // key passed by the caller is the one kept.
            Initialize(treeview);
            Control = treeview;
            Key = key ?? Name;
        }

        public JintTreeNode SelectedNode
        {
            // TestStack doesn't have node types, so we need to do this using the WinForms control.
            get => Control.InvokeIfRequired(() => new JintTreeNode(Control.SelectedNode, this));
            set =>
                Control.InvokeIfRequired(() =>
                {
                    // A disabled tree ignores the assignment.
                    if (Control.Enabled)
                        Control.SelectedNode = value.Control;
                });
        }

        public JintTreeNode[] Children
        {
            // Only the top-level nodes are wrapped, not their descendants.
            get => Control.InvokeIfRequired(() => Control.Nodes.Cast<TreeNode>().Select(n => new JintTreeNode(n, this)).ToArray());
        }

        /// <summary>
        /// Each of these three properties copies its traversal into a new array of wrappers, so
        /// later changes to the tree do not show up in arrays already returned.
        /// </summary>
        public JintTreeNode[] BreadthFirst => Control.InvokeIfRequired(() => Control.Nodes.BreadthFirstSearch().Select(n => new JintTreeNode(n, this)).ToArray());
        public JintTreeNode[] PreOrder => Control.InvokeIfRequired(() => Control.Nodes.DepthFirstSearchPreOrder().Select(n => new JintTreeNode(n, this)).ToArray());
        public JintTreeNode[] PostOrder => Control.InvokeIfRequired(() => Control.Nodes.DepthFirstSearchPostOrder().Select(n => new JintTreeNode(n, this)).ToArray());

        // Properties
        public override EJintControlType Type => EJintControlType.TREEVIEW;

        // Methods
        public void SelectNode(string fullpath)
        {
            // TestStack doesn't have node types, so we need to do this using the WinForms control.
            if (Control.InvokeRequired)
            {
                // Invoke blocks until the call made on the UI thread returns, so callers on other
                // threads see the selection already applied.
                Control.Invoke(new System.Action(() => SelectNode(fullpath)));
                return;
            }

            if (!Control.Enabled)
                return;

            // Focus the control
            Control.Focus();
            System.Windows.Forms.Application.DoEvents();

            // Select the root
            var nodePath = fullpath.Split(new string[] { Control.PathSeparator }, System.StringSplitOptions.None);
            TreeNode? selectedNode = null;
            var nodes = Control.Nodes;
            // Stops before the last segment, which is matched separately below. Each pass takes
            // the first node whose Text equals the segment exactly, so with duplicate texts the
            // earlier sibling wins.
            for (var i = 0; i < nodePath.Length - 1; i++)
            {
                // SelectedNode = n was amazingly slow, so just walk the tree
                selectedNode = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == nodePath[i]);
                // A missing intermediate segment ends the search and leaves the current selection
                // unchanged.
                if (selectedNode == null)
                    return;
                nodes = selectedNode.Nodes;
            }
            // An empty fullpath yields one empty segment, so only a root node with an empty Text
            // would match.
            selectedNode = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == nodePath[nodePath.Length - 1]);
            // The selection changes only when the final segment is found.
            if (selectedNode != null)
                Control.SelectedNode = selectedNode;
        }

        // Report
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"TreeView(\"{Key}\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine($"        BreadthFirst - array[TreeNode]: Get all TreeNodes in Breadth First Traversal order");
            builder.AppendLine($"        Children - array[TreeNode]: Get children TreeNodes beneath the root node");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        PostOrder - array[TreeNode]: Get all TreeNodes in Depth First Post Order Traversal order");
            builder.AppendLine($"        PreOrder - array[TreeNode]: Get all TreeNodes in Depth First Pre Order Traversal order");
            builder.AppendLine($"        SelectedNode - TreeNode: Get or set the selected tree node");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine($"        SelectNode(fullpath: string) - void: Select the node specified by the given path");
        }
    }
}
