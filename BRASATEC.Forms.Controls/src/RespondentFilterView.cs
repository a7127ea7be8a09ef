/*
 * Two WinForms user controls edit survey respondent settings held in objects passed to Initialize.
 * RespondentFilterView shows each filter as a grid row of variable, comparator and numeric value.
 * LoadFilterInfo rebuilds the grid from the filter object while _loading is set, and each cell
 * edit writes its whole row back by row index. RespondentWeightMiniView fills a drop-down with a
 * "none" entry followed by the demographic labels, and stores the chosen position as the weighting
 * variable. The refresh methods read the objects stored by Initialize; called before it, the
 * failure is caught and the grid or drop-down stays empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data;


namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// RespondentFilterView class.
    /// </summary>
    public class RespondentFilterView : UserControl
    {
        private IDemographicVariableInfo _demographics;
        private IRespondentFilterInfo _respondentFilterInfo;
        /// <summary>
        /// Set while LoadFilterInfo fills the grid, so that gridFilters_CellValueChanged does not
        /// write the values being loaded back into the filter object.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RespondentFilterView" /> is read-only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if read-only; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly
        {
            get { return gridFilters.ReadOnly; }
            set { gridFilters.ReadOnly = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RespondentFilterView" /> class.
        /// </summary>
        public RespondentFilterView()
        {
            // Starts as an empty list because LoadFilterInfo calls Clear and Insert on it when
            // there are no demographic variables.
            _demoLabels = new List<BRASATEC.Forms.IndexedListBoxItem>();

            InitializeComponent();
            // Placed after InitializeComponent because colOperator is created there.
            BRASATEC.Forms.DataGridViewComboBoxHelper<RespondentFilterComparator>.CreateHelpers(ref colOperator, EnumerationExtensions.GetValues<RespondentFilterComparator>());
        }

        private List<BRASATEC.Forms.IndexedListBoxItem> _demoLabels;

        /// <summary>
        /// Initializes this control with the specified demographics and filters.
        /// </summary>
        /// <param name="demographics">The demographic information to use for filtering.</param>
        /// <param name="respfilters">The filter collection to populate.</param>
        public void Initialize(IDemographicVariableInfo demographics, IRespondentFilterInfo respfilters)
        {
            _demographics = demographics;
            _respondentFilterInfo = respfilters;
            LoadFilterInfo();
        }

        /// <summary>
        /// Refreshes the view by re-reading the filters.
        /// </summary>
        public void RefreshFilters()
        {
            LoadFilterInfo();
        }

        private void LoadFilterInfo()
        {
            try
            {
                _loading = true;
   
                // Clears the old rows before the variable column gets its new label list.
                gridFilters.RowCount = 0;

                // reload demo labels
                if (_demographics.DemographicVariables.Count() > 0)
                {
                    // Each label keeps its zero-based position as Index, and that Index is what
                    // the variable cell stores.
                    _demoLabels = _demographics.DemographicVariables.Select(v => v.Label).Select((l, i) => new BRASATEC.Forms.IndexedListBoxItem() { Index = i, Label = l }).ToList();
                }
                else
                {
                    _demoLabels.Clear();
                }
                // The blank entry with Index -1 goes in front, so the first real label still has
                // Index 0.
                _demoLabels.Insert(0, new BRASATEC.Forms.IndexedListBoxItem() { Index = -1, Label = string.Empty });
                colVariable.DataSource = _demoLabels;
                colVariable.ValueMember = "Index";
                colVariable.DisplayMember = "Label";

                int filterCount = _respondentFilterInfo.FilterCount;
                gridFilters.RowCount = filterCount;
                
                // fill grid cells
                if (filterCount > 0)
                {
                    for (int filter = 0; filter < filterCount; filter++)
                    {
                        int iVariable = 0;
                        RespondentFilterComparator op = RespondentFilterComparator.Equals;
                        // NaN means the filter has no value, and the value cell is then left
                        // empty.
                        double value = double.NaN;
                        _respondentFilterInfo.GetRespondentFilter(filter, ref iVariable, ref op, ref value);

                        // Filter variables are numbered from 1, so filter variable 3 is shown as
                        // label Index 2; a variable of 0 leaves the cell unset.
                        if (iVariable >= 1 && iVariable <= _demoLabels.Count) gridFilters[0, filter].Value = iVariable - 1;
                        gridFilters[1, filter].Value = op;
                        if (!Double.IsNaN(value))
                            gridFilters[2, filter].Value = value;
                    }
                }
                else
                {
                    // With no filters stored, one blank row is added. _loading is still set, so
                    // the Equals placed in it is not yet written to the filter object.
                    this.tsbtAdd_Click(null, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared even after a caught failure, so later edits are still written back.
                _loading = false;
            }
        }

        private void Demographics_DemographicFileChanged(object sender, EventArgs e)
        {
            LoadFilterInfo();
        }

        /// <summary>
        /// Reads all three cells of the edited row and writes the whole filter back. Grid rows and
        /// filters share indexes, and new rows only appear at the end, so a row past FilterCount is
        /// appended. Empty cells give variable 0, Equals and NaN.
        /// </summary>
        private void gridFilters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int row = e.RowIndex;
            // Row -1 is the header row.
            if (row == -1 || _loading) return;

            int variable = 0; // index of demographic metadata + 1
            if (gridFilters[0, row].Value != null && gridFilters[0, row].Value != DBNull.Value)
                  variable = ((int)gridFilters[0, row].Value) + 1;
            RespondentFilterComparator op = RespondentFilterComparator.Equals;
            if (gridFilters[1, row].Value != null && gridFilters[1, row].Value != DBNull.Value)
                op = (RespondentFilterComparator)gridFilters[1,row].Value;
            double value = double.NaN;
            if (gridFilters[2, row].Value != null && gridFilters[2, row].Value != DBNull.Value)
                value = Convert.ToDouble(gridFilters[2, row].Value);
            if (row < _respondentFilterInfo.FilterCount)
                _respondentFilterInfo.SetRespondentFilter(row, variable, op, value);
            else _respondentFilterInfo.AddRespondentFilter(variable, op, value);
        }

        private void gridFilters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commit the edit immediately unless only a minus sign has been typed
            if (gridFilters.CurrentCellAddress.Y != 2) return;
            // A lone "-" stays uncommitted because it cannot yet be converted to a number. Any
            // other text is committed at once, which raises CellValueChanged without waiting for
            // the cell to lose focus.
            if (String.Compare(gridFilters.CurrentCell.EditedFormattedValue.ToString(), "-") != 0)
                gridFilters.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void gridFilters_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // If we have a value in the column that can't be formatted, inform the user
            if (e.ColumnIndex != 2) return;
            if (String.Compare(gridFilters[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString(), "-") == 0)
            {
                // Only the lone "-" case is handled here: the exception is suppressed and the edit
                // is cancelled. Other data errors get the grid's default handling.
                e.ThrowException = false;
                e.Cancel = true;
                MessageBox.Show("The value field cannot be converted to a number.  Please type a valid number before continuing.",
                                "Invalid number", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void tsbtAdd_Click(object sender, EventArgs e)
        {
            gridFilters.RowCount++;
            // Setting this cell raises CellValueChanged. From the toolbar, _loading is clear, so a
            // filter of variable 0, Equals and NaN is appended at once. From LoadFilterInfo, it is
            // not.
            gridFilters[1, gridFilters.RowCount - 1].Value = RespondentFilterComparator.Equals;
        }

        private void tsbtRemove_Click(object sender, EventArgs e)
        {
            if (gridFilters.SelectedRows.Count == 0) return;
            if (MessageBox.Show("Are you sure you want to remove the selected filters?", "Remove filters",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Removes the highest index first so the lower selected indexes stay valid. For
                // example, with rows 1 and 3 selected, filter 3 is removed and then filter 1.
                foreach (int i in gridFilters.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderByDescending(x=>x).ToList())
                {
                    _respondentFilterInfo.RemoveRespondentFilter(i);
                }
                // Rebuilds the grid so row indexes match the filter object again.
                LoadFilterInfo();
            }
        }

        private void tsbtRefresh_Click(object sender, EventArgs e)
        {
            LoadFilterInfo();
        }

        private System.ComponentModel.IContainer components;
        private ToolStrip tools;
        private DataGridView gridFilters;
        private ToolStripButton tsbtAdd;
        private ToolStripButton tsbtRemove;
        private DataGridViewComboBoxColumn colVariable;
        private DataGridViewComboBoxColumn colOperator;
        private DataGridViewNumericTextBoxColumn colValue;
        private ToolStripButton tsbtRefresh;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RespondentFilterView));
            DataGridViewCellStyle operatorCellStyle = new DataGridViewCellStyle();
            this.tools = new ToolStrip();
            this.tsbtAdd = new ToolStripButton();
            this.tsbtRemove = new ToolStripButton();
            this.tsbtRefresh = new ToolStripButton();
            this.gridFilters = new DataGridView();
            this.colVariable = new DataGridViewComboBoxColumn();
            this.colOperator = new DataGridViewComboBoxColumn();
            this.colValue = new DataGridViewNumericTextBoxColumn();
            this.tools.SuspendLayout();
            ((ISupportInitialize)this.gridFilters).BeginInit();
            this.SuspendLayout();
            // 
            // tools
            // 
            this.tools.GripStyle = ToolStripGripStyle.Hidden;
            this.tools.Items.AddRange(new ToolStripItem[] { this.tsbtAdd, this.tsbtRemove, this.tsbtRefresh });
            this.tools.Location = new Point(0, 0);
            this.tools.Name = "tools";
            this.tools.Size = new Size(400, 25);
            this.tools.TabIndex = 0;
            this.tools.Text = "toolStrip1";
            // 
            // tsbtAdd
            // 
            this.tsbtAdd.Image = (Image)resources.GetObject("tsbtAdd.Image");
            this.tsbtAdd.ImageTransparentColor = Color.Magenta;
            this.tsbtAdd.Name = "tsbtAdd";
            this.tsbtAdd.Size = new Size(49, 22);
            this.tsbtAdd.Text = "Add";
            this.tsbtAdd.ToolTipText = "Add a new respondent filter";
            this.tsbtAdd.Click += new EventHandler(this.tsbtAdd_Click);
            // 
            // tsbtRemove
            // 
            this.tsbtRemove.Image = (Image)resources.GetObject("tsbtRemove.Image");
            this.tsbtRemove.ImageTransparentColor = Color.Magenta;
            this.tsbtRemove.Name = "tsbtRemove";
            this.tsbtRemove.Size = new Size(70, 22);
            this.tsbtRemove.Text = "Remove";
            this.tsbtRemove.ToolTipText = "Remove selected filters";
            this.tsbtRemove.Click += new EventHandler(this.tsbtRemove_Click);
            // 
            // tsbtRefresh
            // 
            this.tsbtRefresh.Alignment = ToolStripItemAlignment.Right;
            this.tsbtRefresh.Image = (Image)resources.GetObject("tsbtRefresh.Image");
            this.tsbtRefresh.ImageTransparentColor = Color.Magenta;
            this.tsbtRefresh.Name = "tsbtRefresh";
            this.tsbtRefresh.Size = new Size(66, 22);
            this.tsbtRefresh.Text = "Refresh";
            this.tsbtRefresh.Click += new EventHandler(this.tsbtRefresh_Click);
            // 
            // gridFilters
            // 
            this.gridFilters.AllowUserToAddRows = false;
            this.gridFilters.AllowUserToDeleteRows = false;
            this.gridFilters.AllowUserToResizeColumns = false;
            this.gridFilters.AllowUserToResizeRows = false;
            this.gridFilters.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            this.gridFilters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridFilters.Columns.AddRange(new DataGridViewColumn[] { this.colVariable, this.colOperator, this.colValue });
            this.gridFilters.Dock = DockStyle.Fill;
            this.gridFilters.GridColor = SystemColors.Control;
            this.gridFilters.Location = new Point(0, 25);
            this.gridFilters.Name = "gridFilters";
            this.gridFilters.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.gridFilters.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.gridFilters.ShowEditingIcon = false;
            this.gridFilters.Size = new Size(400, 275);
            this.gridFilters.TabIndex = 1;
            this.gridFilters.CellValueChanged += new DataGridViewCellEventHandler(this.gridFilters_CellValueChanged);
            this.gridFilters.CurrentCellDirtyStateChanged += new EventHandler(this.gridFilters_CurrentCellDirtyStateChanged);
            this.gridFilters.DataError += new DataGridViewDataErrorEventHandler(this.gridFilters_DataError);
            // 
            // colVariable
            // 
            this.colVariable.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colVariable.FlatStyle = FlatStyle.Flat;
            this.colVariable.HeaderText = "Variable";
            this.colVariable.Name = "colVariable";
            this.colVariable.Resizable = DataGridViewTriState.False;
            // 
            // colOperator
            // 
            this.colOperator.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            operatorCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colOperator.DefaultCellStyle = operatorCellStyle;
            this.colOperator.FlatStyle = FlatStyle.Flat;
            this.colOperator.HeaderText = "Operator";
            this.colOperator.Items.AddRange(new object[] { "=", "!=", ">", "<", ">=", "<=" });
            this.colOperator.MinimumWidth = 80;
            this.colOperator.Name = "colOperator";
            this.colOperator.Resizable = DataGridViewTriState.False;
            this.colOperator.Width = 80;
            // 
            // colValue
            // 
            this.colValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colValue.FillWeight = 1f;
            this.colValue.HeaderText = "Value";
            this.colValue.Locale = new CultureInfo("en-US");
            this.colValue.MinimumWidth = 80;
            this.colValue.Name = "colValue";
            this.colValue.Resizable = DataGridViewTriState.False;
            this.colValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colValue.Width = 80;
            // 
            // RespondentFilterView
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.gridFilters);
            this.Controls.Add(this.tools);
            this.Name = "RespondentFilterView";
            this.Size = new Size(400, 300);
            this.tools.ResumeLayout(false);
            this.tools.PerformLayout();
            ((ISupportInitialize)this.gridFilters).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// Drop-down selection of the respondent weighting variable.
    /// </summary>
    public class RespondentWeightMiniView : UserControl
    {
        private IDemographicVariableInfo DemographicData
        {
            get;
            set;
        }

        private IRespondentWeightInfo RespondentWeightInfo
        {
            get;
            set;
        }

        public string NoneText
        {
            get;
            set;
        }

        public RespondentWeightMiniView()
            : base()
        {
            InitializeComponent();
            // Set after InitializeComponent. A change made after Initialize only shows up at the
            // next refresh.
            this.NoneText = "Do not weight respondents";
        }

        public void Initialize(IDemographicVariableInfo demographics, IRespondentWeightInfo respweights)
        {
            DemographicData = demographics;
            RespondentWeightInfo = respweights;

            DemographicFileChanged(this, EventArgs.Empty);
        }

        public void RefreshWeights()
        {
            DemographicFileChanged(this, EventArgs.Empty);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The height is always forced to 21, whatever height is requested.
            base.SetBoundsCore(x, y, width, 21, specified);
        }

        private void cbVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RespondentWeightInfo != null)
            {
                // Position 0 is the "none" entry and position n is the nth label, so the stored
                // weighting variable is counted from 1.
                RespondentWeightInfo.WeightingVariable = cbVariable.SelectedIndex;
            }
        }

        private void DemographicFileChanged(object sender, EventArgs e)
        {
            try
            {
                cbVariable.Items.Clear();
                
                // With no variables the list stays empty, and the control is disabled below.
                if (DemographicData.DemographicVariables.Count() > 0)
                {
                    cbVariable.Items.Add(NoneText);
                    cbVariable.Items.AddRange(DemographicData.DemographicVariables.Select(v => v.Label).ToArray());

                    int weightVar = RespondentWeightInfo.WeightingVariable;
                    // Assigning SelectedIndex raises SelectedIndexChanged, so a stored index that
                    // is out of range is written back as 0.
                    if (weightVar >= 0 && weightVar < cbVariable.Items.Count)
                        cbVariable.SelectedIndex = weightVar;
                    else
                        cbVariable.SelectedIndex = 0;
                }
            }
            catch
            {
                // Any failure leaves an empty list, which disables the control.
                cbVariable.Items.Clear();
            }

            Enabled = cbVariable.Items.Count > 0;
        }

        private System.ComponentModel.IContainer components;
        private Label lblVariable;
        private ComboBox cbVariable;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblVariable = new Label();
            this.cbVariable = new ComboBox();
            this.SuspendLayout();
            // 
            // lblVariable
            // 
            this.lblVariable.AutoSize = true;
            this.lblVariable.Location = new Point(3, 3);
            this.lblVariable.Name = "lblVariable";
            this.lblVariable.Size = new Size(95, 13);
            this.lblVariable.TabIndex = 0;
            this.lblVariable.Text = "Weighting variable";
            // 
            // cbVariable
            // 
            this.cbVariable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbVariable.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbVariable.FormattingEnabled = true;
            this.cbVariable.Location = new Point(104, 0);
            this.cbVariable.Name = "cbVariable";
            this.cbVariable.Size = new Size(296, 21);
            this.cbVariable.TabIndex = 1;
            this.cbVariable.SelectedIndexChanged += new EventHandler(this.cbVariable_SelectedIndexChanged);
            // 
            // RespondentWeightMiniView
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.cbVariable);
            this.Controls.Add(this.lblVariable);
            this.Name = "RespondentWeightMiniView";
            this.Size = new Size(400, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
