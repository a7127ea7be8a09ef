/*
 * Ties random utility draws: the user picks a draw file and whether attributes come from the
 * project values given to Initialize or from a utility file, then Begin runs TieDraws.Run directly
 * on the UI thread. The form is also Run's progress sink, so AddMessage and CheckForCancel pump
 * messages, and that lets the Cancel link set bCanceled while the run is still going. After a
 * successful run the draws are disposed, ReportToUser receives the report text, and the dialog
 * closes. Any error is shown in a message box and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

using BRASATEC.Forms.Controls;

using FileCSV = BRASATEC.Data.IO.CSVFile;
using FileDra = BRASATEC.Data.Legacy.LegacyUtilityDrawFileReader;
using FileHbu = BRASATEC.Data.Legacy.LegacyUtilityFileWriter;
using FileReaderDrw = BRASATEC.Data.Legacy.LegacyUtilityFileReader;
using ProviderDraw = BRASATEC.Data.Legacy.LegacyUtilityDrawFileDataProvider;
using ProviderHbu = BRASATEC.Analysis.LegacyUtilityFileDataProvider;

namespace BRASATEC.Forms.CBC {
	/// <summary>
	/// Dialog that ties random utility draws and serves as its own progress and cancel sink for
	/// TieDraws.Run.
	/// </summary>
	public class TieDrawsForm : Form, ITieDrawsProgress {

		/// <summary>
		/// Raised only after Run succeeds, with the report text Run filled in; a false result or an
		/// exception skips it.
		/// </summary>
		public delegate void TextReportHandler(string strReport);
		public event TextReportHandler ReportToUser;

		/// <summary>
		/// Cleared at the start of each Begin, set by the Cancel link, and returned to the run by
		/// CheckForCancel.
		/// </summary>
		private bool bCanceled;

		private IAttributeModel AttributeModel;
		private bool bNoneOption;
		private IConstraintInfo ConstraintInfo;
		/// <summary>
		/// Decides whether ShowProgress shows the Cancel link.
		/// </summary>
		private bool bCancelEnabled = true;
		private string ProjectPath = string.Empty;

		/// <summary>
		/// Passed to the CSV draw reader and to Run; it stays the current culture unless Initialize
		/// replaces it.
		/// </summary>
		private CultureInfo locale = CultureInfo.CurrentCulture;

		public TieDrawsForm() {
			InitializeComponent();

			// The two filters are joined with "|", so the browser accepts either a CSV or a legacy
			// draw file.
			browserDra.FileFilter = FileCSV.FileFilter + "|" + FileDra.FileFilter;
			browserHbu.FileFilter = FileReaderDrw.HbuFileFilter;

			// Project attributes are the default source, so the utility-file browser starts
			// disabled.
			rdProjectAtts.Checked = true;
			browserHbu.Enabled = false;
		}

		/// <summary>
		/// Call before Begin: the project-attribute path uses these values, and the constraints are
		/// passed only when the checkbox is ticked.
		/// </summary>
		public void Initialize(IAttributeModel model, bool bNoneOption, IConstraintInfo constraints, string strPath, CultureInfo locale) {
			AttributeModel = model;
			this.bNoneOption = bNoneOption;
			ConstraintInfo = constraints;
			ProjectPath = strPath;

			this.locale = locale;
		}

		private void TieDrawsForm_Load(object sender, EventArgs e) {
			Size size = table.GetPreferredSize(table.Size);

			// Fit the window to the table's preferred size plus its padding on both sides, with
			// room for the status strip below.
			Width = size.Width + table.Padding.All * 2;
			Height = size.Height + table.Padding.All * 2 + status.Height;
		}

		private void btBegin_Click(object sender, EventArgs e) {
			try {
				string drawFile = browserDra.FileName;
				if(!browserDra.IsValid) {
					throw new Exception("The draw file is not valid or does not exist.  Please specify a valid draw file.");
				}

				// The case-insensitive extension alone picks the legacy reader; any other file is
				// read as CSV.
				bool bLegacyDraFormat = drawFile.EndsWith(FileDra.FileExtension, true, CultureInfo.InvariantCulture);

				// With a null extension, ChangeExtension drops the extension, so
				// "C:\data\study_draws.csv" becomes "C:\data\study_draws".
				string outputBase = Path.ChangeExtension(drawFile, null);
				// Names the outputs after the draw file. For example, "study_draws.csv" becomes
				// "study_tiedraws" and "study.dra" becomes "study_tiedraws", and the utility and
				// CSV extensions are then applied to that name.
				if(outputBase.EndsWith("_draws", true, CultureInfo.InvariantCulture))
					outputBase = outputBase.Substring(0, outputBase.Length - "_draws".Length) + "_tiedraws";
				else
					outputBase += "_tiedraws";

				// Both outputs go in the draw file's folder and differ only by extension.
				string hbuOutputFile = Path.ChangeExtension(outputBase, FileHbu.HbuFileExtension);
				string csvOutputFile = Path.ChangeExtension(outputBase, FileCSV.FileExtension);

				// Inputs stay locked while the run is in progress; the finally block unlocks them
				// on every exit path.
				groupDraws.Enabled = false;
				groupOptions.Enabled = false;

				// Reset so that a cancel from an earlier run cannot stop this one.
				bCanceled = false;
				string strReport = string.Empty;

				// The extension test above picks the reader; a read failure is rethrown with the
				// file path, so the message box names it.
				IUtilityDraws draws = null;
				try {
					if(bLegacyDraFormat)
						draws = ProviderDraw.Open(drawFile, null);
					else
						draws = SequentialCSVDrawUtilityProvider.Open(drawFile, locale, null);
				}
				catch(Exception ex) {
					throw new Exception(string.Format("Error reading '{0}': {1}", drawFile, ex.Message));
				}

				// Constraints go to Run only when the checkbox is ticked; otherwise null is
				// passed.
				if(rdProjectAtts.Checked) {
					// A false result leaves the dialog open with no report, and the inputs are
					// re-enabled by finally.
					if(!TieDraws.Run(AttributeModel, bNoneOption, draws, (ckUseConstraints.Checked) ? ConstraintInfo : null, hbuOutputFile, csvOutputFile, locale, this, ref strReport))
						return;
				}
				else {
					if(!browserHbu.IsValid) {
						throw new Exception("The utility file is not valid or does not exist.  Please specify a valid utility file.");
					}

					// The utility file supplies both the attribute model and the none flag, in
					// place of the values from Initialize.
					IUtilityAttributeModelProvider provider = null;
					try {
						provider = ProviderHbu.Open(browserHbu.FileName);
					}
					catch(Exception ex) {
						throw new Exception(string.Format("Error reading '{0}': {1}", browserHbu.FileName, ex.Message));
					}

					if(!TieDraws.Run(provider.GetAttributeModel(), provider.ContainsNoneParameter, draws, (ckUseConstraints.Checked) ? ConstraintInfo : null, hbuOutputFile, csvOutputFile, locale, this, ref strReport))
						return;
				}

				((IDisposable)draws).Dispose();

				// The event has no handler check beyond null, so with no subscriber the report is
				// simply dropped before the dialog closes.
				if(ReportToUser != null)
					ReportToUser(strReport);

				Close();
			}
			catch(Exception ex) {
				// Every failure, including the validation messages thrown above, reaches the user
				// here as plain text.
				MessageBox.Show(ex.Message, "Tie Draws", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			finally {
				groupDraws.Enabled = true;
				groupOptions.Enabled = true;
			}
		}

		/// <summary>
		/// The utility browser is only read when rdHbu is selected, so choosing the project option
		/// disables it.
		/// </summary>
		private void rdProjectAtts_CheckedChanged(object sender, EventArgs e) {
			browserHbu.Enabled = false;
		}

		private void rdHbu_CheckedChanged(object sender, EventArgs e) {
			browserHbu.Enabled = true;
		}

		/// <summary>
		/// This only sets a flag. It takes effect the next time the run calls CheckForCancel.
		/// </summary>
		private void toolStripLabelCancel_Click(object sender, EventArgs e) {
			bCanceled = true;
		}

		/// <summary>
		/// Begin is disabled because the DoEvents calls during the run would otherwise let a second
		/// click start a nested run.
		/// </summary>
		public void ShowProgress() {
			toolStripProgress.Visible = true;
			btBegin.Enabled = false;
			toolStripLabelCancel.Visible = bCancelEnabled;
		}

		public void AddMessage(string message, double progress) {
			// Progress is a fraction from 0 to 1 scaled to the bar's 0–100 range, so 0.37 shows as
			// 37. A value outside that range makes the progress bar throw.
			toolStripProgress.Value = Convert.ToInt32(progress * 100.0);
			// Pumping messages here repaints the bar and lets a Cancel click be handled during the
			// run.
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Returning true asks the run to stop; how it stops is up to TieDraws.Run.
		/// </summary>
		public bool CheckForCancel() {
			// The run polls this, so pending clicks are processed first so that a cancel is seen.
			System.Windows.Forms.Application.DoEvents();

			return bCanceled;
		}

		/// <summary>
		/// Restores the idle state that ShowProgress changed: the bar and Cancel link are hidden
		/// and Begin can be clicked again.
		/// </summary>
		public void HideProgress() {
			toolStripProgress.Visible = false;
			btBegin.Enabled = true;
			toolStripLabelCancel.Visible = false;
		}

		#region Disposer
		/// <summary>
		/// Releases the designer component container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer
		private IContainer components;
		private Label lblDescription;
		private GroupPanel groupOptions;
		private FileBrowser browserHbu;
		private GroupPanel groupDraws;
		private FileBrowser browserDra;
		private CheckBox ckUseConstraints;
		private StatusStrip status;
		private ToolStripProgressBar toolStripProgress;
		private ToolStripStatusLabel toolStripLabelCancel;
		private TableLayoutPanel table;
		private Button btBegin;
		private RadioButton rdHbu;
		private RadioButton rdProjectAtts;

		/// <summary>
		/// Lays the form out as a four-row table: description, draws group, options group, and
		/// Begin in the second column. The status strip holding the progress bar and Cancel link
		/// sits outside the table.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TieDrawsForm));
			this.lblDescription = new System.Windows.Forms.Label();
			this.groupOptions = new BRASATEC.Forms.Controls.GroupPanel();
			this.rdHbu = new System.Windows.Forms.RadioButton();
			this.rdProjectAtts = new System.Windows.Forms.RadioButton();
			this.browserHbu = new BRASATEC.Forms.Controls.FileBrowser();
			this.ckUseConstraints = new System.Windows.Forms.CheckBox();
			this.groupDraws = new BRASATEC.Forms.Controls.GroupPanel();
			this.browserDra = new BRASATEC.Forms.Controls.FileBrowser();
			this.status = new System.Windows.Forms.StatusStrip();
			this.toolStripProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripLabelCancel = new System.Windows.Forms.ToolStripStatusLabel();
			this.table = new System.Windows.Forms.TableLayoutPanel();
			this.btBegin = new System.Windows.Forms.Button();
			this.groupOptions.SuspendLayout();
			this.groupDraws.SuspendLayout();
			this.status.SuspendLayout();
			this.table.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.table.SetColumnSpan(this.lblDescription, 2);
			this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblDescription.Location = new System.Drawing.Point(13, 10);
			this.lblDescription.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(558, 104);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = resources.GetString("lblDescription.Text");
			// 
			// groupOptions
			// 
			this.groupOptions.BackColor = System.Drawing.SystemColors.Window;
			this.table.SetColumnSpan(this.groupOptions, 2);
			this.groupOptions.Controls.Add(this.rdHbu);
			this.groupOptions.Controls.Add(this.rdProjectAtts);
			this.groupOptions.Controls.Add(this.browserHbu);
			this.groupOptions.Controls.Add(this.ckUseConstraints);
			this.groupOptions.EndColor = System.Drawing.SystemColors.ControlLightLight;
			this.groupOptions.Location = new System.Drawing.Point(13, 183);
			this.groupOptions.Name = "groupOptions";
			this.groupOptions.ShowClose = false;
			this.groupOptions.Size = new System.Drawing.Size(558, 125);
			this.groupOptions.StartColor = System.Drawing.SystemColors.Control;
			this.groupOptions.TabIndex = 2;
			this.groupOptions.TabStop = false;
			this.groupOptions.Text = "Options";
			// 
			// rdHbu
			// 
			this.rdHbu.AutoSize = true;
			this.rdHbu.Location = new System.Drawing.Point(3, 46);
			this.rdHbu.Name = "rdHbu";
			this.rdHbu.Size = new System.Drawing.Size(220, 17);
			this.rdHbu.TabIndex = 1;
			this.rdHbu.Text = "Read attribute information from a utility file";
			this.rdHbu.UseVisualStyleBackColor = true;
			this.rdHbu.CheckedChanged += new System.EventHandler(this.rdHbu_CheckedChanged);
			// 
			// rdProjectAtts
			// 
			this.rdProjectAtts.AutoSize = true;
			this.rdProjectAtts.Checked = true;
			this.rdProjectAtts.Location = new System.Drawing.Point(3, 23);
			this.rdProjectAtts.Name = "rdProjectAtts";
			this.rdProjectAtts.Size = new System.Drawing.Size(233, 17);
			this.rdProjectAtts.TabIndex = 0;
			this.rdProjectAtts.TabStop = true;
			this.rdProjectAtts.Text = "Use the attribute information from the project";
			this.rdProjectAtts.UseVisualStyleBackColor = true;
			this.rdProjectAtts.CheckedChanged += new System.EventHandler(this.rdProjectAtts_CheckedChanged);
			// 
			// browserHbu
			// 
			this.browserHbu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.browserHbu.BrowseButtonText = "Browse...";
			this.browserHbu.BrowseDialogTitle = "";
			this.browserHbu.DefaultFolder = "";
			this.browserHbu.ErrorColor = System.Drawing.Color.Red;
			this.browserHbu.FileFilter = "";
			this.browserHbu.FileMustExist = true;
			this.browserHbu.FileName = "";
			this.browserHbu.FileNotFoundText = "The file does not exist.";
			this.browserHbu.InvalidCharactersText = "The filename has invalid characters.";
			this.browserHbu.InvalidExtensionText = "The file does not have a correct extension.";
			this.browserHbu.Location = new System.Drawing.Point(23, 69);
			this.browserHbu.Name = "browserHbu";
			this.browserHbu.Size = new System.Drawing.Size(532, 20);
			this.browserHbu.TabIndex = 2;
			this.browserHbu.TextColor = System.Drawing.SystemColors.WindowText;
			// 
			// ckUseConstraints
			// 
			this.ckUseConstraints.AutoSize = true;
			this.ckUseConstraints.Checked = true;
			this.ckUseConstraints.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckUseConstraints.Location = new System.Drawing.Point(3, 103);
			this.ckUseConstraints.Name = "ckUseConstraints";
			this.ckUseConstraints.Size = new System.Drawing.Size(211, 17);
			this.ckUseConstraints.TabIndex = 3;
			this.ckUseConstraints.Text = "Use the constraints found in the project";
			// 
			// groupDraws
			// 
			this.groupDraws.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.groupDraws.BackColor = System.Drawing.SystemColors.Window;
			this.table.SetColumnSpan(this.groupDraws, 2);
			this.groupDraws.Controls.Add(this.browserDra);
			this.groupDraws.EndColor = System.Drawing.SystemColors.ControlLightLight;
			this.groupDraws.Location = new System.Drawing.Point(13, 127);
			this.groupDraws.Name = "groupDraws";
			this.groupDraws.ShowClose = false;
			this.groupDraws.Size = new System.Drawing.Size(558, 50);
			this.groupDraws.StartColor = System.Drawing.SystemColors.Control;
			this.groupDraws.TabIndex = 1;
			this.groupDraws.TabStop = false;
			this.groupDraws.Text = "Random Draws File (*.csv, *.dra)";
			// 
			// browserDra
			// 
			this.browserDra.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.browserDra.BrowseButtonText = "Browse...";
			this.browserDra.BrowseDialogTitle = "";
			this.browserDra.DefaultFolder = "";
			this.browserDra.ErrorColor = System.Drawing.Color.Red;
			this.browserDra.FileFilter = "";
			this.browserDra.FileMustExist = true;
			this.browserDra.FileName = "";
			this.browserDra.FileNotFoundText = "The file does not exist.";
			this.browserDra.InvalidCharactersText = "The filename has invalid characters.";
			this.browserDra.InvalidExtensionText = "The file does not have a correct extension.";
			this.browserDra.Location = new System.Drawing.Point(3, 23);
			this.browserDra.Name = "browserDra";
			this.browserDra.Size = new System.Drawing.Size(552, 20);
			this.browserDra.TabIndex = 0;
			this.browserDra.TextColor = System.Drawing.SystemColors.WindowText;
			// 
			// status
			// 
			this.status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgress,
            this.toolStripLabelCancel});
			this.status.Location = new System.Drawing.Point(0, 353);
			this.status.Name = "status";
			this.status.Size = new System.Drawing.Size(584, 22);
			this.status.SizingGrip = false;
			this.status.TabIndex = 1;
			this.status.Text = "statusStrip1";
			// 
			// toolStripProgress
			// 
			this.toolStripProgress.Name = "toolStripProgress";
			this.toolStripProgress.Size = new System.Drawing.Size(350, 16);
			this.toolStripProgress.Step = 1;
			this.toolStripProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.toolStripProgress.Visible = false;
			// 
			// toolStripLabelCancel
			// 
			this.toolStripLabelCancel.BackColor = System.Drawing.Color.Transparent;
			this.toolStripLabelCancel.IsLink = true;
			this.toolStripLabelCancel.Name = "toolStripLabelCancel";
			this.toolStripLabelCancel.Size = new System.Drawing.Size(43, 17);
			this.toolStripLabelCancel.Text = "Cancel";
			this.toolStripLabelCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolStripLabelCancel.Visible = false;
			this.toolStripLabelCancel.Click += new System.EventHandler(this.toolStripLabelCancel_Click);
			// 
			// table
			// 
			this.table.AutoSize = true;
			this.table.ColumnCount = 2;
			this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.table.Controls.Add(this.lblDescription, 0, 0);
			this.table.Controls.Add(this.groupOptions, 0, 2);
			this.table.Controls.Add(this.groupDraws, 0, 1);
			this.table.Controls.Add(this.btBegin, 1, 3);
			this.table.Dock = System.Windows.Forms.DockStyle.Fill;
			this.table.Location = new System.Drawing.Point(0, 0);
			this.table.Margin = new System.Windows.Forms.Padding(0);
			this.table.Name = "table";
			this.table.Padding = new System.Windows.Forms.Padding(10);
			this.table.RowCount = 4;
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.table.Size = new System.Drawing.Size(584, 353);
			this.table.TabIndex = 0;
			// 
			// btBegin
			// 
			this.btBegin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btBegin.Location = new System.Drawing.Point(489, 321);
			this.btBegin.Margin = new System.Windows.Forms.Padding(10);
			this.btBegin.Name = "btBegin";
			this.btBegin.Size = new System.Drawing.Size(75, 23);
			this.btBegin.TabIndex = 3;
			this.btBegin.Text = "Begin";
			this.btBegin.UseVisualStyleBackColor = true;
			this.btBegin.Click += new System.EventHandler(this.btBegin_Click);
			// 
			// TieDrawsForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(584, 375);
			this.Controls.Add(this.table);
			this.Controls.Add(this.status);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "TieDrawsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Tie Draws";
			this.Load += new System.EventHandler(this.TieDrawsForm_Load);
			this.groupOptions.ResumeLayout(false);
			this.groupOptions.PerformLayout();
			this.groupDraws.ResumeLayout(false);
			this.status.ResumeLayout(false);
			this.status.PerformLayout();
			this.table.ResumeLayout(false);
			this.table.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
