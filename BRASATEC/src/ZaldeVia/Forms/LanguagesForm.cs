/*
 * Shows a modal dialog where the user picks a source and a target language code, then exports
 * every translatable study text to an Excel, XLIFF or CSV file. Load fills two list boxes from the
 * language table and preselects the stored codes. Clicking a list entry copies its code into the
 * matching text box, and typing in a box clears the list selection under the m_bIgnoreEvents
 * guard. The Export button runs Verify, then Save, then the file dialog and the chosen writer, and
 * closes the form once input has passed Verify. The writer can report status text to lblExport
 * through the IReportProgress members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Windows.Application;
using Alphaleonis.Win32.Filesystem;
using GraphemeSplitter;
using System.Data;

namespace BRASATEC.ZaldeVia.Forms
{
	public
		class LanguagesForm : System.Windows.Forms.Form, IReportProgress
	{
		/// <summary>
		/// Set only for the moment a KeyPress handler clears a list selection; while true, the list
		/// change handlers and the Export click return at once.
		/// </summary>
		private bool m_bIgnoreEvents;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.ListBox lstTarget;
		private System.Windows.Forms.TextBox txtTgtLang;
		private System.Windows.Forms.Label _lblExample_1;
		private System.Windows.Forms.GroupBox frmTarget;
		private System.Windows.Forms.TextBox txtSrcLang;
		private System.Windows.Forms.ListBox lstSource;
		private System.Windows.Forms.Label _lblExample_2;
		private System.Windows.Forms.GroupBox frmSource;
		private System.Windows.Forms.Button cmdExport;
		private System.Windows.Forms.Label lblExport;
		private System.Windows.Forms.Button cmdCancel;

		#region "Properties / events"
		/// <summary>
		/// Load reads this to preselect a list row by code, and Save overwrites it with the trimmed
		/// text box value before any file is written.
		/// </summary>
		public string SourceLanguage { get; set; }
		public string TargetLanguage { get; set; }
		public string HelpContextId { get; set; }
		private System.Windows.Forms.Label[] lblExample = new System.Windows.Forms.Label[3];
		/// <summary>
		/// Reset to false in Load and set to true when the writer reports failure or any exception
		/// is caught; the caller checks it after the dialog closes.
		/// </summary>
		public bool Failed { get; set; }
		private void cmdClose_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			// exit, save selection
			if (m_bIgnoreEvents) { return; }


			// Verify shows its own message, so returning here leaves the form open for the user to
			// correct the codes.
			if (!Verify()) { return; }
			SaveFileDialog dialog = null;
			try
			{
				// Save runs before the file dialog, so the chosen codes stay in the properties
				// even when the user then cancels the dialog.
				Save();

				//Ask user for filename
				dialog = new SaveFileDialog
				{
					FileName = GlobalVariablesSingleton.Study.Name,
					InitialDirectory = GlobalVariablesSingleton.CurrentDirectory,
					Title = "Export to file",
					Filter = "Excel Workbook (*.xlsx)|*.xlsx|Xliff Files (*.xlf;*.xliff)|*.xlf;*.xliff|CSV (Comma Delimited) (*.csv)|*.csv",
					AddExtension = true,
					OverwritePrompt = false
				};

				// A cancelled dialog still passes through finally, which closes this form.
				if (dialog.ShowDialog() == DialogResult.Cancel) { return; }

				// OverwritePrompt is off on the dialog, so the overwrite question is asked here
				// and the export itself replaces the old file.
				if (File.Exists(dialog.FileName))
				{
					if (MessageBox.Show(
						"The following file already exists on your computer:\n\n" + dialog.FileName + "\n\nWould you like to overwrite this file?",
						"Lighthouse Studio",
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question
					) == DialogResult.No)
					{
						return;
					}

					FileInfo existingFile = new FileInfo(dialog.FileName);
					// A read-only file is reported through the catch block.
					if (existingFile.IsReadOnly)
					{
						Failed = true;
						throw new Exception("The following file is currently a read-only file:\n\n" +
							dialog.FileName + "\n\nPlease make the file writable, or choose another file.");
					}
				}

				lblExport.Visible = true;
				lblExport.Text = "";
				Cursor = Cursors.WaitCursor;
				ILanguageFile langFile;
				// FilterIndex is 1-based and follows the order of the Filter string; reordering
				// the filter entries changes which format is written.
				switch(dialog.FilterIndex)
				{
					case 1: langFile = new ExcelLanguageFile();
						break;
					case 2: langFile = new XliffLanguageFile();
						break;
					case 3: langFile = new CsvLanguageFile();
						break;
					// Any other index leaves langFile null, and the form then closes without
					// writing a file or showing a message.
					default: langFile = null;
						break;
				}
				if (langFile != null)
				{
					langFile.StudyName = GlobalVariablesSingleton.Study.Name;
					langFile.SourceLanguage = this.SourceLanguage;
					langFile.TargetLanguage = this.TargetLanguage;

					// The visitor walks the whole study tree; only texts flagged Translatable are
					// exported below.
					var textVisitor = new GetStudyTextVisitor();
					textVisitor.VisitNodesRecursively(GlobalVariablesSingleton.Study);

					// The length test counts UTF-16 chars while the split counts grapheme
					// clusters, each of which holds at least one char; a text of exactly 32000
					// chars takes the split branch.
					const int MaxSegmentLength = 8000;
					// Records whether any text was split, so the success message can mention it.
					bool splitLongSegments = false;
					foreach (StudyText studyText in textVisitor.Texts.Where(studyText => studyText.Translatable)) {
						// Texts shorter than 32000 characters (8000 * 4) go out as one unit;
						// longer ones are cut into parts of at most 8000 grapheme clusters each.
						if (studyText.Value.Length < MaxSegmentLength * 4) {
							// Just one export segment
							langFile.AddTranslationUnit(studyText.Id, studyText.Value);
						} else {
							// Segment is too large to export and will be split into multiple segments, separated at grapheme cluster boundaries
							splitLongSegments = true;
							// Splitting on grapheme clusters rather than chars keeps surrogate
							// pairs and combining marks together, so no part starts or ends inside
							// a character.
							List<String> graphemes = StringSplitter.GetGraphemes(studyText.Value).Select(s => s.ToString()).ToList();
							int subsegmentCount = 0;
							while(graphemes.Count > 0) {
								subsegmentCount++;
								// Parts are numbered from 1 after the text id, e.g. id "Q1" with
								// 20000 graphemes yields "Q1 (1)", "Q1 (2)" and "Q1 (3)", the last
								// holding 4000.
								langFile.AddTranslationUnit(String.Format("{0} ({1})", studyText.Id, subsegmentCount), String.Join(String.Empty, graphemes.Take(MaxSegmentLength)));
								// Math.Min keeps RemoveRange within bounds on the final part,
								// which is usually shorter than 8000.
								graphemes.RemoveRange(0, Math.Min(MaxSegmentLength, graphemes.Count));
							}
						}
					}

					// A false result skips the success message and leaves Failed set in the else
					// branch.
					if (langFile.Save(dialog.FileName))
					{
						var sb = new StringBuilder();
						sb.Append(dialog.FileName + " was created successfully.");
						if (splitLongSegments)
							sb.Append("  Long questionnaire texts may have been split into multiple translation items.");

						MessageBox.Show(
							sb.ToString(), "Lighthouse Studio",
							MessageBoxButtons.OK,
							MessageBoxIcon.Information
						);
					}
					else
					{
						// The language file has already shown its own error message.
						Failed = true;
					}
				}
				return;
			}
			catch (Exception exc)
			{
				// Failed is set here for any exception, so the flag covers save errors as well as
				// the read-only case.
				Failed = true;
				MessageBox.Show(
					"The following error occurred while exporting text for translation:\n\n" + exc.Message,
					"Lighthouse Studio",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning
				);
				return;
			}
			finally
			{
				// Every path past input validation, including cancel and error, ends by closing the form with
				// DialogResult.OK; callers must read Failed to tell whether the export went wrong.
				dialog?.Dispose();
				DialogResult = DialogResult.OK;
				Cursor = Cursors.Default;
				Close();
			}
		}

		public LanguagesForm()
		{
			InitializeComponent();
		}

		System.Collections.Generic.Dictionary<string, string> m_dictLanguages;
		private void LanguagesForm_Load(System.Object eventSender, System.EventArgs eventArgs)
		{
			// Cleared on each Load so a form shown again starts without an earlier failure.
			Failed = false;
			HelpContextId = @"HID_International_Surveys";
			m_dictLanguages = new System.Collections.Generic.Dictionary<string, string>();
			string[,] languages = TranslationHelpers.GetLanguages();
			// GetUpperBound(0) is the last row index, so a table of 40 rows gives 39 and the loops
			// below run from 0 to 39.
			var lastLanguageIdx = languages.GetUpperBound(0);
			bool useDefaultSource = true;
			for (int i = 0; i <= lastLanguageIdx; i++)
			{
				lstSource.Items.Add(languages[i, 0]);
				// The dictionary entry must be added before SelectedIndex is set below, because
				// that setter fires lstSource_SelectedIndexChanged, which looks up this row's
				// name.
				m_dictLanguages.Add(languages[i, 0], languages[i, 1]);
				// Selection matches on the code column (index 1), while the lists show the name
				// column (index 0).
				if (SourceLanguage != null && SourceLanguage.Equals(languages[i, 1])) 
				{ 
					lstSource.SelectedIndex = i;
					useDefaultSource = false;
				}
			}
			if ( useDefaultSource == true)  
			{ 
				// Index 9 is used when the stored language code is null or not in the list, so the
				// language table must have at least ten rows.
				lstSource.SelectedIndex = 9;
			}
			bool useDefaultTarget = true;
			// This loop must run after the source list is filled, since it copies the items from
			// lstSource by index.
			for ( int i = 0; i <= lastLanguageIdx; i++ )
			{
				// The target list copies the source list item by item, so the same index refers to
				// the same language row in both lists.
				lstTarget.Items.Add(lstSource.Items[i]);
				if (TargetLanguage != null && TargetLanguage.Equals(languages[i, 1]))
				{
					lstTarget.SelectedIndex = i;
					useDefaultTarget = false;
				}
			}
			if (useDefaultTarget == true)  
			{ 
				lstTarget.SelectedIndex = 9;
			}
			// Reads the selected index directly, which is valid only because both lists were given
			// a selection above.
			txtSrcLang.Text = languages[lstSource.SelectedIndex, 1];
			txtTgtLang.Text = languages[lstTarget.SelectedIndex, 1];

		}

		private void LanguagesForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// HelpContextId is set in Load, so help shows the same topic every time.
			BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}
		private void lstSource_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (m_bIgnoreEvents) { return; }
			// m_dictLanguages maps a display name to its code; names must be unique, since
			// Dictionary.Add throws on a duplicate during Load.
			txtSrcLang.Text = m_dictLanguages[lstSource.SelectedItem.ToString()];
		}

		private void lstTarget_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (m_bIgnoreEvents) { return; }
			// Same name-to-code lookup as for the source list; a null SelectedItem here would
			// throw, and the flag is what prevents that during ClearSelected.
			txtTgtLang.Text = m_dictLanguages[lstTarget.SelectedItem.ToString()];
		}
		#endregion
		/// <summary>
		/// KeyPress fires before the typed character reaches the box, and the character is not
		/// suppressed, so the user's input is kept.
		/// </summary>
		private void txtSrcLang_KeyPress(System.Object eventSender, System.Windows.Forms.KeyPressEventArgs eventArgs)
		{
			if ( ! m_bIgnoreEvents )
			{
				// Typing a custom code clears the list selection; the flag stops the
				// SelectedIndexChanged handler from reading a null SelectedItem and overwriting
				// the text.
				m_bIgnoreEvents = true;
				lstSource.ClearSelected();
				m_bIgnoreEvents = false;
			}
		}
		private void txtTgtLang_KeyPress(System.Object eventSender, System.Windows.Forms.KeyPressEventArgs eventArgs)
		{
			if ( ! m_bIgnoreEvents )
			{
				m_bIgnoreEvents = true;
				lstTarget.ClearSelected();
				m_bIgnoreEvents = false;
			}
		}
		private bool Verify()
		{
			// Trim makes a box holding only spaces count as empty.
			if ( txtSrcLang.Text.Trim().Length == 0 )
			{
				MessageBox.Show( "Source language cannot be empty.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return false;
			}
			if ( txtTgtLang.Text.Trim().Length == 0 )
			{
				MessageBox.Show( "Target language cannot be empty.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return false;
			}
			return true;
		}
		private void Save()
		{
			// The trimmed text box values become the result, so a typed code not in the list is
			// accepted as is.
			SourceLanguage = txtSrcLang.Text.Trim();
			TargetLanguage = txtTgtLang.Text.Trim();
		}

		/// <summary>
		/// Called by the writer during export; the label is visible by then because cmdClose_Click
		/// showed it before exporting.
		/// </summary>
		public void SendMessage( string strMsg )
		{
			lblExport.Text = strMsg;
			// DoEvents lets the label repaint while the export runs on the UI thread.
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Progress values are ignored; only message text is shown on this form.
		/// </summary>
		public void SendProgress(int iProgress)
		{
			return;
		}

		/// <summary>
		/// Title text is ignored as well.
		/// </summary>
		public void SendTitleMessage(string strTitle)
		{
			return;
		}

		/// <summary>
		/// The components container owns the ToolTip, so disposing it releases that too.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Export is wired to cmdClose_Click and is the AcceptButton, so Enter also starts the
		/// export. Cancel has DialogResult.Cancel and is the CancelButton, so it and Esc close the
		/// dialog without running any handler here. ControlBox is false, so the title bar offers no
		/// close box.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.frmTarget = new System.Windows.Forms.GroupBox();
			this.lstTarget = new System.Windows.Forms.ListBox();
			this.txtTgtLang = new System.Windows.Forms.TextBox();
			this._lblExample_1 = new System.Windows.Forms.Label();
			this.frmSource = new System.Windows.Forms.GroupBox();
			this.txtSrcLang = new System.Windows.Forms.TextBox();
			this.lstSource = new System.Windows.Forms.ListBox();
			this._lblExample_2 = new System.Windows.Forms.Label();
			this.cmdExport = new System.Windows.Forms.Button();
			this.lblExport = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.frmTarget.SuspendLayout();
			this.frmSource.SuspendLayout();
			this.SuspendLayout();
			// 
			// frmTarget
			// 
			this.frmTarget.BackColor = System.Drawing.SystemColors.Control;
			this.frmTarget.Controls.Add(this.lstTarget);
			this.frmTarget.Controls.Add(this.txtTgtLang);
			this.frmTarget.Controls.Add(this._lblExample_1);
			this.frmTarget.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.frmTarget.ForeColor = System.Drawing.SystemColors.ControlText;
			this.frmTarget.Location = new System.Drawing.Point(232, 8);
			this.frmTarget.Name = "frmTarget";
			this.frmTarget.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.frmTarget.Size = new System.Drawing.Size(209, 425);
			this.frmTarget.TabIndex = 1;
			this.frmTarget.TabStop = false;
			this.frmTarget.Text = "Target Language";
			// 
			// lstTarget
			// 
			this.lstTarget.BackColor = System.Drawing.SystemColors.Window;
			this.lstTarget.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstTarget.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstTarget.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstTarget.Location = new System.Drawing.Point(8, 16);
			this.lstTarget.Name = "lstTarget";
			this.lstTarget.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstTarget.Size = new System.Drawing.Size(193, 368);
			this.lstTarget.TabIndex = 0;
			this.lstTarget.SelectedIndexChanged += new System.EventHandler(this.lstTarget_SelectedIndexChanged);
			// 
			// txtTgtLang
			// 
			this.txtTgtLang.Location = new System.Drawing.Point(144, 398);
			this.txtTgtLang.Name = "txtTgtLang";
			this.txtTgtLang.Size = new System.Drawing.Size(57, 20);
			this.txtTgtLang.TabIndex = 2;
			this.txtTgtLang.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTgtLang_KeyPress);
			// 
			// _lblExample_1
			// 
			this._lblExample_1.BackColor = System.Drawing.SystemColors.Control;
			this._lblExample_1.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblExample_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblExample_1.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblExample_1.Location = new System.Drawing.Point(8, 400);
			this._lblExample_1.Name = "_lblExample_1";
			this._lblExample_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblExample_1.Size = new System.Drawing.Size(137, 17);
			this._lblExample_1.TabIndex = 1;
			this._lblExample_1.Text = "(Example: 'es' for Spanish)";
			// 
			// frmSource
			// 
			this.frmSource.BackColor = System.Drawing.SystemColors.Control;
			this.frmSource.Controls.Add(this.txtSrcLang);
			this.frmSource.Controls.Add(this.lstSource);
			this.frmSource.Controls.Add(this._lblExample_2);
			this.frmSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.frmSource.ForeColor = System.Drawing.SystemColors.ControlText;
			this.frmSource.Location = new System.Drawing.Point(8, 8);
			this.frmSource.Name = "frmSource";
			this.frmSource.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.frmSource.Size = new System.Drawing.Size(209, 425);
			this.frmSource.TabIndex = 0;
			this.frmSource.TabStop = false;
			this.frmSource.Text = "Source Language";
			// 
			// txtSrcLang
			// 
			this.txtSrcLang.Location = new System.Drawing.Point(144, 398);
			this.txtSrcLang.Name = "txtSrcLang";
			this.txtSrcLang.Size = new System.Drawing.Size(57, 20);
			this.txtSrcLang.TabIndex = 2;
			this.txtSrcLang.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSrcLang_KeyPress);
			// 
			// lstSource
			// 
			this.lstSource.BackColor = System.Drawing.SystemColors.Window;
			this.lstSource.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstSource.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstSource.Location = new System.Drawing.Point(8, 16);
			this.lstSource.Name = "lstSource";
			this.lstSource.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstSource.Size = new System.Drawing.Size(193, 368);
			this.lstSource.TabIndex = 0;
			this.lstSource.SelectedIndexChanged += new System.EventHandler(this.lstSource_SelectedIndexChanged);
			// 
			// _lblExample_2
			// 
			this._lblExample_2.BackColor = System.Drawing.SystemColors.Control;
			this._lblExample_2.Cursor = System.Windows.Forms.Cursors.Default;
			this._lblExample_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._lblExample_2.ForeColor = System.Drawing.SystemColors.ControlText;
			this._lblExample_2.Location = new System.Drawing.Point(8, 400);
			this._lblExample_2.Name = "_lblExample_2";
			this._lblExample_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._lblExample_2.Size = new System.Drawing.Size(129, 17);
			this._lblExample_2.TabIndex = 1;
			this._lblExample_2.Text = "(Example: 'en' for English)";
			// 
			// cmdExport
			// 
			this.cmdExport.BackColor = System.Drawing.SystemColors.Control;
			this.cmdExport.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdExport.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdExport.Location = new System.Drawing.Point(273, 438);
			this.cmdExport.Name = "cmdExport";
			this.cmdExport.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdExport.Size = new System.Drawing.Size(81, 25);
			this.cmdExport.TabIndex = 3;
			this.cmdExport.Text = "Export";
			this.cmdExport.UseVisualStyleBackColor = true;
			this.cmdExport.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// lblExport
			// 
			this.lblExport.BackColor = System.Drawing.SystemColors.Control;
			this.lblExport.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblExport.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblExport.Location = new System.Drawing.Point(8, 444);
			this.lblExport.Name = "lblExport";
			this.lblExport.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblExport.Size = new System.Drawing.Size(345, 17);
			this.lblExport.TabIndex = 2;
			this.lblExport.Text = "lblExport";
			this.lblExport.Visible = false;
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(360, 439);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(81, 25);
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			// 
			// LanguagesForm
			// 
			this.AcceptButton = this.cmdExport;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(449, 474);
			this.ControlBox = false;
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.frmTarget);
			this.Controls.Add(this.frmSource);
			this.Controls.Add(this.cmdExport);
			this.Controls.Add(this.lblExport);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LanguagesForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Languages";
			this.Load += new System.EventHandler(this.LanguagesForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LanguagesForm_HelpRequested);
			this.frmTarget.ResumeLayout(false);
			this.frmTarget.PerformLayout();
			this.frmSource.ResumeLayout(false);
			this.frmSource.PerformLayout();
			this.ResumeLayout(false);
		}

	}
}
