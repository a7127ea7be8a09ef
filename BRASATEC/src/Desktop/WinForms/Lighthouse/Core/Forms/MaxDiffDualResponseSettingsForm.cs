/*
 * Edits the settings for an indirect, dual-response question: the question text, an ordered list
 * of response rows that each pair a type code with text, and the formatting of the response
 * options. The caller sets Responses, QuestionText and ResponsesFormatting before the form loads,
 * because the Load handler reads all three to fill the editors and the grid. The user can then
 * reorder rows, cut, copy or paste a Text cell, or open a syntax editor on one row. Save, which
 * the OK button calls, writes the grid and editors back into the same three properties for the
 * caller to read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /*
     * This is the Settings dialog box used for configuring indirect utilities (indirect responses used as regressor variables) for both regular MaxDiff and Anchored scaling
     */

	[ExcludeFromCodeCoverage]
    public partial class MaxDiffDualResponseSettingsForm : Form
    {
        /// <summary>
        /// Project passed to the question editor, the syntax editor and the clipboard helper.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        public MaxDiffDualResponseSettingsForm(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            InitializeComponent();
        }

        /// <summary>
        /// Each key is a response type code (1, 2 or 3) and each value is that row's text. The grid
        /// is filled from this list on load, and Save replaces it with a new list.
        /// </summary>
        public List<KeyValuePair<int,string>> Responses { get; set; }

        public FormattedText QuestionText { get; set; }

        public FormattedText ResponsesFormatting { get; set; }

        /// <summary>
        /// Maps a type code to the label shown in the Field column: 1 is "All", 2 is "Some" and 3
        /// is "None". Any other code returns null, which leaves the Field cell empty.
        /// </summary>
        public string ResponseTypeToString(int num)
        {
            switch (num)
            {
                case 3: return "None";
                case 1: return "All";
                case 2: return "Some";              
            }

            return null;
        }

        /// <summary>
        /// Reverses ResponseTypeToString, so code 2 becomes "Some" and then 2 again. Null or any
        /// other label gives -1.
        /// </summary>
        public int StringToResponseType(string str)
        {
            switch (str)
            {
                case "None": return 3;
                case "All": return 1;
                case "Some": return 2;
            }

            return -1;
        }

        /// <summary>
        /// Initializes both editors, then adds one grid row per Responses entry in list order. A
        /// new DataGridViewRow is created on each pass because a row instance that is already in
        /// the grid can't be added a second time.
        /// </summary>
        private void dlgMaxDiffLouviereSettings_Load(object sender, EventArgs e)
        {
            txtQuestionText.Initialize(QuestionText, _lighthouseProject, null, null);
            txtEditorResponseOptions.Initialize(true, null);

            DataGridViewRow newRow = new DataGridViewRow();
            foreach (KeyValuePair<int, string> kvp in Responses)
            {     
                // Cell values follow the column order FieldCol, TextCol, EditCol. The pencil image
                // in the last column is what the CellClick handler responds to.
                newRow.CreateCells(dgvIndirectText, ResponseTypeToString(kvp.Key), kvp.Value, new Bitmap(global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16));
                dgvIndirectText.Rows.Add(newRow);
                newRow = new DataGridViewRow();
            }
            
            txtEditorResponseOptions.FormattedText = ResponsesFormatting;

            dgvIndirectText.Columns["FieldCol"].DefaultCellStyle.BackColor = Color.LightGray;
        }

        private void dgvIndirectText_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            dgvIndirectText.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Moves the row of the first selected cell up by one place. For example, a row at index 2
        /// is removed and reinserted at index 1. The handler returns when nothing is selected or
        /// the row is already at index 0.
        /// </summary>
        private void btMoveItemUp_Click(object sender, EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                return;
            }

            DataGridViewRow row = dgvIndirectText.SelectedCells[0].OwningRow;
            int oIndex = dgvIndirectText.Rows.IndexOf(row);

            if (oIndex <= 0)
            {
                return;
            }

            dgvIndirectText.Rows.Remove(row);
            dgvIndirectText.Rows.Insert((oIndex - 1), row);

            // reselect the moved row
            dgvIndirectText.ClearSelection();
            // The Text cell is the one reselected because CellStateChanged deselects any other
            // column.
            dgvIndirectText.Rows[oIndex - 1].Cells["TextCol"].Selected = true;
        }

        /// <summary>
        /// Keeps the move buttons consistent with the entered row. With three rows, entering row 0
        /// disables Up and entering row 2 disables Down.
        /// </summary>
        private void dgvIndirectText_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                return;
            }

            btMoveItemUp.Enabled = e.RowIndex != 0;
            btMoveItemDown.Enabled = e.RowIndex != (dgvIndirectText.Rows.Count - 1);
        }

        private void btMoveItemDown_Click(object sender, EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                return;
            }

            DataGridViewRow row = dgvIndirectText.SelectedCells[0].OwningRow;
            int oIndex = dgvIndirectText.Rows.IndexOf(row);

            // Returns for the last row (index Count - 1) as well as for a row that isn't found.
            if (oIndex < 0 || oIndex >= dgvIndirectText.Rows.Count - 1)
            {
                return;
            }

            dgvIndirectText.Rows.Remove(row);
            dgvIndirectText.Rows.Insert((oIndex + 1), row);

            // reselect the moved row
            dgvIndirectText.ClearSelection();
            dgvIndirectText.Rows[oIndex + 1].Cells["TextCol"].Selected = true;
        }

        private void dgvIndirectText_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            dgvIndirectText.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Only column 1 (TextCol) keeps a selection; any other cell is deselected as soon as it is
        /// selected. This means the move and clipboard handlers read a Text cell through
        /// SelectedCells[0].
        /// </summary>
        private void dgvIndirectText_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            if (e.Cell == null || e.StateChanged != DataGridViewElementStates.Selected)
            {
                return;
            }

            // don't allow the user to select the column Field and EditCol
            if (e.Cell.ColumnIndex != 1)
            {
                e.Cell.Selected = false;
            }
        }

        /// <summary>
        /// Clicking the pencil column (index 2) in a data row opens the syntax editor in HTML mode
        /// on that row's text, with a null value treated as "". RowIndex &gt;= 0 excludes the
        /// header row.
        /// </summary>
        private void dgvIndirectText_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if(e == null)
            {
                return;
            }

            if(e.ColumnIndex == 2 && e.RowIndex >= 0)
            {
                string expr = dgvIndirectText.Rows[e.RowIndex].Cells[1].Value == null ? "" : dgvIndirectText.Rows[e.RowIndex].Cells[1].Value.ToString();

                var dlg = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = expr, Language = LanguageSyntaxSingletons.HtmlLanguage };


                if(LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true) == true)
			    {
			        // The text is replaced only when the dialog returns true. The Text cell is
			        // reselected afterwards in either case.
			        dgvIndirectText.Rows[e.RowIndex].Cells[1].Value = dlg.EditText;
			    }

                dgvIndirectText.Rows[e.RowIndex].Cells[1].Selected = true;
            }
        }

        /// <summary>
        /// Puts the selected cell's text on the clipboard and clears the cell only if that write
        /// succeeded; otherwise the handler beeps and the text stays. A wait cursor is shown during
        /// the work and the previous cursor is restored afterwards.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            var sdc = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath) { Text = dgvIndirectText.SelectedCells[0].Value == null ? "" : dgvIndirectText.SelectedCells[0].Value.ToString() };

            if (sdc.SetClipboardData(null))
            {
                dgvIndirectText.SelectedCells[0].Value = "";
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
            }

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Works like Cut but never changes the cell.
        /// </summary>
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            var sdc = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath) { Text = dgvIndirectText.SelectedCells[0].Value == null ? "" : dgvIndirectText.SelectedCells[0].Value.ToString() };

            if (!sdc.SetClipboardData(null))
            {
                System.Media.SystemSounds.Beep.Play();
            }

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Reads the clipboard and writes its text into the selected cell. An empty text leaves the
        /// cell unchanged.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            var sdc = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);
            sdc.GetClipboardData();

            if (sdc.Text != "")
            {
                dgvIndirectText.SelectedCells[0].Value = sdc.Text;
            }

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Edits a clone of ResponsesFormatting, so cancelling the dialog leaves the current
        /// formatting untouched. On acceptance, the result replaces both the property and the
        /// editor's value.
        /// </summary>
        private void formatEditorSmall1_Click(object sender, EventArgs e)
        {
            var frmSettings = new FormattedTextStyleSettingsForm();

            frmSettings.Initialize(ResponsesFormatting.Clone(), null, true);

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(frmSettings, true) == true)
            {
                ResponsesFormatting = frmSettings.FormattedText;
                txtEditorResponseOptions.FormattedText = ResponsesFormatting;
            }
        }

        /// <summary>
        /// Handles the grid's KeyDown event. Ctrl+C, Ctrl+V and Ctrl+X run the same handlers as the
        /// Copy, Paste and Cut buttons, and all other keys are ignored.
        /// </summary>
        private void dgvIndirectText_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C:
                        cmdCopy_Click(null, new EventArgs());
                        break;
                    case Keys.V:
                        cmdPaste_Click(null, new EventArgs());
                        break;
                    case Keys.X:
                        cmdCut_Click(null, new EventArgs());
                        break;
                }
            }
        }

        /// <summary>
        /// The OK button's DialogResult closes the form after this handler saves.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Rebuilds Responses from the grid in its current row order, so any moves are kept. For
        /// example, a row showing "All" and "x" becomes (1, "x"). A null Text cell is saved as "".
        /// </summary>
        public void Save()
        {
            QuestionText = txtQuestionText.FormattedText;

            Responses = new List<KeyValuePair<int, string>>();
            foreach (DataGridViewRow r in dgvIndirectText.Rows)
            {
                Responses.Add(new KeyValuePair<int, string>(StringToResponseType(r.Cells[0].Value == null ? null : r.Cells[0].Value.ToString()), r.Cells[1].Value == null ? "" : r.Cells[1].Value.ToString()));
            }

            ResponsesFormatting = txtEditorResponseOptions.FormattedText;
        }

        /// <summary>
        /// Opens the help topic for this dialog when the user asks for help.
        /// </summary>
        private void dlgMaxDiffLouviereSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("maxdiff-anchored-scaling-settings");
        }
    }
}
