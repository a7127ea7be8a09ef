/*
 * Connects the grid question settings dialog to its question model through three public entry
 * points and a list-control extender. Verify runs checks in a fixed order: the list on the active
 * tab, then format, rows, columns and skip-logic controls, then each grid variable. At the first
 * problem it switches to the offending tab, reports the problem and returns false. Save copies
 * every control value into Question. ShowPreview previews a clone of Question. The
 * IPredefinedListCtrlExtender members let the rows/columns list controls add, edit, resize,
 * reorder and copy Question.Variables directly, so list edits change the model immediately rather
 * than waiting for Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class GridQuestionSettingsForm : Form, IPreviewableForm, IPredefinedListCtrlExtender
    {
        #region Public Methods

        /// <summary>
        /// Returns true only when every check passes and, for each constant sum or ranking variable
        /// on a grid with exactly one input, the user declines the offer to review. Each failing
        /// branch selects the tab holding the problem before returning, so the user lands on the
        /// control that needs fixing.
        /// </summary>
        public bool Verify()
        {
            // The list on the tab the user is looking at is checked first, so a problem there is
            // reported without leaving that tab. Both lists are checked again below with tab
            // switching.
            if (_tabControl.SelectedTab == _rowsTabPage)
            {
                if(!_rowsQuestionListUserControl.Verify())
                    return false;
            }
            else if (_tabControl.SelectedTab == _columnsTabPage && !_columnQuestionListUserControl.Verify())
                return false;

            // 100.0 is the upper limit passed to the numeric box check. The label text is passed
            // so the box can name the field.
            if(!_labelsColumnWidthNumericTextBox.VerifyLessThanOrEqual(_labelsColumnWidthLabel.Text, 100.0))
            {
                // The flag is raised only around the programmatic tab change and lowered right
                // after. Anything that reads it during the change can therefore tell this switch
                // apart from a user click.
                _ignoreTabClickVerify = true;
                _tabControl.SelectedTab = _formatTabPage;
                _ignoreTabClickVerify = false;
                _labelsColumnWidthNumericTextBox.Focus();
                return false;
            }

            if (!_rowsQuestionListUserControl.Verify())
            {
                _ignoreTabClickVerify = true;
                _tabControl.SelectedTab = _rowsTabPage;
                _ignoreTabClickVerify = false;
                _rowsQuestionListUserControl.Focus();
                return false;
            }

            // The repeat frequency is checked only when row labels are both shown and repeated. A
            // frequency of 0 is accepted while either box is unchecked.
            if (_showRowLabelsCheckBox.Checked && _repeatRowLabelsCheckBox.Checked && (int)_rowRepeatFrequencyNumericUpDown.Value < 1)
            {
                _ignoreTabClickVerify = true;
                _tabControl.SelectedTab = _rowsTabPage;
                _ignoreTabClickVerify = false;
                LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + _repeatRowLabelsCheckBox.Text + " ___" + _repeatRowLabelsSuffixLabel.Text + "\" must be greater than 0.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                _rowRepeatFrequencyNumericUpDown.Focus();
                return false;
            }

            if (!_columnQuestionListUserControl.Verify())
            {
                _ignoreTabClickVerify = true;
                _tabControl.SelectedTab = _columnsTabPage;
                _ignoreTabClickVerify = false;
                _columnQuestionListUserControl.Focus();
                return false;
            }

            if (_showColumnLabelsCheckBox.Checked && _repeatColumnLabelsCheckBox.Checked && (int)_columnRepeatFrequencyNumericUpDown.Value < 1)
            {
                _ignoreTabClickVerify = true;
                _tabControl.SelectedTab = _columnsTabPage;
                _ignoreTabClickVerify = false;
                LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + _repeatColumnLabelsCheckBox.Text + "___" + _repeatColumnLabelsSuffixLabel.Text + "\" must be greater than 0.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                _columnRepeatFrequencyNumericUpDown.Focus();
                return false;
            }

            // Skip-logic problems switch to the skip logic tab. Nothing is presented or focused
            // here.
            if (!_skipEditorView.Verify())
            {
                _ignoreTabClickVerify = true;
                _tabControl.SelectedTab = _skipLogicTabPage;
                _ignoreTabClickVerify = false;
                return false;
            }

            // The input list is the list on the other axis from the variables. Its length is the
            // number of response options each variable offers, and the later ranking and
            // single-input checks use it.
            PredefinedList inputList;
            TabPage problemTabPage;
            int numberOfInputs;
            // Example: variables along rows with a 5-item predefined column list gives
            // numberOfInputs 5. Errors then name "Row n" and jump to the rows tab, where the
            // variables are edited.
            if (Question.VariableDir == GridQuestionVariableDirection.Rows)
            {
                // A predefined list is used as is. Any other list type is resolved to its parent
                // list by name, and a name that resolves to nothing counts as 0 inputs.
                inputList = _columnQuestionListUserControl.List.ListType == QListType.Predefined ? (PredefinedList)_columnQuestionListUserControl.List : _lighthouseProject.ListManager.GetParentListByNameOrDefault(_columnQuestionListUserControl.List.Name);
                numberOfInputs = inputList == null ? 0 : inputList.Count;
                problemTabPage = _rowsTabPage;
            }
            else
            {
                inputList = _rowsQuestionListUserControl.List.ListType == QListType.Predefined ? (PredefinedList)_rowsQuestionListUserControl.List : _lighthouseProject.ListManager.GetParentListByNameOrDefault(_rowsQuestionListUserControl.List.Name);
                numberOfInputs = inputList == null ? 0 : inputList.Count;
                problemTabPage = _columnsTabPage;
            }

            string variableDirectionName = Question.VariableDir == GridQuestionVariableDirection.Rows ? "Row" : "Column";
            string inputDirectionName = Question.VariableDir == GridQuestionVariableDirection.Rows ? "Column" : "Row";

            // Errors use i + 1, so the first variable is reported as Row 1 or Column 1.
            for(int i = 0; i < Question.Variables.Count; i++)
            {
                switch(Question.Variables[i].VariableType)
                {
                    case GridVariableInputType.Select:
                        GridVariableSelect variableSelect = (GridVariableSelect) Question.Variables[i];
                        int maxChecks;
                        int minChecks;
                        // Applies only to checkbox selects with range verification. If either
                        // bound is not an integer, the check is skipped. Example: min "3", max "2"
                        // fails; min "2", max "" passes.
                        if (variableSelect.SelectType == SelectQuestionInputType.CHECK && variableSelect.CheckVerType == CheckVerificationType.RANGE && int.TryParse(variableSelect.MaxChecks, out maxChecks) && int.TryParse(variableSelect.MinChecks, out minChecks) && maxChecks < minChecks)
                        {
                            _ignoreTabClickVerify = true;
                            _tabControl.SelectedTab = problemTabPage;
                            _ignoreTabClickVerify = false;
                            LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The value specified for the maximum number of checks is less than the value specified for the minimum number of checks.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                            return false;
                        }

                        break;
                    case GridVariableInputType.Numeric:
                        GridVariableNumeric variableNumeric = (GridVariableNumeric)Question.Variables[i];
                        double numericMaxValue;
                        double numericMinValue;
                        // Both bounds must parse as doubles before any numeric rule applies. With
                        // a blank bound, neither the order check nor the N/A check runs.
                        if (variableNumeric.MaxValue.IsDouble(out numericMaxValue, false) && variableNumeric.MinValue.IsDouble(out numericMinValue, false))
                        {
                            if (numericMaxValue < numericMinValue)
                            {
                                _ignoreTabClickVerify = true;
                                _tabControl.SelectedTab = problemTabPage;
                                _ignoreTabClickVerify = false;
                                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The value specified for the maximum value is less than the value specified for the minimum value.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                                return false;
                            }

                            double naValue;
                            // The N/A value must lie outside the inclusive range. With min 0 and
                            // max 10, N/A values of 0, 5 or 10 fail, while 99 or -1 pass.
                            if (variableNumeric.NAValue.IsDouble(out naValue, false) && naValue <= numericMaxValue && naValue >= numericMinValue)
                            {
                                _ignoreTabClickVerify = true;
                                _tabControl.SelectedTab = problemTabPage;
                                _ignoreTabClickVerify = false;
                                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The value specified for the N/A value cannot be between the minimum value and the maximum value.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                                return false;
                            }
                        }

                        break;
                    case GridVariableInputType.Ranking:
                        GridVariableRanking variableRanking = (GridVariableRanking)Question.Variables[i];
                        // Limits are checked only when a partial ranking is allowed. Ranking every
                        // item needs no minimum or maximum.
                        if (!variableRanking.RankAllItems)
                        {
                            // MinRankNumItems is compared as trimmed text, so " 0" is caught but
                            // "0.0" is not.
                            if (variableRanking.RequireResponse && variableRanking.MinRankNumItems.Trim() == "0")
                            {
                                _ignoreTabClickVerify = true;
                                _tabControl.SelectedTab = problemTabPage;
                                _ignoreTabClickVerify = false;
                                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  Require Response cannot be checked when the minimum number of items to rank is 0.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                                return false;
                            }

                            // Rankings normally rank the grid's inputs. A combo ranking instead
                            // draws its options from the named combo list, with a missing list
                            // counting as 0.
                            int rankingListCount = numberOfInputs;
                            if (variableRanking.RankType == RankingQuestionInputType.COMBO)
                            {
                                var comboList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(variableRanking.ComboList);
                                rankingListCount = comboList == null ? 0 : comboList.Count;
                            }

                            if (rankingListCount == 0)
                            {
                                _ignoreTabClickVerify = true;
                                _tabControl.SelectedTab = problemTabPage;
                                _ignoreTabClickVerify = false;
                                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The number of response options cannot be 0.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                                return false;
                            }
                            
                            double numericMinRankNumItems;
                            if (variableRanking.MinRankNumItems.IsDouble(out numericMinRankNumItems, false))
                            {
                                // Example with 4 options: a minimum of 0 through 4 passes, while
                                // -1 or 5 fails.
                                if (numericMinRankNumItems < 0 || numericMinRankNumItems > rankingListCount)
                                {
                                    _ignoreTabClickVerify = true;
                                    _tabControl.SelectedTab = problemTabPage;
                                    _ignoreTabClickVerify = false;
                                    LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The minimum number of items to rank cannot be less than 0 or more than the number of response options.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                                    return false;
                                }
                            }

                            double numericMaxRankNumItems;
                            if (variableRanking.MaxRankNumItems.IsDouble(out numericMaxRankNumItems, false))
                            {
                                // The maximum must be at least 1. With 4 options, 0 or 5 fails.
                                if (numericMaxRankNumItems < 1 || numericMaxRankNumItems > rankingListCount)
                                {
                                    _ignoreTabClickVerify = true;
                                    _tabControl.SelectedTab = problemTabPage;
                                    _ignoreTabClickVerify = false;
                                    LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The maximum number of items to rank cannot be less than 1 or more than the number of response options.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                                    return false;
                                }
                            }
                            
                            // Both values are parsed again so the comparison runs only when both
                            // are numeric. Example: min 3, max 2 fails.
                            if (variableRanking.MinRankNumItems.IsDouble(false) && variableRanking.MaxRankNumItems.IsDouble(false) && numericMinRankNumItems > numericMaxRankNumItems)
                            {
                                _ignoreTabClickVerify = true;
                                _tabControl.SelectedTab = problemTabPage;
                                _ignoreTabClickVerify = false;
                                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The minimum number of items to rank cannot be greater than the maximum number of items to rank.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                                return false;
                            }
                        }

                        break;
                    case GridVariableInputType.OPEN_END:
                        GridVariableOpenEnd variableOpenEnd = (GridVariableOpenEnd)Question.Variables[i];
                        // The character limits are compared only when a response is required. An
                        // optional open end with max below min passes.
                        if (variableOpenEnd.MaxChars < variableOpenEnd.MinChars && variableOpenEnd.RequireResponse)
                        {
                            _ignoreTabClickVerify = true;
                            _tabControl.SelectedTab = problemTabPage;
                            _ignoreTabClickVerify = false;
                            LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} has an error.  The value specified for the maximum number of characters is less than the value specified for the minimum number of characters.\n\nPlease fix this error.", variableDirectionName, i + 1), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None);
                            return false;
                        }
                        break;
                }
            }

            // Runs only after every hard error check has passed. These are advisory prompts, so
            // "No" skips to the next variable and the same question can be asked once per matching
            // variable.
            for(int i = 0; i < Question.Variables.Count; i++)
            {
                // Short-circuit order matters here: the Yes/No dialog is shown only for a constant
                // sum or ranking variable when the input list has exactly one item. Any answer
                // other than Yes continues the loop.
                if((Question.Variables[i].VariableType != GridVariableInputType.CONSTANT_SUM && Question.Variables[i].VariableType != GridVariableInputType.Ranking) || numberOfInputs != 1 || LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("{0} {1} is either a constant sum or a ranking type variable and your grid currently has only one input {2}.  We recommend that you verify the question direction and/or add more input {3}s.\n\nWould you like to verify the settings for this question now?", variableDirectionName, i + 1, inputDirectionName, inputDirectionName), "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.None) != Desktop.Application.Abstractions.UserInteractionResult.Yes)
                    continue;
                _ignoreTabClickVerify = true;
                // "Yes" sends the user to the format tab with the direction combo focused, because
                // switching direction changes which list becomes the inputs.
                _tabControl.SelectedTab = _formatTabPage;
                _ignoreTabClickVerify = false;
                _questionDirectionComboBox.Focus();
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Writes every control into Question and performs no checks of its own, so Verify is
        /// expected to pass first. Each list control's Save runs before its ListLabel is read into
        /// the list name.
        /// </summary>
        public void Save()
        {
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;
            Question.GridHeaderText = _gridHeaderFormattedTextEditorControl.FormattedText;
            Question.GridFooterText = _gridFooterFormattedTextEditorControl.FormattedText;
            Question.DiagLabelText = _cornerLabelFormattedTextEditorControl.FormattedText;
            Question.QuestWidth = _questionWidthNumericTextBox.Text;
            Question.BodyBorder = _bodyBorderNumericTextBox.Text;
            Question.BodyWidth = _bodyWidthNumericTextBox.Text;
            // Combo indexes 0–3 map to default, left, center and right. Any other index, such as
            // -1 with nothing selected, leaves BodyAlign unchanged. The vertical-alignment
            // switches below follow the same rule.
            switch(_bodyAlignComboBox.SelectedIndex)
            {
                case 0:
                    Question.BodyAlign = ElementAlignment.DEFAULT;
                    break;
                case 1:
                    Question.BodyAlign = ElementAlignment.LEFT;
                    break;
                case 2:
                    Question.BodyAlign = ElementAlignment.CENTER;
                    break;
                case 3:
                    Question.BodyAlign = ElementAlignment.RIGHT;
                    break;
            }
            Question.LabelsColWidth = _labelsColumnWidthNumericTextBox.Text;
            Question.CellPadding = _cellPaddingNumericTextBox.Text;
            // Index 0 means rows; every other index means columns. VariableDir below uses the same
            // mapping.
            Question.AltColorDir = _alternatingColorDirectionComboBox.SelectedIndex == 0 ? GridQuestionVariableDirection.Rows : GridQuestionVariableDirection.Columns;
            Question.AltColor1 = _alternatingColor1ColorPickerView.Color;
            Question.AltColor2 = _alternatingColor2ColorPickerView.Color;
            Question.VariableDir = _questionDirectionComboBox.SelectedIndex == 0 ? GridQuestionVariableDirection.Rows : GridQuestionVariableDirection.Columns;
            Question.UseMobileAdaption = _mobileAdaptationCheckBox.Checked;
            _rowsQuestionListUserControl.Save();
            Question.RowListName = _rowsQuestionListUserControl.ListLabel;

            // IncludeTotals and TotalsLabel are shared by both axes. Direction index 1 (columns)
            // takes the totals row controls, and index 0 (rows), further down, takes the totals
            // column controls. At most one of the two blocks runs.
            if(_questionDirectionComboBox.SelectedIndex == 1)
            {
                Question.IncludeTotals = _totalsRowCheckBox.Checked;
                Question.TotalsLabel = _totalsRowLabelSyntaxEditor.Text.SingleToMultiLine();
            }
            
            // When row labels are hidden, only ShowRowLabels is cleared. Label text, colors and
            // alignment keep their previous values.
            if(_showRowLabelsCheckBox.Checked)
            {
                Question.ShowRowLabels = true;
                Question.RowLabelText = _rowLabelFormatMiniFormattedTextEditorControl.FormattedText;
                Question.UseAltColorsInRowLabels = _useAltColorForRowBGCheckBox.Checked;
                switch(_rowLabelVerticalAlignComboBox.SelectedIndex)
                {
                    case 0:
                        Question.RowLabelVAlign = ElementAlignment.DEFAULT;
                        break;
                    case 1:
                        Question.RowLabelVAlign = ElementAlignment.TOP;
                        break;
                    case 2:
                        Question.RowLabelVAlign = ElementAlignment.MIDDLE;
                        break;
                    case 3:
                        Question.RowLabelVAlign = ElementAlignment.BOTTOM;
                        break;
                }
            }
            else
                Question.ShowRowLabels = false;
            
            // Randomization is saved only for a predefined rows list. For other list types,
            // RandomizeRows keeps its earlier value.
            if(_rowsQuestionListUserControl.List.ListType == QListType.Predefined)
                Question.RandomizeRows = _randomizeRowsCheckBox.Checked;
            Question.RepeatRowLabels = _repeatRowLabelsCheckBox.Checked;
            // The up-down Value is a decimal, converted with rounding by Convert.ToInt32.
            Question.RowRepeatFrequency = Convert.ToInt32(_rowRepeatFrequencyNumericUpDown.Value);
            // Index 0 places row labels on the left; any other index places them on the right.
            Question.RowLabelPos = _rowLabelsPositionComboBox.SelectedIndex == 0 ? ElementAlignment.LEFT : ElementAlignment.RIGHT;

            _columnQuestionListUserControl.Save();
            Question.ColListName = _columnQuestionListUserControl.ListLabel;

            if(_questionDirectionComboBox.SelectedIndex == 0)
            {
                Question.IncludeTotals = _totalColumnsCheckBox.Checked;
                Question.TotalsLabel = _totalsColumnLabelSyntaxEditor.Text.SingleToMultiLine();
            }
            
            if(_showColumnLabelsCheckBox.Checked)
            {
                Question.ShowColLabels = true;
                Question.ColLabelText = _columnLabelFormatMiniFormattedTextEditorControl.FormattedText;
                Question.UseAltColorsInColLabels = _useAltColorForColBGCheckBox.Checked;
                switch(_columnLabelVAlignComboBox.SelectedIndex)
                {
                    case 0:
                        Question.ColLabelVAlign = ElementAlignment.DEFAULT;
                        break;
                    case 1:
                        Question.ColLabelVAlign = ElementAlignment.TOP;
                        break;
                    case 2:
                        Question.ColLabelVAlign = ElementAlignment.MIDDLE;
                        break;
                    case 3:
                        Question.ColLabelVAlign = ElementAlignment.BOTTOM;
                        break;
                }
            }
            else
                Question.ShowColLabels = false;
            
            // Same as for rows: randomization is stored only when the columns list is predefined.
            if(_columnQuestionListUserControl.List.ListType == QListType.Predefined)
                Question.RandomizeCols = _randomizeColumnsCheckBox.Checked;
            Question.RepeatColLabels = _repeatColumnLabelsCheckBox.Checked;
            Question.ColRepeatFrequency = Convert.ToInt32(_columnRepeatFrequencyNumericUpDown.Value);
            // Index 0 places column labels at the top; any other index places them at the bottom.
            Question.ColLabelPos = _columnLabelsPositionComboBox.SelectedIndex == 0 ? ElementAlignment.TOP : ElementAlignment.BOTTOM;
        }

        /// <summary>
        /// Previews the unsaved state of Question without touching the real project. A project
        /// clone with no questions receives a clone of Question, which becomes index 0 and is
        /// previewed.
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                ILighthouseProject lighthouseProject = _lighthouseProject.GetCloneWithEmptyQuestionList();
                lighthouseProject.QuestionManager.Add(Question.Clone());
                lighthouseProject.ShowPreview(PreviewType.Question, 0);
            }
            catch(OperationCanceledException)
            {
            }
            catch(Desktop.Application.Abstractions.IgnoredException)
            {
            }
        }

        #endregion
        
        #region IPredefinedListCtrlExtender
        
        /// <summary>
        /// Settable flag passed to the variable editor to control whether item text can be edited.
        /// The remaining flags below are fixed.
        /// </summary>
        bool IPredefinedListCtrlExtender.AllowItemTextEdit { get; set; }

        bool IPredefinedListCtrlExtender.AllowEdit => true;

        bool IPredefinedListCtrlExtender.AllowMultiEdit => true;

        bool IPredefinedListCtrlExtender.SupportsClipboard => true;

        /// <summary>
        /// The list control's item count is the number of grid variables, so each list row stands
        /// for one variable.
        /// </summary>
        int IPredefinedListCtrlExtender.ListItemCount => Question.Variables.Count;

        /// <summary>
        /// Opens the variable editor pre-filled from _lastAddedVariable, so a new variable starts
        /// as a copy of the last one added or edited. On OK it returns the label and text through
        /// the ref parameters and inserts the variable. On cancel it returns false and changes
        /// nothing.
        /// </summary>
        bool IPredefinedListCtrlExtender.AddItem(int insertIndex, IEnumerable<string> readOnlyLists, ref string itemLabel, ref string itemDisplayText)
        {
            EditGridVariableForm form = new EditGridVariableForm();
            form.Initialize(_lighthouseProject, true, ((IPredefinedListCtrlExtender)this).AllowItemTextEdit, itemDisplayText, itemLabel, false, _lastAddedVariable, Question.Name, readOnlyLists);
            if(LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                // Called after the dialog closes and before Question is modified, so the insert
                // below goes to whatever Question refers to at that point.
                RestoreQuestionReference();
                itemDisplayText = form.ListItemText;
                itemLabel = form.ListItemLabel;
                // A clone is kept as the template so that later edits to the inserted instance do
                // not alter the defaults for the next add.
                _lastAddedVariable = form.GridVariable.Clone();
                Question.Variables.Insert(insertIndex, form.GridVariable);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Edits one variable, or several at once when more than one index is selected. For
        /// several, the selected variables are merged into one combined variable for the editor,
        /// and the result is applied back to each selected variable.
        /// </summary>
        bool IPredefinedListCtrlExtender.EditItem(IList<int> selectedIndices, IEnumerable<string> readOnlyLists, ref string itemLabel, ref string itemDisplayText)
        {
            // Creates an empty variable of the chosen type for a multi-edit type change. Types
            // without a case throw NotSupportedException.
            IGridVariable GetNewVariable(GridVariableInputType gridVariableType)
            {
                switch (gridVariableType)
                {
                    case GridVariableInputType.CONSTANT_SUM:
                        return new GridVariableConstantSum();
                    case GridVariableInputType.Numeric:
                        return new GridVariableNumeric();
                    case GridVariableInputType.OPEN_END:
                        return new GridVariableOpenEnd();
                    case GridVariableInputType.Ranking:
                        return new GridVariableRanking();
                    case GridVariableInputType.Select:
                        return new GridVariableSelect();
                    default:
                        throw new NotSupportedException();
                }
            }

            bool multiEditMode = selectedIndices.Count > 1;
            // The first selection is cloned and prepared for the dialog, so preparing and
            // combining never modify the stored variables.
            var multiEditGridVariable = Question.Variables[selectedIndices[0]].Clone();
            multiEditGridVariable.PrepareForMultiEditDlg(_lighthouseProject);
            if (multiEditMode)
            {
                // Folds the remaining selections into the combined variable one by one. The loop
                // stops at the first null result, and that null is what gets passed to the editor.
                foreach (int i in selectedIndices.Skip(1))
                {
                    IGridVariable gridVariable = Question.Variables[i].Clone();
                    gridVariable.PrepareForMultiEditDlg(_lighthouseProject);
                    multiEditGridVariable = multiEditGridVariable.CombineForMultiEdit(gridVariable);
                    if (multiEditGridVariable == null)
                        break;
                }
            }

            EditGridVariableForm form = new EditGridVariableForm();
            form.Initialize(_lighthouseProject, false, ((IPredefinedListCtrlExtender)this).AllowItemTextEdit, itemDisplayText, itemLabel, multiEditMode, multiEditGridVariable, Question.Name, readOnlyLists);
            if(LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                RestoreQuestionReference();
                if (multiEditMode)
                {
                    var modifiedGridVariable = form.GridVariable;
                    foreach (int i in selectedIndices)
                    {
                        // When the multi-edit changed the type, each variable of a different type
                        // is replaced by a fresh instance of the new type. CopyFrom carries over
                        // the old variable's data before the edited values are applied.
                        if (modifiedGridVariable.VariableTypeMEVStatus == MultiEditValueStatus.Modified && modifiedGridVariable.VariableType != Question.Variables[i].VariableType)
                        {
                            var oldVar = Question.Variables[i];
                            Question.Variables[i] = GetNewVariable(modifiedGridVariable.VariableType);
                            Question.Variables[i].CopyFrom(oldVar);
                        }
                        // Applied to every selected variable, including those whose type was
                        // replaced. The ref label and text are left untouched in multi-edit mode.
                        Question.Variables[i].SaveFromMultiEdit(modifiedGridVariable);
                    }
                }
                else 
                {
                    itemDisplayText = form.ListItemText;
                    itemLabel = form.ListItemLabel;
                    // A single edit also refreshes the add template, so the next added variable
                    // copies this one.
                    _lastAddedVariable = form.GridVariable.Clone();
                    Question.Variables[selectedIndices[0]] = form.GridVariable;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps the variable count equal to the list control's length. Extra variables are removed
        /// from the end. Missing ones are filled with clones of the last variable, seeding an empty
        /// list with a new select variable. Example: 2 variables grown to 5 appends three clones of
        /// the second; 0 grown to 3 gives three select variables.
        /// </summary>
        void IPredefinedListCtrlExtender.UpdateListLength(int newListSize)
        {
            if (Question.Variables.Count > newListSize)
            {
                while (Question.Variables.Count > newListSize)
                {
                    // Removing at newListSize each time always drops the first surplus item until
                    // the count matches.
                    Question.Variables.RemoveAt(newListSize);
                }
            }
            else if (Question.Variables.Count < newListSize)
            {
                if (Question.Variables.Count == 0)
                {
                    Question.Variables.Add(new GridVariableSelect());
                }

                while (Question.Variables.Count < newListSize)
                {
                    Question.Variables.Add(Question.Variables[Question.Variables.Count - 1].Clone());
                }
            }
        }
        
        void IPredefinedListCtrlExtender.MoveItemUp(int index)
        {
            // Reordering is delegated to the variables collection so the variable order follows
            // the list rows.
            Question.Variables.MoveUp(index);
        }

        void IPredefinedListCtrlExtender.MoveItemDown(int index)
        {
            Question.Variables.MoveDown(index);
        }

        void IPredefinedListCtrlExtender.DeleteItem(int index)
        {
            // Removes the variable at the same index as the deleted list row.
            Question.Variables.RemoveAt(index);
        }

        void IPredefinedListCtrlExtender.ClearItems()
        {
            Question.Variables.Clear();
        }

        string IPredefinedListCtrlExtender.ClipboardElementName => Question.Variables.ElementName;

        /// <summary>
        /// Copy and paste work on the whole variables collection as an XElement named by
        /// ClipboardElementName.
        /// </summary>
        XElement IPredefinedListCtrlExtender.GetClipboardElement()
        {
            return Question.Variables.GetElement();
        }

        void IPredefinedListCtrlExtender.SetClipboardElement(XElement element)
        {
            Question.Variables.SetElement(element);
        }

        IListItemExtender IPredefinedListCtrlExtender.GetListItemExtender(int index, bool clone)
        {
            // With clone set, the caller receives a copy it can change without affecting Question.
            // Otherwise it receives the stored variable itself.
            if (clone)
                return Question.Variables[index].Clone();
            else
                return Question.Variables[index];
        }

        /// <summary>
        /// Appending is an insert at index Variables.Count, which places the item after the last
        /// variable.
        /// </summary>
        void IPredefinedListCtrlExtender.AddExtenderItem(IListItemExtender listItemExtender)
        {
            ((IPredefinedListCtrlExtender)this).InsertExtenderItem(Question.Variables.Count, listItemExtender);
        }
        #endregion
    }
}
