/*
 * Shows a grid of respondent filters, one row per filter with a demographic variable, a comparator
 * and a numeric value, and keeps it in step with an IRespondentFilterInfo. Initialize must run
 * first, because LoadFilterInfo reads both injected sources to rebuild the variable choices and
 * the rows. Edits flow back one cell at a time through Filters_CellValueChanged, which rewrites or
 * appends that row's filter. The _loading flag stops that write-back while the grid is being
 * rebuilt. Add appends a grid row with Equal preset, while Remove deletes from the filter info and
 * then reloads the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
	[ExcludeFromCodeCoverage]
	public class RespondentFilterView : UserControl
	{
		#region Public members

		/// <summary>
		/// Only the grid is affected; the toolbar buttons are left as they are.
		/// </summary>
		public bool ReadOnly
		{
			get => gridFilters.ReadOnly;
			set => gridFilters.ReadOnly = value;
		}

		public RespondentFilterView()
		{
			InitializeComponent();

			// Hands the operator column and every comparator value to the combo box helper.
			BRASATEC.Forms.DataGridViewComboBoxHelper<RespondentFilterComparator>.CreateHelpers(ref colOperator, EnumerationExtensions.GetValues<RespondentFilterComparator>());
		}

		/// <summary>
		/// Both fields start null, so this must run before RefreshFilters or any edit reaches the
		/// grid handlers.
		/// </summary>
		public void Initialize(IDemographicVariableInfo demographics, IRespondentFilterInfo respfilters)
		{
			_demographics = demographics;
			_respondentFilterInfo = respfilters;
			LoadFilterInfo();
		}

		public void RefreshFilters()
		{
			LoadFilterInfo();
		}
		#endregion

		#region Private members
		private IDemographicVariableInfo _demographics;
		private IRespondentFilterInfo _respondentFilterInfo;
		/// <summary>
		/// Choices bound to colVariable. Entry 0 is the blank item with Index -1, so a cell value
		/// is either the 0-based variable position or -1 for none.
		/// </summary>
		private List<IndexedListBoxItem> _demoLabels = [];
		/// <summary>
		/// True while LoadFilterInfo fills the grid, so Filters_CellValueChanged ignores those
		/// programmatic writes instead of pushing them back into the filter info.
		/// </summary>
		private bool _loading;

		private void LoadFilterInfo()
		{
			try
			{
				_loading = true;
				gridFilters.RowCount = 0;

				if (_demographics.DemographicVariables.Any())
				{
					_demoLabels = _demographics.DemographicVariables
						.Select(v => v.Label).Select((l, i) => new IndexedListBoxItem { Index = i, Label = l }).ToList();
				}
				else
				{
					_demoLabels.Clear();
				}

				// The blank entry lets a row show no variable, and it is saved as variable index
				// 0.
				_demoLabels.Insert(0, new IndexedListBoxItem { Index = -1, Label = string.Empty });
				colVariable.DataSource = _demoLabels;
				colVariable.ValueMember = "Index";
				colVariable.DisplayMember = "Label";

				int nFilters = _respondentFilterInfo.FilterCount;
				gridFilters.RowCount = nFilters;

				if (nFilters > 0)
				{
					for (int iRow = 0; iRow < nFilters; iRow++)
					{
						// Stored variable indices are 1-based, with 0 for none. For example, a
						// stored 3 shows the third variable as cell value 2.
						int demographicIndex = 0;
						RespondentFilterComparator comparison = 0;
						double filterValue = 0;
						_respondentFilterInfo.GetRespondentFilter(iRow, ref demographicIndex, ref comparison, ref filterValue);

						if (demographicIndex >= 1 && demographicIndex <= _demoLabels.Count)
						{
							gridFilters[0, iRow].Value = demographicIndex - 1;
						}
						gridFilters[1, iRow].Value = comparison;

						// NaN stands for an empty value and leaves the cell blank.
						if (!double.IsNaN(filterValue))
						{
							gridFilters[2, iRow].Value = filterValue;
						}
					}
				}
				else
				{
					// With no stored filters, one row preset to Equal is shown. Because _loading
					// is still set, nothing is stored until the user edits it.
					Add_Click(null, EventArgs.Empty);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Reset even after a swallowed exception, so later edits are still written back.
				_loading = false;
			}
		}

		private void Demographics_DemographicFileChanged(object sender, EventArgs e)
		{
			LoadFilterInfo();
		}

		private void Filters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			int rowIndex = e.RowIndex;
			// Changes to the header row and changes made during loading are not stored.
			if (rowIndex == -1 || _loading)
			{
				return;
			}

			int demographicIndex = 0;
			// Adjust for "None" label at front of demographic listing
			if (gridFilters[0, rowIndex].Value != null && gridFilters[0, rowIndex].Value != DBNull.Value)
			{
				// Blank entry -1 becomes 0, and position 2 becomes stored index 3.
				demographicIndex = (int)gridFilters[0, rowIndex].Value + 1;
			}

			RespondentFilterComparator comparator = 0;
			if (gridFilters[1, rowIndex].Value != null && gridFilters[1, rowIndex].Value != DBNull.Value)
			{
				comparator = (RespondentFilterComparator)gridFilters[1, rowIndex].Value;
			}

			// A blank value cell is saved as NaN, matching how LoadFilterInfo reads it back.
			double filterValue = double.NaN;
			if (gridFilters[2, rowIndex].Value != null && gridFilters[2, rowIndex].Value != DBNull.Value)
			{
				filterValue = Convert.ToDouble(gridFilters[2, rowIndex].Value);
			}

			// A row past the stored count, such as one added by Add_Click, is appended. For
			// example, with 2 stored filters an edit to row 2 calls AddRespondentFilter.
			if (rowIndex < _respondentFilterInfo.FilterCount)
			{
				_respondentFilterInfo.SetRespondentFilter(rowIndex, demographicIndex, comparator, filterValue);
			}
			else
			{
				_respondentFilterInfo.AddRespondentFilter(demographicIndex, comparator, filterValue);
			}
		}

		private void Filters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Only the value column commits on each keystroke, so the filter updates while the
			// number is typed. A lone dash cannot be parsed as a number yet.
			if (gridFilters.CurrentCellAddress.X != 2)
			{
				return;
			}

			// If the cell text is a dash, don't invoke the value changed event
			if (string.Compare(gridFilters.CurrentCell.EditedFormattedValue.ToString(), "-") != 0)
			{
				gridFilters.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		private void Filters_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Errors in other columns, and other texts in the value column, keep the grid's
			// default handling.
			if (e.ColumnIndex != 2)
			{
				return;
			}

			// If the cell text is a dash, set throw exception to false, cancel and present message to user
			if (string.Compare(gridFilters[e.ColumnIndex, e.RowIndex].EditedFormattedValue.ToString(), "-") == 0)
			{
				e.ThrowException = false;
				e.Cancel = true;
				MessageBox.Show(
					"The value field cannot be converted to a number.  Please type a valid number before continuing.",
					"Invalid number",
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
			}
		}

		private void Add_Click(object sender, EventArgs e)
		{
			// Only the grid grows here. The filter is appended once a value written to this row
			// reaches Filters_CellValueChanged outside loading.
			gridFilters.RowCount++;
			gridFilters[1, gridFilters.RowCount - 1].Value = RespondentFilterComparator.Equal;
		}

		private void Remove_Click(object sender, EventArgs e)
		{
			if (gridFilters.SelectedRows.Count == 0)
			{
				return;
			}

			if (MessageBox.Show("Are you sure you want to remove the selected filters?", "Remove filters",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			// descending order of selected filters
			var indices = gridFilters.SelectedRows.Cast<DataGridViewRow>()
				.Select(r => r.Index).OrderByDescending(x => x).ToList();

			// Removing the highest index first keeps lower indices valid. For selected rows 1 and
			// 3, removing 1 first would shift 3 to 2.
			foreach (int i in indices)
			{
				_respondentFilterInfo.RemoveRespondentFilter(i);
			}

			// Reload so the grid rows line up with the remaining filters again.
			LoadFilterInfo();
		}

		private void Refresh_Click(object sender, EventArgs e)
		{
			LoadFilterInfo();
		}
		#endregion

		#region Designer members
		private IContainer components;
		private ToolStrip tools;
		private BRASATEC.Desktop.WinForms.Core.DataGridView gridFilters;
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
			tools = new ToolStrip();
			tsbtAdd = new ToolStripButton();
			tsbtRemove = new ToolStripButton();
			tsbtRefresh = new ToolStripButton();
			gridFilters = new BRASATEC.Desktop.WinForms.Core.DataGridView();
			colVariable = new DataGridViewComboBoxColumn();
			colOperator = new DataGridViewComboBoxColumn();
			colValue = new DataGridViewNumericTextBoxColumn();
			tools.SuspendLayout();
			((ISupportInitialize)gridFilters).BeginInit();
			SuspendLayout();
			//
			// tools
			//
			tools.GripStyle = ToolStripGripStyle.Hidden;
			tools.Items.AddRange(new ToolStripItem[] { tsbtAdd, tsbtRemove, tsbtRefresh });
			tools.Location = new Point(0, 0);
			tools.Name = "tools";
			tools.Size = new Size(400, 25);
			tools.TabIndex = 0;
			tools.Text = "toolStrip1";
			//
			// tsbtAdd
			//
			tsbtAdd.Image = (Image)resources.GetObject("tsbtAdd.Image");
			tsbtAdd.ImageTransparentColor = Color.Magenta;
			tsbtAdd.Name = "tsbtAdd";
			tsbtAdd.Size = new Size(49, 22);
			tsbtAdd.Text = "Add";
			tsbtAdd.ToolTipText = "Add a new respondent filter";
			tsbtAdd.Click += Add_Click;
			//
			// tsbtRemove
			//
			tsbtRemove.Image = (Image)resources.GetObject("tsbtRemove.Image");
			tsbtRemove.ImageTransparentColor = Color.Magenta;
			tsbtRemove.Name = "tsbtRemove";
			tsbtRemove.Size = new Size(70, 22);
			tsbtRemove.Text = "Remove";
			tsbtRemove.ToolTipText = "Remove selected filters";
			tsbtRemove.Click += Remove_Click;
			//
			// tsbtRefresh
			//
			tsbtRefresh.Alignment = ToolStripItemAlignment.Right;
			tsbtRefresh.Image = (Image)resources.GetObject("tsbtRefresh.Image");
			tsbtRefresh.ImageTransparentColor = Color.Magenta;
			tsbtRefresh.Name = "tsbtRefresh";
			tsbtRefresh.Size = new Size(66, 22);
			tsbtRefresh.Text = "Refresh";
			tsbtRefresh.Click += Refresh_Click;
			//
			// gridFilters
			//
			gridFilters.AllowUserToAddRows = false;
			gridFilters.AllowUserToDeleteRows = false;
			gridFilters.AllowUserToResizeColumns = false;
			gridFilters.AllowUserToResizeRows = false;
			gridFilters.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			gridFilters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			gridFilters.Columns.AddRange(new DataGridViewColumn[] { colVariable, colOperator, colValue });
			gridFilters.Dock = DockStyle.Fill;
			gridFilters.GridColor = SystemColors.Control;
			gridFilters.Location = new Point(0, 25);
			gridFilters.Name = "gridFilters";
			gridFilters.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			gridFilters.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			gridFilters.ShowEditingIcon = false;
			gridFilters.Size = new Size(400, 275);
			gridFilters.TabIndex = 1;
			gridFilters.CellValueChanged += Filters_CellValueChanged;
			gridFilters.CurrentCellDirtyStateChanged += Filters_CurrentCellDirtyStateChanged;
			gridFilters.DataError += Filters_DataError;
			//
			// colVariable
			//
			colVariable.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			colVariable.FlatStyle = FlatStyle.Flat;
			colVariable.HeaderText = "Variable";
			colVariable.Name = "colVariable";
			colVariable.Resizable = DataGridViewTriState.False;
			//
			// colOperator
			//
			colOperator.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			operatorCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			colOperator.DefaultCellStyle = operatorCellStyle;
			colOperator.FlatStyle = FlatStyle.Flat;
			colOperator.HeaderText = "Operator";
			colOperator.Items.AddRange(new object[] { "=", "!=", ">", "<", ">=", "<=" });
			colOperator.MinimumWidth = 80;
			colOperator.Name = "colOperator";
			colOperator.Resizable = DataGridViewTriState.False;
			colOperator.Width = 80;
			//
			// colValue
			//
			colValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			colValue.FillWeight = 1f;
			colValue.HeaderText = "Value";
			colValue.Locale = new CultureInfo("en-US");
			colValue.MinimumWidth = 80;
			colValue.Name = "colValue";
			colValue.Resizable = DataGridViewTriState.False;
			colValue.SortMode = DataGridViewColumnSortMode.NotSortable;
			colValue.Width = 80;
			//
			// RespondentFilterView
			//
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			Controls.Add(gridFilters);
			Controls.Add(tools);
			Name = "RespondentFilterView";
			Size = new Size(400, 300);
			tools.ResumeLayout(false);
			tools.PerformLayout();
			((ISupportInitialize)gridFilters).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
