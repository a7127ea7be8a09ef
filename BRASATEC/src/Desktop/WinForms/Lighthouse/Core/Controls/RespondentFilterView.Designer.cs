using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    // PRQA S 3262 ++ // Partial class. Auto-generated.
    partial class RespondentFilterView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;


        private Button _manageFiltersButton;
        private BRASATEC.Desktop.WinForms.Core.DataGridView _filtersDataGridView;
        private TableLayoutPanel _tableLayoutPanel;
        private DataGridViewCheckBoxColumn _selectedColumn;
        private DataGridViewTextBoxColumn _nameColumn;
        private DataGridViewTextBoxColumn _logicColumn;
        private DataGridViewTextBoxColumn _commentColumn;
        private Label _filterSummaryLabel;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this._manageFiltersButton = new System.Windows.Forms.Button();
            this._filtersDataGridView = new BRASATEC.Desktop.WinForms.Core.DataGridView();
            this._selectedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._logicColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._commentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._filterSummaryLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._filtersDataGridView)).BeginInit();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _manageFiltersButton
            // 
            this._manageFiltersButton.Location = new System.Drawing.Point(3, 3);
            this._manageFiltersButton.Name = "_manageFiltersButton";
            this._manageFiltersButton.Size = new System.Drawing.Size(119, 25);
            this._manageFiltersButton.TabIndex = 0;
            this._manageFiltersButton.Text = "Manage Filters...";
            this._manageFiltersButton.UseVisualStyleBackColor = true;
            this._manageFiltersButton.Click += new System.EventHandler(this.ManageFilters_Click);
            // 
            // _filtersDataGridView
            // 
            this._filtersDataGridView.AllowUserToAddRows = false;
            this._filtersDataGridView.AllowUserToDeleteRows = false;
            this._filtersDataGridView.AllowUserToResizeRows = false;
            this._filtersDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this._filtersDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._filtersDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._selectedColumn,
            this._nameColumn,
            this._logicColumn,
            this._commentColumn});
            this._filtersDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._filtersDataGridView.GridColor = System.Drawing.SystemColors.Control;
            this._filtersDataGridView.Location = new System.Drawing.Point(3, 34);
            this._filtersDataGridView.Name = "_filtersDataGridView";
            this._filtersDataGridView.RowHeadersVisible = false;
            this._filtersDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._filtersDataGridView.ShowRowNumbers = false;
            this._filtersDataGridView.Size = new System.Drawing.Size(444, 263);
            this._filtersDataGridView.TabIndex = 1;
            this._filtersDataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.Filters_CurrentCellDirtyStateChanged);
            // 
            // _selectedColumn
            // 
            this._selectedColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._selectedColumn.HeaderText = "X";
            this._selectedColumn.Name = "_selectedColumn";
            this._selectedColumn.Width = 20;
            // 
            // _nameColumn
            // 
            this._nameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._nameColumn.HeaderText = "Name";
            this._nameColumn.Name = "_nameColumn";
            this._nameColumn.ReadOnly = true;
            this._nameColumn.Width = 60;
            // 
            // _logicColumn
            // 
            this._logicColumn.HeaderText = "Logic";
            this._logicColumn.Name = "_logicColumn";
            this._logicColumn.ReadOnly = true;
            this._logicColumn.Width = 120;
            // 
            // _commentColumn
            // 
            this._commentColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._commentColumn.HeaderText = "Comment";
            this._commentColumn.Name = "_commentColumn";
            this._commentColumn.ReadOnly = true;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this._tableLayoutPanel.Controls.Add(this._filtersDataGridView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._filterSummaryLabel, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._manageFiltersButton, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(600, 300);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _filterSummaryLabel
            // 
            this._filterSummaryLabel.AutoSize = true;
            this._filterSummaryLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._filterSummaryLabel.ForeColor = System.Drawing.SystemColors.Highlight;
            this._filterSummaryLabel.Location = new System.Drawing.Point(453, 31);
            this._filterSummaryLabel.Name = "_filterSummaryLabel";
            this._filterSummaryLabel.Size = new System.Drawing.Size(144, 269);
            this._filterSummaryLabel.TabIndex = 2;
            this._filterSummaryLabel.Text = "All respondents will be included.";
            // 
            // RespondentFilterView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "RespondentFilterView";
            this.Size = new System.Drawing.Size(600, 300);
            ((System.ComponentModel.ISupportInitialize)(this._filtersDataGridView)).EndInit();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
    // PRQA S 3262 --
}
