/*
 * Handles the events of a grid question settings dialog: switching tabs, changing the question
 * direction, changing the row and column lists, showing help, opening sub-editors, and closing the
 * dialog through Preview, OK or Cancel. All handlers work on the shared Question object and the
 * project in _lighthouseProject. The _ignoreEvents flag silences most handlers, and
 * _ignoreTabClickVerify with _previousTabPage lets a tab change be undone when a list fails to
 * verify. Question.Variables holds one setting per row or per column, whichever way the direction
 * points. The direction handler grows or shrinks that list to match, and it makes the form the
 * list extender of that side only, so inserted items add variables there. The label checkboxes and
 * combo boxes call one another in a chain, so each handler also refreshes the enable state of the
 * controls below it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class GridQuestionSettingsForm : Form, IPreviewableForm, IPredefinedListCtrlExtender
    {
        #region IPredefinedListCtrlExtender

        /// <summary>
        /// Called by a list control that has this form as its extender. It inserts a matching grid
        /// variable at the same index, which keeps Question.Variables in step with the list items
        /// on the side the question direction points to. A null extender becomes a new select
        /// variable. Any other extender is cast to IGridVariable and must implement it, or the cast
        /// throws InvalidCastException.
        /// </summary>
        void IPredefinedListCtrlExtender.InsertExtenderItem(int index, IListItemExtender listItemExtender)
        {
            if (listItemExtender == null)
            {
                listItemExtender = new GridVariableSelect();
            }
            Question.Variables.Insert(index, (IGridVariable)listItemExtender);
        }

        #endregion IPredefinedListCtrlExtender



        /// <summary>
        /// Finds the project question with the same name as Question and puts this form's Question
        /// object into that slot when the stored entry's hash code differs from Question's. The
        /// lookup matches by Name, so it depends on the name being the same in both.
        /// </summary>
        private void RestoreQuestionReference()
        {
            int index = _lighthouseProject.QuestionManager.IndexOf(x => x.Name == Question.Name);
            if (_lighthouseProject.QuestionManager[index].GetHashCode () != Question.GetHashCode())
            {
                _lighthouseProject.QuestionManager[index] = Question;
            }
        }

        /// <summary>
        /// Picks a help topic from the selected tab. Tabs not tested below keep the headers and
        /// footers topic, and the rows and columns tabs share one topic. Setting Handled stops the
        /// request from going on to parent controls.
        /// </summary>
        private void GridQuestionSettingsForm_HelpRequested(object? sender, HelpEventArgs hlpevent)
        {
            string strIndexTerm = "grid-question-headers-footers";
            if (_tabControl.SelectedTab == _rowsTabPage)
            {
                strIndexTerm = "grid-question-row-column-tab";
            }
            else if (_tabControl.SelectedTab == _columnsTabPage)
            {
                strIndexTerm = "grid-question-row-column-tab";
            }
            else if (_tabControl.SelectedTab == _formatTabPage)
            {
                strIndexTerm = "grid-question-format-tab";
            }
            else if (_tabControl.SelectedTab == _skipLogicTabPage)
            {
                strIndexTerm = "skip-logic";
            }
            HelpProvider.ShowHelpTopic(strIndexTerm);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Leaving the rows or columns tab first runs that list control's Verify. On failure,
        /// selection jumps back to the tab being left. On success, that list is saved before the
        /// tab change is kept.
        /// </summary>
        private void TabControl_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (!_ignoreTabClickVerify)
            {
                if (_previousTabPage == _rowsTabPage)
                {
                    if (!_rowsQuestionListUserControl.Verify())
                    {
                        // Setting SelectedTab below raises this handler again. The flag makes that
                        // nested call skip verification and list refresh, so a failed Verify
                        // neither loops nor saves. Example: leaving Rows for Format with a bad row
                        // list runs the nested call with SelectedTab = Rows, which sets
                        // _previousTabPage to Rows, and then this call returns.
                        _ignoreTabClickVerify = true;
                        _tabControl.SelectedTab = _rowsTabPage;
                        _ignoreTabClickVerify = false;
                        return;
                    }
                    _rowsQuestionListUserControl.Save();
                }
                else if (_previousTabPage == _columnsTabPage)
                {
                    if (!_columnQuestionListUserControl.Verify())
                    {
                        _ignoreTabClickVerify = true;
                        _tabControl.SelectedTab = _columnsTabPage;
                        _ignoreTabClickVerify = false;
                        return;
                    }
                    _columnQuestionListUserControl.Save();
                }
            }

            // Runs in the nested revert call as well, so _previousTabPage always ends up as the
            // tab actually on screen.
            _previousTabPage = _tabControl.SelectedTab;

            // The list of the tab being entered is refreshed, except during the nested revert,
            // where the tab's list is unchanged.
            if (!_ignoreTabClickVerify)
            {
                if (_tabControl.SelectedTab == _rowsTabPage)
                {
                    _rowsQuestionListUserControl.RefreshList();
                }
                else if (_tabControl.SelectedTab == _columnsTabPage)
                {
                    _columnQuestionListUserControl.RefreshList();
                }
            }
        }

        private void MobileAdaptationPictureBox_Click(object? sender, EventArgs e)
        {
            HelpProvider.ShowHelpTopic("grid-question-mobile-layout");
        }

        /// <summary>
        /// Index 0 means rows carry the question settings, and any other index means columns do.
        /// Both branches set which group boxes, labels and extender apply. Only a real change of
        /// Question.VariableDir asks the user and then grows or shrinks Question.Variables to the
        /// item count of the new side.
        /// </summary>
        private void QuestionDirectionComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Counts items for a list control. A constructed list is counted through its parent
            // predefined list from the project's ListManager. Any other list is cast to
            // PredefinedList. A null control or a constructed list with no parent counts 0. List
            // is dereferenced with the null-forgiving operator, so a control with no list throws.
            int GetListItemCount(QuestionListUserControl? questionListUserControl)
            {
                if (questionListUserControl != null)
                {
                    PredefinedList? predefinedList;
                    if (questionListUserControl.List!.ListType == QListType.Constructed)
                    {
                        predefinedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(questionListUserControl.List.Name);
                    }
                    else
                    {
                        predefinedList = (PredefinedList)questionListUserControl.List;
                    }
                    if (predefinedList != null)
                    {
                        return predefinedList.Count;
                    }
                }
                return 0;
            }

            // While _ignoreEvents is set, a combo change leaves Question and the layout untouched.
            if (_ignoreEvents)
            {
                return;
            }
            int rowListItemCount = GetListItemCount(_rowsQuestionListUserControl);
            int columnListItemCount = GetListItemCount(_columnQuestionListUserControl);
            if (_questionDirectionComboBox.SelectedIndex == 0)
            {
                _rowInfoGroupBox.Visible = true;
                _totalsRowGroupBox.Visible = false;
                _columnInfoGroupBox.Visible = false;
                _totalsColumnGroupBox.Visible = true;
                _rowsQuestionListUserControl.ListMembersGroupBoxText = "Row Label and Question Settings";
                _columnQuestionListUserControl.ListMembersGroupBoxText = "Column Labels";
                _mobileAdaptationLabel.Text = "Rows become separate questions on mobile";
                // Variables are reshaped only when the direction really changes. If it was already
                // Rows, only the layout and extender below are applied.
                if (Question.VariableDir == GridQuestionVariableDirection.Columns)
                {
                    // Equal counts need no resizing, so only confirmation is asked.
                    if (rowListItemCount == Question.Variables.Count)
                    {
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present("If you continue with this change all of the question settings that have thus far been associated with your columns will become associated with your rows.\n\nWould you like to change your Question Direction to rows?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.No)
                        {
                            // Setting the index back to 1 raises this handler again. That call
                            // takes the columns branch while VariableDir is still Columns, so it
                            // only restores the columns layout, with no prompt and no resizing.
                            _questionDirectionComboBox.SelectedIndex = 1;
                            return;
                        }
                    }
                    else if (rowListItemCount > Question.Variables.Count)
                    {
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present($"You currently have more rows than columns.  If you continue with this change, question settings that are currently associated with your columns will become associated with rows 1 through {Question.Variables.Count}, and all other rows will copy question settings from row {Question.Variables.Count}.\n\nWould you like to change your Question Direction to rows?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.No)
                        {
                            _questionDirectionComboBox.SelectedIndex = 1;
                            return;
                        }
                        // lastIndex is fixed at the last existing variable, so every added row
                        // gets a clone of that one setting. For example, 3 variables and 5 rows
                        // gives clones of variable 3 at positions 4 and 5. When there are no
                        // variables at all, lastIndex is -1 and plain select variables are added instead.
                        int lastIndex = Question.Variables.Count - 1;
                        for (int j = Question.Variables.Count; j < rowListItemCount; j++)
                        {
                            IGridVariable gridVariable;
                            if (lastIndex >= 0)
                            {
                                gridVariable = Question.Variables[lastIndex].Clone();
                            }
                            else
                            {
                                gridVariable = new GridVariableSelect();
                            }
                            Question.Variables.Add(gridVariable);
                        }
                    }
                    else if (rowListItemCount < Question.Variables.Count)
                    {
                        // With more columns than rows, the surplus trailing settings are deleted.
                        // Example: 5 variables and 3 rows removes variables 4 and 5.
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present($"You currently have more columns than rows.  If you continue with this change all question settings that are currently associated with columns will become associated with rows.  Question settings for column {rowListItemCount + 1} through column {Question.Variables.Count} will be deleted.\n\nWould you like to change your Question Direction to rows?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.No)
                        {
                            _questionDirectionComboBox.SelectedIndex = 1;
                            return;
                        }
                        // Removing from the end keeps the indices still to be visited valid. With
                        // 5 variables and 3 rows, k runs 4 then 3, leaving indices 0 to 2.
                        for (int k = Question.Variables.Count - 1; k >= rowListItemCount; k--)
                        {
                            Question.Variables.RemoveAt(k);
                        }
                    }
                    // The direction is switched only after Variables already has one entry per
                    // row. The totals checkbox and label move from the totals row controls to the
                    // totals column controls, since in rows mode the totals column group is the
                    // one shown.
                    Question.VariableDir = GridQuestionVariableDirection.Rows;
                    _totalColumnsCheckBox.CheckState = _totalsRowCheckBox.CheckState;
                    _totalsColumnLabelSyntaxEditor.Text = _totalsRowLabelSyntaxEditor.Text;
                    _rowDirectionPictureBox.Visible = true;
                    _columnDirectionPictureBox.Visible = false;
                }
                // Item text can be edited only for non-constructed lists. If the row list is null,
                // the previous setting stays.
                if (_rowsQuestionListUserControl.List != null)
                {
                    ((IPredefinedListCtrlExtender)this).AllowItemTextEdit = _rowsQuestionListUserControl.List.ListType != QListType.Constructed;
                }
                // Only the row list gets this form as extender, so items inserted there also
                // insert grid variables, and column inserts do not.
                _rowsQuestionListUserControl.PredefinedListCtrlExtender = this;
                _columnQuestionListUserControl.PredefinedListCtrlExtender = null;
                // Refreshes the row info labels for the rows already selected, as if they had just
                // been clicked.
                RowQuestionListUserControl_ListItemClick(_rowsQuestionListUserControl, new SelectedIndicesChangedEventArgs(_rowsQuestionListUserControl.SelectedListIndices));
                return;
            }
            // Columns branch, the mirror of the rows branch: column info and totals row are shown,
            // and columns carry the question settings.
            _rowInfoGroupBox.Visible = false;
            _totalsRowGroupBox.Visible = true;
            _columnInfoGroupBox.Visible = true;
            _totalsColumnGroupBox.Visible = false;
            _rowsQuestionListUserControl.ListMembersGroupBoxText = "Row Labels";
            _columnQuestionListUserControl.ListMembersGroupBoxText = "Column Label and Question Settings";
            _mobileAdaptationLabel.Text = "Columns become separate questions on mobile";
            // Resizing and prompting happen only when switching away from Rows.
            if (Question.VariableDir == GridQuestionVariableDirection.Rows)
            {
                if (columnListItemCount == Question.Variables.Count)
                {
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present("If you continue with this change all of the question settings that have thus far been associated with your rows will become associated with your columns.\n\nWould you like to change your Question Direction to columns?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.No)
                    {
                        // Reverting to index 0 re-enters this handler in the rows branch with
                        // VariableDir still Rows, so only the rows layout comes back.
                        _questionDirectionComboBox.SelectedIndex = 0;
                        return;
                    }
                }
                else if (columnListItemCount > Question.Variables.Count)
                {
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present($"You currently have more columns than rows.  If you continue with this change, question settings that are currently associated with your rows will become associated with columns 1 through {Question.Variables.Count}, and all other columns will copy question settings from column {Question.Variables.Count}.\n\nWould you like to change your Question Direction to columns?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.No)
                    {
                        _questionDirectionComboBox.SelectedIndex = 0;
                        return;
                    }
                    // As for rows: each added column clones the last existing variable, or gets a
                    // new select variable when there are none. Example: 2 variables and 4 columns
                    // appends two clones of variable 2.
                    int lastIndex = Question.Variables.Count - 1;
                    for (int j = Question.Variables.Count; j < columnListItemCount; j++)
                    {
                        IGridVariable gridVariable;
                        if (lastIndex >= 0)
                        {
                            gridVariable = Question.Variables[lastIndex].Clone();
                        }
                        else
                        {
                            gridVariable = new GridVariableSelect();
                        }
                        Question.Variables.Add(gridVariable);
                    }
                }
                else if (columnListItemCount < Question.Variables.Count)
                {
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present($"You currently have more rows than columns.  If you continue with this change all question settings that are currently associated with rows will become associated with columns.  Question settings for row {columnListItemCount + 1} through row {rowListItemCount} will be deleted.\n\nWould you like to change your Question Direction to columns?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question) == Desktop.Application.Abstractions.UserInteractionResult.No)
                    {
                        _questionDirectionComboBox.SelectedIndex = 0;
                        return;
                    }
                    // Trims trailing variables from the end down to the column count, so the
                    // remaining indices stay valid during removal.
                    for (int k = Question.Variables.Count - 1; k >= columnListItemCount; k--)
                    {
                        Question.Variables.RemoveAt(k);
                    }
                }
                // Direction flips after Variables matches the column count. The totals column
                // settings are copied into the totals row controls, which are the ones visible in
                // columns mode.
                Question.VariableDir = GridQuestionVariableDirection.Columns;
                _totalsRowCheckBox.CheckState = _totalColumnsCheckBox.CheckState;
                _totalsRowLabelSyntaxEditor.Text = _totalsColumnLabelSyntaxEditor.Text;
                _rowDirectionPictureBox.Visible = false;
                _columnDirectionPictureBox.Visible = true;
            }
            // Item text can be edited only for non-constructed lists. If the column list is null,
            // the previous setting stays.
            if (_columnQuestionListUserControl.List != null)
            {
                ((IPredefinedListCtrlExtender)this).AllowItemTextEdit = _columnQuestionListUserControl.List.ListType != QListType.Constructed;
            }
            // Only the column list now inserts grid variables through this form.
            _rowsQuestionListUserControl.PredefinedListCtrlExtender = null;
            _columnQuestionListUserControl.PredefinedListCtrlExtender = this;
            ColumnQuestionListUserControl_ListItemClick(_columnQuestionListUserControl, new SelectedIndicesChangedEventArgs(_columnQuestionListUserControl.SelectedListIndices));
        }

        /// <summary>
        /// Records the new row list by name and updates the randomization controls, which differ
        /// for constructed lists.
        /// </summary>
        private void RowQuestionListUserControl_ListChange(object? sender, QuestionListUserControl.ListChangedEventArgs e)
        {
            if (!_ignoreEvents)
            {
                Question.RowListName = e.NewListName;
                UpdateRowRandomizationUI(e.NewListType);
            }
        }

        /// <summary>
        /// Summarizes the grid variables of the selected rows in the row info labels. It runs only
        /// when rows carry the settings, since only then do row indices index Question.Variables
        /// directly. An index past the end of Variables throws.
        /// </summary>
        private void RowQuestionListUserControl_ListItemClick(object? sender, SelectedIndicesChangedEventArgs e)
        {
            if (_ignoreEvents)
            {
                return;
            }
            // The selected indices are materialized once, so Count and indexing below read the
            // same snapshot.
            var selectedIndices = e.SelectedIndices.ToList ();
            if (Question.VariableDir == GridQuestionVariableDirection.Columns)
            {
                return;
            }
            if (selectedIndices.Count == 0)
            {
                _rowInfoTypeLabel.Text = "Type: <No rows selected>";
                _rowInfoRequiredLabel.Text = "Required: <No rows selected>";
                _rowInfoErrorNameLabel.Text = "Error Name: <No rows selected>";
                return;
            }
            // Each further selected variable is compared with the first one, and a single
            // difference clears the matching flag. Example: rows 0 and 2 with types Select and
            // Numeric give "Multiple types", and if both are Required they still show "Required:
            // Yes".
            bool allSameType = true;
            bool allSameRequired = true;
            bool allSameErrorName = true;
            IGridVariable gridVariable = Question.Variables[selectedIndices[0]];
            for (int i = 1; i < selectedIndices.Count; i++)
            {
                int index = selectedIndices[i];
                if (gridVariable.VariableType != Question.Variables[index].VariableType)
                {
                    allSameType = false;
                }
                if (gridVariable.Required != Question.Variables[index].Required)
                {
                    allSameRequired = false;
                }
                if (gridVariable.ErrorString != Question.Variables[index].ErrorString)
                {
                    allSameErrorName = false;
                }
            }
            if (allSameType)
            {
                // A type not named in these cases leaves the label text as it was.
                switch (gridVariable.VariableType)
                {
                    case GridVariableInputType.CONSTANT_SUM:
                        _rowInfoTypeLabel.Text = "Type: Constant Sum";
                        break;
                    case GridVariableInputType.Numeric:
                        _rowInfoTypeLabel.Text = "Type: Numeric";
                        break;
                    case GridVariableInputType.OPEN_END:
                        _rowInfoTypeLabel.Text = "Type: Open-end";
                        break;
                    case GridVariableInputType.Ranking:
                        _rowInfoTypeLabel.Text = "Type: Ranking";
                        break;
                    case GridVariableInputType.Select:
                        _rowInfoTypeLabel.Text = "Type: Select";
                        break;
                }
            }
            else
            {
                _rowInfoTypeLabel.Text = "Type: <Multiple types are selected>";
            }
            if (allSameRequired)
            {
                _rowInfoRequiredLabel.Text = (gridVariable.Required ? "Required: Yes" : "Required: No");
            }
            else
            {
                _rowInfoRequiredLabel.Text = "Required: <Multiple required values are selected>";
            }
            // Strings are compared by value, so equal error names from different variables count
            // as the same.
            _rowInfoErrorNameLabel.Text = (allSameErrorName ? ("Error Name: " + gridVariable.ErrorString) : "Error Name: <Multiple error names are selected>");
        }

        /// <summary>
        /// The totals row label, its editor and its edit button are enabled only while the checkbox
        /// is checked.
        /// </summary>
        private void TotalsRowCheckBox_CheckStateChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _totalsRowLabel.Enabled = _totalsRowCheckBox.Checked;
                _totalsRowLabelSyntaxEditor.Enabled = _totalsRowCheckBox.Checked;
                _editTotalRowLabelButton.Enabled = _totalsRowCheckBox.Checked;
            }
        }

        /// <summary>
        /// Opens the HTML syntax editor on the totals row label. Single-line text is expanded to
        /// multiline for editing and folded back on OK. A null dialog result counts as cancel and
        /// leaves the text unchanged.
        /// </summary>
        private void EditTotalsRowLabelButton_Click(object? sender, EventArgs e)
        {
            var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _totalsRowLabelSyntaxEditor.Text.SingleToMultiLine(), Language = LanguageSyntaxSingletons.HtmlLanguage };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm).GetValueOrDefault())
            {
                _totalsRowLabelSyntaxEditor.Text = syntaxEditorForm.EditText.MultiToSingleLine();
            }
        }

        /// <summary>
        /// Enables every row label format control from the Show Row Labels checkbox. It then calls
        /// the position handler, because the repeat controls also depend on this checkbox.
        /// </summary>
        private void ShowRowLabelsCheckBox_CheckStateChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _rowLabelFormatMiniFormattedTextEditorControl.Enabled = _showRowLabelsCheckBox.Checked;
                _useAltColorForRowBGCheckBox.Enabled = _showRowLabelsCheckBox.Checked;
                _rowLabelVerticalAlignLabel.Enabled = _showRowLabelsCheckBox.Checked;
                _rowLabelVerticalAlignComboBox.Enabled = _showRowLabelsCheckBox.Checked;
                _rowLabelsPositionLabel.Enabled = _showRowLabelsCheckBox.Checked;
                _rowLabelsPositionComboBox.Enabled = _showRowLabelsCheckBox.Checked;
                _rowLabelsPositionLabel.Enabled = _showRowLabelsCheckBox.Checked;
                _repeatRowLabelsCheckBox.Enabled = _showRowLabelsCheckBox.Checked;
                // Recomputes the repeat checkbox, which the line above enabled without regard to
                // the position choice.
                RowLabelPositionComboBox_SelectedIndexChanged(_rowLabelsPositionComboBox, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Repeating row labels is offered only when labels are shown and the position combo is not
        /// at index 1. Example: shown at index 0 enables it, and index 1 disables it. The chain
        /// then continues to the frequency control.
        /// </summary>
        private void RowLabelPositionComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _repeatRowLabelsCheckBox.Enabled = (_showRowLabelsCheckBox.Checked && _rowLabelsPositionComboBox.SelectedIndex != 1);
                _repeatRowLabelsSuffixLabel.Enabled = (_showRowLabelsCheckBox.Checked && _rowLabelsPositionComboBox.SelectedIndex != 1);
                RepeatRowLabelsCheckBox_CheckStateChanged(_repeatRowLabelsCheckBox, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The frequency box needs all three conditions: labels shown, position not at index 1, and
        /// repeat checked.
        /// </summary>
        private void RepeatRowLabelsCheckBox_CheckStateChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _rowRepeatFrequencyNumericUpDown.Enabled = (_showRowLabelsCheckBox.Checked && _rowLabelsPositionComboBox.SelectedIndex != 1 && _repeatRowLabelsCheckBox.Checked);
            }
        }

        /// <summary>
        /// Records the new column list by name and updates the column randomization controls for
        /// its list type.
        /// </summary>
        private void ColumnQuestionListUserControl_ListChange(object? sender, QuestionListUserControl.ListChangedEventArgs e)
        {
            if (!_ignoreEvents)
            {
                Question.ColListName = e.NewListName;
                UpdateColumnRandomizationUI(e.NewListType);
            }
        }

        /// <summary>
        /// Mirror of the row summary, active only when columns carry the settings. Selected column
        /// indices index Question.Variables directly.
        /// </summary>
        private void ColumnQuestionListUserControl_ListItemClick(object? sender, SelectedIndicesChangedEventArgs e)
        {
            if (_ignoreEvents)
            {
                return;
            }
            var selectedIndices = e.SelectedIndices.ToList();
            if (Question.VariableDir == GridQuestionVariableDirection.Rows)
            {
                return;
            }
            if (selectedIndices.Count == 0)
            {
                _columnInfoTypeLabel.Text = "Type:  <No columns selected>";
                _columnInfoRequiredLabel.Text = "Required:  <No columns selected>";
                _columnInfoErrorNameLabel.Text = "Error Name:  <No columns selected>";
                return;
            }
            // As for rows: each selected variable is compared with the first, and any difference
            // switches the label to its "Multiple" text.
            bool allSameType = true;
            bool allSameRequired = true;
            bool allSameErrorName = true;
            IGridVariable gridVariable = Question.Variables[selectedIndices[0]];
            for (int i = 1; i < selectedIndices.Count; i++)
            {
                int index = selectedIndices[i];
                if (gridVariable.VariableType != Question.Variables[index].VariableType)
                {
                    allSameType = false;
                }
                if (gridVariable.Required != Question.Variables[index].Required)
                {
                    allSameRequired = false;
                }
                if (gridVariable.ErrorString != Question.Variables[index].ErrorString)
                {
                    allSameErrorName = false;
                }
            }
            if (allSameType)
            {
                // A type not named in these cases leaves the label text as it was.
                switch (gridVariable.VariableType)
                {
                    case GridVariableInputType.CONSTANT_SUM:
                        _columnInfoTypeLabel.Text = "Type: Constant Sum";
                        break;
                    case GridVariableInputType.Numeric:
                        _columnInfoTypeLabel.Text = "Type: Numeric";
                        break;
                    case GridVariableInputType.OPEN_END:
                        _columnInfoTypeLabel.Text = "Type: Open-end";
                        break;
                    case GridVariableInputType.Ranking:
                        _columnInfoTypeLabel.Text = "Type: Ranking";
                        break;
                    case GridVariableInputType.Select:
                        _columnInfoTypeLabel.Text = "Type: Select";
                        break;
                }
            }
            else
            {
                _columnInfoTypeLabel.Text = "Type: <Multiple types are selected>";
            }
            if (allSameRequired)
            {
                _columnInfoRequiredLabel.Text = (gridVariable.Required ? "Required: Yes" : "Required: No");
            }
            else
            {
                _columnInfoRequiredLabel.Text = "Required: <Multiple required values are selected>";
            }
            _columnInfoErrorNameLabel.Text = (allSameErrorName ? ("Error Name: " + gridVariable.ErrorString) : "Error Name: <Multiple error names are selected>");
        }

        /// <summary>
        /// The totals column label, its editor and its edit button follow the checkbox, unless
        /// events are being ignored.
        /// </summary>
        private void TotalsColumn_CheckStateChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _totalsColumnLabel.Enabled = _totalColumnsCheckBox.Checked;
                _totalsColumnLabelSyntaxEditor.Enabled = _totalColumnsCheckBox.Checked;
                _editTotalsColumnLabelButton.Enabled = _totalColumnsCheckBox.Checked;
            }
        }

        /// <summary>
        /// Same round trip as the totals row editor: the label is expanded to multiline, edited as
        /// HTML, and folded back only when the dialog returns true.
        /// </summary>
        private void EditTotalsColumnLabelButton_Click(object? sender, EventArgs e)
        {
            var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _totalsColumnLabelSyntaxEditor.Text.SingleToMultiLine(), Language = LanguageSyntaxSingletons.HtmlLanguage };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm).GetValueOrDefault())
            {
                _totalsColumnLabelSyntaxEditor.Text = syntaxEditorForm.EditText.MultiToSingleLine();
            }
        }

        /// <summary>
        /// Enables all column label format controls from the Show Column Labels checkbox, then
        /// re-runs the position handler so the repeat controls also take the position choice into
        /// account.
        /// </summary>
        private void ShowColumnLabelsCheckBox_CheckStateChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _columnLabelFormatMiniFormattedTextEditorControl.Enabled = _showColumnLabelsCheckBox.Checked;
                _useAltColorForColBGCheckBox.Enabled = _showColumnLabelsCheckBox.Checked;
                _columnLabelVAlignLabel.Enabled = _showColumnLabelsCheckBox.Checked;
                _columnLabelVAlignComboBox.Enabled = _showColumnLabelsCheckBox.Checked;
                _columnLabelsPositionLabel.Enabled = _showColumnLabelsCheckBox.Checked;
                _columnLabelsPositionComboBox.Enabled = _showColumnLabelsCheckBox.Checked;
                _columnLabelsPositionSuffixLabel.Enabled = _showColumnLabelsCheckBox.Checked;
                _repeatColumnLabelsCheckBox.Enabled = _showColumnLabelsCheckBox.Checked;
                ColumnLabelPositionComboBox_SelectedIndexChanged(_columnLabelsPositionComboBox, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Column labels can repeat only when shown and the position combo is not at index 1. The
        /// repeat handler then updates the frequency control.
        /// </summary>
        private void ColumnLabelPositionComboBox_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _repeatColumnLabelsCheckBox.Enabled = (_showColumnLabelsCheckBox.Checked && _columnLabelsPositionComboBox.SelectedIndex != 1);
                _repeatColumnLabelsSuffixLabel.Enabled = (_showColumnLabelsCheckBox.Checked && _columnLabelsPositionComboBox.SelectedIndex != 1);
                RepeatColumnLabelsCheckBox_CheckStateChanged(_repeatColumnLabelsCheckBox, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The frequency box is enabled only when all three column conditions hold.
        /// </summary>
        private void RepeatColumnLabelsCheckBox_CheckStateChanged(object? sender, EventArgs e)
        {
            if (!_ignoreEvents)
            {
                _columnRepeatFrequencyNumericUpDown.Enabled = (_showColumnLabelsCheckBox.Checked && _columnLabelsPositionComboBox.SelectedIndex != 1 && _repeatColumnLabelsCheckBox.Checked);
            }
        }

        /// <summary>
        /// Lets the question rename itself against the project. The resulting Name is then pushed
        /// to both list controls, the skip logic editor and the window title, which runs even if
        /// the name did not change.
        /// </summary>
        private void RenameButton_Click(object? sender, EventArgs e)
        {
            Question.RenameQuestion(_lighthouseProject);
            _rowsQuestionListUserControl.QuestionLabel = Question.Name;
            _columnQuestionListUserControl.QuestionLabel = Question.Name;
            _skipEditorView.RenameQuestion(Question.Name);
            Text = "Grid Question - " + Question.Name;
        }

        private void AdvancedButton_Click(object? sender, EventArgs e)
        {
            var advancedQuestionnaireSettingsForm = new AdvancedQuestionnaireSettingsForm();
            // Hands the question's current HTML head and JavaScript settings to the advanced
            // dialog. They are written back only if that dialog returns true.
            advancedQuestionnaireSettingsForm.Initialize(_lighthouseProject, false, true, true, "", Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(advancedQuestionnaireSettingsForm).GetValueOrDefault())
            {
                Question.HtmlHead = advancedQuestionnaireSettingsForm.HtmlHead;
                Question.CallJavaScript = advancedQuestionnaireSettingsForm.CallJavaScript;
                Question.JavaScriptCallOrder = advancedQuestionnaireSettingsForm.JavaScriptCallOrder;
                Question.JavaScript = advancedQuestionnaireSettingsForm.JavaScript;
            }
        }

        /// <summary>
        /// Runs Verify, Save and ShowPreview in that order, and a failed Verify skips the other
        /// two. An exception from any of them is shown as an error message instead of leaving this
        /// handler, and the dialog stays open.
        /// </summary>
        private void PreviewButton_Click(object? sender, EventArgs e)
        {
            try
            {
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Setting DialogResult closes a modal form. When Verify fails, nothing is saved and the
        /// dialog stays open.
        /// </summary>
        private void OkButton_Click(object? sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Closes the dialog with Cancel and does not call Save.
        /// </summary>
        private void CancelButton_Click(object? sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Constructed lists hide the randomize checkbox and its note and show a help label with
        /// instructions instead. Any other list type shows the checkbox and note and hides the help
        /// label.
        /// </summary>
        private void UpdateRowRandomizationUI(QListType qListType)
        {
            if (qListType == QListType.Constructed)
            {
                _randomizeRowsHelpLabel.Visible = true;
                _randomizeRowsHelpLabel.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
                _randomizeRowsCheckBox.Visible = false;
                _randomizeRowsNoteLabel.Visible = false;
            }
            else
            {
                _randomizeRowsHelpLabel.Visible = false;
                _randomizeRowsCheckBox.Visible = true;
                _randomizeRowsNoteLabel.Visible = true;
            }
        }

        /// <summary>
        /// Same switch for the column list: constructed lists get the help label in place of the
        /// randomize checkbox and note.
        /// </summary>
        private void UpdateColumnRandomizationUI(QListType qListType)
        {
            if (qListType == QListType.Constructed)
            {
                _randomizeColumnsHelpLabel.Visible = true;
                _randomizeColumnsHelpLabel.Text = "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
                _randomizeColumnsCheckBox.Visible = false;
                _randomizeColumnsNoteLabel.Visible = false;
            }
            else
            {
                _randomizeColumnsHelpLabel.Visible = false;
                _randomizeColumnsCheckBox.Visible = true;
                _randomizeColumnsNoteLabel.Visible = true;
            }
        }

        /// <summary>
        /// Disposes the components container when disposing is true and it exists, then lets the
        /// base Form dispose its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
