/*
 * Dialog shown when a respondent being accumulated has the same internal respondent number as one
 * already accumulated. It shows a field-by-field grid of current and new values and lets the user
 * choose to overwrite, accumulate, combine or skip, optionally for all duplicates. Initialize
 * fills the grid, highlights differing rows, lays out the grid and preselects the controls from a
 * given action. The Continue and Quit handlers turn the user's choice back into Action, which the
 * caller reads after the dialog closes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using FarPoint.Win.Spread.Model;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[ExcludeFromCodeCoverage]
[SavesWindowStateInfo]
public partial class DuplicateRespondentsForm : Form
{
	/// <summary>
	/// Null until Initialize runs; it is the same object bound to the grid as its data model.
	/// </summary>
	public BaseSheetDataModel? DiffTable { get; private set; }
	public int RespondentNumber { get; private set; }
	/// <summary>
	/// Holds the preselected action from Initialize until Continue or Quit replaces it.
	/// </summary>
	public AccumulateDuplicateRespondentAction Action { get; private set; }

	public DuplicateRespondentsForm()
	{
		InitializeComponent();
		// Must follow InitializeComponent, because the spread control is created there.
		_duplicatesSpread.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
	}

	public void Initialize(int respondentNumber, BaseSheetDataModel diffTable, AccumulateDuplicateRespondentAction action)
	{
		RespondentNumber = respondentNumber;
		DiffTable = diffTable;
		Action = action;
		_duplicateWarningLabel.Text = $"The respondent that is about to be accumulated has the same internal respondent number as another respondent that has already been accumulated (sys_RespNum = {RespondentNumber} for both respondents).\n\nThe data differences between the two respondents have been marked in red.";
		// The grid reads column 0 as the field name, 1 as the current value and 2 as the new
		// value. Column 3 is a hidden flag, so the diff table needs at least four columns.
		_duplicatesSpread_Sheet.Models.Data = DiffTable;
		_duplicatesSpread_Sheet.Columns[0].Label = "Field";
		_duplicatesSpread_Sheet.Columns[1].Label = "Current";
		_duplicatesSpread_Sheet.Columns[2].Label = "New";
		//Hide the field so user cannot see it
		_duplicatesSpread_Sheet.Columns[3].Visible = false;
		//Setup header alignment on the columns
		var headerColumns = _duplicatesSpread_Sheet.Columns[0, 2];
		// The range [0, 2] covers the three visible columns, so the hidden flag column keeps
		// default alignment.
		headerColumns.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Bottom;
		headerColumns.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;

        for(int i=0; i<DiffTable.RowCount; i++)
        {
            // Column 3 is unboxed to bool, so a null or non-bool value throws. Rows flagged false
            // have both value cells painted red.
            if(!(bool)DiffTable.GetValue(i,3))
            {
                FarPoint.Win.Spread.Cell cell = _duplicatesSpread_Sheet.Cells[i, 1];
                cell.BackColor = System.Drawing.Color.Red;
                cell.ForeColor = System.Drawing.Color.White;

                cell = _duplicatesSpread_Sheet.Cells[i, 2];
                cell.BackColor = System.Drawing.Color.Red;
                cell.ForeColor = System.Drawing.Color.White;
            }
        }

        // Moves the grid to 5 px below the taller of the icon and the warning label, then grows it
        // by the distance moved. For example, oldY 33 and label bottom 100 give Y 105 and 72 px
        // more height.
        int oldY = _duplicatesSpread.Location.Y;
		_duplicatesSpread.Location = new System.Drawing.Point(_duplicatesSpread.Location.X, Math.Max(_warningPictureBox.Bottom + 5, _duplicateWarningLabel.Bottom + 5));
		_duplicatesSpread.Height += Math.Abs(_duplicatesSpread.Location.Y - oldY);
		// Example: a 568 px grid gives (568 - 25) / 3 = 181 px for each visible column.
		var newWidth = (_duplicatesSpread.Width - 25) / 3;
		_duplicatesSpread_Sheet.Columns[0].Width = newWidth;
		_duplicatesSpread_Sheet.Columns[1].Width = newWidth;
		_duplicatesSpread_Sheet.Columns[2].Width = newWidth;

		// Each "All" value also ticks the apply-all box. Any value not listed leaves every radio
		// button unchecked.
		switch (Action)
		{
			case AccumulateDuplicateRespondentAction.Combine:
				_combineRadioButton.Checked = true;
				break;
			case AccumulateDuplicateRespondentAction.CombineAll:
				_combineRadioButton.Checked = true;
				_applyAllCheckBox.Checked = true;
				break;
			case AccumulateDuplicateRespondentAction.Overwrite:
				_overwriteRadioButton.Checked = true;
				break;
			case AccumulateDuplicateRespondentAction.OverwriteAll:
				_overwriteRadioButton.Checked = true;
				_applyAllCheckBox.Checked = true;
				break;
			case AccumulateDuplicateRespondentAction.Accumulate:
				_accumulateRadioButton.Checked = true;
				break;
			case AccumulateDuplicateRespondentAction.AccumulateAll:
				_accumulateRadioButton.Checked = true;
				_applyAllCheckBox.Checked = true;
				break;
			case AccumulateDuplicateRespondentAction.Skip:
				_skipRadioButton.Checked = true;
				break;
			case AccumulateDuplicateRespondentAction.SkipAll:
				_skipRadioButton.Checked = true;
				_applyAllCheckBox.Checked = true;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The checked radio button picks the action pair, and the apply-all box picks its "All"
	/// member. With no radio checked, Action keeps the value from Initialize.
	/// </summary>
	private void OkButton_Click(object? sender, EventArgs e)
	{
		if (_overwriteRadioButton.Checked)
		{
			Action = _applyAllCheckBox.Checked ? AccumulateDuplicateRespondentAction.OverwriteAll : AccumulateDuplicateRespondentAction.Overwrite;
		}
		else if (_accumulateRadioButton.Checked)
		{
			Action = _applyAllCheckBox.Checked ? AccumulateDuplicateRespondentAction.AccumulateAll : AccumulateDuplicateRespondentAction.Accumulate;
		}
		else if (_combineRadioButton.Checked)
		{
			Action = _applyAllCheckBox.Checked ? AccumulateDuplicateRespondentAction.CombineAll : AccumulateDuplicateRespondentAction.Combine;
		}
		else if (_skipRadioButton.Checked)
		{
			Action = _applyAllCheckBox.Checked ? AccumulateDuplicateRespondentAction.SkipAll : AccumulateDuplicateRespondentAction.Skip;
		}

		if (Action == AccumulateDuplicateRespondentAction.Undefined)
		{
			// The dialog stays open so the user can pick an action and press Continue again.
			LighthouseApplicationSingleton.Instance.DialogService.Present("Please select an action to perform.", "Lighthouse Studio", UserInteractionOption.OK);
		}
		else
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}

	private void CancelButton_Click(object? sender, EventArgs e)
	{
		// DialogResult is not set here, so the caller tells this exit apart by Action being Quit.
		Action = AccumulateDuplicateRespondentAction.Quit;
		Close();
	}
}
