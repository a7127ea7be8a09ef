/*
 * Runs the import of a translation file into a project and shows a text report of the outcome in a
 * modal window. Initialize must be called before the form is shown, because the Load handler
 * starts RunImportAsync right away and it reads the stored path and project. The import picks a
 * reader from the file extension and runs its heavy steps on worker threads. It asks the user for
 * a target language when the file has several, and groups ids that end in " (n)" into ordered
 * parts before joining them. A visitor then writes the joined text into the project, and one
 * StringBuilder gathers messages that end up in the text box. The Close button stays disabled
 * while the import runs, and closing saves the project only when the import reached its final
 * step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.SavesWindowStateInfoAttribute]
    public class ImportLanguageReportForm : System.Windows.Forms.Form {
        #region Constructors and Destructor

        public ImportLanguageReportForm () {
            this.InitializeComponent ();
        }
        #endregion Constructors and Destructor

        #region Public Methods

        /// <summary>
        /// Stores the project that receives the translated text and the path of the file to read;
        /// both are used by the Load handler, so this has to run before the form is shown.
        /// </summary>
        public void Initialize (BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, string translationFilePath) {
            this._lighthouseProject = lighthouseProject;
            this._translationFilePath = translationFilePath;
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Releases the designer container only on an explicit dispose, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose (bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose ();
            }
            base.Dispose (disposing);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// The event signature forces async void; RunImportAsync catches exceptions from its own
        /// body, so the finally here only has to re-enable the button.
        /// </summary>
        private async void ImportLanguageReportForm_Load (Object sender, EventArgs e) {
            this._cancellationTokenSource = new System.Threading.CancellationTokenSource ();
            // With no control box on the form, keeping Close disabled stops the user from leaving
            // mid-import; the finally turns it back on whether the import succeeds, fails or
            // returns early.
            this._closeButton.Enabled = false;
            try {
                // Reset so that Close saves only if this run sets the flag again at the very end
                // of RunImportAsync.
                this._importSucceeded = false;
                // ConfigureAwait(true) resumes on the UI thread, which the finally block needs to
                // touch the button.
                await this.RunImportAsync (this._cancellationTokenSource.Token).ConfigureAwait (true);
            } finally {
                this._closeButton.Enabled = true;
            }
        }

        private void ImportLanguageReportForm_HelpRequested (Object sender, System.Windows.Forms.HelpEventArgs e) {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic (null);
            // Marking the event handled keeps the help request from also going to parent controls.
            e.Handled = true;
        }

        private void CloseButton_Click (object sender, EventArgs e) {
            // The flag is true only after the visitor has changed project text in memory, so
            // failed or cancelled imports close without saving.
            if (this._importSucceeded) {
                //user could have imported new language while same project in use, save project changes to be safe
                BRASATEC.ZaldeVia.Classes.StudyFile projectSaver =
                    new BRASATEC.ZaldeVia.Classes.StudyFile (BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.Version);
                // Writes the whole project back to its own file path, using the running
                // application's version.
                projectSaver.Save (this._lighthouseProject.ProjectFilePath, this._lighthouseProject);
            }
            this.Close ();
        }

        /// <summary>
        /// Each heavy step runs through Task.Run and is awaited before the next one starts, so the
        /// shared report builder is touched by one thread at a time. ConfigureAwait(true) brings
        /// every continuation back to the UI thread, which the picker dialog and the text box
        /// updates need.
        /// </summary>
        private async System.Threading.Tasks.Task RunImportAsync (System.Threading.CancellationToken token) {
            try {
                System.Text.StringBuilder report = new System.Text.StringBuilder ();
                BRASATEC.ZaldeVia.Interfaces.ILanguageFile languageFile;
                // Extension includes the dot and is lower-cased, so "Strings.XLIFF" gives ".xliff"
                // and matches the XLIFF case.
                string extension = new System.IO.FileInfo (this._translationFilePath).Extension.ToLower ();

                switch (extension) {
                    case ".xlsx":
                        languageFile = new BRASATEC.ZaldeVia.Classes.ExcelLanguageFile ();
                        break;
                    case ".xlf": //fall through
                    case ".xliff":
                        languageFile = new BRASATEC.ZaldeVia.Classes.XliffLanguageFile ();
                        break;
                    case ".csv":
                        languageFile = new BRASATEC.ZaldeVia.Classes.CsvLanguageFile ();
                        break;
                    default:
                        // Caught by the general handler at the end, which shows "failed" and a
                        // warning dialog with this message.
                        throw new Exception ("Invalid file extension.");
                }

                //load file
                report.AppendLine ("Reading in language file '" + this._translationFilePath + "'...");
                // A false return from Load stops the import without throwing; the report so far is
                // shown in the text box.
                if (!await System.Threading.Tasks.Task.Run (() => languageFile.Load (this._translationFilePath), token).ConfigureAwait (true)) {
                    // _importSucceeded stays false on this path, so closing the form will not save
                    // the project.
                    report.AppendLine ("failed");
                    this.InvokeIfRequired (() => this._reportTextBox.Text = report.ToString ());
                    return;
                }
                report.AppendLine ("success");
                report.AppendLine ();

                //pick language if multiple exist
                System.Collections.Generic.ISet<String> targetLanguages = await System.Threading.Tasks.Task.Run (() => languageFile.GetTargetLanguages (), token).ConfigureAwait (true);
                // The user is asked only when the file lists more than one language; with one or
                // none, TargetLanguage is left unchanged.
                if (targetLanguages.Count > 1) {
                    using (ImportLanguagePickerForm pickerForm = new ImportLanguagePickerForm (this._translationFilePath)) {
                        // The set is copied into an array and sorted so the picker shows the
                        // languages in a stable order.
                        String[] languages = System.Linq.Enumerable.ToArray (targetLanguages);
                        Array.Sort (languages);
                        pickerForm.Languages = languages;
                        // A null dialog result counts as a cancel through GetValueOrDefault.
                        if (LighthouseApplicationSingleton.Instance.DialogService.Show (pickerForm, true).GetValueOrDefault ()) {
                            languageFile.TargetLanguage = pickerForm.SelectedLanguage;
                        } else {
                            // Returning here leaves _importSucceeded false, so the project is not
                            // saved on close.
                            report.AppendLine ("cancelled");
                            return;
                        }
                    }
                }
                //let language file do any last minute import stuff
                await System.Threading.Tasks.Task.Run (() => { languageFile.FinalizeTranslationUnits (); }, token).ConfigureAwait (true);

                //generate translation dictionary
                Dictionary<String, SortedDictionary<int, String[]>> splitTranslations = await System.Threading.Tasks.Task.Run (
                    () => {
                        // Maps each base id to its parts keyed by part index; the SortedDictionary
                        // hands the parts back in ascending index order.
                        Dictionary<String, SortedDictionary<int, String[]>> ret = new Dictionary<string, SortedDictionary<int, string[]>> ();
                        System.Collections.Generic.IEnumerable<String> translationUnitIds = languageFile.GetTranslationUnitIds ();
                        foreach (String translationUnitId in translationUnitIds) {
                            //split file trans units into increasing key order
                            String id = translationUnitId;
                            int partialIndex = 1;
                            // An id ending in a space and a bracketed number is a part: "Intro
                            // (2)" gives id "Intro" and index 2, while a plain "Intro" keeps its
                            // name and index 1. A number too large for an int makes Convert throw,
                            // and the import is reported as failed.
                            System.Text.RegularExpressions.Match splitMatch = System.Text.RegularExpressions.Regex.Match (translationUnitId, @"^(.*) \(([0-9]+)\)$");
                            if (splitMatch.Success) {
                                id = splitMatch.Groups[1].Value;
                                partialIndex = Convert.ToInt32 (splitMatch.Groups[2].Value);
                            }
                            SortedDictionary<int, String[]> partialDictionary;
                            if (!ret.TryGetValue (id, out partialDictionary)) {
                                partialDictionary = new SortedDictionary<int, String[]> ();
                                ret.Add (id, partialDictionary);
                            }
                            // Add throws when two rows land on the same index, e.g. "Intro" and
                            // "Intro (1)" both map to "Intro" at index 1, which aborts the import
                            // as failed.
                            partialDictionary.Add (partialIndex, languageFile.GetTranslationUnit (translationUnitId));
                        }
                        return ret;
                    }, token).ConfigureAwait (true);

                //validate and join trans unit partials
                List<BRASATEC.ZaldeVia.Classes.ProjectTextNode> translation = new List<BRASATEC.ZaldeVia.Classes.ProjectTextNode> ();
                // Runs the join on one worker thread; the translation list and the report are
                // filled in sequence and only read after this await.
                await System.Threading.Tasks.Task.Run (() => {
                    foreach (KeyValuePair<String, SortedDictionary<int, String[]>> partialDictionaryEntry in splitTranslations) {
                        String id = partialDictionaryEntry.Key;
                        SortedDictionary<int, String[]> partialDictionary = partialDictionaryEntry.Value;

                        //log split messages
                        if (partialDictionary.Keys.Count > 1) {
                            // Only ids with two or more parts get this notice and the range check
                            // below.
                            report.AppendLine ("Multiple translation rows found for '" + id + "'. Please double check that the imported text is correct.");
                            report.AppendLine ();
                            // The sorted keys must be exactly 1..n: {1,2,3} passes, while {1,3} or
                            // {2,3} throws. An id with a single part skips this check, so a lone
                            // "Intro (2)" is accepted.
                            if (!partialDictionary.Keys.SequenceEqual (System.Linq.Enumerable.Range (1, partialDictionary.Keys.Count))) {
                                throw new Exception ("Translation file did not contain correct partial rows for '" + id + "'.");
                            }
                        }
                        // Element 1 of each part is joined in index order, e.g. parts 1:"Hello "
                        // and 2:"world" give "Hello world"; any part array shorter than two
                        // elements throws and fails the import.
                        String joinedTranslation = String.Join (String.Empty, (from x in partialDictionary select x.Value[1]));
                        // An empty joined result adds no node, so the visitor gets nothing for
                        // that id.
                        if (!String.IsNullOrEmpty (joinedTranslation)) {
                            translation.Add (new BRASATEC.ZaldeVia.Classes.ProjectTextNode (id, joinedTranslation, false, BRASATEC.ZaldeVia.Classes.SyntaxLanguage.None));
                        }
                        //log missing translation
                        else if ((from x in partialDictionary select x.Value[0]).Any (x => !String.IsNullOrEmpty (x))) {
                            // Logged only when some part has a non-empty element 0; ids where both
                            // elements are empty everywhere are skipped without a message.
                            report.AppendLine ("MISSING: translation for '" + id + "'");
                            report.AppendLine ();
                        }
                    }
                }, token).ConfigureAwait (true);

                //set project item text using trans units
                await System.Threading.Tasks.Task.Run (() => {
                    // The visitor walks the whole project with the joined nodes, and each id left
                    // in its Ids collection is logged as having no match in the study.
                    BRASATEC.ZaldeVia.Classes.SetStudyTextVisitor setStudyTextVisitor = new BRASATEC.ZaldeVia.Classes.SetStudyTextVisitor (translation);
                    setStudyTextVisitor.VisitNodesRecursively (this._lighthouseProject);
                    foreach (String missingId in setStudyTextVisitor.Ids) {
                        report.AppendLine ("MISSING: corresponding match in study for '" + missingId + "'");
                        report.AppendLine ();
                    }
                }, token).ConfigureAwait (true);

                report.AppendLine ("'" + this._translationFilePath + "' imported successfully.");
                // Set only after every step has completed, which lets CloseButton_Click save the
                // changed project.
                this._importSucceeded = true;

                this.InvokeIfRequired (
                    () => {
                        this._reportTextBox.Text = report.ToString ();
                        // The report always holds at least the header and closing lines, so Length
                        // - 1 is never negative; this moves the caret to the end of the text.
                        this._reportTextBox.SelectionStart = this._reportTextBox.Text.Length - 1;
                    });
                System.Media.SystemSounds.Asterisk.Play ();
            } catch (System.OperationCanceledException) {
                // Raised when a token stops a worker step; the report gathered so far is replaced
                // by this single word.
                this.InvokeIfRequired (() => this._reportTextBox.Text = "cancelled");
            } catch (Exception e) {
                // Any other error, including the extension, partial-row and duplicate-index
                // failures, replaces the report with "failed" and shows the exception message in a
                // warning dialog.
                this.InvokeIfRequired (() => this._reportTextBox.Text = "failed");
                LighthouseApplicationSingleton.Instance.DialogService.Present (
                    "There was an error importing the language file: " + e.Message,
                    "Lighthouse Studio",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning);
            }
        }

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify the contents of
        /// this method with the code editor.
        /// </summary>
        private void InitializeComponent () {
            this._closeButton = new System.Windows.Forms.Button ();
            this._reportTextBox = new System.Windows.Forms.TextBox ();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel ();
            this._tableLayoutPanel.SuspendLayout ();
            this.SuspendLayout ();
            //
            // _closeButton
            //
            this._closeButton.Enabled = false;
            this._closeButton.Location = new System.Drawing.Point (590, 330);
            this._closeButton.Margin = new System.Windows.Forms.Padding (3, 10, 10, 3);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size (81, 25);
            this._closeButton.TabIndex = 1;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler (this.CloseButton_Click);
            //
            // _reportTextBox
            //
            this._tableLayoutPanel.SetColumnSpan (this._reportTextBox, 2);
            this._reportTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._reportTextBox.Location = new System.Drawing.Point (6, 6);
            // A MaxLength of 0 removes the default length limit so long reports are not cut off.
            this._reportTextBox.MaxLength = 0;
            this._reportTextBox.Multiline = true;
            this._reportTextBox.Name = "_reportTextBox";
            this._reportTextBox.ReadOnly = true;
            this._reportTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._reportTextBox.Size = new System.Drawing.Size (672, 311);
            this._reportTextBox.TabIndex = 0;
            //
            // _tableLayoutPanel
            //
            this._tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add (new System.Windows.Forms.ColumnStyle ());
            // The text box fills the 100% row and spans both columns, while the button sits in the
            // auto-sized bottom-right cell.
            this._tableLayoutPanel.Controls.Add (this._closeButton, 1, 1);
            this._tableLayoutPanel.Controls.Add (this._reportTextBox, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point (0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding (3);
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add (new System.Windows.Forms.RowStyle (System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add (new System.Windows.Forms.RowStyle ());
            this._tableLayoutPanel.Size = new System.Drawing.Size (684, 361);
            this._tableLayoutPanel.TabIndex = 0;
            //
            // ImportLanguageReportForm
            //
            this.AcceptButton = this._closeButton;
            this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
            this.ClientSize = new System.Drawing.Size (684, 361);
            // Hiding the control box leaves the Close button as the form's own way out.
            this.ControlBox = false;
            this.Controls.Add (this._tableLayoutPanel);
            this.KeyPreview = true;
            this.Name = "ImportLanguageReportForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Importing Language";
            // Wiring Load here is what starts the import as soon as the dialog is displayed.
            this.Load += new System.EventHandler (this.ImportLanguageReportForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler (this.ImportLanguageReportForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout (false);
            this._tableLayoutPanel.PerformLayout ();
            this.ResumeLayout (false);
        }
        #endregion InitializeComponent

        #endregion Private Methods

        #region Private Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.TextBox _reportTextBox;
        private System.Windows.Forms.Button _closeButton;
        /// <summary>
        /// Receives the imported text from the visitor and is saved on close after a successful
        /// import.
        /// </summary>
        private BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject _lighthouseProject;
        private string _translationFilePath;
        private bool _importSucceeded;
        /// <summary>
        /// Created fresh on each Load; its token is handed to every worker step of the import.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource;
        #endregion Private Fields
    }
}
