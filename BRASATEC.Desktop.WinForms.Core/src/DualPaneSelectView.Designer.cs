namespace BRASATEC.Desktop.WinForms.Core
{
    partial class DualPaneSelectView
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
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.listBoxUnselected = new System.Windows.Forms.ListBox();
            this.listBoxSelected = new System.Windows.Forms.ListBox();
            this.panelSelButtons = new System.Windows.Forms.Panel();
            this.btUnselectAll = new System.Windows.Forms.Button();
            this.btSelectAll = new System.Windows.Forms.Button();
            this.btUnselect = new System.Windows.Forms.Button();
            this.btSelect = new System.Windows.Forms.Button();
            this.lblSelected = new System.Windows.Forms.Label();
            this.panelAvailable = new System.Windows.Forms.Panel();
            this.linkRefresh = new System.Windows.Forms.LinkLabel();
            this.lblAvailable = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.panelSelButtons.SuspendLayout();
            this.panelAvailable.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.listBoxUnselected, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.listBoxSelected, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.panelSelButtons, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblSelected, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.panelAvailable, 0, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(600, 400);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // listBoxUnselected
            // 
            this.listBoxUnselected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxUnselected.FormattingEnabled = true;
            this.listBoxUnselected.IntegralHeight = false;
            this.listBoxUnselected.Location = new System.Drawing.Point(0, 13);
            this.listBoxUnselected.Margin = new System.Windows.Forms.Padding(0);
            this.listBoxUnselected.Name = "listBoxUnselected";
            this.listBoxUnselected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxUnselected.Size = new System.Drawing.Size(275, 387);
            this.listBoxUnselected.Sorted = true;
            this.listBoxUnselected.TabIndex = 0;
            this.toolTip.SetToolTip(this.listBoxUnselected, "Double-click an item or select and use the \'>\' button to select an item");
            this.listBoxUnselected.DoubleClick += new System.EventHandler(this.BoxUnselected_DoubleClick);
            // 
            // listBoxSelected
            // 
            this.listBoxSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxSelected.FormattingEnabled = true;
            this.listBoxSelected.IntegralHeight = false;
            this.listBoxSelected.Location = new System.Drawing.Point(325, 13);
            this.listBoxSelected.Margin = new System.Windows.Forms.Padding(0);
            this.listBoxSelected.Name = "listBoxSelected";
            this.listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSelected.Size = new System.Drawing.Size(275, 387);
            this.listBoxSelected.Sorted = true;
            this.listBoxSelected.TabIndex = 1;
            this.toolTip.SetToolTip(this.listBoxSelected, "Double-click an item or select and use the \'<\' button to unselect an item");
            this.listBoxSelected.DoubleClick += new System.EventHandler(this.BoxSelected_DoubleClick);
            // 
            // panelSelButtons
            // 
            this.panelSelButtons.Controls.Add(this.btUnselectAll);
            this.panelSelButtons.Controls.Add(this.btSelectAll);
            this.panelSelButtons.Controls.Add(this.btUnselect);
            this.panelSelButtons.Controls.Add(this.btSelect);
            this.panelSelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSelButtons.Location = new System.Drawing.Point(275, 13);
            this.panelSelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panelSelButtons.Name = "panelSelButtons";
            this.panelSelButtons.Size = new System.Drawing.Size(50, 387);
            this.panelSelButtons.TabIndex = 2;
            this.panelSelButtons.Resize += new System.EventHandler(this.SelButtons_Resize);
            // 
            // btUnselectAll
            // 
            this.btUnselectAll.Location = new System.Drawing.Point(6, 231);
            this.btUnselectAll.Name = "btUnselectAll";
            this.btUnselectAll.Size = new System.Drawing.Size(38, 25);
            this.btUnselectAll.TabIndex = 3;
            this.btUnselectAll.Text = "<<";
            this.toolTip.SetToolTip(this.btUnselectAll, "Unselect all item(s)");
            this.btUnselectAll.UseVisualStyleBackColor = true;
            this.btUnselectAll.Click += new System.EventHandler(this.UnselectAll_Click);
            // 
            // btSelectAll
            // 
            this.btSelectAll.Location = new System.Drawing.Point(6, 138);
            this.btSelectAll.Name = "btSelectAll";
            this.btSelectAll.Size = new System.Drawing.Size(38, 25);
            this.btSelectAll.TabIndex = 0;
            this.btSelectAll.Text = ">>";
            this.toolTip.SetToolTip(this.btSelectAll, "Select all item(s)");
            this.btSelectAll.UseVisualStyleBackColor = true;
            this.btSelectAll.Click += new System.EventHandler(this.SelectAll_Click);
            // 
            // btUnselect
            // 
            this.btUnselect.Location = new System.Drawing.Point(6, 200);
            this.btUnselect.Name = "btUnselect";
            this.btUnselect.Size = new System.Drawing.Size(38, 25);
            this.btUnselect.TabIndex = 2;
            this.btUnselect.Text = "<";
            this.toolTip.SetToolTip(this.btUnselect, "Unselect the item(s)");
            this.btUnselect.UseVisualStyleBackColor = true;
            this.btUnselect.Click += new System.EventHandler(this.Unselect_Click);
            // 
            // btSelect
            // 
            this.btSelect.Location = new System.Drawing.Point(6, 169);
            this.btSelect.Name = "btSelect";
            this.btSelect.Size = new System.Drawing.Size(38, 25);
            this.btSelect.TabIndex = 1;
            this.btSelect.Text = ">";
            this.toolTip.SetToolTip(this.btSelect, "Select the item(s)");
            this.btSelect.UseVisualStyleBackColor = true;
            this.btSelect.Click += new System.EventHandler(this.Select_Click);
            // 
            // lblSelected
            // 
            this.lblSelected.AutoSize = true;
            this.lblSelected.Location = new System.Drawing.Point(328, 0);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(77, 13);
            this.lblSelected.TabIndex = 4;
            this.lblSelected.Text = "Selected Items";
            // 
            // panelAvailable
            // 
            this.panelAvailable.AutoSize = true;
            this.panelAvailable.Controls.Add(this.linkRefresh);
            this.panelAvailable.Controls.Add(this.lblAvailable);
            this.panelAvailable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAvailable.Location = new System.Drawing.Point(0, 0);
            this.panelAvailable.Margin = new System.Windows.Forms.Padding(0);
            this.panelAvailable.Name = "panelAvailable";
            this.panelAvailable.Size = new System.Drawing.Size(275, 13);
            this.panelAvailable.TabIndex = 5;
            // 
            // linkRefresh
            // 
            this.linkRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkRefresh.AutoSize = true;
            this.linkRefresh.Location = new System.Drawing.Point(231, 0);
            this.linkRefresh.Name = "linkRefresh";
            this.linkRefresh.Size = new System.Drawing.Size(44, 13);
            this.linkRefresh.TabIndex = 1;
            this.linkRefresh.TabStop = true;
            this.linkRefresh.Text = "Refresh";
            this.linkRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Refresh_LinkClicked);
            // 
            // lblAvailable
            // 
            this.lblAvailable.AutoSize = true;
            this.lblAvailable.Location = new System.Drawing.Point(0, 0);
            this.lblAvailable.Name = "lblAvailable";
            this.lblAvailable.Size = new System.Drawing.Size(78, 13);
            this.lblAvailable.TabIndex = 0;
            this.lblAvailable.Text = "Available Items";
            // 
            // DualPaneSelectView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(100, 100);
            this.Name = "DualPaneSelectView";
            this.Size = new System.Drawing.Size(600, 400);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panelSelButtons.ResumeLayout(false);
            this.panelAvailable.ResumeLayout(false);
            this.panelAvailable.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ListBox listBoxUnselected;
        private System.Windows.Forms.ListBox listBoxSelected;
        private System.Windows.Forms.Panel panelSelButtons;
        private System.Windows.Forms.Button btSelect;
        private System.Windows.Forms.Button btUnselect;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btSelectAll;
        private System.Windows.Forms.Button btUnselectAll;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Panel panelAvailable;
        private System.Windows.Forms.Label lblAvailable;
        private System.Windows.Forms.LinkLabel linkRefresh;
    }
}
