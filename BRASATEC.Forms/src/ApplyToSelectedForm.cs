/*
 * Shows string options in a grid with a checkbox column and reports which ones the user ticked.
 * Callers set OptionHeader and Options before showing the dialog, then read SelectedOptions after
 * it returns OK. Column 0 of the grid holds the tick state and column 1 the option text, so both
 * properties read and write the grid cells directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Forms
{
	public partial class ApplyToSelectedForm : Form
	{
		public string OptionHeader
		{
			get { return colOption.HeaderText; }
			set { colOption.HeaderText = value; }
		}

		public string[] Options
		{
			set
			{
				// Null clears every row; otherwise there is one row per string, in array order,
				// with the text in column 1.
				if(value == null)
				{
					gridOptions.RowCount = 0;
				}
				else
				{
					gridOptions.RowCount = value.Length;

					for(int i = 0; i < value.Length; ++i)
					{
						gridOptions[1, i].Value = value[i];
					}
				}
			}
		}

		public string[] SelectedOptions
		{
			get
			{
				List<string> lstSelected = new List<string>();

				for(int i = 0; i < gridOptions.RowCount; ++i)
				{
					// A tick cell that was never set may hold null or DBNull, and both count as
					// unticked; ticked rows are returned in row order, and the result is an empty
					// array when nothing is ticked.
					if(!(gridOptions[0, i].Value is System.DBNull)	&&
						gridOptions[0, i].Value != null				&&
						(bool) gridOptions[0, i].Value)
					{
						lstSelected.Add((string) gridOptions[1, i].Value);
					}
				}

				return lstSelected.ToArray();
			}
		}

		public ApplyToSelectedForm()
		{
			InitializeComponent();

			// Replaces the plain "X" header with a checkbox header whose click sets every row's
			// tick to the header's state.
			BRASATEC.Desktop.WinForms.Core.DataGridViewCheckBoxHeaderCell cbHeaderCell = new BRASATEC.Desktop.WinForms.Core.DataGridViewCheckBoxHeaderCell();
			cbHeaderCell.OnCheckBoxClicked += new BRASATEC.Desktop.WinForms.Core.DataGridViewCheckBoxHeaderCellClickedHandler(Header_OnCheckBoxClicked);
			gridOptions.Columns[0].HeaderCell = cbHeaderCell;
		}

		private void Header_OnCheckBoxClicked(bool state)
		{
			if(gridOptions.RowCount == 0)
			{
				return;
			}

			gridOptions.BeginEdit(true);
			for(int iIndex = 0; iIndex < gridOptions.RowCount; ++iIndex)
			{
				if(gridOptions[0, iIndex].Selected == true)
				{
					gridOptions[0, iIndex].Selected = false;
				}

				gridOptions[0, iIndex].Value = state;
			}

			gridOptions.EndEdit();
		}

		private void OK_Click(object sender, EventArgs e)
		{
			DialogResult		= DialogResult.OK;
			Close();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			DialogResult		= DialogResult.Cancel;
			Close();
		}
	}
}
