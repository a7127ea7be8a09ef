namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class MaxDiffConstraintsView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaxDiffConstraintsView));
            _preferredItemListView = new System.Windows.Forms.ListView();
            _itemColumnHeader = new System.Windows.Forms.ColumnHeader();
            _prohibitedImageList = new System.Windows.Forms.ImageList(components);
            _deleteAllButton = new System.Windows.Forms.Button();
            _lessPreferredItemListView = new System.Windows.Forms.ListView();
            _lessPreferredItemLabel = new System.Windows.Forms.Label();
            _preferredItemLabel = new System.Windows.Forms.Label();
            _useScaleConstraintsCheckBox = new System.Windows.Forms.CheckBox();
            _itemConstraintsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _groupConstraintsGroupPanel = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            _itemConstraintsGroupPanel = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            _itemConstraintsTableLayoutPanel.SuspendLayout();
            _mainLayoutPanel.SuspendLayout();
            _groupConstraintsGroupPanel.SuspendLayout();
            _itemConstraintsGroupPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _preferredItemListView
            // 
            _preferredItemListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _preferredItemListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { _itemColumnHeader });
            _preferredItemListView.FullRowSelect = true;
            _preferredItemListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            _preferredItemListView.HideSelection = false;
            _preferredItemListView.Location = new System.Drawing.Point(3, 20);
            _preferredItemListView.Name = "_preferredItemListView";
            _preferredItemListView.Size = new System.Drawing.Size(286, 354);
            _preferredItemListView.SmallImageList = _prohibitedImageList;
            _preferredItemListView.TabIndex = 1;
            _preferredItemListView.UseCompatibleStateImageBehavior = false;
            _preferredItemListView.View = System.Windows.Forms.View.Details;
            _preferredItemListView.SelectedIndexChanged += ConstraintLeft_SelectedIndexChanged;
            // 
            // _itemColumnHeader
            // 
            _itemColumnHeader.Width = 357;
            // 
            // _prohibitedImageList
            // 
            _prohibitedImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("_prohibitedImageList.ImageStream");
            _prohibitedImageList.TransparentColor = System.Drawing.Color.Transparent;
            _prohibitedImageList.Images.SetKeyName(0, "constrained");
            // 
            // _deleteAllButton
            // 
            _deleteAllButton.Location = new System.Drawing.Point(3, 380);
            _deleteAllButton.Name = "_deleteAllButton";
            _deleteAllButton.Size = new System.Drawing.Size(89, 25);
            _deleteAllButton.TabIndex = 4;
            _deleteAllButton.Text = "Delete All";
            _deleteAllButton.Click += DeleteAll_Click;
            // 
            // _lessPreferredItemListView
            // 
            _lessPreferredItemListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _lessPreferredItemListView.CheckBoxes = true;
            _lessPreferredItemListView.FullRowSelect = true;
            _lessPreferredItemListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            _lessPreferredItemListView.HideSelection = false;
            _lessPreferredItemListView.Location = new System.Drawing.Point(295, 20);
            _lessPreferredItemListView.MultiSelect = false;
            _lessPreferredItemListView.Name = "_lessPreferredItemListView";
            _lessPreferredItemListView.Size = new System.Drawing.Size(286, 354);
            _lessPreferredItemListView.TabIndex = 3;
            _lessPreferredItemListView.UseCompatibleStateImageBehavior = false;
            _lessPreferredItemListView.View = System.Windows.Forms.View.List;
            _lessPreferredItemListView.ItemCheck += ConstraintRight_ItemCheck;
            // 
            // _lessPreferredItemLabel
            // 
            _lessPreferredItemLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _lessPreferredItemLabel.Location = new System.Drawing.Point(295, 0);
            _lessPreferredItemLabel.Name = "_lessPreferredItemLabel";
            _lessPreferredItemLabel.Size = new System.Drawing.Size(286, 17);
            _lessPreferredItemLabel.TabIndex = 2;
            _lessPreferredItemLabel.Text = "over the following item(s):";
            // 
            // _preferredItemLabel
            // 
            _preferredItemLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _preferredItemLabel.Location = new System.Drawing.Point(3, 0);
            _preferredItemLabel.Name = "_preferredItemLabel";
            _preferredItemLabel.Size = new System.Drawing.Size(286, 17);
            _preferredItemLabel.TabIndex = 0;
            _preferredItemLabel.Text = "Prefer this item:";
            // 
            // _useScaleConstraintsCheckBox
            // 
            _useScaleConstraintsCheckBox.AutoSize = true;
            _useScaleConstraintsCheckBox.Location = new System.Drawing.Point(10, 23);
            _useScaleConstraintsCheckBox.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            _useScaleConstraintsCheckBox.Name = "_useScaleConstraintsCheckBox";
            _useScaleConstraintsCheckBox.Size = new System.Drawing.Size(197, 17);
            _useScaleConstraintsCheckBox.TabIndex = 0;
            _useScaleConstraintsCheckBox.Text = "Constrain groups to a common scale";
            // 
            // _itemConstraintsTableLayoutPanel
            // 
            _itemConstraintsTableLayoutPanel.ColumnCount = 2;
            _itemConstraintsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _itemConstraintsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _itemConstraintsTableLayoutPanel.Controls.Add(_lessPreferredItemLabel, 1, 0);
            _itemConstraintsTableLayoutPanel.Controls.Add(_preferredItemLabel, 0, 0);
            _itemConstraintsTableLayoutPanel.Controls.Add(_lessPreferredItemListView, 1, 1);
            _itemConstraintsTableLayoutPanel.Controls.Add(_deleteAllButton, 0, 2);
            _itemConstraintsTableLayoutPanel.Controls.Add(_preferredItemListView, 0, 1);
            _itemConstraintsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _itemConstraintsTableLayoutPanel.Location = new System.Drawing.Point(10, 20);
            _itemConstraintsTableLayoutPanel.Name = "_itemConstraintsTableLayoutPanel";
            _itemConstraintsTableLayoutPanel.RowCount = 3;
            _itemConstraintsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _itemConstraintsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _itemConstraintsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _itemConstraintsTableLayoutPanel.Size = new System.Drawing.Size(584, 408);
            _itemConstraintsTableLayoutPanel.TabIndex = 0;
            // 
            // _mainLayoutPanel
            // 
            _mainLayoutPanel.ColumnCount = 1;
            _mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainLayoutPanel.Controls.Add(_groupConstraintsGroupPanel, 0, 1);
            _mainLayoutPanel.Controls.Add(_itemConstraintsGroupPanel, 0, 0);
            _mainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _mainLayoutPanel.Name = "_mainLayoutPanel";
            _mainLayoutPanel.RowCount = 2;
            _mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _mainLayoutPanel.Size = new System.Drawing.Size(600, 500);
            _mainLayoutPanel.TabIndex = 0;
            // 
            // _groupConstraintsGroupPanel
            // 
            _groupConstraintsGroupPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _groupConstraintsGroupPanel.BackColor = System.Drawing.SystemColors.Control;
            _groupConstraintsGroupPanel.Controls.Add(_useScaleConstraintsCheckBox);
            _groupConstraintsGroupPanel.Location = new System.Drawing.Point(3, 437);
            _groupConstraintsGroupPanel.Name = "_groupConstraintsGroupPanel";
            _groupConstraintsGroupPanel.ShowClose = false;
            _groupConstraintsGroupPanel.Size = new System.Drawing.Size(594, 60);
            _groupConstraintsGroupPanel.TabIndex = 1;
            _groupConstraintsGroupPanel.TabStop = false;
            _groupConstraintsGroupPanel.Text = "Group Constraints";
            // 
            // _itemConstraintsGroupPanel
            // 
            _itemConstraintsGroupPanel.BackColor = System.Drawing.SystemColors.Control;
            _itemConstraintsGroupPanel.Controls.Add(_itemConstraintsTableLayoutPanel);
            _itemConstraintsGroupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _itemConstraintsGroupPanel.Location = new System.Drawing.Point(3, 3);
            _itemConstraintsGroupPanel.Name = "_itemConstraintsGroupPanel";
            _itemConstraintsGroupPanel.Padding = new System.Windows.Forms.Padding(10, 7, 0, 0);
            _itemConstraintsGroupPanel.ShowClose = false;
            _itemConstraintsGroupPanel.Size = new System.Drawing.Size(594, 428);
            _itemConstraintsGroupPanel.TabIndex = 0;
            _itemConstraintsGroupPanel.TabStop = false;
            _itemConstraintsGroupPanel.Text = "Item Constraints";
            // 
            // MaxDiffConstraintsView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_mainLayoutPanel);
            Name = "MaxDiffConstraintsView";
            Size = new System.Drawing.Size(600, 500);
            HelpRequested += MaxDiffConstraints_HelpRequested;
            _itemConstraintsTableLayoutPanel.ResumeLayout(false);
            _mainLayoutPanel.ResumeLayout(false);
            _groupConstraintsGroupPanel.ResumeLayout(false);
            _groupConstraintsGroupPanel.PerformLayout();
            _itemConstraintsGroupPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList _prohibitedImageList;
        private System.Windows.Forms.ListView _preferredItemListView;
        private System.Windows.Forms.Button _deleteAllButton;
        private System.Windows.Forms.ListView _lessPreferredItemListView;
        private System.Windows.Forms.Label _lessPreferredItemLabel;
        private System.Windows.Forms.Label _preferredItemLabel;
        private System.Windows.Forms.ColumnHeader _itemColumnHeader;
        private System.Windows.Forms.CheckBox _useScaleConstraintsCheckBox;
        private System.Windows.Forms.TableLayoutPanel _itemConstraintsTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _mainLayoutPanel;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel _groupConstraintsGroupPanel;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel _itemConstraintsGroupPanel;
    }
}
