/*
 * A modal settings dialog that edits a question's formatted text, an ordered list of
 * response-option texts, and the formatting applied to those options. The caller fills Responses,
 * QuestionText and ResponsesFormatting before showing the form, and Load copies them into the
 * editors and into one grid row per response. The user edits the texts in the grid directly,
 * through a syntax editor, or through clipboard buttons and shortcuts, and can reorder rows. OK
 * runs Save, which rebuilds the three properties from the controls in current grid order.
 * GetControls exposes the interactive controls under fixed string identifiers through the provider
 * interfaces.
 */
using BRASATEC.LighthouseStudio.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
	public class dlgMaxDiffLouviereSettings : Form, AldeTix.Wcf.Interfaces.IJintControlProviderForm, AldeTix.Wcf.Interfaces.IJintControlProvider
	{
		private System.ComponentModel.IContainer components;

		private Label lblResponseOptions;

		private Button btMoveItemUp;

		private Button btMoveItemDown;

		private BRASATEC.ZaldeVia.Controls.FormatEditorSmall txtEditorResponseOptions;

		private BRASATEC.ZaldeVia.Controls.FormattedTextEditor txtQuestionText;

		private Button cmdOK;

		private Button cmdCancel;

		/// <summary>
		/// Grid holding one row per response: a read-only type label, the editable text, and a
		/// pencil cell that opens the syntax editor.
		/// </summary>
		private DataGridView dgvIndirectText;

		private Button cmdCut;

		private Button cmdCopy;

		private Button cmdPaste;
        
        /// <summary>
        /// Column index 0; its string is turned back into the integer key by StringToResponseType
        /// during Save.
        /// </summary>
        private DataGridViewTextBoxColumn FieldCol;

        /// <summary>
        /// Column index 1, the only column whose cells CellStateChanged lets stay selected, so
        /// SelectedCells[0] in the clipboard handlers is always a text cell.
        /// </summary>
        private DataGridViewTextBoxColumn TextCol;

        /// <summary>
        /// Column index 2; clicks on it are caught by CellClick to edit the text in the same row.
        /// </summary>
        private DataGridViewImageColumn EditCol;

        /// <summary>
        /// Input before Load and output after Save; Load enumerates it, so it must be non-null when
        /// the form loads.
        /// </summary>
        public List<KeyValuePair<int, string>> Responses { get; set; }
        
        public BRASATEC.ZaldeVia.Classes.FormattedText QuestionText { get; set; }

		/// <summary>
		/// Replaced both by the format dialog and by Save, which re-reads it from the small format
		/// editor.
		/// </summary>
		public BRASATEC.ZaldeVia.Classes.FormattedText ResponsesFormatting { get; set; }

		/// <summary>
		/// Maps the integer key to the label shown in the Field column: 1 is All, 2 is Some, 3 is
		/// None, and any other key gives null, which leaves the cell empty.
		/// </summary>
		public string ResponseTypeToString(int num)
		{
			switch (num)
			{
				case 3:
					{
						return "None";
					}
				case 1:
					{
						return "All";
					}
				case 2:
					{
						return "Some";
					}
				default:
					{
						return null;
					}
			}
		}

		/// <summary>
		/// Inverse of ResponseTypeToString; null or any unrecognised label gives -1, so a key such
		/// as 5 loads as an empty cell and is saved back as -1.
		/// </summary>
		public int StringToResponseType(string str)
		{
			if (str != null)
			{
				if (str == "None")
				{
					return 3;
				}
				else if (str == "All")
				{
					return 1;
				}
				else if (str == "Some")
				{
					return 2;
				}
			}
			return -1;
		}

		public dlgMaxDiffLouviereSettings()
		{
			InitializeComponent();
		}

		private void dlgMaxDiffLouviereSettings_Load(object sender, EventArgs e)
		{
			// Two null arguments are passed alongside the question text.
			txtQuestionText.Initialize(QuestionText, null, null);
			DataGridViewRow item = new DataGridViewRow();
			// A new DataGridViewRow is created after each Add because a row instance can belong to
			// only one grid position.
			foreach (KeyValuePair<int, string> response in Responses)
			{
				item.CreateCells(dgvIndirectText, ResponseTypeToString(response.Key), response.Value, new Bitmap(global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16));
				dgvIndirectText.Rows.Add(item);
				item = new DataGridViewRow();
			}
			txtEditorResponseOptions.FormattedText = ResponsesFormatting;
			dgvIndirectText.Columns["FieldCol"].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
		}

		private void dgvIndirectText_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			dgvIndirectText.Cursor = Cursors.Hand;
		}

        /// <summary>
        /// Moves the selected row one place up by removing it and reinserting it at the index
        /// above, then reselects its text cell so the clipboard buttons and the next move act on
        /// the same row.
        /// </summary>
        private void btMoveItemUp_Click(object sender, EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0) return;
            DataGridViewRow selectedRow = dgvIndirectText.SelectedCells[0].OwningRow;
            // Index is taken before removal; for a row at 3 it is reinserted at 2.
            int selectedIndex = dgvIndirectText.Rows.IndexOf(selectedRow);
            dgvIndirectText.Rows.Remove(selectedRow);
            dgvIndirectText.Rows.Insert(selectedIndex - 1, selectedRow);
            dgvIndirectText.ClearSelection();
            dgvIndirectText.Rows[selectedIndex - 1].Cells["TextCol"].Selected = true;
        }

        /// <summary>
        /// Keeps the move buttons consistent with the row being entered: Up is disabled on row 0
        /// and Down on the last row, which is what normally keeps the move handlers inside the
        /// grid.
        /// </summary>
        private void dgvIndirectText_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0) return;
            btMoveItemUp.Enabled = e.RowIndex != 0;
            btMoveItemDown.Enabled = e.RowIndex != dgvIndirectText.Rows.Count - 1;
        }

        /// <summary>
        /// Mirror of btMoveItemUp_Click; a row at 1 is reinserted at 2 and its text cell is
        /// selected.
        /// </summary>
        private void btMoveItemDown_Click(object sender, EventArgs e)
        {
            if (dgvIndirectText.SelectedCells.Count <= 0) return;
            DataGridViewRow selectedRow = dgvIndirectText.SelectedCells[0].OwningRow;
            int selectedIndex = dgvIndirectText.Rows.IndexOf(selectedRow);
            dgvIndirectText.Rows.Remove(selectedRow);
            dgvIndirectText.Rows.Insert(selectedIndex + 1, selectedRow);
            dgvIndirectText.ClearSelection();
            dgvIndirectText.Rows[selectedIndex + 1].Cells["TextCol"].Selected = true;
        }

		private void dgvIndirectText_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			dgvIndirectText.Cursor = Cursors.Default;
		}

        /// <summary>
        /// Restricts selection to the Text column by deselecting any other cell as soon as it
        /// becomes selected.
        /// </summary>
        private void dgvIndirectText_CellStateChanged(object sender, DataGridViewCellStateChangedEventArgs e)
        {
            if (e.Cell == null || e.StateChanged != DataGridViewElementStates.Selected)
                return;
            if (e.Cell.ColumnIndex != 1)
                e.Cell.Selected = false;
        }

		/// <summary>
		/// Column 2 is the pencil column; the row check skips header clicks, which report a row
		/// index of -1.
		/// </summary>
		private void dgvIndirectText_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e == null)
			{
				return;
			}
			if (e.ColumnIndex == 2 && e.RowIndex >= 0)
			{
				// A null cell value is passed to the editor as an empty string.
				string cellText = (dgvIndirectText.Rows[e.RowIndex].Cells[1].Value == null ? "" : dgvIndirectText.Rows[e.RowIndex].Cells[1].Value.ToString());
				using (SyntaxEditorForm syntaxEditorForm = new SyntaxEditorForm()
				{
					EditText = cellText,
					Language = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.HtmlLanguage
				})
				{
					// The cell changes only when the editor returns OK, so Cancel keeps the
					// original text.
					if (JintMethods.ShowDialog(syntaxEditorForm, null) == DialogResult.OK)
					{
						dgvIndirectText.Rows[e.RowIndex].Cells[1].Value = syntaxEditorForm.EditText;
					}
				}
				// Reselects the text cell because the click selected the pencil cell, which
				// CellStateChanged immediately deselects.
				dgvIndirectText.Rows[e.RowIndex].Cells[1].Selected = true;
			}
		}

		/// <summary>
		/// Copies the selected text cell to the clipboard and clears the cell only when the copy
		/// succeeded, so a failed clipboard write loses nothing and just beeps.
		/// </summary>
		private void cmdCut_Click(object sender, EventArgs e)
		{
			if (dgvIndirectText.SelectedCells.Count <= 0)
			{
				SystemSounds.Beep.Play();
				return;
			}
			// The previous cursor is saved so it can be restored after the wait cursor.
			Cursor current = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			if ((new BRASATEC.ZaldeVia.Classes.SawtoothClipboardData()
			{
				Text = dgvIndirectText.SelectedCells[0].Value?.ToString() ?? ""
			}).SetClipboardData(null))
			{
				dgvIndirectText.SelectedCells[0].Value = "";
			}
			else
			{
				SystemSounds.Beep.Play();
			}
			Cursor.Current = current;
		}

		private void cmdCopy_Click(object sender, EventArgs e)
		{
			if (dgvIndirectText.SelectedCells.Count <= 0)
			{
				SystemSounds.Beep.Play();
				return;
			}
			Cursor current = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			if (!(new BRASATEC.ZaldeVia.Classes.SawtoothClipboardData()
			{
				Text = dgvIndirectText.SelectedCells[0].Value?.ToString() ?? ""
			}).SetClipboardData(null))
			{
				SystemSounds.Beep.Play();
			}
			Cursor.Current = current;
		}

		/// <summary>
		/// Only non-empty clipboard text replaces the cell; an empty clipboard leaves the value as
		/// it was.
		/// </summary>
		private void cmdPaste_Click(object sender, EventArgs e)
		{
			if (dgvIndirectText.SelectedCells.Count <= 0)
			{
				SystemSounds.Beep.Play();
				return;
			}
			Cursor current = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			BRASATEC.ZaldeVia.Classes.SawtoothClipboardData sawtoothClipboardDatum = new BRASATEC.ZaldeVia.Classes.SawtoothClipboardData();
			sawtoothClipboardDatum.GetClipboardData();
			if (sawtoothClipboardDatum.Text != "")
			{
				dgvIndirectText.SelectedCells[0].Value = sawtoothClipboardDatum.Text;
			}
			Cursor.Current = current;
		}

		private void formatEditorSmall1_Click(object sender, EventArgs e)
		{
			using (dlgFormatEditor dlgFormatEditor = new dlgFormatEditor()
			{
				FormattedText = ResponsesFormatting
			})
			{
				if (JintMethods.ShowDialog(dlgFormatEditor, null) == DialogResult.OK)
				{
					// The editor control is updated too, because Save reads the formatting from it.
					ResponsesFormatting = dlgFormatEditor.FormattedText;
					txtEditorResponseOptions.FormattedText = ResponsesFormatting;
				}
			}
		}

		/// <summary>
		/// Attached to the grid's KeyDown event in InitializeComponent; Ctrl+C, Ctrl+V and Ctrl+X
		/// reuse the button handlers, including their beep when no cell is selected.
		/// </summary>
		private void dgvIndirectText_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Control)
			{
				switch (e.KeyCode)
				{
					case Keys.C:
						{
							this.cmdCopy_Click(null, new EventArgs());
							break;
						}
					case Keys.V:
						{
							this.cmdPaste_Click(null, new EventArgs());
							break;
						}
					case Keys.X:
						{
							this.cmdCut_Click(null, new EventArgs());
							break;
						}
				}
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			Save();
		}

        /// <summary>
        /// Runs from the OK click before the dialog closes with OK. Rows are read in their
        /// displayed order, so reordering with the move buttons changes the order of Responses. A
        /// null text cell is saved as an empty string.
        /// </summary>
        public void Save()
        {
            QuestionText = txtQuestionText.FormattedText;
            Responses = new List<KeyValuePair<int, string>>();
            foreach (DataGridViewRow dgvrow in dgvIndirectText.Rows)
            {
                Responses.Add(new KeyValuePair<int, string>(StringToResponseType(dgvrow.Cells[0].Value == null ? null : dgvrow.Cells[0].Value.ToString()) , dgvrow.Cells[1].Value == null ? "" : dgvrow.Cells[1].Value.ToString()));
            }
            ResponsesFormatting = txtEditorResponseOptions.FormattedText;
        }

		/// <summary>
		/// Opens a fixed help topic when help is requested, for example with F1.
		/// </summary>
		private void dlgMaxDiffLouviereSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("MaxDiff_DRAnchor_Settings");
		}

		/// <summary>
		/// Lazily yields a wrapper for each interactive control with a fixed identifier, including
		/// the inner edit and format buttons of the composite editors; the identifiers are the
		/// names other code uses to find these controls.
		/// </summary>
		public IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
		{
			yield return new AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormAnchoredScaling");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.txtQuestionText.cmdEditText, "ButtonEditQuestionText");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.txtQuestionText.ctlFormat.cmdFormat, "ButtonFormatQuestionText");
			yield return new AldeTix.Wcf.Classes.JintWinFormsDataGridView(this.dgvIndirectText, "DataGridResponseOptions");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.btMoveItemUp, "ButtonMoveUp");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.btMoveItemDown, "ButtonMoveDown");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdCut, "ButtonCut");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdCopy, "ButtonCopy");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdPaste, "ButtonPaste");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.txtEditorResponseOptions.cmdFormat, "ButtonFormatResponseOptions");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdOK, "ButtonOK");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdCancel, "ButtonCancel");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Column order here (Field, Text, Edit) fixes the indices 0, 1 and 2 used by the grid
		/// handlers and Save. The grid allows no user-added or deleted rows and single-cell
		/// selection only.
		/// </summary>
		private void InitializeComponent()
		{
			lblResponseOptions = new System.Windows.Forms.Label();
			txtEditorResponseOptions = new BRASATEC.ZaldeVia.Controls.FormatEditorSmall();
			txtQuestionText = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			btMoveItemUp = new System.Windows.Forms.Button();
			btMoveItemDown = new System.Windows.Forms.Button();
			cmdOK = new System.Windows.Forms.Button();
			cmdCancel = new System.Windows.Forms.Button();
			dgvIndirectText = new System.Windows.Forms.DataGridView();
			FieldCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			TextCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			EditCol = new System.Windows.Forms.DataGridViewImageColumn();
			cmdCut = new System.Windows.Forms.Button();
			cmdCopy = new System.Windows.Forms.Button();
			cmdPaste = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)dgvIndirectText).BeginInit();
			SuspendLayout();
			// 
			// lblResponseOptions
			// 
			lblResponseOptions.Location = new System.Drawing.Point(24, 157);
			lblResponseOptions.Name = "lblResponseOptions";
			lblResponseOptions.Size = new System.Drawing.Size(121, 43);
			lblResponseOptions.TabIndex = 1;
			lblResponseOptions.Text = "Response Options Text";
			// 
			// txtEditorResponseOptions
			// 
			txtEditorResponseOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			txtEditorResponseOptions.FormattedText = null;
			txtEditorResponseOptions.Location = new System.Drawing.Point(515, 247);
			txtEditorResponseOptions.Name = "txtEditorResponseOptions";
			txtEditorResponseOptions.ShowLabel = false;
			txtEditorResponseOptions.Size = new System.Drawing.Size(25, 26);
			txtEditorResponseOptions.TabIndex = 8;
			txtEditorResponseOptions.Click += new System.EventHandler(formatEditorSmall1_Click);
			// 
			// txtQuestionText
			// 
			txtQuestionText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			txtQuestionText.Label = "Question Text";
			txtQuestionText.Location = new System.Drawing.Point(24, 21);
			txtQuestionText.Name = "txtQuestionText";
			txtQuestionText.PreviewableForm = null;
			txtQuestionText.SaveValFunc = null;
			txtQuestionText.Size = new System.Drawing.Size(571, 93);
			txtQuestionText.TabIndex = 0;
			// 
			// btMoveItemUp
			// 
			btMoveItemUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
			btMoveItemUp.Location = new System.Drawing.Point(555, 147);
			btMoveItemUp.Name = "btMoveItemUp";
			btMoveItemUp.Size = new System.Drawing.Size(33, 33);
			btMoveItemUp.TabIndex = 3;
			btMoveItemUp.UseVisualStyleBackColor = true;
			btMoveItemUp.Click += new System.EventHandler(btMoveItemUp_Click);
			// 
			// btMoveItemDown
			// 
			btMoveItemDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
			btMoveItemDown.Location = new System.Drawing.Point(555, 187);
			btMoveItemDown.Name = "btMoveItemDown";
			btMoveItemDown.Size = new System.Drawing.Size(33, 33);
			btMoveItemDown.TabIndex = 4;
			btMoveItemDown.UseVisualStyleBackColor = true;
			btMoveItemDown.Click += new System.EventHandler(btMoveItemDown_Click);
			// 
			// cmdOK
			// 
			cmdOK.DialogResult = DialogResult.OK;
			cmdOK.Location = new System.Drawing.Point(401, 300);
			cmdOK.Name = "cmdOK";
			cmdOK.Size = new System.Drawing.Size(89, 25);
			cmdOK.TabIndex = 9;
			cmdOK.Text = "OK";
			cmdOK.UseVisualStyleBackColor = true;
			cmdOK.Click += new System.EventHandler(cmdOK_Click);
			// 
			// cmdCancel
			// 
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Location = new System.Drawing.Point(496, 300);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.Size = new System.Drawing.Size(89, 25);
			cmdCancel.TabIndex = 10;
			cmdCancel.Text = "Cancel";
			cmdCancel.UseVisualStyleBackColor = true;
			// 
			// dgvIndirectText
			// 
			dgvIndirectText.AllowUserToAddRows = false;
			dgvIndirectText.AllowUserToDeleteRows = false;
			dgvIndirectText.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvIndirectText.Columns.AddRange(new DataGridViewColumn[] { FieldCol, TextCol, EditCol });
			dgvIndirectText.Location = new System.Drawing.Point(151, 147);
			dgvIndirectText.MultiSelect = false;
			dgvIndirectText.Name = "dgvIndirectText";
			dgvIndirectText.RowHeadersVisible = false;
			dgvIndirectText.SelectionMode = DataGridViewSelectionMode.CellSelect;
			dgvIndirectText.Size = new System.Drawing.Size(395, 93);
			dgvIndirectText.TabIndex = 2;
			dgvIndirectText.CellClick += new DataGridViewCellEventHandler(dgvIndirectText_CellClick);
			dgvIndirectText.CellMouseEnter += new DataGridViewCellEventHandler(dgvIndirectText_CellMouseEnter);
			dgvIndirectText.CellMouseLeave += new DataGridViewCellEventHandler(dgvIndirectText_CellMouseLeave);
			dgvIndirectText.CellStateChanged += new DataGridViewCellStateChangedEventHandler(dgvIndirectText_CellStateChanged);
			dgvIndirectText.RowEnter += new DataGridViewCellEventHandler(dgvIndirectText_RowEnter);
			dgvIndirectText.KeyDown += new KeyEventHandler(dgvIndirectText_KeyUp);
			// 
			// FieldCol
			// 
			FieldCol.HeaderText = "Field";
			FieldCol.MinimumWidth = 25;
			FieldCol.Name = "FieldCol";
			FieldCol.ReadOnly = true;
			FieldCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			FieldCol.Width = 50;
			// 
			// TextCol
			// 
			TextCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			TextCol.HeaderText = "Text";
			TextCol.MinimumWidth = 300;
			TextCol.Name = "TextCol";
			TextCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// EditCol
			// 
			EditCol.HeaderText = "";
			EditCol.MinimumWidth = 25;
			EditCol.Name = "EditCol";
			EditCol.ReadOnly = true;
			EditCol.Resizable = DataGridViewTriState.True;
			EditCol.Width = 25;
			// 
			// cmdCut
			// 
			cmdCut.BackColor = System.Drawing.SystemColors.Control;
			cmdCut.Cursor = Cursors.Default;
			cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
			cmdCut.Location = new System.Drawing.Point(159, 247);
			cmdCut.Name = "cmdCut";
			cmdCut.RightToLeft = RightToLeft.No;
			cmdCut.Size = new System.Drawing.Size(25, 25);
			cmdCut.TabIndex = 5;
			cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			cmdCut.UseVisualStyleBackColor = true;
			cmdCut.Click += new System.EventHandler(cmdCut_Click);
			// 
			// cmdCopy
			// 
			cmdCopy.BackColor = System.Drawing.SystemColors.Control;
			cmdCopy.Cursor = Cursors.Default;
			cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
			cmdCopy.Location = new System.Drawing.Point(190, 247);
			cmdCopy.Name = "cmdCopy";
			cmdCopy.RightToLeft = RightToLeft.No;
			cmdCopy.Size = new System.Drawing.Size(25, 25);
			cmdCopy.TabIndex = 6;
			cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			cmdCopy.UseVisualStyleBackColor = true;
			cmdCopy.Click += new System.EventHandler(cmdCopy_Click);
			// 
			// cmdPaste
			// 
			cmdPaste.BackColor = System.Drawing.SystemColors.Control;
			cmdPaste.Cursor = Cursors.Default;
			cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
			cmdPaste.Location = new System.Drawing.Point(221, 247);
			cmdPaste.Name = "cmdPaste";
			cmdPaste.RightToLeft = RightToLeft.No;
			cmdPaste.Size = new System.Drawing.Size(25, 25);
			cmdPaste.TabIndex = 7;
			cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			cmdPaste.UseVisualStyleBackColor = true;
			cmdPaste.Click += new System.EventHandler(cmdPaste_Click);
			// 
			// dlgMaxDiffLouviereSettings
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			ClientSize = new System.Drawing.Size(597, 330);
			Controls.Add(cmdPaste);
			Controls.Add(cmdCopy);
			Controls.Add(cmdCut);
			Controls.Add(dgvIndirectText);
			Controls.Add(cmdCancel);
			Controls.Add(cmdOK);
			Controls.Add(lblResponseOptions);
			Controls.Add(btMoveItemUp);
			Controls.Add(btMoveItemDown);
			Controls.Add(txtEditorResponseOptions);
			Controls.Add(txtQuestionText);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "dlgMaxDiffLouviereSettings";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Anchored Scaling (Dual-Response Indirect) Settings";
			Load += new System.EventHandler(dlgMaxDiffLouviereSettings_Load);
			HelpRequested += new HelpEventHandler(dlgMaxDiffLouviereSettings_HelpRequested);
			((System.ComponentModel.ISupportInitialize)dgvIndirectText).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Explicit interface members forward to the inherited Form members so callers holding only
		/// the interface can show the dialog and read its name.
		/// </summary>
		DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
		{
			return this.ShowDialog();
		}

		DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(IWin32Window parent)
		{
			return this.ShowDialog(parent);
		}

		string AldeTix.Wcf.Interfaces.IJintControlProvider.Name
		{
			get
			{
				return this.Name;
			}
		}
	}
}
