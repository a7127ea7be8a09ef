/*
 * Shows a conditional relationship as a grid and writes the user's edits back to it. The grid has
 * one read-only column per attribute holding a level number, plus a last editable display column
 * holding the conditional text flattened to one line. Initialize must be called after
 * construction: it stores the project, attribute manager, exercise and relationship, then builds
 * the rows by walking the relationship's text iterator. Entering a cell refreshes a read-only box
 * describing that row's levels, and cell formatting sets tooltips from the same
 * GetCellDescription. OK first blanks every text in the relationship, then stores each grid row's
 * text under the level tuple read from its attribute columns.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using StringHelpers = BRASATEC.ZaldeVia.Modules.StringHelpers;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// This form is used to edit the Conditional Relationship Table form.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public partial class AcbcEditConditionalRelationshipTableForm : Form
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AcbcEditConditionalRelationshipTableForm"/> class.
        /// </summary>
        public AcbcEditConditionalRelationshipTableForm()
        {
            // Only the controls are built here; the grid stays empty until Initialize runs.
            InitializeComponent();
        }

        #endregion

        #region Fields

        private ILighthouseProject _lighthouseProject;
        private AttributeManager _attributeManager;
        private IExercise _exercise;
        /// <summary>
        /// Position of the display column; it is -1 until rows are read, then set to
        /// AttributeCount. With 3 attributes, columns 0 to 2 hold levels and column 3 holds text.
        /// </summary>
        private int _displayColumn = -1;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the conditional relationship table.
        /// </summary>
        /// <value>The conditional relationship table.</value>
        public ICondRel ConditionalRelationship { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the form with the specified conditional relationship table.
        /// </summary>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        /// <param name="attributeManager"></param>
        /// <param name="exercise"></param>
        /// <param name="conditionalRelationship">The conditional relationship table.</param>
        public void Initialize(ILighthouseProject lighthouseProject, AttributeManager attributeManager, IExercise exercise, ICondRel conditionalRelationship)
        {
            _lighthouseProject = lighthouseProject;
            _attributeManager = attributeManager;
            _exercise = exercise;
            ConditionalRelationship = conditionalRelationship;

            // The grid must be built before CurrentCell is set, because the columns, the rows and
            // _displayColumn only exist afterwards.
            InitializeTableGrid();

            // The levels box only shows descriptions built by UpdateCurrentLevels, so it is not
            // editable.
            _currentLevelsTextBox.ReadOnly = true;

            _tableDataGridView.CurrentCell = _tableDataGridView[_displayColumn, 0];

            UpdateCurrentLevels(0);
        }

        private void InitializeTableGrid()
        {
            // Copies put only cell values on the clipboard, without column header text.
            _tableDataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            _tableDataGridView.AllowUserToAddRows = false;
            _tableDataGridView.AllowUserToDeleteRows = false;
            // Replaces the designer's CellSelect, so clicking a column header selects that whole
            // column.
            _tableDataGridView.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            _tableDataGridView.RowHeadersVisible = false;
            // The wait cursor stays up while columns and rows are built and is reset near the end
            // of this method.
            Cursor = Cursors.WaitCursor;

            _tableDataGridView.SuspendLayout();

            for (int lAtt = 0; lAtt < ConditionalRelationship.AttributeCount; lAtt++)
            {
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn
                {
                    CellTemplate = new DataGridViewTextBoxCell()
                };

                // A column position maps to a project attribute index, and the header shows it
                // one-based. For example, index 2 gives "Att 3".
                int lAttributeIndex = ConditionalRelationship.GetAttributeIndex(lAtt);

                col.HeaderText = @"Att " + (lAttributeIndex + 1);
                // Attribute columns are read-only and shaded, so only the display column takes
                // typed edits.
                col.ReadOnly = true;
                col.DefaultCellStyle.BackColor = System.Drawing.SystemColors.ButtonFace;
                col.Width = 40;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.HeaderCell.ToolTipText =
                _attributeManager[lAttributeIndex].GetInternalLabelOrDisplayText();
                _tableDataGridView.Columns.Add(col);
            }

            DataGridViewTextBoxColumn displayCol = new DataGridViewTextBoxColumn
            {
                CellTemplate = new DataGridViewTextBoxCell(),
                HeaderText =  @"Display",
                Width = 400,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };

            _tableDataGridView.Columns.Add(displayCol);

            // Rows are allocated up front from GetNumConditionalTextRows; iRow tracks which row
            // the next shown combination fills.
            _tableDataGridView.RowCount = ConditionalRelationship.GetNumConditionalTextRows(_attributeManager, _exercise);

            int iRow = 0;
            // The iterator is reset with the level counts. Each GetNextText call then yields a
            // level tuple and its text, and it returns false when none remain.
            ConditionalRelationship.InitializeTextIterator(_attributeManager.GetLevelCounts());

            IntegerTuple levels = null;
            string conditionalText = "";
            while (ConditionalRelationship.GetNextText(ref levels, ref conditionalText))
            {
                // Collects the tuple positions whose level is 0.
                var removeRow = new System.Collections.Generic.HashSet<int>();

                for (int i = 0; i < levels.Count; i++)
                {
                    if (levels[i] == 0)
                    {
                        removeRow.Add(i);
                    }
                }


                bool show = true;
                _displayColumn = ConditionalRelationship.AttributeCount;
                // The loop stops at the first position that has level 0 and is not
                // alternative-specific or partial-profile. For example, levels (2,0,1) with
                // position 1 being neither skip the row: iRow is not advanced, so the next
                // combination overwrites the same grid row.
                for (int iAtt = 0; show && (iAtt < ConditionalRelationship.AttributeCount); iAtt++)
                {
                    int attributeIndex = ConditionalRelationship.GetAttributeIndex(iAtt);
                    if (_exercise.IsAltSpecOrPartialProfileAttribute(attributeIndex))
                    {
                        _tableDataGridView[iAtt, iRow].Value = levels[iAtt].ToString();
                        continue;
                    }

                    if (!removeRow.Contains(iAtt))
                    {
                        _tableDataGridView[iAtt, iRow].Value = levels[iAtt].ToString();
                        continue;
                    }

                    show = false;
                }

                if (show)
                {
                    // The text is kept on one line in the grid. OK and the edit dialog convert it
                    // back with SingleToMultiLine.
                    _tableDataGridView[_displayColumn, iRow].Value =
                        StringHelpers.MultiToSingleLine(conditionalText);
                    iRow++;
                }
            }

            _tableDataGridView.ResumeLayout();

            Cursor = Cursors.Default;

            // The selection starts on the first row's display cell.
            _tableDataGridView.CurrentCell = _tableDataGridView[_displayColumn, 0];
        }

        /// <summary>
        /// Handles the HelpRequested event of the AcbcEditConditionalRelationshipTableForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="hlpevent">The <see cref="HelpEventArgs"/> instance containing the event data.</param>
        private void AcbcEditConditionalRelationshipTableForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 opens the same help topic as the Help button. Marking the event handled stops
            // further help processing.
            this.HelpButton_Click(sender, hlpevent);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Handles the KeyDown event of the tableDataGridView control.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void TableDataGridView_KeyDown(object a, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Outside edit mode, Delete blanks only the selected display-column cells with a
                // row index of 0 or more. Attribute levels are never cleared.
                if (!_tableDataGridView.CurrentCell.IsInEditMode)
                {
                    foreach (DataGridViewCell cell in _tableDataGridView.SelectedCells)
                    {
                        if (cell.ColumnIndex == _displayColumn && cell.RowIndex >= 0)
                        {
                            cell.Value = "";
                        }
                    }

                    e.Handled = true;
                }
            }
            else
            {
                // Ctrl+X, Ctrl+C and Ctrl+V use the same handlers as the toolbar buttons, and are
                // marked handled so the grid does not process them as well.
                if (e.KeyCode == Keys.X &&
                    e.Control)
                {
                    CutButton_Click(_tableDataGridView, null);
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.C &&
                         e.Control)
                {
                    CopyButton_Click(_tableDataGridView, null);
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.V &&
                         e.Control)
                {
                    PasteButton_Click(_tableDataGridView, null);
                    e.Handled = true;
                }
            }
        }

        private void TableDataGridView_CellEnter(object a, DataGridViewCellEventArgs e)
        {
            // The levels box follows the row the user moves into.
            UpdateCurrentLevels(e.RowIndex);
        }

        private void TableDataGridView_CellFormatting(object a, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells report index -1 and get no tooltip; only body cells are described.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            _tableDataGridView[e.ColumnIndex, e.RowIndex].ToolTipText = GetCellDescription(e.RowIndex, e.ColumnIndex);
        }

        private void EditButton_Click(object a, EventArgs e)
        {
            if (_tableDataGridView.CurrentCell.RowIndex >= 0)
            {
                // The single-line display text is expanded to multiple lines for the HTML editor.
                // A true result flattens the edited text back into the cell.
                var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = ((string)_tableDataGridView[_displayColumn, _tableDataGridView.CurrentCell.RowIndex].Value).SingleToMultiLine(), Language = LanguageSyntaxSingletons.HtmlLanguage };

                if (LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm, true) == true)
                {
                    _tableDataGridView[_displayColumn, _tableDataGridView.CurrentCell.RowIndex].Value =
                        syntaxEditorForm.EditText.MultiToSingleLine();
                }

                // Focus returns to the grid whether the dialog was accepted or not.
                _tableDataGridView.Focus();
            }
            else
            {
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(
                    @"Please select a row to edit.",
                    @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
            }
        }

        private void CutButton_Click(object a, EventArgs e)
        {
            // The grid gets focus first so the clipboard operation acts on its current selection.
            _tableDataGridView.Focus();
            _tableDataGridView.ClipboardCut();
        }

        private void CopyButton_Click(object a, EventArgs e)
        {
            _tableDataGridView.Focus();
            _tableDataGridView.ClipboardCopy();
        }

        private void PasteButton_Click(object a, EventArgs e)
        {
            _tableDataGridView.Focus();

            // Pasting starts at the current cell's row and column.
            int rowIndex = _tableDataGridView.CurrentCell.RowIndex;
            int colIndex = _tableDataGridView.CurrentCell.ColumnIndex;
            _tableDataGridView.ClipboardPaste(rowIndex, colIndex, false);
        }

        private void HelpButton_Click(object a, EventArgs e)
        {
            Wpf.Application.HelpProvider.ShowHelpTopic("acbc-conditional-display");
        }

        private void OkButton_Click(object a, EventArgs e)
        {
            // Clearing pass: the iterator is reset, and every text it yields is set to empty.
            // Combinations absent from the grid therefore end up with empty text.
            ConditionalRelationship.InitializeTextIterator(_attributeManager.GetLevelCounts());

            // First, clear all items
            IntegerTuple lIdx = new IntegerTuple();
            string lText = "";

            while (ConditionalRelationship.GetNextText(ref lIdx, ref lText))
            {
                ConditionalRelationship.SetConditionalText(lIdx, "");
            }

            for (int iRow = 0; iRow < _tableDataGridView.RowCount; iRow++)
            {
                // A fresh tuple is built for each row from the level cells in column order, the
                // same attribute positions used when loading.
                lIdx = new IntegerTuple();

                // No title column here
                for (int iCol = 0; iCol < ConditionalRelationship.AttributeCount; iCol++)
                {
                    lIdx.Add(Convert.ToInt32(_tableDataGridView[iCol, iRow].Value.ToString()));
                }

                // A null display cell is stored as an empty string. Other text is expanded back to
                // multiple lines before it is saved.
                ConditionalRelationship.SetConditionalText(lIdx, (_tableDataGridView[_displayColumn, iRow].Value ?? "").ToString().SingleToMultiLine());
            }

            // Setting DialogResult closes the modal form, and ConditionalRelationship now holds
            // the edited texts.
            DialogResult = DialogResult.OK;
        }

        private void CancelButton_Click(object a, EventArgs e)
        {
            // Cancel writes nothing back, so the relationship keeps its prior texts.
            Close();
        }

        private string GetCellDescription(int lRow, int lCol)
        {
            string lText = "";

            // A null cell yields an empty description.
            if (_tableDataGridView[lCol, lRow].Value != null)
            {
                // Columns before _displayColumn are attribute columns, and the display column's
                // description is its own text.
                if (lCol < _displayColumn)
                {
                    // Its an attribute column
                    int lColDB = lCol;
                    int lAttributeIndex =
                        ConditionalRelationship.GetAttributeIndex(lColDB);
                    // Header
                    if (lRow == -1)
                    {
                        lText = _attributeManager[lAttributeIndex].GetInternalLabelOrDisplayText();
                    }
                    else
                    {
                        int lLevel =
                            Convert.ToInt32(_tableDataGridView[lCol, lRow].Value.ToString());
                        // For example, attribute index 1 at level 3 gives "A2, L3:  " plus the
                        // label of the level at zero-based position 2. Level 0 gives "N / A"
                        // instead.
                        lText = @"A" + (lAttributeIndex + 1) + @", L" + lLevel + @":  ";
                        lText += lLevel == 0 ? @"N / A" : _attributeManager[lAttributeIndex][lLevel - 1].GetInternalLabelOrDisplayText();
                    }
                }
                else
                {
                    lText = _tableDataGridView[lCol, lRow].Value.ToString();
                }
            }

            return lText;
        }

        private void UpdateCurrentLevels(int lRow)
        {
            StringBuilder lBuilder = new StringBuilder();
            // A negative row leaves the box empty.
            if (lRow >= 0)
            {
                for (int iAtt = 0; iAtt < ConditionalRelationship.AttributeCount; iAtt++)
                {
                    if (iAtt > 0)
                    {
                        // Each attribute's description goes on its own line.
                        lBuilder.Append("\n");
                    }
                    lBuilder.Append(GetCellDescription(lRow, iAtt));
                }
            }

            _currentLevelsTextBox.Text = lBuilder.ToString();
        }

        #endregion
    }
}
