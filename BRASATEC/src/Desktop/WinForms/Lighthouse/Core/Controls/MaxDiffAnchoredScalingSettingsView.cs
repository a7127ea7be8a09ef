/*
 * A user control that pairs each MaxDiff list item with a boolean logic expression saying when the
 * item exceeds its threshold, with checkboxes for using direct and indirect answers. Initialize
 * must run first: it stores the item labels, project and starting expressions, sets the
 * checkboxes, fills the grid through RefreshView, then shows or greys the grid through
 * UpdateDirectView. VerifyLogic runs after the grid is filled, when a cell is left or editing
 * ends, and when the grid is shown. It checks every non-empty expression against the project and
 * lists the resulting errors and warnings in the link label. Clicking the link moves to the first
 * error, or to the first warning if there are no errors, and Logic reads the edited expressions
 * back from the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Extensions;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using BRASATEC.Desktop.Application.Abstractions;
using System.Linq;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class MaxDiffAnchoredScalingSettingsView : UserControl
    {
        /// <summary>
        /// Each entry pairs a message with its cell, storing the row in Point.X and the column in
        /// Point.Y. Both lists are cleared and rebuilt on every VerifyLogic pass.
        /// </summary>
        private readonly List<KeyValuePair<Point,string>> _warnings; 
        private readonly List<KeyValuePair<Point, string>> _errors;
        private ILighthouseProject _lighthouseProject;
        private IList<string> _itemList;
        /// <summary>
        /// Starting expressions, one per item by index; RefreshView pads this list with blanks so
        /// every item has one.
        /// </summary>
        private List<string> _logicValues;

        public MaxDiffAnchoredScalingSettingsView()
        {
            InitializeComponent();
            AnchoredScalingGrid.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;

            _errors = new List<KeyValuePair<Point, string>>();
            _warnings = new List<KeyValuePair<Point, string>>();
            _logicValues = new List<string>();
        }

        /// <summary>
        /// itemLabels must not be null. The project must be set before any non-empty expression is
        /// verified, because VerifyRow calls into it.
        /// </summary>
        public void Initialize(IList<string> itemLabels, bool enableIndirect, bool indirectSelected, bool directSelected, List<string> logicValues, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            _itemList = itemLabels ?? throw new ArgumentNullException(nameof(itemLabels) + @" cannot be null.");
            chkUseIndirectInAnalysis.Enabled = enableIndirect;
            // Setting Checked in code does not raise Click, so the grid state is not updated here;
            // the UpdateDirectView call at the end applies it.
            IndirectSelected = indirectSelected;
            DirectSelected = directSelected;
            _logicValues = logicValues;
            RefreshView();
            UpdateDirectView();
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Logic
        {
            // Returns one string per grid row from column 1, with null cells read as "", so the
            // list stays index-aligned with the items.
            get
            {
                var temp = new List<string>();
                for (int i = 0; i < AnchoredScalingGrid_Sheet1.RowCount; i++)
                {
                    var cellValue = AnchoredScalingGrid_Sheet1.Cells[i, 1].Value == null ? "" : AnchoredScalingGrid_Sheet1.Cells[i, 1].Value.ToString();
                    temp.Add(cellValue);
                }
                return temp;
            }
            private set
            {
                _logicValues = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IndirectSelected 
        {
            get
            {
                return chkUseIndirectInAnalysis.Checked;
            }
            set
            {
                chkUseIndirectInAnalysis.Checked = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DirectSelected
        {
            get
            {
                return chkUseDirectInAnalysis.Checked;
            }
            set
            {
                chkUseDirectInAnalysis.Checked = value;
            }
        }

        /// <summary>
        /// When direct is off, the grid is disabled, greyed and its headers and both columns
        /// hidden. When it is on, everything is shown again and the expressions are re-verified.
        /// </summary>
        public void UpdateDirectView()
        {

            if (chkUseDirectInAnalysis.Checked)
            {
                AnchoredScalingGrid.Enabled = true;
                AnchoredScalingGrid.ForeColor = Control.DefaultForeColor;
                AnchoredScalingGrid_Sheet1.ColumnHeaderVisible = true;
                AnchoredScalingGrid_Sheet1.RowHeaderVisible = true;
                AnchoredScalingGrid_Sheet1.Columns[0, 1].Visible = true;
                // Shown here, but VerifyLogic hides the link again if it finds no errors or
                // warnings.
                lnkWarnings.Visible = true;
                VerifyLogic();
            }
            else
            {
                AnchoredScalingGrid.Enabled = false;
                AnchoredScalingGrid.ForeColor = Color.Gray;
                AnchoredScalingGrid_Sheet1.ColumnHeaderVisible = false;
                AnchoredScalingGrid_Sheet1.RowHeaderVisible = false;
                AnchoredScalingGrid_Sheet1.Columns[0, 1].Visible = false;
                lnkWarnings.Visible = false;
            }
        }

        private void RefreshView()
        {
            int rcnt = _itemList.Count;

            // Rows are inserted, then RowCount fixes the total at exactly one row per item.
            AnchoredScalingGrid.ActiveSheet.AddRows(0, rcnt);

            AnchoredScalingGrid_Sheet1.RowCount = rcnt;
            AnchoredScalingGrid_Sheet1.Cells[0, 1, rcnt - 1, 1].Value = "";

            // Padding example: with 3 items and 1 stored expression, two blanks are added so
            // _logicValues[i] is valid for i = 0..2. Values beyond the item count are left in the
            // list but never shown.
            if (_logicValues.Count == 0)
            {
                _logicValues = new List<string>();
                for (var i = 0; i < _itemList.Count; i++)
                {
                    _logicValues.Add("");
                }
            }
            else if (_logicValues.Count < _itemList.Count)
            {
                for (var i = _logicValues.Count; i < _itemList.Count; i++)
                {
                    _logicValues.Add("");
                }
            }
            for (int i = 0; i < _itemList.Count; i++)
            {
                AnchoredScalingGrid_Sheet1.Cells[i, 0].Value = _itemList[i];
                // Each logic cell gets its own syntax-aware editor; column 0 holds the read-only
                // item label.
                AnchoredScalingGrid_Sheet1.Cells[i, 1].Editor = new SyntaxCellEditor
                {
                    Language = LanguageSyntaxSingletons.LangAuthNoSystemLanguage
                };
                AnchoredScalingGrid_Sheet1.Cells[i, 1].Value = _logicValues[i];
            }
            AnchoredScalingGrid_Sheet1.ColumnHeader.Rows[0].Height = 50;
            AnchoredScalingGrid_Sheet1.Columns[0].Locked = true;
            AnchoredScalingGrid_Sheet1.Columns[0].Width = 250;
            AnchoredScalingGrid_Sheet1.Columns[1].Width = 150;
            AnchoredScalingGrid_Sheet1.ColumnCount = 2;


            // Delete clears the selected cells and Return moves down a row. The second map also
            // applies Return when focus is in a control inside the grid.
            InputMap im = AnchoredScalingGrid.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused);

            im.Put(new Keystroke(Keys.Delete, Keys.None), SpreadActions.ClearSelectedCells);

            im.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            InputMap encim = AnchoredScalingGrid.GetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused);

            encim.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            VerifyLogic();
        }

        /// <summary>
        /// Bound to both EditModeOff and LeaveCell, so expressions are re-checked whenever editing
        /// ends or the user leaves a cell.
        /// </summary>
        private void AnchoredScalingGrid_LeaveCell(object sender, EventArgs e)
        {
            VerifyLogic();
        }
        /// <summary>
        /// Builds the summary text from the first message. For example, 3 errors and 2 warnings
        /// gives "Error: &lt;first&gt; 2 more errors and 2 warnings...". Only errors gives just
        /// "Error: &lt;first&gt;". With 3 warnings and no errors, it gives "Warning: &lt;first&gt;
        /// 2 warnings...".
        /// </summary>
        private void VerifyLogic()
        {
            _warnings.Clear();
            _errors.Clear();

            // Every row is checked whether or not the direct option is on.
            for (int row = 0, rows = AnchoredScalingGrid_Sheet1.RowCount; row < rows; ++row)
            {
                VerifyRow(row);
            }

            if (_warnings.Count == 0 && _errors.Count == 0)
            {
                lnkWarnings.Visible = false;
                return;
            }

            lnkWarnings.Visible = true;
            var errors = false;
            lnkWarnings.Text = "";

            if (_errors.Count > 0)
            {
                lnkWarnings.Text = @"Error: " + _errors[0].Value;
                errors = true;
            }

            if (_warnings.Count > 0)
            {
                if (errors)
                {
                    lnkWarnings.Text += " ";
                    if (_errors.Count > 1)
                        lnkWarnings.Text += $@"{_errors.Count - 1} more error{(_errors.Count - 1 > 1 ? @"s" : @"")}";

                    lnkWarnings.Text += $@" and {_warnings.Count} warning{(_warnings.Count > 1 ? @"s" : @"")}...";
                }
                else
                {
                    lnkWarnings.Text = @"Warning: " + _warnings[0].Value + " ";

                    if (_warnings.Count > 1)
                        lnkWarnings.Text += $@"{_warnings.Count - 1} warning{(_warnings.Count - 1 > 1 ? @"s" : @"")}...";
                }
            }
        }
        
        private void VerifyRow(int row)
        {
            var logic = AnchoredScalingGrid_Sheet1.GetCellValue(row, 1, true);
            if (!string.IsNullOrEmpty(logic))
            {
                // If the result has any error, all of its messages are recorded as errors;
                // otherwise all of them are recorded as warnings. A row's messages are therefore
                // never split between the two lists.
                var verify = _lighthouseProject.VerifyBooleanExpression(logic, SymbolTableType.Authoring, string.Empty, true);
                if (verify.GetErrorCount() > 0)
                {
                    _errors.AddRange(verify.Select(r => new KeyValuePair<Point, string>(new Point(row, 1), r.Message)));
                }
                else
                {
                    _warnings.AddRange(verify.Select(r => new KeyValuePair<Point, string>(new Point(row, 1), r.Message)));
                }
            }
        }
        
        /// <summary>
        /// The grid takes focus first, then the active cell moves to the first error or warning.
        /// Key.X holds the row and Key.Y the column, and ShowActiveCell scrolls that cell into
        /// view.
        /// </summary>
        private void Warnings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AnchoredScalingGrid.Focus();
            if (_errors.Count == 0 && _warnings.Count == 0)
                return;

            if (_errors.Count > 0)
                AnchoredScalingGrid_Sheet1.SetActiveCell(_errors[0].Key.X, _errors[0].Key.Y);
            else
                AnchoredScalingGrid_Sheet1.SetActiveCell(_warnings[0].Key.X, _warnings[0].Key.Y);

            AnchoredScalingGrid.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
        }

        /// <summary>
        /// A user click has already toggled Checked before Click is raised, so UpdateDirectView
        /// sees the new state.
        /// </summary>
        private void UseDirectInAnalysis_Click(object sender, EventArgs e)
        {
            UpdateDirectView();
        }
    }
}
