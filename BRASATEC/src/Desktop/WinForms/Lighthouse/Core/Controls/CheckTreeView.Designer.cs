using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public class CheckTreeView : UserControl
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private const int SettingsIcon = 0;
    private const int SettingsDisabledIcon = 1;
    private const int UnCheckedIcon = 2;
    private const int UnCheckedDisabledIcon = 3;
    private const int CheckedIcon = 4;
    private const int CheckedDisabledIcon = 5;
    private bool _eatNodeClick;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckTreeView));
        _treeView = new TreeView();
        _imageList = new ImageList(components);
        _nodeMenu = new ContextMenuStrip(components);
        _checkAllMenuItem = new ToolStripMenuItem();
        _uncheckAllMenuItem = new ToolStripMenuItem();
        _nodeMenu.SuspendLayout();
        SuspendLayout();
        // 
        // _treeView
        // 
        _treeView.Dock = DockStyle.Fill;
        _treeView.ImageIndex = 0;
        _treeView.ImageList = _imageList;
        _treeView.Location = new Point(0, 0);
        _treeView.Name = "_treeView";
        _treeView.SelectedImageIndex = 0;
        _treeView.Size = new Size(250, 250);
        _treeView.TabIndex = 0;
        _treeView.NodeMouseClick += CheckTreeView_NodeMouseClick;
        _treeView.MouseDown += CheckTreeView_MouseDown;
        // 
        // _imageList
        // 
        _imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("_imageList.ImageStream");
        _imageList.TransparentColor = Color.Transparent;
        _imageList.Images.SetKeyName(0, "gear-16.png");
        _imageList.Images.SetKeyName(1, "PropertiesDisabled16.ico");
        _imageList.Images.SetKeyName(2, "UnChecked2.ico");
        _imageList.Images.SetKeyName(3, "UnChecked2Disabled.ico");
        _imageList.Images.SetKeyName(4, "Checked2.ico");
        _imageList.Images.SetKeyName(5, "Checked2Disabled.ico");
        // 
        // _nodeMenu
        // 
        _nodeMenu.Items.AddRange(new ToolStripItem[] { _checkAllMenuItem, _uncheckAllMenuItem });
        _nodeMenu.Name = "mnuNode";
        _nodeMenu.ShowImageMargin = false;
        _nodeMenu.Size = new Size(113, 48);
        _nodeMenu.Text = "Node";
        // 
        // _checkAllMenuItem
        // 
        _checkAllMenuItem.Name = "_checkAllMenuItem";
        _checkAllMenuItem.Size = new Size(112, 22);
        _checkAllMenuItem.Text = "Check All";
        _checkAllMenuItem.Click += NodeCheckAll_Click;
        // 
        // _uncheckAllMenuItem
        // 
        _uncheckAllMenuItem.Name = "_uncheckAllMenuItem";
        _uncheckAllMenuItem.Size = new Size(112, 22);
        _uncheckAllMenuItem.Text = "Uncheck All";
        _uncheckAllMenuItem.Click += NodeUncheckAll_Click;
        // 
        // CheckTreeView
        // 
        Controls.Add(_treeView);
        Name = "CheckTreeView";
        Size = new Size(250, 250);
        _nodeMenu.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private TreeView _treeView;
    private ImageList _imageList;
    private ToolStripMenuItem _checkAllMenuItem;
    private ToolStripMenuItem _uncheckAllMenuItem;
    private ContextMenuStrip _nodeMenu;

    public CheckTreeView()
    {
        InitializeComponent();
        _eatNodeClick = false;
        _treeView.ImageList = _imageList;
    }

    public void Initialize(IEnumerable<CheckTreeViewNode> nodes)
    {
        _treeView.Nodes.Clear();
        _treeView.BeginUpdate();
        LoadTreeView(string.Empty, nodes.ToArray());

        if (_treeView.Nodes.Count > 0)
        {
            _treeView.SelectedNode = _treeView.Nodes[0];
        }

        _treeView.EndUpdate();
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<CheckTreeViewNode> CheckTreeViewNodes
    {
        get
        {
            var checkTreeViewNodes = new List<CheckTreeViewNode>();

            if (_treeView.Nodes.Count > 0)
            {
                SaveTreeView(_treeView.Nodes[0], checkTreeViewNodes);
            }

            return checkTreeViewNodes;
        }
    }

    private void NodeCheckAll_Click(object sender, EventArgs e)
    {
        if (IsCheckable(_treeView.SelectedNode) && !IsChecked(_treeView.SelectedNode))
        {
            SystemSounds.Beep.Play();
            return;
        }

        _treeView.BeginUpdate();
        CheckChildren(_treeView.SelectedNode, true);
        _treeView.EndUpdate();
    }

    private void NodeUncheckAll_Click(object sender, EventArgs e)
    {
        if (IsCheckable(_treeView.SelectedNode) && !IsChecked(_treeView.SelectedNode))
        {
            SystemSounds.Beep.Play();
            return;
        }

        _treeView.BeginUpdate();
        CheckChildren(_treeView.SelectedNode, false);
        _treeView.EndUpdate();
    }

    private void CheckTreeView_MouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            if (_treeView.HitTest(e.X, e.Y).Location != TreeViewHitTestLocations.Image)
            {
                if (_treeView.HitTest(e.X, e.Y).Location != TreeViewHitTestLocations.Label)
                {
                    _eatNodeClick = true;
                }
            }
        }
        else if (e.Button == MouseButtons.Right)
        {
            var showMenu = false;
            var hitTest = _treeView.HitTest(e.X, e.Y);

            if ((hitTest.Location == TreeViewHitTestLocations.Image) || (hitTest.Location == TreeViewHitTestLocations.Label))
            {
                var node = hitTest.Node;
                if (node != null && IsEnabled(node))
                {
                    _treeView.SelectedNode = node;
                    _nodeMenu.Show(this, e.X + 5, e.Y + 5);
                    showMenu = true;
                }
            }

            if (!showMenu)
            {
                _eatNodeClick = true;
                SystemSounds.Beep.Play();
            }
        }
    }

    private void CheckTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            return;
        }

        if (_eatNodeClick)
        {
            _eatNodeClick = false;
            return;
        }

        if (!IsEnabled(e.Node))
        {
            SystemSounds.Beep.Play();
            return;
        }

        if (IsCheckable(e.Node))
        {
            _treeView.BeginUpdate();
            var check = !IsChecked(e.Node);
            Check(e.Node, check);
            EnableChildren(e.Node, check);
            _treeView.EndUpdate();
        }
    }

    private void LoadTreeView(string parent, IList<CheckTreeViewNode> checkTreeViewNodes)
    {
        TreeNode AddCheckTreeViewNode(string d, string key, CheckTreeViewNode checkTreeViewNode)
        {
            TreeNode nParent = null;
            TreeNode node;
            if (d == "")
            {
                node = _treeView.Nodes.Add(key, checkTreeViewNode.Name);
            }
            else
            {
                nParent = _treeView.Nodes.Find(d, true)[0];
                node = nParent.Nodes.Add(key, checkTreeViewNode.Name);
            }

            if (checkTreeViewNode.CheckBox)
            {
                if (checkTreeViewNode.Checked)
                {
                    node.ImageIndex = CheckedIcon;
                    node.SelectedImageIndex = node.ImageIndex;
                }
                else
                {
                    node.ImageIndex = UnCheckedIcon;
                    node.SelectedImageIndex = node.ImageIndex;
                }
            }
            else
            {
                node.ImageIndex = SettingsIcon;
                node.SelectedImageIndex = node.ImageIndex;
            }

            var isEnabled = true;
            if (d != "")
            {
                if (!IsEnabled(nParent))
                {
                    isEnabled = false;
                }
                else
                {
                    if (IsCheckbox(nParent))
                    {
                        if (!IsChecked(nParent))
                        {
                            isEnabled = false;
                        }
                    }
                }
            }
            Enable(node, isEnabled);

            return node;
        }

        for (int i = 0; i < checkTreeViewNodes.Count; ++i)
        {
            var key = string.Format("{0}_{1}", parent, i + 1);
            TreeNode node = AddCheckTreeViewNode(parent, key, checkTreeViewNodes[i]);

            if (checkTreeViewNodes[i].Children.Count > 0)
            {
                LoadTreeView(key, checkTreeViewNodes[i].Children);
            }

            if (checkTreeViewNodes[i].Expanded)
            {
                node.Expand();
            }
            else
            {
                node.Collapse(false);
            }
        }
    }

    private void SaveTreeView(TreeNode node, IList<CheckTreeViewNode> checkTreeViewNodes)
    {
        while (node != null)
        {
            var checkTreeViewNode = new CheckTreeViewNode { Name = node.Text, CheckBox = IsCheckbox(node) };

            if (IsCheckbox(node))
            {
                checkTreeViewNode.Checked = IsChecked(node);
            }

            checkTreeViewNode.Expanded = node.IsExpanded;
            checkTreeViewNodes.Add(checkTreeViewNode);

            if (node.Nodes.Count > 0)
            {
                SaveTreeView(node.Nodes[0], checkTreeViewNode.Children);
            }

            node = node.NextNode;
        }
    }

    // checks all checkable children if check is true, unchecks all checkable children if check is false
    private void CheckChildren(TreeNode node, bool check)
    {
        if (node.Nodes.Count > 0)
        {
            foreach (TreeNode childNode in node.Nodes)
            {
                if (IsCheckable(childNode))
                {
                    Check(childNode, check);
                    EnableChildren(childNode, check);
                }

                CheckChildren(childNode, check);
            }
        }
    }

    // enables or disables all children to match enable
    private void EnableChildren(TreeNode node, bool enable)
    {
        // an unchecked checkbox keeps its children disabled
        if (enable && IsCheckbox(node) && !IsChecked(node))
        {
            return;
        }

        if (node.Nodes.Count > 0)
        {
            foreach (TreeNode childNode in node.Nodes)
            {
                if (IsEnabled(childNode) != enable)
                {
                    Enable(childNode, enable);
                    EnableChildren(childNode, enable);
                }
            }
        }
    }

    // check enabled node
    private void Check(TreeNode node, bool check)
    {
        if (check)
        {
            if (!IsChecked(node))
            {
                node.ImageIndex += 2;
                node.SelectedImageIndex = node.ImageIndex;
            }
        }
        else
        {
            if (IsChecked(node))
            {
                node.ImageIndex -= 2;
                node.SelectedImageIndex = node.ImageIndex;
            }
        }
    }

    // enable node
    private void Enable(TreeNode node, bool enable)
    {
        if (enable)
        {
            if (!IsEnabled(node))
            {
                node.ImageIndex--;
                node.SelectedImageIndex = node.ImageIndex;
            }
        }
        else
        {
            if (IsEnabled(node))
            {
                node.ImageIndex++;
                node.SelectedImageIndex = node.ImageIndex;
            }
        }
    }

    private bool IsCheckable(TreeNode node)
    {
        return ((node.ImageIndex == UnCheckedIcon) || (node.ImageIndex == CheckedIcon));
    }

    private bool IsCheckbox(TreeNode node)
    {
        return ((node.ImageIndex == UnCheckedIcon) || (node.ImageIndex == CheckedIcon) || (node.ImageIndex == UnCheckedDisabledIcon) || (node.ImageIndex == CheckedDisabledIcon));
    }

    private bool IsChecked(TreeNode node)
    {
        return ((node.ImageIndex == CheckedIcon) || (node.ImageIndex == CheckedDisabledIcon));
    }

    private bool IsEnabled(TreeNode node)
    {
        return ((node.ImageIndex % 2) == 0);
    }
}
