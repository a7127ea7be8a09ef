/*
 * Provides a WinForms navigation tree that draws nodes with a non-empty status as two lines (a
 * label over an indented status) and leaves every other node to default drawing. AddNode adds
 * root-level nodes that carry a panel page, a help context id and optional callbacks. Selecting a
 * node fires its Clicked callback. VerifySelectedNode, VerifyAllNodes and Save run the root nodes'
 * optional Verify and Save delegates, so callers can check pages before saving them.
 */
using BRASATEC.ZaldeVia.Classes;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public class NavigationTreeView : TreeView
    {
        private IContainer components;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NavigationTreeNode SelectedNavigationNode
        {
            // Yields null when nothing is selected or the selected node is a plain TreeNode.
            get { return this.SelectedNode as NavigationTreeNode; }
        }

        public NavigationTreeView()
        {
            this.InitializeComponent();
            // OwnerDrawText sends text drawing through OnDrawNode. With HideSelection off, the
            // selection stays visible after focus leaves the tree.
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.HideSelection = false;

            this.ShowLines = false;
            this.ShowRootLines = false;

            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        public NavigationTreeView(IContainer container) : this()
        {
            container.Add(this);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            var lighthouseNode = this.SelectedNavigationNode;

            // The callback receives the selected node itself as its argument.
            lighthouseNode.Clicked?.Invoke(lighthouseNode);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (e.Bounds.IsEmpty)
            {
                return;
            }

            var focused = (e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused;
            var selected = (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected;

            if (e.Node is NavigationTreeNode navigationTreeNode &&
                !string.IsNullOrEmpty(navigationTreeNode.Status))
            {
                // Label and status are each measured within half of the node's current height.
                var availableSize = new Size(e.Bounds.Width, e.Bounds.Height / 2);
                var labelSize = TextRenderer.MeasureText(e.Graphics, navigationTreeNode.Text, this.Font, availableSize);
                var statusSize = TextRenderer.MeasureText(e.Graphics, "    " + navigationTreeNode.Status, this.Font, availableSize);

                // ItemHeight applies to every node in the tree and here only grows. For example, a
                // 15 px label plus a 15 px status raises a 20 px height to 30 for all rows.
                this.ItemHeight = Math.Max(labelSize.Height + statusSize.Height, this.ItemHeight);

                var labelRect = new Rectangle(e.Bounds.Location, labelSize);
                // The status sits directly below the label at the node's own X. Its four leading
                // spaces give the visual indent.
                var statusRect = new Rectangle(e.Node.Bounds.X, e.Node.Bounds.Y + labelSize.Height, statusSize.Width, statusSize.Height);

                // Highlight colours apply only when the tree has focus and the node is selected.
                var labelColor = (focused && selected) ? SystemColors.HighlightText : e.Node.ForeColor;
                var statusColor = (focused && selected) ? Color.Gainsboro : Color.Gray;

                TextRenderer.DrawText(e.Graphics, navigationTreeNode.Text, this.Font, labelRect, labelColor, e.Node.BackColor);
                TextRenderer.DrawText(e.Graphics, "    " + navigationTreeNode.Status, this.Font, statusRect, statusColor, e.Node.BackColor);
            }
            else
            {
                // Nodes without a status are drawn entirely by the system.
                e.DrawDefault = true;
                base.OnDrawNode(e);
            }
        }

        public NavigationTreeNode AddNode(string key, string text, string helpContextId,
                                          BRASATEC.Desktop.WinForms.Core.MultiPanelPage multiPanelPage)
        {
            var result = new NavigationTreeNode()
            {
                Text = text,
                Name = key,
                Status = string.Empty,
                HelpContextId = helpContextId,
                PanelPage = multiPanelPage,
            };

            // Nodes go in at root level, which is the only level the verify and save loops below
            // visit.
            this.Nodes.Add(result);

            return result;
        }

        public bool VerifySelectedNode()
        {
            var lighthouseNode = this.SelectedNode as NavigationTreeNode;

            // An empty selection, or a node with no Verify delegate, counts as valid.
            return lighthouseNode?.Verify == null || lighthouseNode.Verify();
        }

        public bool VerifyAllNodes()
        {
            foreach (var node in this.Nodes)
            {
                // Stops at the first node whose Verify returns false, so later Verify delegates
                // are not run.
                if (node is NavigationTreeNode lighthouseNode &&
                    lighthouseNode.Verify != null &&
                    !lighthouseNode.Verify())
                {
                    return false;
                }
            }

            return true;
        }

        public void Save()
        {
            // The cast requires every root node to be a NavigationTreeNode; any other node type
            // throws InvalidCastException.
            foreach (var node in this.Nodes)
            {
                ((NavigationTreeNode)node).Save?.Invoke();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container created in InitializeComponent together with the control.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
