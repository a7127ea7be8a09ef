/*
 * Edits one question's text, a list of response rows keyed by an integer code, and a response
 * formatting value. The caller sets Responses, QuestionText and ResponsesFormatting before the
 * dialog is shown. Load copies them into the editor and the grid. The user can then reorder rows,
 * edit a row's text in a syntax editor, or cut, copy and paste it. The OK button calls Save, which
 * rebuilds the properties from the controls. ResponsesFormatting is also replaced as soon as the
 * small format editor's dialog is accepted, so it can change even if the dialog is later
 * cancelled.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class dlgMaxDiffLouviereSettings : Form
    {
        private readonly IDialogService _dialogService;

        public dlgMaxDiffLouviereSettings(IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }

        public List<KeyValuePair<int, string>> Responses { get; set; }

        public FormattedText QuestionText { get; set; }

        public FormattedText ResponsesFormatting { get; set; }

        /// <summary>
        /// Maps a stored response code to the label shown in the Field column, for example 1 gives
        /// "All" and 3 gives "None". Any other code returns null, which leaves the Field cell
        /// empty.
        /// </summary>
        public string ResponseTypeToString(int num)
        {
            switch (num)
            {
                case 3:
                    return "None";
                case 1:
                    return "All";
                case 2:
                    return "Some";

                default:
                    return null;
            }
        }

        /// <summary>
        /// Inverse of ResponseTypeToString, used by Save to turn a Field label back into its code.
        /// A null or unrecognised string falls to the default and yields -1.
        /// </summary>
        public int StringToResponseType(string str)
        {
            switch (str)
            {
                case "None":
                    return 3;
                case "All":
                    return 1;
                case "Some":
                    return 2;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Responses must be non-null before the form loads, because the loop below enumerates it
        /// without a check.
        /// </summary>
        private void dlgMaxDiffLouviereSettings_Load(object sender, System.EventArgs e)
        {
            txtQuestionText.Initialize(QuestionText, _dialogService, null, null);
            txtEditorResponseOptions.AlignEnums = null;

            // A fresh row is created after each Add because a DataGridViewRow that already belongs
            // to a grid cannot be added again.
            var dvr = new DataGridViewRow();
            foreach (var item in Responses)
            {
                // Cell values follow the column order Field, Text, Edit. Each row gets its own
                // Bitmap of the pencil icon for the Edit column.
                dvr.CreateCells(dgvIndirectText, ResponseTypeToString(item.Key), item.Value, new System.Drawing.Bitmap(global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16));
                dgvIndirectText.Rows.Add(dvr);
                dvr = new DataGridViewRow();
            }

            txtEditorResponseOptions.FormattedText = ResponsesFormatting;
            dgvIndirectText.Columns["FieldCol"].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
        }

        private void dgvIndirectText_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            dgvIndirectText.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Swaps the selected row with the one above by removing it and reinserting it one index
        /// lower. For example, the row at index 2 is reinserted at 1. Its Text cell is then
        /// reselected. The button's enabled state comes from dgvIndirectText_RowEnter.
        /// </summary>
        private void btMoveItemUp_Click(object sender, System.EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count > 0)
            {
                var currentRow = dgvIndirectText.SelectedCells[0].OwningRow;
                var selectedRowIndex = dgvIndirectText.Rows.IndexOf(currentRow);
                dgvIndirectText.Rows.Remove(currentRow);
                dgvIndirectText.Rows.Insert(selectedRowIndex - 1, currentRow);
                dgvIndirectText.ClearSelection();
                dgvIndirectText.Rows[selectedRowIndex - 1].Cells["TextCol"].Selected = true;
            }
        }

        /// <summary>
        /// Keeps the move buttons in step with the entered row. For example, with three rows,
        /// entering index 0 disables Up and entering index 2 disables Down.
        /// </summary>
        private void dgvIndirectText_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count > 0)
            {
                btMoveItemUp.Enabled = (e.RowIndex != 0);
                btMoveItemDown.Enabled = (e.RowIndex != dgvIndirectText.Rows.Count - 1);
            }
        }

        /// <summary>
        /// Mirror of btMoveItemUp_Click, reinserting the selected row one index higher.
        /// </summary>
        private void btMoveItemDown_Click(object sender, System.EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count > 0)
            {
                var currentRow = dgvIndirectText.SelectedCells[0].OwningRow;
                var selectedRowIndex = dgvIndirectText.Rows.IndexOf(currentRow);
                dgvIndirectText.Rows.Remove(currentRow);
                dgvIndirectText.Rows.Insert(selectedRowIndex + 1, currentRow);
                dgvIndirectText.ClearSelection();
                dgvIndirectText.Rows[selectedRowIndex + 1].Cells["TextCol"].Selected = true;
            }
        }

        private void dgvIndirectText_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            dgvIndirectText.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Deselects any cell outside column 1, so only Text cells stay selected. As a result,
        /// SelectedCells[0] in the move and clipboard handlers always refers to a Text cell.
        /// </summary>
        private void dgvIndirectText_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            if (e.Cell != null)
            {
                if ((e.StateChanged == DataGridViewElementStates.Selected) == true)
                {
                    if (e.Cell.ColumnIndex != 1)
                        e.Cell.Selected = false;
                }
            }
        }

        /// <summary>
        /// Header clicks arrive with RowIndex -1 and are ignored. A click in column 2, the pencil,
        /// opens an HTML syntax editor on the row's text.
        /// </summary>
        private void dgvIndirectText_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e == null || e.RowIndex < 0)
                return;

            if (e.ColumnIndex == 2)
            {
                var currText = (dgvIndirectText.Rows[e.RowIndex].Cells[1].Value == null) ? "" : dgvIndirectText.Rows[e.RowIndex].Cells[1].Value.ToString();
                using (var frm = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService)
                {
                    EditText = currText,
                    Language = LanguageSyntaxSingletons.HtmlLanguage
                })
                {
                    if (_dialogService.Show(frm, true) == true)
                    {
                        // Written back only when the editor is accepted. The Text cell is
                        // reselected afterwards in either case.
                        dgvIndirectText.Rows[e.RowIndex].Cells[1].Value = frm.EditText;
                    }
                }
                dgvIndirectText.Rows[e.RowIndex].Cells[1].Selected = true;
            }
        }

        /// <summary>
        /// Copies the selected Text cell to the clipboard and clears the cell only if
        /// SetClipboardData reports success. Otherwise it beeps and leaves the text in place. The
        /// previous cursor is restored at the end.
        /// </summary>
        private void cmdCut_Click(object sender, System.EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            var OldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            SawtoothClipboardData objClip = new SawtoothClipboardData(true);
            objClip.Text = (dgvIndirectText.SelectedCells[0].Value == null) ? "" : dgvIndirectText.SelectedCells[0].Value.ToString();
            if (objClip.SetClipboardData(null) == true) 
                dgvIndirectText.SelectedCells[0].Value = "";
            else
                System.Media.SystemSounds.Beep.Play();
            System.Windows.Forms.Cursor.Current = OldCursor;
        }

        private void cmdCopy_Click(object sender, System.EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            var OldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            var objClip = new SawtoothClipboardData(true);
            objClip.Text = (dgvIndirectText.SelectedCells[0].Value == null) ? "" : dgvIndirectText.SelectedCells[0].Value.ToString();
            if (objClip.SetClipboardData(null) == false)
                System.Media.SystemSounds.Beep.Play();
            System.Windows.Forms.Cursor.Current = OldCursor;
        }

        /// <summary>
        /// Replaces the selected Text cell with the clipboard text. If the clipboard text is empty,
        /// the cell keeps its value.
        /// </summary>
        private void cmdPaste_Click(object sender, System.EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            var OldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            var objClip = new SawtoothClipboardData(true);
            objClip.GetClipboardData();
            if (objClip.Text != "")
                dgvIndirectText.SelectedCells[0].Value = objClip.Text;
            System.Windows.Forms.Cursor.Current = OldCursor;
        }

        /// <summary>
        /// Opens the full format editor on ResponsesFormatting. When accepted, the result goes
        /// straight into the property and the small editor, without waiting for OK.
        /// </summary>
        private void formatEditorSmall1_Click(object sender, System.EventArgs e)
        {
            using (var frm = new FormatEditorForm())
            {
                frm.Initialize(_dialogService, ResponsesFormatting, null, true);
                if (_dialogService.Show(frm, true) == true)
                {
                    ResponsesFormatting = frm.FormattedText;
                    txtEditorResponseOptions.FormattedText = ResponsesFormatting;
                }
            }
        }

        /// <summary>
        /// Hooked to the grid's KeyDown event despite its name. Ctrl+C, Ctrl+V and Ctrl+X reuse the
        /// clipboard button handlers.
        /// </summary>
        private void dgvIndirectText_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C:
                        cmdCopy_Click(null, new System.EventArgs());
                        break;
                    case Keys.V:
                        cmdPaste_Click(null, new System.EventArgs());
                        break;
                    case Keys.X:
                        cmdCut_Click(null, new System.EventArgs());
                        break;
                }
            }
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Rebuilds Responses from the grid in its current row order, so any reordering is kept. A
        /// Field label that cannot be mapped stores -1, and an empty Text cell stores "".
        /// ResponsesFormatting is read back from the small editor.
        /// </summary>
        public void Save()
        {
            QuestionText = txtQuestionText.FormattedText;

            Responses = new List<KeyValuePair<int, string>>();
            foreach (DataGridViewRow row in dgvIndirectText.Rows)
            {
                Responses.Add(new KeyValuePair<int, string>(StringToResponseType((row.Cells[0].Value == null) ? null : row.Cells[0].Value.ToString()), (row.Cells[1].Value == null) ? "" : row.Cells[1].Value.ToString()));
            }

            ResponsesFormatting = (txtEditorResponseOptions).FormattedText;
        }

        private void dlgMaxDiffLouviereSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 opens the help topic for this dialog.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("MaxDiff_DRAnchor_Settings");
        }
    }
}
