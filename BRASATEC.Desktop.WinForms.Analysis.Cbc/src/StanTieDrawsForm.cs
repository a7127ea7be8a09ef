/*
 * Shows a dialog where the user picks a STAN draws CSV, reads it into a draws provider on a worker
 * thread, and then runs tie-draws generation. The run writes an .hbu file and a .csv file next to
 * the input. The attribute model, none-option flag, constraints, report callback and culture come
 * from Initialize, which should be called before Begin is clicked because the run reads those
 * fields. Both the read and the run share one cancellation source per click, and the Cancel link
 * triggers it. Progress flows from the run through ReportProgress into the status strip, and a
 * finally block puts the controls back when the run ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.TieDraws;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.Providers.Draws.Stan;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Desktop.WinForms.Analysis.Cbc
{
    [ExcludeFromCodeCoverage]
    public class StanTieDrawsForm : Form
    {
        private IAttributeModel _attributeModel;
        private bool _hasNoneOption;
        private IConstraintInfo _constraintInfo;
        /// <summary>
        /// Receives the path of the new .hbu file, and only after a run that succeeds.
        /// </summary>
        private Action<string> _reportCallback;
        /// <summary>
        /// Stays invariant until Initialize replaces it, and is passed to both the draws reader and
        /// the tie-draws run.
        /// </summary>
        private CultureInfo _cultureInfo = CultureInfo.InvariantCulture;
        /// <summary>
        /// Begin_ClickAsync replaces it on each click and disposes it at the end, and Cancel_Click
        /// signals it.
        /// </summary>
        private CancellationTokenSource _cancelSource;

        public StanTieDrawsForm()
        {
            InitializeComponent();

            // Stops here when hosted by the designer, so runtime-only setup is skipped.
            if (DesignMode)
            {
                return;
            }

            // Replaces the empty filter set in InitializeComponent, so browsing offers only CSV
            // files.
            this.browserDra.FileFilter = "Comma-separated values (*.csv)|*.csv";
        }

        /// <summary>
        /// Only stores its arguments and starts no work, so it can run before or after the form is
        /// shown as long as it comes before Begin.
        /// </summary>
        public void Initialize(IAttributeModel attributeModel,
            bool hasNoneOption,
            IConstraintInfo constraintInfo,
            Action<string> reportCallback,
            CultureInfo cultureInfo)
        {
            _attributeModel = attributeModel;
            _hasNoneOption = hasNoneOption;
            _constraintInfo = constraintInfo;
            _reportCallback = reportCallback;
            _cultureInfo = cultureInfo;
        }

        private void Browser_FileNameChanged(string filename)
        {
            // Reads the browser directly and ignores the parameter, so Begin is enabled only when
            // a name is set and the browser reports it valid.
            toolStripLabelBegin.Enabled = !string.IsNullOrEmpty(browserDra.FileName) && browserDra.IsValid;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // The null check covers a click before any run has created a source.
            _cancelSource?.Cancel();
        }

        /// <summary>
        /// Because this is an async void event handler, every exception has to be caught inside it,
        /// which is what the outer catch blocks do.
        /// </summary>
        private async void Begin_ClickAsync(object sender, EventArgs e)
        {
            IUtilityDrawsProvider drawsProvider = null;

            try
            {
                string strDra = browserDra.FileName;

                // Validity is checked again here because the file is only read now, which may be
                // long after Begin was enabled.
                if (!this.browserDra.IsValid)
                {
                    throw new Exception("The draw file is not valid or does not exist.  Please specify a valid draw file.");
                }

                // Strips only the extension, so the new names stay in the draw file's folder. For
                // example, C:\run\study_draws.csv becomes C:\run\study, which ends with "_draws"
                // and turns into C:\run\study_tiedraws.
                string strFilenameNew = Path.ChangeExtension(strDra, null);

                if (strFilenameNew.EndsWith("_draws", true, CultureInfo.InvariantCulture))
                {
                    // Only the trailing suffix is swapped, whatever its case, so folder names
                    // in the path keep any "_draws" they contain.
                    strFilenameNew = strFilenameNew.Substring(0, strFilenameNew.Length - "_draws".Length) + "_tiedraws";
                }
                else
                {
                    strFilenameNew += "_tiedraws";
                }

                string strNewHbu = Path.ChangeExtension(strFilenameNew, ".hbu");
                // Both outputs share one stem, and only their extensions differ.
                string strNewCsv = Path.ChangeExtension(strFilenameNew, ".csv");

                // Locks the file and option inputs and hides Begin so that a second run cannot
                // start while this one is running.
                this.groupDraws.Enabled = false;
                this.groupOptions.Enabled = false;

                toolStripStatus.Visible = true;
                toolStripProgress.Visible = true;
                toolStripLabelBegin.Visible = false;
                toolStripLabelBegin.Enabled = false;
                toolStripLabelCancel.Visible = true;

                Cursor.Current = Cursors.WaitCursor;
                // Each click gets a fresh source, so a cancel from an earlier run does not carry
                // over.
                _cancelSource = new CancellationTokenSource();

                string newHbuFile = string.Empty;

                try
                {
                    toolStripStatus.Text = "Reading draws file, please wait...";
                    toolStripProgress.Style = ProgressBarStyle.Marquee;

                    // The provider is built on a worker thread so reading a large file does not
                    // freeze the dialog. The marquee runs meanwhile because this step reports no
                    // progress.
                    await Task.Run(() =>
                    {
                        drawsProvider = new StanFileDrawsUtilitiesProvider(
                            strDra,
                            _cultureInfo,
                            _cancelSource.Token);
                    });
                }
                catch (OperationCanceledException)
                {
                    // Rethrown as is so the outer handler treats it as a silent cancel rather than
                    // a read error.
                    throw;
                }
                catch (Exception ex)
                {
                    // Wraps the failure with the file path. Only the message is kept, so the
                    // original exception type and stack are lost.
                    throw new Exception("Error reading '" + strDra + "': " + ex.Message);
                }
                finally
                {
                    toolStripProgress.Style = ProgressBarStyle.Continuous;
                }

                // Constraints are passed only when the box is ticked, and null is passed
                // otherwise.
                StanCbcTieDraws cbcTieDraws = new StanCbcTieDraws(
                    _attributeModel,
                    _hasNoneOption,
                    this.ckUseConstraints.Checked ? _constraintInfo.Constraints : null);

                // RunAsync returns a task, and Task.Run unwraps it, so awaiting here yields the
                // OperationResult itself.
                OperationResult<string> result = await Task.Run(() =>
                {
                    // The Progress object is built inside the worker lambda, so it captures that
                    // thread's context rather than the UI's, and ReportProgress must reach the
                    // controls through InvokeIfRequired.
                    return cbcTieDraws.RunAsync(
                        drawsProvider,
                        strNewHbu,
                        strNewCsv,
                        _cultureInfo,
                        new Progress<ProgressUpdate>(ReportProgress),
                        _cancelSource.Token);
                });

                // Cancellation and errors come back in the result rather than as exceptions. They
                // are turned into exceptions here so they reach the same handlers as failures from
                // the read step.
                if (result.Status == OperationResultStatus.Cancelled)
                {
                    throw new OperationCanceledException();
                }
                else if (result.Status == OperationResultStatus.Error)
                {
                    throw new Exception(result.Message);
                }
                else
                {
                    newHbuFile = result.Model;
                }

                // Runs only on success and receives the path from the result, not strNewHbu.
                _reportCallback?.Invoke(newHbuFile);
            }
            catch (OperationCanceledException)
            {
                // Cancelling closes quietly with no message; the finally block still restores the
                // controls.
                return;
            }
            catch (Exception ex)
            {
                // Every other failure, including an invalid file, shows its message here.
                MessageBox.Show(ex.Message, "Tie Draws", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Runs on success, error and cancel alike, so the dialog always returns to its
                // idle layout.
                groupDraws.Enabled = true;
                groupOptions.Enabled = true;

                toolStripStatus.Visible = false;
                toolStripProgress.Visible = false;
                toolStripLabelBegin.Visible = true;
                toolStripLabelBegin.Enabled = true;
                toolStripLabelCancel.Visible = false;

                // The provider may still be null if reading failed, and the pattern match skips it
                // then.
                if (drawsProvider is IDisposable disposable)
                {
                    disposable.Dispose();
                }

                // Cancel_Click can still see the disposed source after this, because the field is
                // not cleared.
                _cancelSource?.Dispose();
            }
        }

        /// <summary>
        /// Progress&lt;T&gt; was created on the UI thread and normally posts back to it.
        /// InvokeIfRequired still guards the control access in case it is called from another
        /// thread.
        /// </summary>
        private void ReportProgress(ProgressUpdate update)
        {
            // Every control access in this method stays inside this delegate.
            this.InvokeIfRequired(() =>
            {
                toolStripStatus.Text = update.Status;
                // Value is read as a fraction, so 0.42 becomes 42. Anything outside 0 to 1 falls
                // outside the bar's default 0 to 100 range.
                toolStripProgress.Value = Convert.ToInt32(update.Value * 100);

                // For example, a Value of 0.42 with the status Writing traces as 42:Writing.
                Trace.WriteLine($"{update.Value * 100}:{update.Status}");

                // Pumps pending messages so the status text and bar repaint right away.
                System.Windows.Forms.Application.DoEvents();
            });
        }

        /// <summary>
        /// Follows the standard designer pattern, disposing the component container when one exists
        /// before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the description in row 0, the draws group in row 1 and the options group in row
        /// 2. The status strip starts with Begin disabled, Cancel and the progress bar hidden, and
        /// constraints ticked. The description text is loaded from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StanTieDrawsForm));
            this.lblDescription = new Label();
            this.groupOptions = new GroupPanel();
            this.ckUseConstraints = new CheckBox();
            this.groupDraws = new GroupPanel();
            this.browserDra = new Desktop.WinForms.Application.FileBrowser();
            this.status = new StatusStrip();
            this.toolStripStatus = new ToolStripStatusLabel();
            this.toolStripProgress = new ToolStripProgressBar();
            this.toolStripLabelCancel = new ToolStripStatusLabel();
            this.toolStripLabelBegin = new ToolStripStatusLabel();
            this.table = new TableLayoutPanel();

            this.groupOptions.SuspendLayout();
            this.groupDraws.SuspendLayout();
            this.status.SuspendLayout();
            this.table.SuspendLayout();
            this.SuspendLayout();

            this.lblDescription.AutoSize = true;
            this.lblDescription.Dock = DockStyle.Fill;
            this.lblDescription.Location = new Point(13, 10);
            this.lblDescription.Margin = new Padding(3, 0, 3, 10);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(558, 104);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = resources.GetString("lblDescription.Text");

            this.groupOptions.BackColor = SystemColors.Window;
            this.groupOptions.Controls.Add(this.ckUseConstraints);
            this.groupOptions.Location = new Point(13, 183);
            this.groupOptions.Name = "groupOptions";
            this.groupOptions.ShowClose = false;
            this.groupOptions.Size = new Size(558, 53);
            this.groupOptions.TabIndex = 2;
            this.groupOptions.TabStop = false;
            this.groupOptions.Text = "Options";

            this.ckUseConstraints.AutoSize = true;
            this.ckUseConstraints.Checked = true;
            this.ckUseConstraints.CheckState = CheckState.Checked;
            this.ckUseConstraints.Location = new Point(3, 23);
            this.ckUseConstraints.Name = "ckUseConstraints";
            this.ckUseConstraints.Size = new Size(211, 17);
            this.ckUseConstraints.TabIndex = 3;
            this.ckUseConstraints.Text = "Use the constraints found in the project";

            this.groupDraws.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupDraws.BackColor = SystemColors.Window;
            this.groupDraws.Controls.Add(this.browserDra);
            this.groupDraws.Location = new Point(13, 127);
            this.groupDraws.Name = "groupDraws";
            this.groupDraws.ShowClose = false;
            this.groupDraws.Size = new Size(558, 50);
            this.groupDraws.TabIndex = 1;
            this.groupDraws.TabStop = false;
            this.groupDraws.Text = "STAN Output File (*.csv)";

            this.browserDra.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.browserDra.BrowseButtonText = "Browse...";
            this.browserDra.BrowseDialogTitle = "";
            this.browserDra.DefaultFolder = "";
            this.browserDra.ErrorColor = Color.Red;
            this.browserDra.FileFilter = "";
            this.browserDra.FileMustExist = true;
            this.browserDra.FileName = "";
            this.browserDra.FileNotFoundText = "The file does not exist.";
            this.browserDra.InvalidCharactersText = "The filename has invalid characters.";
            this.browserDra.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserDra.Location = new Point(3, 23);
            this.browserDra.Name = "browserDra";
            this.browserDra.Size = new Size(552, 24);
            this.browserDra.TabIndex = 0;
            this.browserDra.TextColor = SystemColors.WindowText;
            this.browserDra.FileNameChanged += new Action<string>(this.Browser_FileNameChanged);

            this.status.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatus,
            this.toolStripProgress,
            this.toolStripLabelCancel,
            this.toolStripLabelBegin});
            this.status.Location = new Point(0, 259);
            this.status.Name = "status";
            this.status.Size = new Size(584, 22);
            this.status.SizingGrip = false;
            this.status.TabIndex = 1;
            this.status.Text = "statusStrip1";

            this.toolStripStatus.Name = "toolStripStatus";
            this.toolStripStatus.Size = new Size(0, 17);

            this.toolStripProgress.AutoSize = false;
            this.toolStripProgress.Name = "toolStripProgress";
            this.toolStripProgress.Size = new Size(250, 16);
            this.toolStripProgress.Step = 1;
            this.toolStripProgress.Style = ProgressBarStyle.Continuous;
            this.toolStripProgress.Visible = false;

            this.toolStripLabelCancel.BackColor = Color.Transparent;
            this.toolStripLabelCancel.IsLink = true;
            this.toolStripLabelCancel.Name = "toolStripLabelCancel";
            this.toolStripLabelCancel.Size = new Size(284, 17);
            this.toolStripLabelCancel.Spring = true;
            this.toolStripLabelCancel.Text = "Cancel";
            this.toolStripLabelCancel.TextAlign = ContentAlignment.MiddleRight;
            this.toolStripLabelCancel.Visible = false;
            this.toolStripLabelCancel.Click += new EventHandler(this.Cancel_Click);

            this.toolStripLabelBegin.BackColor = Color.Transparent;
            this.toolStripLabelBegin.Enabled = false;
            this.toolStripLabelBegin.IsLink = true;
            this.toolStripLabelBegin.Name = "toolStripLabelBegin";
            this.toolStripLabelBegin.Size = new Size(569, 17);
            this.toolStripLabelBegin.Spring = true;
            this.toolStripLabelBegin.Text = "Begin";
            this.toolStripLabelBegin.TextAlign = ContentAlignment.MiddleRight;
            this.toolStripLabelBegin.Click += new EventHandler(this.Begin_ClickAsync);

            this.table.AutoSize = true;
            this.table.ColumnCount = 1;
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));

            this.table.Controls.Add(this.lblDescription, 0, 0);
            this.table.Controls.Add(this.groupOptions, 0, 2);
            this.table.Controls.Add(this.groupDraws, 0, 1);
            this.table.Dock = DockStyle.Fill;
            this.table.Location = new Point(0, 0);
            this.table.Margin = new Padding(0);
            this.table.Name = "table";
            this.table.Padding = new Padding(10);
            this.table.RowCount = 3;
            this.table.RowStyles.Add(new RowStyle());
            this.table.RowStyles.Add(new RowStyle());
            this.table.RowStyles.Add(new RowStyle());
            this.table.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.table.Size = new Size(584, 259);
            this.table.TabIndex = 0;

            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(584, 281);
            this.Controls.Add(this.table);
            this.Controls.Add(this.status);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "StanTieDrawsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Tie Draws (STAN Output)";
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

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;
        private Label lblDescription;
        private GroupPanel groupOptions;
        private GroupPanel groupDraws;
        /// <summary>
        /// Its FileName and IsValid are what enable Begin and supply the input path.
        /// </summary>
        private Desktop.WinForms.Application.FileBrowser browserDra;
        /// <summary>
        /// Decides whether the project's constraints are handed to the tie-draws run.
        /// </summary>
        private CheckBox ckUseConstraints;
        private StatusStrip status;
        private ToolStripProgressBar toolStripProgress;
        /// <summary>
        /// Shown only while a run is in progress, and its Click signals the cancellation source.
        /// </summary>
        private ToolStripStatusLabel toolStripLabelCancel;
        private TableLayoutPanel table;
        private ToolStripStatusLabel toolStripStatus;
        /// <summary>
        /// Hidden during a run and enabled again in the finally block, whatever the outcome.
        /// </summary>
        private ToolStripStatusLabel toolStripLabelBegin;
    }
}
