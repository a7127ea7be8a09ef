/*
 * Exposes one WinForms TreeNode as a scriptable control. The constructor stores the node and its
 * owning JintWinFormsTreeView. Every property and method then works through that tree view's
 * underlying control, using its InvokeIfRequired call and, for writes, its Enabled flag. Reads
 * return plain values or fresh JintTreeNode wrappers over related nodes (children, parent and
 * traversal results), all sharing the same tree view. Writes and actions run only while the tree
 * view is enabled, and they first focus it and pump pending messages with Application.DoEvents.
 */
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Linq;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    /// <summary>
    /// A TreeNode is not a Control, so this class cannot derive from BaseJintWinFormsControl like
    /// the other wrappers. It implements IJintControl directly and borrows the tree view's control
    /// for invocation.
    /// </summary>
    public class JintTreeNode : IJintControl
    {
        #region INITIALIZATION
        /// <summary>
        /// The wrapped node. It is read only inside lambdas passed to the tree view control's
        /// InvokeIfRequired.
        /// </summary>
        public readonly System.Windows.Forms.TreeNode Control;
        /// <summary>
        /// When key is null, the node's Name becomes the key.
        /// </summary>
        public JintTreeNode(System.Windows.Forms.TreeNode treenode, JintWinFormsTreeView treeview, string key = null)
        {
            this.Control = treenode;
            this.WinFormsTreeView = treeview;
            // This must run after WinFormsTreeView is assigned, because Name reads
            // WinFormsTreeView.Control. Swapping the two lines would dereference a null tree view.
            this.Key = key != null ? key : this.Name;
        }
        #endregion INITIALIZATION

        #region VARIABLES
        public bool Checked
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.Checked; }); 
            }
            set
            {
                // If the tree view is disabled, the assignment is silently dropped and Checked
                // keeps its old value. Otherwise the tree view is focused and pending messages are
                // processed before the check state changes.
                WinFormsTreeView.Control.InvokeIfRequired(() => { 
                    if (WinFormsTreeView.Control.Enabled)
                    { 
                        WinFormsTreeView.Control.Focus(); 
                        Application.DoEvents(); 
                        Control.Checked = value; 
                    } 
                });
            }
        }

        public bool Enabled
        {
            // This is the enabled state of the whole tree view, not of the node. The same flag
            // gates every setter and action here.
            get { return WinFormsTreeView.Enabled; }
        }

        public string FullPath
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.FullPath; }); 
            }
        }

        public int Index
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.Index; }); 
            }
        }

        public bool Expanded
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.IsExpanded; }); 
            }
            set
            {
                // Expanded = true calls Expand and false calls Collapse. As with Checked, nothing
                // happens while the tree view is disabled.
                WinFormsTreeView.Control.InvokeIfRequired(() => { 
                    if (WinFormsTreeView.Control.Enabled)
                    { 
                        WinFormsTreeView.Control.Focus(); 
                        Application.DoEvents(); 
                        if (value){ Control.Expand(); }
                        else{ Control.Collapse(); } 
                    } 
                });
            }
        }

        public bool IsSelected
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.IsSelected; }); 
            }
        }

        public bool IsVisible
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.IsVisible; }); 
            }
        }

        /// <summary>
        /// Fixed at construction: either the key passed in or the node's Name at that moment.
        /// </summary>
        public string Key { get; }

        public int Level
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.Level; }); 
            }
        }

        public string Name
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.Name; }); 
            }
        }

        public JintTreeNode[] Children
        {
            get { 
                // Each read builds a new array of new wrappers over the direct child nodes. No key
                // is passed, so each child's Key equals its Name, and repeated reads never return
                // the same wrapper instances.
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.Nodes.Cast<TreeNode>().Select(n => new JintTreeNode(n, WinFormsTreeView)).ToArray(); }); 
            }
        }

        public JintTreeNode[] BreadthNodes
        {
            get { 
                // The node order comes from the BreadthFirstSearch extension on the wrapped node.
                // Each resulting node gets a new keyless wrapper tied to the same tree view.
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.BreadthFirstSearch().Select(n => new JintTreeNode(n, WinFormsTreeView)).ToArray(); }); 
            }
        }

        public JintTreeNode[] PreOrderNodes
        {
            get { 
                // Same wrapping as BreadthNodes, but over the nodes yielded by
                // DepthFirstSearchPreOrder.
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.DepthFirstSearchPreOrder().Select(n => new JintTreeNode(n, WinFormsTreeView)).ToArray(); }); 
            }
        }

        public JintTreeNode[] PostOrderNodes
        {
            get { 
                // Same wrapping as BreadthNodes, but over the nodes yielded by
                // DepthFirstSearchPostOrder.
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.DepthFirstSearchPostOrder().Select(n => new JintTreeNode(n, WinFormsTreeView)).ToArray(); }); 
            }
        }
        
        public JintTreeNode Parent
        {
            get { 
                // Returns null for a top-level node, whose Parent is null. Otherwise it returns a
                // new wrapper around the parent.
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.Parent != null ? new JintTreeNode(Control.Parent, WinFormsTreeView) : null; }); 
            }
        }

        public string Text
        {
            get { 
                return WinFormsTreeView.Control.InvokeIfRequired(() => { return Control.Text; }); 
            }
        }

        /// <summary>
        /// The owning tree view wrapper. Its Control serves both for invocation and for the Enabled
        /// gate on every write.
        /// </summary>
        public JintWinFormsTreeView WinFormsTreeView { get; }
        
        public EJintControlType Type => EJintControlType.TREENODE;
        #endregion VARIABLES

        #region METHODS
        public void Click()
        {
            // A click is simulated by assigning this node to the tree view's SelectedNode. It is
            // skipped entirely while the tree view is disabled.
            WinFormsTreeView.Control.InvokeIfRequired(() => { 
                if (WinFormsTreeView.Control.Enabled)
                { 
                    WinFormsTreeView.Control.Focus(); 
                    Application.DoEvents(); 
                    WinFormsTreeView.Control.SelectedNode = Control; 
                } 
            });
        }
        
        public void EnsureVisible()
        {
            WinFormsTreeView.Control.InvokeIfRequired(() => { 
                if (WinFormsTreeView.Control.Enabled)
                {
                    WinFormsTreeView.Control.Focus(); 
                    Application.DoEvents(); 
                    // This runs only when the tree view is enabled, after focus and message
                    // processing.
                    Control.EnsureVisible();
                } 
            });
        }
        
        public void PrintInspectReport(System.Text.StringBuilder builder)
        {
            // The report is fixed help text; only Key varies between nodes. Because AppendLine
            // adds its own line break after the embedded "\r\n", each header line is followed by a
            // blank line.
            builder.AppendLine($"TreeNode(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        BreadthFirst - array[TreeNode]: Get all TreeNodes in Breadth First Traversal order");
            builder.AppendLine($"        Checked - boolean: Get or set whether the node is checked");
            builder.AppendLine($"        Children - array[TreeNode]: Get immediate children TreeNodes beneath the root node");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Expanded - boolean: Gets or sets whether this node position of this node is expanded or not");
            builder.AppendLine($"        FullPath - string: Get the path from the root to this node");
            builder.AppendLine($"        Index - integer: Get the position of this node in its parent node collection");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        PostOrder - array[TreeNode]: Get all TreeNodes in Depth First Post Order Traversal order");
            builder.AppendLine($"        PreOrder - array[TreeNode]: Get all TreeNodes in Depth First Pre Order Traversal order");
            builder.AppendLine($"        SelectedNode - TreeNode: Get or set the selected tree node");
            builder.AppendLine($"        Text - string: Get the control text");
            builder.AppendLine($"        TreeView - TreeView: Get the tree view where this node belongs");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine($"    Methods\r\n");
            builder.AppendLine($"        Click(void) - void: Click this node in the tree view");
            builder.AppendLine($"        EnsureVisible(void) - void: Ensure this node is visible expanding other nodes and scrolling the tree view as necessary");
        }
        #endregion METHODS
    }
}
