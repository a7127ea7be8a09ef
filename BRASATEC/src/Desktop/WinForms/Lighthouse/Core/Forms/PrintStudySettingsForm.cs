/*
 * A modal dialog that prints the project's study to a text, PDF or HTML file and keeps a checkable
 * section tree for each of those methods. Initialize stores the project and checks the radio
 * button for the stored method, and that button's handler loads the matching tree. Switching
 * methods stores the tree that was showing under _lastLoadedPrintSurveyMethod, then loads the tree
 * for the new method. Print and Close both store the tree and write the study file first. Print
 * writes text output directly and runs graphical output on a worker task that reports progress.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Dialog that prints the study to a text, PDF or HTML file, keeping a separate section
    /// selection per print method and saving it into the project.
    /// </summary>
    public class PrintStudySettingsForm : Form
    {
        /// <summary>
        /// Assigned only by Initialize; every handler that loads, saves or prints reads it, so
        /// Initialize must run before the user can interact with the form.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Stays null until the first tree load, so the first radio change does not save an empty
        /// tree over the stored selection of another method.
        /// </summary>
        private PrintSurveyMethod? _lastLoadedPrintSurveyMethod = null;

        /// <summary>
        /// Owns the tooltip, which is disposed with it in Dispose.
        /// </summary>
        private IContainer components;
        private ToolTip _toolTip;
        private ProgressBar _progressBar;
        private Button _printButton;
        private Button _closeButton;
        private CheckTreeView _checkTreeView;
        private RadioButton _pdfViewRadioButton;
        private RadioButton _textViewRadioButton;
        private GroupBox _printMethodGroupBox;
        private RadioButton _htmlViewRadioButton;
        private TableLayoutPanel _mainTableLayoutPanel;

        public PrintStudySettingsForm()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                // F1 while the tree has focus opens the same help topic as the form does.
                _checkTreeView.HelpRequested += PrintStudySettingsForm_HelpRequested;
            }
        }

        public void Initialize(ILighthouseProject lighthouseProject)
        {
            // Assigned before any radio button is checked, because checking one runs a handler
            // that reads the project to load its tree.
            _lighthouseProject = lighthouseProject;

            // Checking a radio button fires its CheckedChanged handler, which loads the tree for
            // that method; an unlisted method leaves no button checked and no tree loaded.
            switch (lighthouseProject.PrintSettings.PrintMethod)
            {
                case PrintSurveyMethod.Text:
                    _textViewRadioButton.Checked = true;
                    break;
                case PrintSurveyMethod.Pdf:
                    _pdfViewRadioButton.Checked = true;
                    break;
                case PrintSurveyMethod.Html:
                    _htmlViewRadioButton.Checked = true;
                    break;
            }

            // The bar appears only while a graphical print runs.
            _progressBar.Visible = false;
        }

        // Function called when the Form's help topic is called
        private void PrintStudySettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            //Invoke Offline Help
            Wpf.Application.HelpProvider.ShowHelpTopic("print-survey");
            // Marking the event handled stops further help processing for the same keypress.
            hlpevent.Handled = true;
        }

        private void TextViewRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button being cleared and the one being set; saving
            // only on the newly checked one's event still stores the tree of the method just left,
            // because the cleared button's handler has already reloaded.
            if (_lastLoadedPrintSurveyMethod.HasValue && _textViewRadioButton.Checked)
            {
                SaveTreeView();
            }
            // The tree is reloaded whether this button was set or cleared, and
            // _lastLoadedPrintSurveyMethod then names the method whose nodes the view holds.
            LoadTreeView(PrintSurveyMethod.Text);
        }

        /// <summary>
        /// Same save-then-load pattern as the text handler, for PDF.
        /// </summary>
        private void PdfViewRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_lastLoadedPrintSurveyMethod.HasValue && _pdfViewRadioButton.Checked)
            {
                SaveTreeView();
            }
            LoadTreeView(PrintSurveyMethod.Pdf);
        }

        /// <summary>
        /// Same save-then-load pattern as the text handler, for HTML.
        /// </summary>
        private void HtmlViewRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_lastLoadedPrintSurveyMethod.HasValue && _htmlViewRadioButton.Checked)
            {
                SaveTreeView();
            }
            LoadTreeView(PrintSurveyMethod.Html);
        }

        /// <summary>
        /// Controls stay disabled for the whole print so the method and sections cannot change
        /// mid-run; the finally block always re-enables them.
        /// </summary>
        private async void PrintButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                _printMethodGroupBox.Enabled = false;
                _checkTreeView.Enabled = false;
                _printButton.Enabled = false;
                _closeButton.Enabled = false;

                // The current tree is stored and the study file written before printing, so the
                // print reads the selection shown on screen.
                SaveTreeView();
                // Save also writes the chosen method onto the project's print settings.
                Save();

                // Read from the radio buttons, so it matches the method Save just stored.
                var printMethod = GetPrintMethod();

                // The output folder is created if absent; CreateDirectory does nothing when it
                // already exists.
                var exportPath = Path.Combine(_lighthouseProject.GetProjectFolder(true), "Print Study");
                Directory.CreateDirectory(exportPath);

                // PrintGraphical may return any path, including null. File.Exists returns false
                // for null, so a null result skips the open prompt.
                string exportFile = null;
                if (printMethod == PrintSurveyMethod.Text)
                {
                    // The text file is named after the project label and overwrites an earlier
                    // print of the same name.
                    exportFile = Path.Combine(exportPath, $"{_lighthouseProject.GetProjectLabel()}.txt");
                    // Hands the project to the printer under the key "ILighthouseProject".
                    var advancedProperties = new System.Collections.Generic.Dictionary<string, object>
                    {
                        { nameof(ILighthouseProject), _lighthouseProject}
                    };

                    var printToTextFile = new PrintToTextFile();
                    printToTextFile.StartPrint(exportFile, _lighthouseProject.GetProjectLabel());
                    // The project prints itself into printToTextFile between StartPrint and
                    // EndPrint.
                    var printSurvey = (IPrintSurvey)_lighthouseProject;
                    // Starts as an empty table. Its contents after the call are not used here.
                    var prevQuestionAnswers = new Hashtable();
                    printSurvey.PrintToFile(printToTextFile, advancedProperties, false, ref prevQuestionAnswers);
                    printToTextFile.EndPrint();
                }
                else
                {
                    // Progress<T> captures the UI synchronization context when it is constructed,
                    // so its callback updates the bar on the UI thread even though the print runs
                    // in Task.Run.
                    _progressBar.Visible = true;

                    // Progress values are fractions, so 0.37 shows as 37 on the bar.
                    var progress = new Progress<ProgressUpdate>(progressUpdate =>
                    {
                        _progressBar.Value = Convert.ToInt32(progressUpdate.Value * 100);
                        // Pumps pending messages so the bar repaints between updates.
                        System.Windows.Forms.Application.DoEvents();
                    });

                    // ConfigureAwait(false) lets the rest of the handler continue off the UI
                    // thread, which is why the finally block marshals back through Invoke.
                    exportFile = await Task.Run(() => _lighthouseProject.PrintGraphical(printMethod, exportPath, progress)).ConfigureAwait(false);
                }

                // Only an existing output file prompts to open it; a method that returns no file
                // ends silently.
                if (File.Exists(exportFile))
                {
                    var userInteraction = (IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService;
                    var dialogResult = userInteraction.Present("The file saved successfully.  Would you like to open it?", "Save successful", UserInteractionOption.YesNo, UserInteractionIcon.Question);
                    if (dialogResult == UserInteractionResult.Yes)
                    {
                        // Opens the file with the shell's associated application for its
                        // extension.
                        Process.Start(exportFile);
                    }
                }
            }
            catch (Exception exception)
            {
                // Also reports failures from Save, folder creation or the text print, because all
                // of them run inside the try.
                var userInteraction = (IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService;
                userInteraction.Present($"The following error occurred while printing: {exception.Message}");
            }
            finally
            {
                // Invoke runs the block on the UI thread and waits for it. On the text path the
                // handler is already on that thread, and the block runs directly.
                Invoke((Action)(() =>
                {
                    _progressBar.Visible = false;
                    Cursor = Cursors.Default;
                    _printMethodGroupBox.Enabled = true;
                    _checkTreeView.Enabled = true;
                    _printButton.Enabled = true;
                    _closeButton.Enabled = true;
                }));
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Closing stores the tree and the method even when nothing was printed. _closeButton
            // is the form's CancelButton, so Esc runs this handler as well.
            SaveTreeView();
            Save();
            Close();
        }

        /// <summary>
        /// Only PDF and HTML are tested; Text is returned when neither of them is checked,
        /// including when no button is checked.
        /// </summary>
        private PrintSurveyMethod GetPrintMethod()
        {
            if (_pdfViewRadioButton.Checked)
            {
                return PrintSurveyMethod.Pdf;
            }
            if (_htmlViewRadioButton.Checked)
            {
                return PrintSurveyMethod.Html;
            }
            // Default to TextView for backwards compatibility
            return PrintSurveyMethod.Text;
        }

        private void LoadTreeView(PrintSurveyMethod printMethod)
        {
            // Replaces the whole view with the nodes the project stores for that method.
            _checkTreeView.Initialize(((IPrintSurvey)_lighthouseProject).GetTreeViewNodes(printMethod));
            // Recorded after the load, so a later SaveTreeView writes these nodes back under the
            // same method.
            _lastLoadedPrintSurveyMethod = printMethod;
        }

        /// <summary>
        /// An empty tree or no method loaded yet skips the save, so stored selections are never
        /// replaced with nothing.
        /// </summary>
        private void SaveTreeView()
        {
            var treeViewNodes = _checkTreeView.CheckTreeViewNodes;

            if (treeViewNodes.Any() && _lastLoadedPrintSurveyMethod.HasValue)
            {
                ((IPrintSurvey)_lighthouseProject).SetTreeViewNodes(treeViewNodes, _lastLoadedPrintSurveyMethod.Value);
            }
        }

        /// <summary>
        /// Stores the chosen method on the project, then writes the whole study file; the result is
        /// not checked by any caller here.
        /// </summary>
        private bool Save()
        {
            // Stored before the file is written, so the saved study records the current method.
            _lighthouseProject.PrintSettings.PrintMethod = GetPrintMethod();
            var saved = false;
            // The writer is given the running application's version.
            var studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
            {
                if (studyFile.Save(_lighthouseProject.ProjectFilePath, _lighthouseProject))
                {
                    saved = true;
                }
            }
            return saved;
        }

        /// <summary>
        /// Form disposal also disposes its child controls; components holds only the tooltip.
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
        /// Designer layout: a four-row table holds the method group, the tree (which takes the
        /// spare height), the progress bar and the two buttons. The radio handlers are wired here,
        /// but no button is checked, so no tree loads until Initialize runs.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(PrintStudySettingsForm));
            _toolTip = new ToolTip(components);
            _progressBar = new ProgressBar();
            _printButton = new Button();
            _closeButton = new Button();
            _printMethodGroupBox = new GroupBox();
            _htmlViewRadioButton = new RadioButton();
            _pdfViewRadioButton = new RadioButton();
            _textViewRadioButton = new RadioButton();
            _checkTreeView = new CheckTreeView();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _printMethodGroupBox.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _progressBar
            // 
            _mainTableLayoutPanel.SetColumnSpan(_progressBar, 3);
            _progressBar.Dock = DockStyle.Fill;
            _progressBar.Location = new System.Drawing.Point(3, 393);
            _progressBar.Name = "_progressBar";
            _progressBar.Size = new System.Drawing.Size(468, 17);
            _progressBar.Step = 1;
            _progressBar.Style = ProgressBarStyle.Continuous;
            _progressBar.TabIndex = 2;
            _progressBar.Visible = false;
            // 
            // _printButton
            // 
            _printButton.Location = new System.Drawing.Point(280, 423);
            _printButton.Margin = new Padding(3, 10, 3, 3);
            _printButton.Name = "_printButton";
            _printButton.Size = new System.Drawing.Size(89, 25);
            _printButton.TabIndex = 3;
            _printButton.Text = "Print to File...";
            _printButton.Click += PrintButton_Click;
            // 
            // _closeButton
            // 
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.Location = new System.Drawing.Point(375, 423);
            _closeButton.Margin = new Padding(3, 10, 10, 3);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new System.Drawing.Size(89, 25);
            _closeButton.TabIndex = 4;
            _closeButton.Text = "Close";
            _closeButton.Click += CloseButton_Click;
            // 
            // _printMethodGroupBox
            // 
            _printMethodGroupBox.AutoSize = true;
            _printMethodGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _mainTableLayoutPanel.SetColumnSpan(_printMethodGroupBox, 3);
            _printMethodGroupBox.Controls.Add(_htmlViewRadioButton);
            _printMethodGroupBox.Controls.Add(_pdfViewRadioButton);
            _printMethodGroupBox.Controls.Add(_textViewRadioButton);
            _printMethodGroupBox.Dock = DockStyle.Fill;
            _printMethodGroupBox.Location = new System.Drawing.Point(3, 3);
            _printMethodGroupBox.Name = "_printMethodGroupBox";
            _printMethodGroupBox.Size = new System.Drawing.Size(468, 101);
            _printMethodGroupBox.TabIndex = 0;
            _printMethodGroupBox.TabStop = false;
            _printMethodGroupBox.Text = "Print Method";
            // 
            // _htmlViewRadioButton
            // 
            _htmlViewRadioButton.AutoSize = true;
            _htmlViewRadioButton.Location = new System.Drawing.Point(13, 65);
            _htmlViewRadioButton.Name = "_htmlViewRadioButton";
            _htmlViewRadioButton.Size = new System.Drawing.Size(135, 17);
            _htmlViewRadioButton.TabIndex = 2;
            _htmlViewRadioButton.TabStop = true;
            _htmlViewRadioButton.Text = "Graphical View (HTML)";
            _htmlViewRadioButton.CheckedChanged += HtmlViewRadioButton_CheckedChanged;
            // 
            // _pdfViewRadioButton
            // 
            _pdfViewRadioButton.AutoSize = true;
            _pdfViewRadioButton.Location = new System.Drawing.Point(13, 42);
            _pdfViewRadioButton.Name = "_pdfViewRadioButton";
            _pdfViewRadioButton.Size = new System.Drawing.Size(126, 17);
            _pdfViewRadioButton.TabIndex = 1;
            _pdfViewRadioButton.TabStop = true;
            _pdfViewRadioButton.Text = "Graphical View (PDF)";
            _pdfViewRadioButton.CheckedChanged += PdfViewRadioButton_CheckedChanged;
            // 
            // _textViewRadioButton
            // 
            _textViewRadioButton.AutoSize = true;
            _textViewRadioButton.Location = new System.Drawing.Point(13, 19);
            _textViewRadioButton.Margin = new Padding(10, 3, 3, 3);
            _textViewRadioButton.Name = "_textViewRadioButton";
            _textViewRadioButton.Size = new System.Drawing.Size(134, 17);
            _textViewRadioButton.TabIndex = 0;
            _textViewRadioButton.TabStop = true;
            _textViewRadioButton.Text = "Text and Settings View";
            _textViewRadioButton.CheckedChanged += TextViewRadioButton_CheckedChanged;
            // 
            // _checkTreeView
            // 
            _mainTableLayoutPanel.SetColumnSpan(_checkTreeView, 3);
            _checkTreeView.Dock = DockStyle.Fill;
            _checkTreeView.Location = new System.Drawing.Point(3, 110);
            _checkTreeView.Name = "_checkTreeView";
            _checkTreeView.Size = new System.Drawing.Size(468, 277);
            _checkTreeView.TabIndex = 1;
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.ColumnCount = 3;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_progressBar, 0, 2);
            _mainTableLayoutPanel.Controls.Add(_checkTreeView, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_printButton, 1, 3);
            _mainTableLayoutPanel.Controls.Add(_printMethodGroupBox, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_closeButton, 2, 3);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 4;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new System.Drawing.Size(474, 451);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // PrintStudySettingsForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = _closeButton;
            ClientSize = new System.Drawing.Size(484, 461);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximumSize = new System.Drawing.Size(500, 500);
            Name = "PrintStudySettingsForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Print Study";
            HelpRequested += PrintStudySettingsForm_HelpRequested;
            _printMethodGroupBox.ResumeLayout(false);
            _printMethodGroupBox.PerformLayout();
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
