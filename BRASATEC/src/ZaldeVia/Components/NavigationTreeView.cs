/*
 * Shows NavigationTreeNode entries in a tree, drawing a grey second line under any node whose
 * Status is set, and passes navigation events to the nodes. Selecting a node fires its click
 * event, VerifySelectedNode lets the current node veto leaving it, and Save passes a save call to
 * each root node. Native extended styles are added when the handle is created, and the
 * constructors switch on owner drawing so that OnDrawNode runs.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Components
{
	public class NavigationTreeView : TreeView
	{
        private System.ComponentModel.IContainer components;

		protected override void OnAfterSelect (TreeViewEventArgs e)
		{
			// The base call raises AfterSelect first, so its handlers see the new selection before
			// the node's click event fires.
			base.OnAfterSelect (e);
            SelectedNavigationNode.FireClickedEvent ();
		}
		public NavigationTreeView ()
		{
			InitializeComponent ();
            InitializeSettings();
        }
		/// <summary>
		/// Adding the control to the container lets the container dispose it along with its other
		/// components.
		/// </summary>
		public NavigationTreeView (IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add (this);
			InitializeComponent ();
            InitializeSettings();

        }

		/// <summary>
		/// Adds the node at the root only. An image index other than -1 takes precedence over an
		/// image key, and if the index is -1 and the key is null or empty, no image is set; the
		/// selected image follows the same rule. Example: imageIndex 2 with imageKey "doc" sets
		/// only ImageIndex 2.
		/// </summary>
		public NavigationTreeNode AddNode (string key = "", string text = "", string status = "", int imageIndex = -1, string imageKey = null, int selectedImageIndex = -1, string selectedImageKey = null)
		{
			NavigationTreeNode node = new NavigationTreeNode () {
				Text = text,
				Name = key,
                Status = status

            };
            if (imageIndex != -1)
            {
                node.ImageIndex = imageIndex;
            }
            else if (!string.IsNullOrEmpty(imageKey))
            {
                node.ImageKey = imageKey;
            }
            if (selectedImageIndex != -1)
            {
                node.SelectedImageIndex = selectedImageIndex;
            }
            else if (!string.IsNullOrEmpty(selectedImageKey))
            {
                node.SelectedImageKey = selectedImageKey;
            }

            this.Nodes.Add (node);
			return node;
		}

        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public NavigationTreeNode SelectedNavigationNode {
            get
            {
                // Returns null when nothing is selected or when the selected node is a plain
                // TreeNode.
                return this.SelectedNode as NavigationTreeNode;
            }
        }

        /// <summary>
        /// Called when the View is trying to change Page
        /// </summary>
        public bool VerifySelectedNode ()
        {
            NavigationTreeNode node = this.SelectedNode as NavigationTreeNode;
            if (node != null)
            {
                // Cancel starts false and OnVerify may set it, so the result is false only when
                // the node cancels; it is true when no navigation node is selected.
                TreeViewCancelEventArgs e = new TreeViewCancelEventArgs (this.SelectedNode, false, TreeViewAction.Unknown);

                node.OnVerify (e);

                return !e.Cancel;
            }
            else
            {
                return true;
            }
        }
        protected override void OnHandleCreated (EventArgs e)
        {
            const int TVS_EX_DOUBLEBUFFER = 0x0004;
            const int TVM_GETEXTENDEDSTYLE = 0x1100 + 45;
            const int TVM_SETEXTENDEDSTYLE = 0x1100 + 44;
            // Reads the current extended style bits and ORs in new ones, so styles already on the
            // native control are kept.
            int dwExStyle = (int)NativeMethods.SendMessage (Handle, TVM_GETEXTENDEDSTYLE, IntPtr.Zero, IntPtr.Zero);
            dwExStyle |= TVS_EX_DOUBLEBUFFER;
            dwExStyle |= 0x40;
            NativeMethods.SendMessage (Handle, TVM_SETEXTENDEDSTYLE, Handle, (IntPtr)dwExStyle);
            base.OnHandleCreated (e);
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        protected override void OnDrawNode (DrawTreeNodeEventArgs e)
        {
            if (e.Bounds.IsEmpty)
                return;
            bool isFocused = (System.Windows.Forms.TreeNodeStates.Focused & e.State) == System.Windows.Forms.TreeNodeStates.Focused;
            bool isSelected = (System.Windows.Forms.TreeNodeStates.Selected & e.State) == System.Windows.Forms.TreeNodeStates.Selected;
            NavigationTreeNode n = e.Node as NavigationTreeNode;
            if (n != null && !string.IsNullOrEmpty (n.Status))
            {
                // Each half of the row holds one line: the node text above and the status,
                // indented by four spaces, below.
                Size maxSize = new Size (e.Bounds.Width, e.Bounds.Height / 2);
                Size size = TextRenderer.MeasureText (e.Graphics, n.Text, Font, maxSize);
                Size nSize = TextRenderer.MeasureText (e.Graphics, "    " + n.Status, Font, maxSize);
                // ItemHeight applies to every row and can only grow here. Example: text and status
                // each 15 px high, with ItemHeight 20, raise it to 30.
                ItemHeight = Math.Max (size.Height + nSize.Height, ItemHeight);
                Rectangle textBounds = new Rectangle (e.Bounds.Location, size);
                Rectangle nTextBounds = new Rectangle (e.Node.Bounds.X, e.Node.Bounds.Y + size.Height, nSize.Width, nSize.Height);
                // Highlight colours are used only when the node is both selected and focused.
                Color textColor = (isFocused && isSelected) ? SystemColors.HighlightText : e.Node.ForeColor;
                Color nTextColor = (isFocused && isSelected) ? Color.Gainsboro : Color.Gray;
                TextRenderer.DrawText (e.Graphics, n.Text, Font, textBounds, textColor, e.Node.BackColor);
                TextRenderer.DrawText (e.Graphics, "    " + n.Status, Font, nTextBounds, nTextColor, e.Node.BackColor);
            }
            else
            {
                e.DrawDefault = true;
                base.OnDrawNode (e);
            }
        }

        private void InitializeSettings ()
        {
            try
            {
                // OwnerDrawText makes the control call OnDrawNode for each node's text. Any
                // exception from these setters is swallowed.
                DrawMode = TreeViewDrawMode.OwnerDrawText;
                HideSelection = false;
                ShowLines = false;
                ShowRootLines = false;
            }
            catch
            {
            }
        }
        internal void Save ()
        {
            // Casts each top-level node to NavigationTreeNode; this loop does not itself visit
            // child nodes.
            foreach (NavigationTreeNode n in this.Nodes)
            {
                n.OnSave (new EventArgs ());
            }
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            components = new System.ComponentModel.Container ();
        }
    }
}
