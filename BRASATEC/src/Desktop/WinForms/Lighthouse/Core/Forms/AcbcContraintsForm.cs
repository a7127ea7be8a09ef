/*
 * Edits the utility constraints of each attribute in an ACBC analysis model, one attribute at a
 * time. Initialize fills the attribute and question combos and finds the summed price attribute.
 * OnFormLoad then shows the first attribute. Each later attribute change runs
 * OnSelectedIndexChanged, which validates the grid of the attribute being left, writes it into
 * that attribute's model entry, and only then moves _currentAttributeIndex and redraws. The grid
 * shows level labels in column 0 and one column per relative preference set, while the summed
 * price attribute shows a three-choice sign combo instead. OK validates and saves the shown
 * attribute before closing, and Cancel closes without that last save, though attributes left
 * earlier are already written to the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// The form changes the attribute entries of the model passed to Initialize in place, so the
    /// caller sees every save through that same object, which AnalysisModel also exposes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AcbcContraintsForm : Form
    {
        /// <summary>
        /// Used only to find the attribute's level list by name and then its parent list, which
        /// gives the grid its rows.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Holds the attribute definitions. A position in its Attributes list is the attribute list
        /// index that the model entries and _attributeListIndices use.
        /// </summary>
        private AcbcExercise _exercise;
        /// <summary>
        /// Model entries are matched to attributes by AttributeListIndex in both ConstraintsToUI
        /// and SaveCurrentAttributeConstraints.
        /// </summary>
        public AcbcExerciseAnalysisModel AnalysisModel { get; private set; }
        /// <summary>
        /// Has one entry per attribute combo item and turns a combo position into an attribute list
        /// index.
        /// </summary>
        private IList<Int32> _attributeListIndices;
        /// <summary>
        /// Maps question names to their data info. Only numeric and integer entries are used, in
        /// QuestionSymbolsToUI.
        /// </summary>
        private IDictionary<string, DataInfo> _dataInfo;
        /// <summary>
        /// Compared against GetCurrentAttributeIndex to choose between the sign combo and the grid.
        /// </summary>
        private Int32 _summedPricingAttributeIndex;
        /// <summary>
        /// The combo position whose data the grid and sign combo currently show. It trails the
        /// combo selection until the old attribute has been validated and saved.
        /// </summary>
        private Int32 _currentAttributeIndex;
        /// <summary>
        /// True only while VerifyCurrentAttributeConstraints sets the attribute combo back after a
        /// failed check.
        /// </summary>
        private Boolean _manualAttributeIndexChange;
        /// <summary>
        /// Filled in Initialize and read by VerifyCurrentAttributeConstraints.
        /// </summary>
        private HashSet<string> _questionSymbols;

        /// <summary>
        /// Initialize must run before the form is shown, because OnFormLoad reads the fields that
        /// Initialize sets.
        /// </summary>
        public AcbcContraintsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects attributeLabels and attributeListIndices to be parallel, since combo position i
        /// is later mapped through attributeListIndices[i].
        /// </summary>
        public void Initialize(
            ILighthouseProject lighthouseProject,
            AcbcExercise exercise,
            AcbcExerciseAnalysisModel analysisModel,
            IList<String> attributeLabels,
            IList<Int32> attributeListIndices,
            IDictionary<string, DataInfo> dataInfo
            )
        {
            // Suppresses the validate and save step in OnSelectedIndexChanged while the controls
            // are filled.
            _initializing = true;

            _lighthouseProject = lighthouseProject;
            _exercise = exercise;
            this.AnalysisModel = analysisModel;
            _attributeListIndices = attributeListIndices;
            _dataInfo = dataInfo;
            // IndexOf takes the position of the first attribute whose type is SummedPrice.
            _summedPricingAttributeIndex = _exercise
                .AttributeListManager
                .Attributes
                .IndexOf(x => x.AttributeType == AcbcAttributeType.SummedPrice);

            for (int i = 0; i < attributeLabels.Count; i++)
            {
                _attributeComboBox.Items.Add(attributeLabels[i]);
            }
            if (_attributeComboBox.Items.Count > 0)
            {
                // This raises AttributeComboBox_SelectedIndexChanged, but _currentAttributeIndex
                // is still 0, so the handler returns at its equality test and nothing is drawn
                // yet. OnFormLoad does the first draw.
                _attributeComboBox.SelectedIndex = 0;
            }
            // Position 0 is the attribute that OnFormLoad shows first, whatever the combo now
            // holds.
            _currentAttributeIndex = 0;

            // This order (none, positive, negative) is the index mapping used by ConstraintsToUI
            // and SaveCurrentAttributeConstraints.
            _summedPriceConstraintComboBox.Items.Add(_summedPriceConstraintNoConstraintString);
            _summedPriceConstraintComboBox.Items.Add(_summedPriceConstraintPositiveString);
            _summedPriceConstraintComboBox.Items.Add(_summedPriceConstraintNegativeString);

            // The question combo keeps the enumeration order of _dataInfo.
            void QuestionSymbolsToUI()
            {
                _questionSymbols = new HashSet<string>();

                // Only numeric and integer questions are offered. _questionSymbols is the set of
                // question names that validation accepts as a cell value.
                foreach (var oNextPair in _dataInfo.Where(v =>
                             v.Value.DataType == LegacyDataType.Numeric ||
                             v.Value.DataType == LegacyDataType.Integer))
                {
                    _questionSymbolComboBox.Items.Add(oNextPair.Key);
                    _questionSymbols.Add(oNextPair.Key);
                }

                if (_questionSymbolComboBox.Items.Count > 0)
                {
                    _questionSymbolComboBox.SelectedIndex = 0;
                }
            }

            QuestionSymbolsToUI();

            _initializing = false;
        }

        /// <summary>
        /// Shows the first attribute once the form is loaded. A preference cell is selected only
        /// when the grid is shown.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // _initializing is set so that OnSelectedIndexChanged skips the validate and save
            // step, since no attribute has been shown yet, and only draws position 0.
            _constraintsDataGridView.ClearSelection();
            _initializing = true;
            OnSelectedIndexChanged();
            _initializing = false;

            if (GetCurrentAttributeIndex() != _summedPricingAttributeIndex && _constraintsDataGridView.RowCount > 0)
            {
                _constraintsDataGridView.Rows[0].Cells[1].Selected = true;
            }
        }

        private void AcbcContraintsForm_HelpRequested(object a, HelpEventArgs hlpevent)
        {
            // Opens the help topic by its key. Handled stops the default help handling from
            // running as well.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("acbc-utility-constraints");
            hlpevent.Handled = true;
        }

        private void AttributeComboBox_SelectedIndexChanged(object a, EventArgs e)
        {
            // Set only while VerifyCurrentAttributeConstraints puts the combo back to the
            // attribute that failed. It keeps that change from being treated as a new user
            // selection.
            if (_manualAttributeIndexChange)
            {
                return;
            }

            // Setting the combo back to the current attribute after a failed check raises this
            // event again. This test stops that from validating and saving a second time.
            if (_attributeComboBox.SelectedIndex == _currentAttributeIndex)
            {
                return;
            }

            OnSelectedIndexChanged();
        }

        private void OnSelectedIndexChanged()
        {
            // Shows or hides the three quick reference controls together.
            void ShowQuestionSymbol(bool bShow)
            {
                _questionSymbolLabel.Visible = bShow;
                _questionSymbolComboBox.Visible = bShow;
                _addQuestionSymbolButton.Visible = bShow;
            }

            // The price attribute gets the sign combo, and every other attribute gets the grid
            // with its set and fill tools. The two groups are never visible at the same time.
            void ShowPriceUI()
            {
                var bPriceAtt = GetCurrentAttributeIndex() == _summedPricingAttributeIndex;

                _summedPriceConstraintLabel.Visible = bPriceAtt;
                _summedPriceConstraintComboBox.Visible = bPriceAtt;

                _addPreferenceGroupButton.Visible = !bPriceAtt;
                _removePreferenceGroupButton.Visible = !bPriceAtt;
                _applyToColumnLabel.Visible = !bPriceAtt;
                _fillBestToWorstButton.Visible = !bPriceAtt;
                _fillWorstToBestButton.Visible = !bPriceAtt;
                _constraintsDataGridView.Visible = !bPriceAtt;
                ShowQuestionSymbol(!bPriceAtt);
            }

            // Draws the grid for one attribute from its model entry and the parent level list, and
            // adjusts the stored sets in place so that each one matches the row count.
            void ConstraintsGridUI(
                AcbcConstructedConjointAttribute oListMemAna,
                PredefinedList oPList)
            {
                // One grid row per level in the parent list. Column 0 holds the level label, and
                // each further column holds one relative preference set.
                _constraintsDataGridView.RowCount = oPList.Count;

                // An attribute with no stored sets still gets one set of blanks, so the grid
                // always has at least one editable column.
                if (oListMemAna.LevelConstraints.Count == 0)
                {
                    // Utility constraints exist for each level set in each
                    // version of the exercise
                    List<String> oLevelConstraints = new List<String>();
                    // The blank set is sized by Values.Count, and the loop below then trims or
                    // pads it to the level count. With 4 values and 6 levels, it gets 2 more
                    // blanks.
                    oLevelConstraints.Fill<String>(String.Empty, oListMemAna.Values.Count);
                    oListMemAna.LevelConstraints.Add(oLevelConstraints);
                }

                // One column per stored set plus the label column. Two stored sets give three
                // columns.
                _constraintsDataGridView.ColumnCount = oListMemAna.LevelConstraints.Count + 1;

                // Column i + 1 shows stored set i.
                for (Int32 i = 0; i < oListMemAna.LevelConstraints.Count; i++)
                {
                    var vContraints = oListMemAna.LevelConstraints[i];
                    // Each stored set is trimmed or padded to the current level count. With 5
                    // levels, a stored set of 7 loses its last 2 entries and a set of 3 gets 2
                    // blanks. The model list is changed in place.
                    if (vContraints.Count > oPList.Count)
                    {
                        //remove excess rows, these cannot be loaded now due to a mismatch in row number
                        vContraints.RemoveRange(
                            oPList.Count, vContraints.Count - oPList.Count);
                    }
                    else
                    {
                        //fill missing rows with empty strings, these will be loaded as rows are added
                        string[] oRows = new string[oPList.Count - vContraints.Count];
                        for (int z = 0; z < oRows.Length; z++)
                        {
                            oRows[z] = "";
                        }

                        vContraints.AddRange(oRows);
                    }

                    for (Int32 j = 0; j < oPList.Count; j++)
                    {
                        _constraintsDataGridView.Rows[j].HeaderCell.Value = j + 1;
                        _constraintsDataGridView[0, j].Value =
                            oPList[j].GetInternalLabelOrDisplayText();
                        _constraintsDataGridView.Columns[0].ReadOnly = true;

                        // Cells show the stored strings as they are, so
                        // SaveCurrentAttributeConstraints can trim and write them back unchanged.
                        _constraintsDataGridView[i + 1, j].Value = vContraints[j];

                        // A single set is headed "Relative Preference". With several sets, each is
                        // numbered from 1.
                        _constraintsDataGridView.Columns[i + 1].HeaderText =
                            _constraintsDataGridView.ColumnCount == 2
                                ? "Relative Preference"
                                : "Relative Preference Set " + (i + 1).ToString();
                        _constraintsDataGridView.Columns[i + 1].SortMode =
                            DataGridViewColumnSortMode.NotSortable;
                    }
                }

                // Selecting the first preference cell gives the fill and quick reference buttons a
                // target right away.
                if (_constraintsDataGridView.RowCount > 0)
                {
                    // Clears any selection left from the previous attribute before selecting row 0
                    // of the first set.
                    _constraintsDataGridView.ClearSelection();
                    _constraintsDataGridView.Rows[0].Cells[1].Selected = true;
                }
            }

            // Only the rows are cleared, and the columns of the last drawn attribute remain. The
            // question controls are hidden, but the fill and set buttons are not.
            void ConstraintsGridNoRows()
            {
                _constraintsDataGridView.RowCount = 0;
                ShowQuestionSymbol(false);
            }

            // Chooses how the newly selected attribute is drawn: the sign combo for summed price,
            // the grid when its level list has a parent list, or an empty grid otherwise.
            void ConstraintsToUI()
            {
                Int32 lAttListIndex = GetCurrentAttributeIndex();
                var oListMemAna = AnalysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lAttListIndex);

                // The summed price attribute has no grid. Only its sign constraint is shown. The
                // combo positions 0, 1 and 2 must match the item order added in Initialize.
                if (lAttListIndex == _summedPricingAttributeIndex)
                {
                    switch (oListMemAna.PriceConstraint)
                    {
                        case AcbcPriceConstraint.None:
                            this._summedPriceConstraintComboBox.SelectedIndex = 0;
                            break;

                        case AcbcPriceConstraint.Positive:
                            this._summedPriceConstraintComboBox.SelectedIndex = 1;
                            break;

                        case AcbcPriceConstraint.Negative:
                            this._summedPriceConstraintComboBox.SelectedIndex = 2;
                            break;
                    }
                    return;
                }

                // The level list name comes from the exercise attribute, not from the model entry.
                String strLevListName = _exercise.AttributeListManager.Attributes[lAttListIndex].LevelListName;
                // If the level list is not found, or has no parent list, the grid is emptied and
                // the quick reference is hidden.
                if (_lighthouseProject.ListManager.FirstOrDefault(x => x.Name == strLevListName) != null)
                {
                    // The grid rows come from the parent list, not from the named list itself.
                    PredefinedList oPList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(strLevListName);
                    if (oPList != null)
                    {
                        ConstraintsGridUI(oListMemAna, oPList);
                        return;
                    }
                }

                ConstraintsGridNoRows();
            }

            // The order matters. The attribute being left is checked and saved before
            // _currentAttributeIndex moves, because GetCurrentAttributeIndex and the grid still
            // describe the old attribute until then. If the check fails, the method returns and
            // the grid keeps the rejected entry on screen.
            if ((this._currentAttributeIndex > -1) && !_initializing)
            {
                //Check the data entered before going any further, return if failed validation
                if (!VerifyCurrentAttributeConstraints())
                {
                    return;
                }
                //Save the current utility constraint settings to the analysis model
                SaveCurrentAttributeConstraints();
            }

            // From here on GetCurrentAttributeIndex refers to the newly chosen attribute.
            this._currentAttributeIndex = this._attributeComboBox.SelectedIndex;

            // ShowPriceUI runs first, so visibility already matches the new attribute when
            // ConstraintsToUI hides the question controls for an empty grid.
            ShowPriceUI();
            ConstraintsToUI();
        }

        /// <summary>
        /// Blanks the selected cells when Delete is pressed outside edit mode.
        /// </summary>
        private void ConstraintsDataGridView_KeyDown(object a, KeyEventArgs e)
        {
            // Delete blanks the selected cells only outside edit mode, so Delete still removes
            // text inside a cell being edited.
            if ((e.KeyCode == Keys.Delete) && (_constraintsDataGridView.CurrentCell != null) && (!_constraintsDataGridView.CurrentCell.IsInEditMode))
            {
                if (_constraintsDataGridView.SelectedCells.Count == 1)
                {
                    // One selected cell is the current cell, so both branches blank exactly the
                    // selected cells.
                    _constraintsDataGridView.CurrentCell.Value = "";
                }
                else
                {
                    foreach (DataGridViewCell cell in _constraintsDataGridView.SelectedCells)
                    {
                        cell.Value = "";
                    }
                }
            }
        }

        /// <summary>
        /// Adds one empty relative preference set as a new column at the right edge.
        /// </summary>
        private void AddPreferenceGroupButton_Click(object a, EventArgs e)
        {
            // Once a second set exists, the first column needs a numbered header. The clone copies
            // column 1's settings. The new name uses the count before adding, so with 3 columns
            // the new one is "Set 3".
            _constraintsDataGridView.Columns[1].HeaderText = "Relative Preference Set 1";
            var oNewColumnName = "Relative Preference Set " + _constraintsDataGridView.ColumnCount;
            // The added column gets new cells, so its values start empty until the user fills
            // them.
            _constraintsDataGridView.Columns.Add(
                (DataGridViewColumn)_constraintsDataGridView.Columns[1].Clone());
            _constraintsDataGridView.Columns[_constraintsDataGridView.ColumnCount - 1].HeaderText = oNewColumnName;
            _constraintsDataGridView.Columns[_constraintsDataGridView.ColumnCount - 1].SortMode =
                DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// Removes each selected preference column except columns 0 and 1.
        /// </summary>
        private void RemovePreferenceGroupButton_Click(object a, EventArgs e)
        {
            if (_constraintsDataGridView.SelectedCells.Count == 0)
            {
                // The method goes on after this message, but with no selection the column list is
                // empty, so only the header check below runs.
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select any cell in the column to remove a relative preference group column.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
            }

            // Walks the selected columns from the right. It stops at the label column or the
            // first preference column, so at least one set always remains.
            var columnIndices = _constraintsDataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Select(c => c.ColumnIndex).Distinct().OrderByDescending(c => c).ToList();
            // Removing from the highest index down keeps the lower indices still to be removed
            // valid. With columns 4 and 2 selected, column 4 goes first, so column 2 has not
            // moved. If columns 3 and 1 are selected, 3 is removed and the message appears at 1.
            for (int i = 0; i < columnIndices.Count; i++)
            {
                var columnIndex = columnIndices[i];
                if (columnIndex < 2)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("You cannot delete the first or second column.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                    break;
                }

                _constraintsDataGridView.Columns.RemoveAt(columnIndex);
            }

            // Back to a single set, so the header drops its number.
            if (_constraintsDataGridView.Columns.Count == 2)
            {
                _constraintsDataGridView.Columns[1].HeaderText = "Relative Preference";
            }
        }

        /// <summary>
        /// A start of RowCount counts down, so the last row gets 1.
        /// </summary>
        private void FillBestToWorstButton_Click(object a, EventArgs e)
        {
            // Fill needs at least one selected cell outside the label column. Otherwise it beeps.
            if ((_constraintsDataGridView.SelectedCells.Count < 1) || ((_constraintsDataGridView.SelectedCells.Count == 1) && (_constraintsDataGridView.SelectedCells[0].ColumnIndex == 0)))
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            FillColumn(_constraintsDataGridView.RowCount, true);
        }

        private void FillWorstToBestButton_Click(object a, EventArgs e)
        {
            if ((_constraintsDataGridView.SelectedCells.Count < 1) || ((_constraintsDataGridView.SelectedCells.Count == 1) && (_constraintsDataGridView.SelectedCells[0].ColumnIndex == 0)))
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // A start of 1 counts up, so the last row gets RowCount.
            FillColumn(1, false);
        }

        /// <summary>
        /// Copies the chosen question name into the selected grid cells.
        /// </summary>
        private void AddQuestionSymbolButton_Click(object a, EventArgs e)
        {
            // Needs a chosen question and a selection that does not start in the label column. The
            // question name then goes into every selected cell.
            if ((_questionSymbolComboBox.SelectedIndex == -1) ||
                (_constraintsDataGridView.SelectedCells.Count == 0) ||
                _constraintsDataGridView.SelectedCells[0].ColumnIndex == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            foreach (DataGridViewCell oCell in _constraintsDataGridView.SelectedCells)
            {
                // Writes the combo text, which is the question name, so
                // VerifyCurrentAttributeConstraints finds it in _questionSymbols.
                _constraintsDataGridView[oCell.ColumnIndex, oCell.RowIndex].Value =
                    _questionSymbolComboBox.Text;
            }
            // Returns the keyboard focus to the grid after the button click.
            _constraintsDataGridView.Focus();
        }

        /// <summary>
        /// Saves the current attribute only after it passes validation. Other attributes were saved
        /// when the user left them.
        /// </summary>
        private void OkButton_Click(object a, EventArgs e)
        {
            if (!VerifyCurrentAttributeConstraints())
            {
                return;
            }

            SaveCurrentAttributeConstraints();
            // Setting DialogResult before Close makes a ShowDialog caller receive OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Writes integers down every row of each selected preference column, once per column.
        /// startCounter is the value for the first row. Best to worst with 4 rows gives 4,3,2,1.
        /// Worst to best gives 1,2,3,4.
        /// </summary>
        private void FillColumn(int startCounter, bool down)
        {
            // The set skips columns already filled, so several selected cells in one column fill
            // it only once, and cells in column 0 are ignored.
            int iRowCount = _constraintsDataGridView.RowCount;
            HashSet<int> oColumnIndices = new HashSet<int>();

            foreach (DataGridViewCell cell in _constraintsDataGridView.SelectedCells)
            {
                if ((cell.ColumnIndex != 0) && (oColumnIndices.Add(cell.ColumnIndex)))
                {
                    var iCounter = startCounter;
                    for (Int32 r = 0; r < iRowCount; r++)
                    {
                        var newCell = _constraintsDataGridView[cell.ColumnIndex, r];
                        // The postfix operator gives row 0 startCounter itself. The cells get
                        // integers, not strings.
                        newCell.Value = down ? iCounter-- : iCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the combo position to the attribute list index. The combo only shows some
        /// attributes, so the two indices can differ. _attributeListIndices must have one entry per
        /// combo item.
        /// </summary>
        private Int32 GetCurrentAttributeIndex()
        {
            // Reads _currentAttributeIndex, not the combo, so during a switch it still names the
            // attribute being left.
            return _attributeListIndices[_currentAttributeIndex];
        }

        /// <summary>
        /// Summed price has no grid to check. Each cell must be blank, a number, or a listed
        /// question name. The trimmed text is written back to the cell as it is checked. On the
        /// first bad cell, the combo is put back to this attribute, that cell is focused, and false
        /// is returned.
        /// </summary>
        private Boolean VerifyCurrentAttributeConstraints()
        {
            // The sign combo can only hold one of its three fixed choices, so there is nothing to
            // check.
            if (GetCurrentAttributeIndex() == _summedPricingAttributeIndex) { return true; }

            for (Int32 iRow = 0; iRow < _constraintsDataGridView.RowCount; iRow++)
            {
                for (Int32 iCol = 1; iCol < _constraintsDataGridView.ColumnCount; iCol++)
                {
                    // GetCellValue takes (row, column), the reverse of the grid indexer used on
                    // the next lines.
                    var oNextCell = _constraintsDataGridView.GetCellValue(iRow, iCol);
                    oNextCell = oNextCell.Trim();
                    // Writing the trimmed text back also turns integers written by FillColumn into
                    // strings in the cell.
                    _constraintsDataGridView[iCol, iRow].Value = oNextCell;

                    if ((oNextCell.Length > 0) && (!NumericHelpers.IsDouble(oNextCell, false) && !_questionSymbols.Contains(oNextCell)))
                    {
                        // Setting the combo back raises its SelectedIndexChanged event, and the
                        // flag makes the handler ignore it.
                        _manualAttributeIndexChange = true;
                        _attributeComboBox.SelectedIndex = _currentAttributeIndex;
                        _manualAttributeIndexChange = false;
                        // Moving the current cell brings the user to the rejected entry.
                        _constraintsDataGridView.CurrentCell = _constraintsDataGridView[iCol, iRow];
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The Relative Preference must be either a number, a question, or blank.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the stored constraints for the current attribute. For summed price, level
        /// constraints are cleared and only the sign is kept. For the others, the sign is reset to
        /// none and each preference column becomes one trimmed list in column order.
        /// </summary>
        private void SaveCurrentAttributeConstraints()
        {
            // Reads the attribute being left, because the caller has not moved
            // _currentAttributeIndex yet.
            Int32 lAttListIndex = GetCurrentAttributeIndex();
            var oListMemAna = AnalysisModel.AnalysisAttributeListManager.AttributeList.FirstOrDefault(a => a.AttributeListIndex == lAttListIndex);

            if (lAttListIndex == _summedPricingAttributeIndex)
            {
                // The price attribute keeps no level sets, only a sign taken from the combo
                // position.
                oListMemAna.LevelConstraints.Clear();

                switch (_summedPriceConstraintComboBox.SelectedIndex)
                {
                    case 0:
                        oListMemAna.PriceConstraint = AcbcPriceConstraint.None;
                        break;

                    case 1:
                        oListMemAna.PriceConstraint = AcbcPriceConstraint.Positive;
                        break;

                    case 2:
                        oListMemAna.PriceConstraint = AcbcPriceConstraint.Negative;
                        break;
                }
            }
            else
            {
                // Grid attributes always store no sign, so each attribute keeps only one kind of
                // constraint.
                oListMemAna.PriceConstraint = AcbcPriceConstraint.None;
                oListMemAna.LevelConstraints.Clear();

                // Rebuilds every set from the grid. A removed column drops its set, and three
                // preference columns give three sets.
                for (Int32 j = 1; j < _constraintsDataGridView.ColumnCount; j++)
                {
                    List<String> vLevelConstraints = new List<String>();
                    for (Int32 i = 0; i < _constraintsDataGridView.RowCount; i++)
                    {
                        var oNextCell = _constraintsDataGridView.GetCellValue(i, j);
                        oNextCell = oNextCell.Trim();

                        vLevelConstraints.Add(oNextCell);
                    }
                    oListMemAna.LevelConstraints.Add(vLevelConstraints);
                }
            }
        }

        //----------------------------------------------------------------------------
        // Windows Form Designer generated code
        //----------------------------------------------------------------------------

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   True to initializing. </summary>
        ///-------------------------------------------------------------------------------------------------
        private Boolean _initializing;

        /// <summary>   Clean up any resources being used. </summary>
        /// <param name="disposing">    true if managed resources should be disposed; otherwise, false. </param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it also releases the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>   Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._addQuestionSymbolButton = new System.Windows.Forms.Button();
            this._addPreferenceGroupButton = new System.Windows.Forms.Button();
            this._removePreferenceGroupButton = new System.Windows.Forms.Button();
            this._questionSymbolComboBox = new System.Windows.Forms.ComboBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._attributeComboBox = new System.Windows.Forms.ComboBox();
            this._summedPriceConstraintComboBox = new System.Windows.Forms.ComboBox();
            this._summedPriceConstraintLabel = new System.Windows.Forms.Label();
            this._questionSymbolLabel = new System.Windows.Forms.Label();
            this._attributeLabel = new System.Windows.Forms.Label();
            this._constraintsDataGridView = new System.Windows.Forms.DataGridView();
            this._levelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._relativePreferenceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._applyToColumnLabel = new System.Windows.Forms.Label();
            this._fillBestToWorstButton = new System.Windows.Forms.Button();
            this._fillWorstToBestButton = new System.Windows.Forms.Button();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._bodyTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._preferenceGroupFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._quickReferenceTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._attributeSelectionTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._constraintsDataGridView)).BeginInit();
            this._mainTableLayoutPanel.SuspendLayout();
            this._bodyTableLayoutPanel.SuspendLayout();
            this._preferenceGroupFlowLayoutPanel.SuspendLayout();
            this._quickReferenceTableLayoutPanel.SuspendLayout();
            this._attributeSelectionTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _addQuestionSymbolButton
            // 
            this._addQuestionSymbolButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_add_16;
            this._addQuestionSymbolButton.Location = new System.Drawing.Point(590, 3);
            this._addQuestionSymbolButton.Name = "_addQuestionSymbolButton";
            this._addQuestionSymbolButton.Size = new System.Drawing.Size(25, 24);
            this._addQuestionSymbolButton.TabIndex = 7;
            this._toolTip.SetToolTip(this._addQuestionSymbolButton, "Insert the referenced question into the constructed list instructions");
            this._addQuestionSymbolButton.UseVisualStyleBackColor = true;
            this._addQuestionSymbolButton.Click += new System.EventHandler(this.AddQuestionSymbolButton_Click);
            // 
            // _addPreferenceGroupButton
            // 
            this._addPreferenceGroupButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_add_24;
            this._addPreferenceGroupButton.Location = new System.Drawing.Point(3, 3);
            this._addPreferenceGroupButton.Name = "_addPreferenceGroupButton";
            this._addPreferenceGroupButton.Size = new System.Drawing.Size(32, 32);
            this._addPreferenceGroupButton.TabIndex = 10;
            this._toolTip.SetToolTip(this._addPreferenceGroupButton, "Add Relative Preference Set");
            this._addPreferenceGroupButton.UseVisualStyleBackColor = true;
            this._addPreferenceGroupButton.Click += new System.EventHandler(this.AddPreferenceGroupButton_Click);
            // 
            // _removePreferenceGroupButton
            // 
            this._removePreferenceGroupButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_delete_24;
            this._removePreferenceGroupButton.Location = new System.Drawing.Point(3, 41);
            this._removePreferenceGroupButton.Name = "_removePreferenceGroupButton";
            this._removePreferenceGroupButton.Size = new System.Drawing.Size(32, 32);
            this._removePreferenceGroupButton.TabIndex = 11;
            this._toolTip.SetToolTip(this._removePreferenceGroupButton, "Delete Relative Preference Set");
            this._removePreferenceGroupButton.UseVisualStyleBackColor = true;
            this._removePreferenceGroupButton.Click += new System.EventHandler(this.RemovePreferenceGroupButton_Click);
            // 
            // _questionSymbolComboBox
            // 
            this._questionSymbolComboBox.BackColor = System.Drawing.SystemColors.Window;
            this._questionSymbolComboBox.Cursor = System.Windows.Forms.Cursors.Default;
            this._questionSymbolComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._questionSymbolComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._questionSymbolComboBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this._questionSymbolComboBox.Location = new System.Drawing.Point(359, 5);
            this._questionSymbolComboBox.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this._questionSymbolComboBox.Name = "_questionSymbolComboBox";
            this._questionSymbolComboBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._questionSymbolComboBox.Size = new System.Drawing.Size(225, 21);
            this._questionSymbolComboBox.TabIndex = 6;
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(480, 346);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 8;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(575, 346);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 9;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _attributeComboBox
            // 
            this._attributeComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attributeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._attributeComboBox.Location = new System.Drawing.Point(84, 3);
            this._attributeComboBox.MaxDropDownItems = 30;
            this._attributeComboBox.Name = "_attributeComboBox";
            this._attributeComboBox.Size = new System.Drawing.Size(175, 21);
            this._attributeComboBox.TabIndex = 1;
            this._attributeComboBox.SelectedIndexChanged += new System.EventHandler(this.AttributeComboBox_SelectedIndexChanged);
            // 
            // _summedPriceConstraintComboBox
            // 
            this._summedPriceConstraintComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._summedPriceConstraintComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._summedPriceConstraintComboBox.Location = new System.Drawing.Point(84, 32);
            this._summedPriceConstraintComboBox.Name = "_summedPriceConstraintComboBox";
            this._summedPriceConstraintComboBox.Size = new System.Drawing.Size(175, 21);
            this._summedPriceConstraintComboBox.TabIndex = 4;
            // 
            // _summedPriceConstraintLabel
            // 
            this._summedPriceConstraintLabel.AutoSize = true;
            this._summedPriceConstraintLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._summedPriceConstraintLabel.Location = new System.Drawing.Point(3, 29);
            this._summedPriceConstraintLabel.Name = "_summedPriceConstraintLabel";
            this._summedPriceConstraintLabel.Size = new System.Drawing.Size(75, 27);
            this._summedPriceConstraintLabel.TabIndex = 3;
            this._summedPriceConstraintLabel.Text = "Summed Price";
            this._summedPriceConstraintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _questionSymbolLabel
            // 
            this._questionSymbolLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionSymbolLabel.Location = new System.Drawing.Point(224, 0);
            this._questionSymbolLabel.Name = "_questionSymbolLabel";
            this._questionSymbolLabel.Size = new System.Drawing.Size(129, 30);
            this._questionSymbolLabel.TabIndex = 5;
            this._questionSymbolLabel.Text = "Question quick reference";
            this._questionSymbolLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _attributeLabel
            // 
            this._attributeLabel.AutoSize = true;
            this._attributeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attributeLabel.Location = new System.Drawing.Point(3, 0);
            this._attributeLabel.Name = "_attributeLabel";
            this._attributeLabel.Size = new System.Drawing.Size(75, 29);
            this._attributeLabel.TabIndex = 0;
            this._attributeLabel.Text = "Attribute";
            this._attributeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _constraintsDataGridView
            // 
            this._constraintsDataGridView.AllowUserToAddRows = false;
            this._constraintsDataGridView.AllowUserToDeleteRows = false;
            this._constraintsDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this._constraintsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._constraintsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._levelDataGridViewTextBoxColumn,
            this._relativePreferenceDataGridViewTextBoxColumn});
            this._constraintsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._constraintsDataGridView.Location = new System.Drawing.Point(3, 65);
            this._constraintsDataGridView.Name = "_constraintsDataGridView";
            this._constraintsDataGridView.RowHeadersVisible = false;
            this._constraintsDataGridView.RowHeadersWidth = 31;
            this._constraintsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this._constraintsDataGridView.Size = new System.Drawing.Size(618, 233);
            this._constraintsDataGridView.TabIndex = 2;
            this._constraintsDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConstraintsDataGridView_KeyDown);
            // 
            // _levelDataGridViewTextBoxColumn
            // 
            this._levelDataGridViewTextBoxColumn.Frozen = true;
            this._levelDataGridViewTextBoxColumn.HeaderText = "Level";
            this._levelDataGridViewTextBoxColumn.Name = "_levelDataGridViewTextBoxColumn";
            this._levelDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this._levelDataGridViewTextBoxColumn.Width = 150;
            // 
            // _relativePreferenceDataGridViewTextBoxColumn
            // 
            this._relativePreferenceDataGridViewTextBoxColumn.HeaderText = "Relative Preference Group 1";
            this._relativePreferenceDataGridViewTextBoxColumn.Name = "_relativePreferenceDataGridViewTextBoxColumn";
            this._relativePreferenceDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this._relativePreferenceDataGridViewTextBoxColumn.Width = 150;
            // 
            // _applyToColumnLabel
            // 
            this._applyToColumnLabel.AutoSize = true;
            this._applyToColumnLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._applyToColumnLabel.Location = new System.Drawing.Point(320, 0);
            this._applyToColumnLabel.Name = "_applyToColumnLabel";
            this._applyToColumnLabel.Size = new System.Drawing.Size(91, 29);
            this._applyToColumnLabel.TabIndex = 12;
            this._applyToColumnLabel.Text = "Apply to selected:";
            this._applyToColumnLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _fillBestToWorstButton
            // 
            this._fillBestToWorstButton.Location = new System.Drawing.Point(417, 3);
            this._fillBestToWorstButton.Name = "_fillBestToWorstButton";
            this._fillBestToWorstButton.Size = new System.Drawing.Size(96, 23);
            this._fillBestToWorstButton.TabIndex = 13;
            this._fillBestToWorstButton.Text = "Best to Worst";
            this._fillBestToWorstButton.UseVisualStyleBackColor = true;
            this._fillBestToWorstButton.Click += new System.EventHandler(this.FillBestToWorstButton_Click);
            // 
            // _fillWorstToBestButton
            // 
            this._fillWorstToBestButton.Location = new System.Drawing.Point(519, 3);
            this._fillWorstToBestButton.Name = "_fillWorstToBestButton";
            this._fillWorstToBestButton.Size = new System.Drawing.Size(96, 23);
            this._fillWorstToBestButton.TabIndex = 14;
            this._fillWorstToBestButton.Text = "Worst to Best";
            this._fillWorstToBestButton.UseVisualStyleBackColor = true;
            this._fillWorstToBestButton.Click += new System.EventHandler(this.FillWorstToBestButton_Click);
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 2, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._bodyTableLayoutPanel, 0, 0);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(674, 374);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _bodyTableLayoutPanel
            // 
            this._bodyTableLayoutPanel.ColumnCount = 2;
            this._mainTableLayoutPanel.SetColumnSpan(this._bodyTableLayoutPanel, 3);
            this._bodyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._bodyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._bodyTableLayoutPanel.Controls.Add(this._preferenceGroupFlowLayoutPanel, 1, 1);
            this._bodyTableLayoutPanel.Controls.Add(this._constraintsDataGridView, 0, 1);
            this._bodyTableLayoutPanel.Controls.Add(this._quickReferenceTableLayoutPanel, 0, 2);
            this._bodyTableLayoutPanel.Controls.Add(this._attributeSelectionTableLayoutPanel, 0, 0);
            this._bodyTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bodyTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._bodyTableLayoutPanel.Name = "_bodyTableLayoutPanel";
            this._bodyTableLayoutPanel.RowCount = 3;
            this._bodyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._bodyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._bodyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._bodyTableLayoutPanel.Size = new System.Drawing.Size(668, 337);
            this._bodyTableLayoutPanel.TabIndex = 10;
            // 
            // _preferenceGroupFlowLayoutPanel
            // 
            this._preferenceGroupFlowLayoutPanel.AutoSize = true;
            this._preferenceGroupFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._preferenceGroupFlowLayoutPanel.Controls.Add(this._addPreferenceGroupButton);
            this._preferenceGroupFlowLayoutPanel.Controls.Add(this._removePreferenceGroupButton);
            this._preferenceGroupFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._preferenceGroupFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._preferenceGroupFlowLayoutPanel.Location = new System.Drawing.Point(627, 65);
            this._preferenceGroupFlowLayoutPanel.Name = "_preferenceGroupFlowLayoutPanel";
            this._preferenceGroupFlowLayoutPanel.Size = new System.Drawing.Size(38, 233);
            this._preferenceGroupFlowLayoutPanel.TabIndex = 0;
            // 
            // _quickReferenceTableLayoutPanel
            // 
            this._quickReferenceTableLayoutPanel.AutoSize = true;
            this._quickReferenceTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._quickReferenceTableLayoutPanel.ColumnCount = 4;
            this._quickReferenceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._quickReferenceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._quickReferenceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._quickReferenceTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._quickReferenceTableLayoutPanel.Controls.Add(this._addQuestionSymbolButton, 3, 0);
            this._quickReferenceTableLayoutPanel.Controls.Add(this._questionSymbolComboBox, 2, 0);
            this._quickReferenceTableLayoutPanel.Controls.Add(this._questionSymbolLabel, 1, 0);
            this._quickReferenceTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._quickReferenceTableLayoutPanel.Location = new System.Drawing.Point(3, 304);
            this._quickReferenceTableLayoutPanel.Name = "_quickReferenceTableLayoutPanel";
            this._quickReferenceTableLayoutPanel.RowCount = 1;
            this._quickReferenceTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._quickReferenceTableLayoutPanel.Size = new System.Drawing.Size(618, 30);
            this._quickReferenceTableLayoutPanel.TabIndex = 3;
            // 
            // _attributeSelectionTableLayoutPanel
            // 
            this._attributeSelectionTableLayoutPanel.AutoSize = true;
            this._attributeSelectionTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._attributeSelectionTableLayoutPanel.ColumnCount = 6;
            this._attributeSelectionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._attributeSelectionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._attributeSelectionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._attributeSelectionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._attributeSelectionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._attributeSelectionTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._attributeSelectionTableLayoutPanel.Controls.Add(this._fillWorstToBestButton, 5, 0);
            this._attributeSelectionTableLayoutPanel.Controls.Add(this._attributeComboBox, 1, 0);
            this._attributeSelectionTableLayoutPanel.Controls.Add(this._applyToColumnLabel, 3, 0);
            this._attributeSelectionTableLayoutPanel.Controls.Add(this._summedPriceConstraintComboBox, 1, 1);
            this._attributeSelectionTableLayoutPanel.Controls.Add(this._fillBestToWorstButton, 4, 0);
            this._attributeSelectionTableLayoutPanel.Controls.Add(this._summedPriceConstraintLabel, 0, 1);
            this._attributeSelectionTableLayoutPanel.Controls.Add(this._attributeLabel, 0, 0);
            this._attributeSelectionTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attributeSelectionTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._attributeSelectionTableLayoutPanel.Name = "_attributeSelectionTableLayoutPanel";
            this._attributeSelectionTableLayoutPanel.RowCount = 2;
            this._attributeSelectionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._attributeSelectionTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._attributeSelectionTableLayoutPanel.Size = new System.Drawing.Size(618, 56);
            this._attributeSelectionTableLayoutPanel.TabIndex = 4;
            // 
            // AcbcContraintsForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(684, 384);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "AcbcContraintsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Constraints";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AcbcContraintsForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this._constraintsDataGridView)).EndInit();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._bodyTableLayoutPanel.ResumeLayout(false);
            this._bodyTableLayoutPanel.PerformLayout();
            this._preferenceGroupFlowLayoutPanel.ResumeLayout(false);
            this._quickReferenceTableLayoutPanel.ResumeLayout(false);
            this._attributeSelectionTableLayoutPanel.ResumeLayout(false);
            this._attributeSelectionTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code

        #region variables

        private IContainer components;
        private Label _attributeLabel;
        private ComboBox _questionSymbolComboBox;
        private Button _addQuestionSymbolButton;
        private Button _okButton;
        private Button _cancelButton;
        /// <summary>
        /// Each combo position indexes _attributeListIndices.
        /// </summary>
        private ComboBox _attributeComboBox;
        private Label _questionSymbolLabel;
        private ToolTip _toolTip;
        /// <summary>
        /// Combo positions 0, 1 and 2 stand for none, positive and negative in both ConstraintsToUI
        /// and SaveCurrentAttributeConstraints.
        /// </summary>
        private ComboBox _summedPriceConstraintComboBox;
        private Label _summedPriceConstraintLabel;
        /// <summary>
        /// The designer gives it two columns, but ConstraintsGridUI resets ColumnCount for each
        /// attribute.
        /// </summary>
        private DataGridView _constraintsDataGridView;
        private Button _addPreferenceGroupButton;
        private Button _removePreferenceGroupButton;
        private Label _applyToColumnLabel;
        private Button _fillBestToWorstButton;
        private Button _fillWorstToBestButton;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _bodyTableLayoutPanel;
        private FlowLayoutPanel _preferenceGroupFlowLayoutPanel;
        private TableLayoutPanel _quickReferenceTableLayoutPanel;
        private TableLayoutPanel _attributeSelectionTableLayoutPanel;
        private DataGridViewTextBoxColumn _levelDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn _relativePreferenceDataGridViewTextBoxColumn;

        /// <summary>
        /// Initialize adds these three strings in this order, which fixes the sign combo positions
        /// 0, 1 and 2.
        /// </summary>
        private const string _summedPriceConstraintNoConstraintString = "No constraint";
        private const string _summedPriceConstraintPositiveString = "Constrain positive";
        private const string _summedPriceConstraintNegativeString = "Constrain negative";
        #endregion variables
    }
}
