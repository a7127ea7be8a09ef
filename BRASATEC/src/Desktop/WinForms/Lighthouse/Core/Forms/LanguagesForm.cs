/*
 * Shows a dialog where the user picks or types a source and a target language code, then exports
 * the project's translatable texts to an Excel, XLIFF or CSV file. Load fills both list boxes from
 * the fixed Languages table and preselects entries whose code matches the incoming SourceLanguage
 * and TargetLanguage, with English as the default. Picking a list entry writes its code into the
 * text box beside it. Typing in a text box clears the list selection, with m_bIgnoreEvents raised
 * around that change. The Export button checks both codes, stores them back into the properties,
 * gathers texts from the project and writes the file chosen in a save dialog.
 */
using System;
using GraphemeSplitter;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	[ExcludeFromCodeCoverage]
	public class LanguagesForm : Form, IProgress<ProgressUpdate>
	{
		/// <summary>
		/// Supplies the default file name and folder for the save dialog, and the nodes from which
		/// translatable texts are gathered.
		/// </summary>
		private readonly ILighthouseProject _lighthouseProject;

		public LanguagesForm(ILighthouseProject lighthouseProject)
		{
			InitializeComponent();
			_lighthouseProject = lighthouseProject;
		}

		/// <summary>
		/// On entry this preselects the list entry with the same code. After an export it holds the
		/// trimmed text typed or picked by the user.
		/// </summary>
		public string SourceLanguage
		{
			get;
			set;
		}

		public string TargetLanguage
		{
			get;
			set;
		}

		/// <summary>
		/// Load always overwrites this, so a value set before the form is shown has no effect.
		/// </summary>
		public string HelpContextId
		{
			get;
			set;
		}

		private void LanguagesForm_Load(object sender, EventArgs e)
		{
			// Used when no language code matches, so English, at index 9 of Languages, becomes the
			// default selection.
			int GetIndexOfEnglish()
			{
				return Languages.IndexOf(x => x.Name == "English");
			}

			HelpContextId = "multiple-languages";

			// Maps display names to codes for the SelectedIndexChanged handlers. Names must be
			// unique, since Add throws on a duplicate key.
			m_dictLanguages = new Dictionary<string, string>();

		    List<(string Name, string Code)> languages = Languages.ToList();

		    bool bSetDefaultSource = true;
			for (int i = 0; i < languages.Count; i++)
			{
				lstSource.Items.Add(languages[i].Name);
				m_dictLanguages.Add(languages[i].Name, languages[i].Code);

				// Matching is by code and is case-sensitive. For example, SourceLanguage "de"
				// selects index 7, German.
				if (SourceLanguage is not null && SourceLanguage.Equals(languages[i].Code))
				{
					lstSource.SelectedIndex = i;
					bSetDefaultSource = false;
				}
			}

			if (bSetDefaultSource)
			{
				lstSource.SelectedIndex = GetIndexOfEnglish();
			}

			bool bSetDefaultTarget = true;
			for (int i = 0; i < languages.Count; i++)
			{
				// The target list reuses the source items, so the same index gives the same code
				// in both lists and in languages.
				lstTarget.Items.Add(lstSource.Items[i]);

				if (TargetLanguage is not null && TargetLanguage.Equals(languages[i].Code))
				{
					lstTarget.SelectedIndex = i;
					bSetDefaultTarget = false;
				}
			}

			if (bSetDefaultTarget)
			{
				lstTarget.SelectedIndex = GetIndexOfEnglish();
			}

			// Shows the code of whichever entry ended up selected, so a box whose code matched
			// nothing displays "en".
			txtSrcLang.Text = languages[lstSource.SelectedIndex].Code;
			txtTgtLang.Text = languages[lstTarget.SelectedIndex].Code;
		}

		/// <summary>
		/// The order here fixes the list indices used by Load and by GetIndexOfEnglish.
		/// </summary>
		internal static IEnumerable<(string Name, string Code)> Languages
		{
			get
			{
				yield return ("Arabic", "ar");
				yield return ("Bengali", "bn");
				yield return ("Bulgarian", "bg");
				yield return ("Chinese", "zh");
				yield return ("Czech", "cs");
				yield return ("Danish", "da");
				yield return ("Dutch", "nl");
				yield return ("German", "de");
				yield return ("Greek", "el");
				yield return ("English", "en");
				yield return ("Estonian", "et");
				yield return ("Finnish", "fi");
				yield return ("French", "fr");
				yield return ("Hebrew", "he");
				yield return ("Hindi", "hi");
				yield return ("Hungarian", "hu");
				yield return ("Italian", "it");
				yield return ("Japanese", "ja");
				yield return ("Korean", "ko");
				yield return ("Norwegian", "no");
				yield return ("Polish", "pl");
				yield return ("Portuguese", "pt");
				yield return ("Russian", "ru");
				yield return ("Spanish", "es");
				yield return ("Swedish", "sv");
			}
		}

		private void LanguagesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Setting Handled stops the help request from bubbling further after the topic is
			// shown.
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}

		//----------------------------------------------------------------------
		// Event handlers
		//----------------------------------------------------------------------
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
		private void cmdClose_Click(object sender, EventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}

			if (!Verify())
			{
				return;
			}

			SaveFileDialog dlg =null;
			try
			{
				// Runs before the language file is built, so that it receives the trimmed codes
				// from the text boxes rather than the values passed in.
				Save();

				dlg = new SaveFileDialog
				{
					FileName = _lighthouseProject.GetProjectLabel(),
					InitialDirectory = _lighthouseProject.GetProjectFolder(),
					Title = "Export to file",
					Filter = "Excel Workbook (*.xlsx)|*.xlsx|" +
							 "Xliff Files (*.xlf;*.xliff)|*.xlf;*.xliff|" +
							 "CSV (Comma Delimited) (*.csv)|*.csv",
					AddExtension = true,
					OverwritePrompt = false
				};

				// A null result from the dialog service counts as a cancel.
				if (!LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true).GetValueOrDefault())
				{
					return;
				}

				// OverwritePrompt is off so that the overwrite question goes through the
				// application dialog service. An existing file is replaced by the export itself, and
				// a read-only file is reported through the catch block.
				if (File.Exists(dlg.FileName))
				{
					if (LighthouseApplicationSingleton.Instance.DialogService.Present(
						"The following file already exists on your computer:\n\n" + dlg.FileName + "\n\nWould you like to overwrite this file?",
						"Lighthouse Studio", UserInteractionOption.YesNo,
						UserInteractionIcon.Question) == UserInteractionResult.No)
					{
						return;
					}

					FileInfo fi = new FileInfo(dlg.FileName);

					if (fi.IsReadOnly)
					{
						throw (new Exception("The following file is currently a read-only file:\n\n" + dlg.FileName + "\n\nPlease make the file writable, or choose another file."));
					}
				}

				lblExport.Visible = true;
				lblExport.Text = "";

				Cursor = Cursors.WaitCursor;

				ILanguageFile languageFile;

				// FilterIndex is 1-based and follows the order of the Filter string: 1 xlsx, 2
				// xliff, 3 csv.
				switch (dlg.FilterIndex)
				{
					case 1:
						languageFile = new ExcelLanguageFile();
						break;
					case 2:
						languageFile = new XliffLanguageFile();
						break;
					case 3:
						languageFile = new CsvLanguageFile();
						break;
					default:
						languageFile = null;
						break;
				}

				if (languageFile is not null)
				{
					languageFile.StudyName = _lighthouseProject.GetProjectLabel();
					languageFile.SourceLanguage = SourceLanguage;
					languageFile.TargetLanguage = TargetLanguage;

					bool bSplitText = AddTranslatableTexts(languageFile, _lighthouseProject);


					// When Save returns false, no message is shown, but the form still closes in
					// the finally block.
					if (languageFile.Save(dlg.FileName))
					{
						StringBuilder sbMessage = new StringBuilder();
						sbMessage.Append(dlg.FileName);
						sbMessage.Append(" was created successfully.");

						if (bSplitText)
						{
							sbMessage.Append("  Long questionnaire texts may have been split into multiple translation items.");
						}

						LighthouseApplicationSingleton.Instance.DialogService.Present(
							sbMessage.ToString(),
							"Lighthouse Studio",
							UserInteractionOption.OK,
							UserInteractionIcon.Information);
					}
				}
			}
			catch (Exception ex)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present(
					"The following error occurred while exporting text for translation:\n\n" + ex.Message,
					"Lighthouse Studio",
					UserInteractionOption.OK,
					UserInteractionIcon.Error);
			}
			finally
			{
				dlg?.Dispose();

				// The finally block runs on every path past the input check, including a cancelled save
				// dialog, a declined overwrite and an error. So the form always closes with OK,
				// and callers cannot tell from DialogResult whether a file was written.
				DialogResult = DialogResult.OK;

				Cursor = Cursors.Default;

				Close();
			}
		}

		/// <summary>
		/// Adds the study's translatable texts to the language file; true when a long text was split into
		/// parts.
		/// </summary>
		private static bool AddTranslatableTexts(ILanguageFile languageFile, ILighthouseProject lighthouseProject)
		{
			GetStudyTextVisitor visitor = new GetStudyTextVisitor();
			visitor.VisitNodesRecursively(lighthouseProject);

			// Texts shorter than 32000 characters (maxTextLength * 4, counted in UTF-16 units) are
			// added whole. Longer ones are cut into parts of up to 8000 graphemes.
			const int maxTextLength = 8000;

			bool bSplitText = false;

			// Insert into language file just the translatable items
			foreach (ProjectTextNode studyText in visitor.Texts.Where(studyText => studyText.Translatable))
			{
				if (studyText.Value.Length < (maxTextLength * 4))
				{
					languageFile.AddTranslationUnit(studyText.Id, studyText.Value);
				}
				else
				{
					bSplitText = true;

					// Split the text into graphemes and make sure to keep the text elements together.
					List<string> text = (GraphemeSplitter.StringSplitter.GetGraphemes(studyText.Value)
						.Select(s => s.ToString())).ToList();

					int iPartCount = 0;

					while (text.Count > 0)
					{
						iPartCount++;
						languageFile.AddTranslationUnit(string.Format("{0} ({1})", studyText.Id, iPartCount), string.Join(string.Empty, text.Take(maxTextLength)));
						// Math.Min lets the last, shorter part empty the list so the loop ends.
						text.RemoveRange(0, Math.Min(maxTextLength, text.Count));
					}
				}
			}

			return bSplitText;
		}

		private void lstSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreEvents)
			{
				// ClearSelected raises this event with no selected item. The flag check stops
				// SelectedItem.ToString() from running on null.
				txtSrcLang.Text = m_dictLanguages[lstSource.SelectedItem.ToString()];
			}
		}

		private void lstTarget_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_bIgnoreEvents)
			{
				txtTgtLang.Text = m_dictLanguages[lstTarget.SelectedItem.ToString()];
			}
		}

		private void txtSrcLang_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!m_bIgnoreEvents)
			{
				// Raising the flag keeps the cleared selection from overwriting the code the user
				// is typing. It is lowered again so that later list clicks still update the box.
				m_bIgnoreEvents = true;
				lstSource.ClearSelected();
				m_bIgnoreEvents = false;
			}
		}

		private void txtTgtLang_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!m_bIgnoreEvents)
			{
				m_bIgnoreEvents = true;
				lstTarget.ClearSelected();
				m_bIgnoreEvents = false;
			}
		}

		//----------------------------------------------------------------------
		// Helper methods
		//----------------------------------------------------------------------
		private bool Verify()
		{
			// Trimming rejects a box that holds only whitespace. Codes are not checked against
			// Languages, so any non-blank text passes.
			if (txtSrcLang.Text.Trim().Length == 0)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present(
					"Source language cannot be empty.",
					"Lighthouse Studio",
					UserInteractionOption.OK,
					UserInteractionIcon.Warning);

				return false;
			}

			if (txtTgtLang.Text.Trim().Length == 0)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present(
					"Target language cannot be empty.",
					"Lighthouse Studio",
					UserInteractionOption.OK,
					UserInteractionIcon.Warning);

				return false;
			}

			return true;
		}

		private void Save()
		{
			// Export calls this only after Verify has passed.
			SourceLanguage = txtSrcLang.Text.Trim();
			TargetLanguage = txtTgtLang.Text.Trim();
		}

		public void Report(ProgressUpdate value)
		{
			// DoEvents lets the label repaint while the export runs on the UI thread.
			lblExport.Text = value.Status;
			System.Windows.Forms.Application.DoEvents();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the container that owns the tooltip, then lets the base class release the
			// controls.
			if (disposing && components is not null) components.Dispose();
			base.Dispose(disposing);
		}

		private Dictionary<string, string> m_dictLanguages;
        /// <summary>
        /// Raised only while a handler changes a list selection, so that the SelectedIndexChanged
        /// handlers and the export click ignore the events this causes.
        /// </summary>
        private bool m_bIgnoreEvents;
        private IContainer components;
        private ToolTip ToolTipMain;
		private ListBox lstTarget;
		private TextBox txtTgtLang;
		private Label _lblExample_1;
		private GroupBox frmTarget;
		private TextBox txtSrcLang;
		private ListBox lstSource;
		private Label _lblExample_2;
		private GroupBox frmSource;
		private Button cmdExport;
		private Label lblExport;
		private Button cmdCancel;

		/// <summary>
		/// Wires the Export button, which is also the AcceptButton, to cmdClose_Click. Cancel
		/// closes the form through its DialogResult with no handler, and F1 is routed to the help
		/// handler.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			this.ToolTipMain = new ToolTip(components);
			frmTarget = new GroupBox();
			lstTarget = new ListBox();
			txtTgtLang = new TextBox();
			_lblExample_1 = new Label();
			frmSource = new GroupBox();
			txtSrcLang = new TextBox();
			lstSource = new ListBox();
			_lblExample_2 = new Label();
			cmdExport = new Button();
			lblExport = new Label();
			cmdCancel = new Button();
			frmTarget.SuspendLayout();
			frmSource.SuspendLayout();
			SuspendLayout();
			//
			//frmTarget
			//
			frmTarget.BackColor = SystemColors.Control;
			frmTarget.Controls.Add(lstTarget);
			frmTarget.Controls.Add(txtTgtLang);
			frmTarget.Controls.Add(_lblExample_1);
			frmTarget.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			frmTarget.ForeColor = SystemColors.ControlText;
			frmTarget.Location = new Point(232, 8);
			frmTarget.Name = "frmTarget";
			frmTarget.RightToLeft = RightToLeft.No;
			frmTarget.Size = new Size(209, 425);
			frmTarget.TabIndex = 1;
			frmTarget.TabStop = false;
			frmTarget.Text = "Target Language";
			//
			//lstTarget
			//
			lstTarget.BackColor = SystemColors.Window;
			lstTarget.Cursor = Cursors.Default;
			lstTarget.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			lstTarget.ForeColor = SystemColors.WindowText;
			lstTarget.Location = new Point(8, 16);
			lstTarget.Name = "lstTarget";
			lstTarget.RightToLeft = RightToLeft.No;
			lstTarget.Size = new Size(193, 368);
			lstTarget.TabIndex = 0;
			lstTarget.SelectedIndexChanged += lstTarget_SelectedIndexChanged;
			//
			//txtTgtLang
			//
			txtTgtLang.Location = new Point(144, 398);
			txtTgtLang.Name = "txtTgtLang";
			txtTgtLang.Size = new Size(57, 20);
			txtTgtLang.TabIndex = 2;
			txtTgtLang.KeyPress += txtTgtLang_KeyPress;
			//
			//_lblExample_1
			//
			_lblExample_1.BackColor = SystemColors.Control;
			_lblExample_1.Cursor = Cursors.Default;
			_lblExample_1.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			_lblExample_1.ForeColor = SystemColors.ControlText;
			_lblExample_1.Location = new Point(8, 400);
			_lblExample_1.Name = "_lblExample_1";
			_lblExample_1.RightToLeft = RightToLeft.No;
			_lblExample_1.Size = new Size(137, 17);
			_lblExample_1.TabIndex = 1;
			_lblExample_1.Text = "(Example: 'es' for Spanish)";
			//
			//frmSource
			//
			frmSource.BackColor = SystemColors.Control;
			frmSource.Controls.Add(txtSrcLang);
			frmSource.Controls.Add(lstSource);
			frmSource.Controls.Add(_lblExample_2);
			frmSource.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			frmSource.ForeColor = SystemColors.ControlText;
			frmSource.Location = new Point(8, 8);
			frmSource.Name = "frmSource";
			frmSource.RightToLeft = RightToLeft.No;
			frmSource.Size = new Size(209, 425);
			frmSource.TabIndex = 0;
			frmSource.TabStop = false;
			frmSource.Text = "Source Language";
			//
			//txtSrcLang
			//
			txtSrcLang.Location = new Point(144, 398);
			txtSrcLang.Name = "txtSrcLang";
			txtSrcLang.Size = new Size(57, 20);
			txtSrcLang.TabIndex = 2;
			txtSrcLang.KeyPress += txtSrcLang_KeyPress;
			//
			//lstSource
			//
			lstSource.BackColor = SystemColors.Window;
			lstSource.Cursor = Cursors.Default;
			lstSource.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			lstSource.ForeColor = SystemColors.WindowText;
			lstSource.Location = new Point(8, 16);
			lstSource.Name = "lstSource";
			lstSource.RightToLeft = RightToLeft.No;
			lstSource.Size = new Size(193, 368);
			lstSource.TabIndex = 0;
			lstSource.SelectedIndexChanged += lstSource_SelectedIndexChanged;
			//
			//_lblExample_2
			//
			_lblExample_2.BackColor = SystemColors.Control;
			_lblExample_2.Cursor = Cursors.Default;
			_lblExample_2.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			_lblExample_2.ForeColor = SystemColors.ControlText;
			_lblExample_2.Location = new Point(8, 400);
			_lblExample_2.Name = "_lblExample_2";
			_lblExample_2.RightToLeft = RightToLeft.No;
			_lblExample_2.Size = new Size(129, 17);
			_lblExample_2.TabIndex = 1;
			_lblExample_2.Text = "(Example: 'en' for English)";
			//
			//cmdExport
			//
			cmdExport.BackColor = SystemColors.Control;
			cmdExport.Cursor = Cursors.Default;
			cmdExport.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			cmdExport.ForeColor = SystemColors.ControlText;
			cmdExport.Location = new Point(273, 438);
			cmdExport.Name = "cmdExport";
			cmdExport.RightToLeft = RightToLeft.No;
			cmdExport.Size = new Size(81, 25);
			cmdExport.TabIndex = 3;
			cmdExport.Text = "Export";
			cmdExport.UseVisualStyleBackColor = true;
			cmdExport.Click += cmdClose_Click;
			//
			//lblExport
			//
			lblExport.BackColor = SystemColors.Control;
			lblExport.Cursor = Cursors.Default;
			lblExport.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			lblExport.ForeColor = SystemColors.ControlText;
			lblExport.Location = new Point(8, 444);
			lblExport.Name = "lblExport";
			lblExport.RightToLeft = RightToLeft.No;
			lblExport.Size = new Size(345, 17);
			lblExport.TabIndex = 2;
			lblExport.Text = "lblExport";
			lblExport.Visible = false;
			//
			//cmdCancel
			//
			cmdCancel.BackColor = SystemColors.Control;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular,
				GraphicsUnit.Point, (byte) (0));
			cmdCancel.ForeColor = SystemColors.ControlText;
			cmdCancel.Location = new Point(360, 439);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new Size(81, 25);
			cmdCancel.TabIndex = 4;
			cmdCancel.Text = "&Cancel";
			cmdCancel.UseVisualStyleBackColor = true;
			//
			//LanguagesForm
			//
			AcceptButton = cmdExport;
			AutoScaleBaseSize = new Size(5, 13);
			BackColor = SystemColors.Control;
			CancelButton = cmdCancel;
			ClientSize = new Size(449, 474);
			ControlBox = false;
			Controls.Add(cmdCancel);
			Controls.Add(frmTarget);
			Controls.Add(frmSource);
			Controls.Add(cmdExport);
			Controls.Add(lblExport);
			Cursor = Cursors.Default;
			Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Point, (byte) (0));
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "LanguagesForm";
			RightToLeft = RightToLeft.No;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Select Languages";
			Load += LanguagesForm_Load;
			HelpRequested += LanguagesForm_HelpRequested;
			frmTarget.ResumeLayout(false);
			frmTarget.PerformLayout();
			frmSource.ResumeLayout(false);
			frmSource.PerformLayout();
			ResumeLayout(false);
		}

		private Label[] lblExample = new Label[3];
	}
}
