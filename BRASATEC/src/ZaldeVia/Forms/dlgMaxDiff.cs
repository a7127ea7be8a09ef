/*
 * Edits one MaxDiff exercise across six tabs. dlgMaxDiff_Load copies the exercise's texts, item
 * list, format settings and design parameters into the controls. Save writes them back and asks
 * MaxDiffManager.SetQuestions to match the number of sets. Verify, VerifyCanPreview,
 * VerifyCanGenerate and VerifyCanImport add checks in layers; a failed check usually switches to
 * the tab holding the bad field and focuses it. The design buttons generate, import, export or
 * test a design file whose path is the global Study's Path and Name plus the exercise's
 * DesignFileNameSuffix. m_bIgnoreEvents mutes the list-change handlers while Load fills controls,
 * and m_bListChangeDeletesProhibitions carries the user's consent from the query event to the
 * change event; Exercise, ListManager and MaxDiffManager must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using EventArgs = System.EventArgs;
using Exception = System.Exception;
using ListManager = BRASATEC.ZaldeVia.Classes.ListManager;
using MaxDiffManager = BRASATEC.ZaldeVia.Classes.MaxDiffManager;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = Alphaleonis.Win32.Filesystem.Path;
using HelpProvider = BRASATEC.Windows.Application.HelpProvider;
using JintMethods = BRASATEC.LighthouseStudio.Modules.JintMethods;
using IPreviewableForm = BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm;

namespace BRASATEC.ZaldeVia.Forms
{
	using Interfaces;
	using Classes;
	using AldeTix.Wcf.Interfaces;
	using Modules;
	using static Classes.GlobalVariablesSingleton;

	/// <summary>
	/// Modal settings form that also serves as a previewable form and a control provider; all edits
	/// land on the Exercise object it is handed.
	/// </summary>
	public class dlgMaxDiff : System.Windows.Forms.Form, IJintControlProviderForm, IJintControlProvider, IPreviewableForm
	{

        /// <summary>
        /// Tab indexes compared with tabSettings.SelectedIndex; they only hold while the tab pages
        /// are added to tabSettings in the order Tab1 to Tab6, as InitializeComponent does.
        /// </summary>
        const int m_lQuestionTextTab = 0;
        const int m_lMaxDiffTextTab = 1;
        const int m_lItemsTab = 2;
        const int m_lFormatTab = 3;
        const int m_lDesignTab = 4;
        const int m_lSkipLogicTab = 5;
        /// <summary>
        /// Help topic ids chosen per tab by tabSettings_SelectedIndexChanged; the Question Text and
        /// Label Text tabs share the same topic.
        /// </summary>
        const string m_strQuestionTextTabHelpId = "HID_WEB_MaxDiff_AnchorText";
        const string m_strMaxDiffTextTabHelpId = "HID_WEB_MaxDiff_AnchorText";
        const string m_strItemsTabHelpId = "HID_WEB_MaxDiffListofItems";
        const string m_strFormatTabHelpId = "HID_WEB_MaxDiff_Format";
        const string m_strDesignTabHelpId = "HID_WEB_MaxDiff_NumberofSets";
        const string m_strSkipLogicTabHelpId = "HID_WEB_NOSKIP";

        /// <summary>
        /// True while dlgMaxDiff_Load is filling controls, so ctlItemsList_ListChange and
        /// ctlItemsList_QueryListChange return at once instead of treating the initial list
        /// assignment as a user change.
        /// </summary>
        bool m_bIgnoreEvents = false;
        /// <summary>
        /// Set by ctlItemsList_QueryListChange once the user agrees to lose the prohibitions;
        /// ctlItemsList_ListChange reads it, clears the prohibitions and sets it back to false.
        /// </summary>
        bool m_bListChangeDeletesProhibitions = false;

        /// <summary>
        /// Item limit and its error text, both supplied through the public constructor.
        /// </summary>
        readonly int _maximumItems;
        readonly string _maximumItemsError;
        /// <summary>
        /// Dialog service used only for the Generate/Cancel warning boxes shown by
        /// VerifyCanGenerate.
        /// </summary>
        readonly global::WPF.Core.IDialogService _dialogService;
        /// <summary>
        /// License check that gates Export, Import and Test Design, chooses between a full and a
        /// preview design file in cmdGenerateDesign_Click, and is handed to PreviewManager.
        /// </summary>
        readonly ZalmeRex.Core.ILicenseManager _licenseManager;

        /// <summary>
        /// Caption and preview picture pairs; a pair's position in the list is also the
        /// cboQuestionStyle index that shows that caption and picture.
        /// </summary>
        IList<ValueTuple<string, PictureBox>> bestWorstPictures = new List <ValueTuple < string, PictureBox >> ();
        IList<ValueTuple < string, PictureBox >> bestOnlyPictures = new List <ValueTuple < string, PictureBox >> ();
		/// <summary>
		/// Sets defaults, builds the controls, then fills the picture lists; the two list
		/// initializers must run after InitializeComponent because they read the PictureBox fields
		/// that it creates.
		/// </summary>
		private dlgMaxDiff(global::WPF.Core.IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager) 
		{
			
			// -1 is passed on unchanged to MaxDiffManager.SetQuestions in Save unless a caller
			// sets another index.
			PreferredQIdx = -1;
			// Only the Question Text tab index is stored here; nothing in this form reads
			// DefaultTab back.
			DefaultTab = m_lQuestionTextTab;
			_dialogService = dialogService;
			_licenseManager = licenseManager;
            InitializeComponent();
			InitializepicMaxDiffBestOnlyStyle();
			InitializepicMaxDiffBestAndWorstStyle();
            ctlItemsList.UserControl_Initialize(_maximumItems, _maximumItemsError);
		}

        /// <summary>
        /// Public entry point: runs the private constructor first, then stores the item limit and
        /// its message.
        /// </summary>
        public dlgMaxDiff(int maximumItems, string maximumItemsError, global::WPF.Core.IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager)
            : this(dialogService, licenseManager)
        {
            _maximumItems = maximumItems;
            _maximumItemsError = maximumItemsError;
        }

        public int DefaultTab { private get; set; }

        /// <summary>
        /// Edited in place rather than through a copy; handlers such as the prohibitions,
        /// advanced-settings, indirect-settings and show-advanced buttons write straight into it,
        /// so pressing Cancel does not undo those writes.
        /// </summary>
        public MaxDiffExercise Exercise { private get; set; }

        /// <summary>
        /// List store handed to ctlItemsList and used to look up parent lists; ShowPreview also
        /// puts it in place of the global study's list manager while a preview runs.
        /// </summary>
        public ListManager ListManager { get; set; }

        /// <summary>
        /// Exercise manager that vets list changes, design parameters and question counts, and
        /// creates the exercise's questions in Save.
        /// </summary>
        public MaxDiffManager MaxDiffManager { get; set; }

        /// <summary>
        /// Question index handed to MaxDiffManager.SetQuestions when Save creates or adjusts the
        /// exercise's questions.
        /// </summary>
        public int PreferredQIdx { private get; set; }

        /// <summary>
        /// Topic shown when F1 is pressed; updated whenever the selected tab changes.
        /// </summary>
        public string HelpContextId { get; set; }

        /// <summary>
        /// Swaps the visible style picture to the one at the combo's new index.
        /// </summary>
        private void cboQuestionStyle_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            RefreshQuestionStylePreview();
        }


        /// <summary>
        /// Each Enter/Leave pair below writes a field's help text into lblDesignHelp when the field
        /// gains focus and clears it when focus moves on.
        /// </summary>
        private void chkAllowLackingConnectivity_Enter(System.Object sender, System.EventArgs e)
        {
            lblDesignHelp.Text = "Check this only if you plan to use a very sparse plan (few questions compared to items in the study) not supporting individual-level estimation.  If your designs lack connectivity, some items will not be either directly or indirectly compared within respondents and you should estimate scores using a method outside the MaxDiff/Web software.";
        }

        private void chkAllowLackingConnectivity_Leave(System.Object sender, System.EventArgs e)
        {
            lblDesignHelp.Text = "";
        }

        /// <summary>
        /// Opens the advanced form with its JavaScript and HTML-head tabs hidden, so only the error
        /// text is editable; the text is copied back only when the form returns OK.
        /// </summary>
        private void cmdAdvanced_Click(System.Object sender, System.EventArgs e)
        {
            using (var frm = new AdvancedCiWSettingsForm() { CustomJavaScriptVerificationTabVisible = false, HtmlHeadTagTabVisible = false, ErrorString = Exercise.ErrorText })
            {
                if (System.Windows.Forms.DialogResult.OK == JintMethods.ShowDialog(frm, null))
                {
                    Exercise.ErrorText = frm.ErrorString;
                }
            }
        }

        /// <summary>
        /// Builds and writes a design file. It validates, saves, verifies a cut-down study, runs
        /// the designer behind a progress form, writes the file and then shows the designer's
        /// report. Any exception from these steps ends in a single error message box.
        /// </summary>
        private void cmdGenerateDesign_Click(object sender, System.EventArgs e)
        {
            int lNumItems = 0;
            int lNumSets = 0;

            try
            {
                // VerifyCanGenerate covers the preview checks, the advanced-field ranges, the soft
                // warnings and consent to replace an existing design file; refusal of any of these
                // stops here.
                if (VerifyCanGenerate() == false)
                {
                    return;
                }
                // Save runs first so Exercise, its design parameters and the exercise's questions
                // match the controls before they are cloned.
                Save();

                // The live study and question manager are found by type name through the global
                // event manager and cast to their concrete types.
                EventSubscriber es1 = (EventSubscriber)GlobalVariablesSingleton.EventManager.GetListener(typeof(Study).Name);
                Study study = (Study)es1;

                EventSubscriber es2 = (EventSubscriber)GlobalVariablesSingleton.EventManager.GetListener(typeof(QuestionManager).Name);
                QuestionManager qst = (QuestionManager)es2;

                // A preview clone receives only this exercise, its questions and its list, so
                // StudyVerify checks the exercise in isolation rather than the whole study.
                Study realStudy = study.GetPreviewClone();

                realStudy.Name = study.Name;
                realStudy.MaxDiffManager.Add((MaxDiffExercise)Exercise.Clone());
                foreach (var q in qst)
                {
                    // A question belongs to the exercise when it is a MAXDIFF question and the
                    // text before its first underscore equals the exercise name; for example
                    // "Ex1_3" matches exercise "Ex1".
                    if (q.QuestionType == Modules.EQuestionType.Enum.MAXDIFF && q.Name.Substring(0, q.Name.IndexOf('_')) == Exercise.Name)
                        realStudy.QuestionManager.Add(q.Clone());
                }
                realStudy.ListManager.Add(ListManager.GetListByName(Exercise.ListName));

                realStudy.PreparePreviewStudy(study);

                VerifyResultCollection oVerifyResults;
                // A false result from StudyVerify ends generation without any message from this
                // method.
                if (!realStudy.StudyVerify(out oVerifyResults))
                {
                    return;
                }

                // Errors or warnings show the verify form; generation goes on only when that form
                // returns Yes.
                if ((oVerifyResults.ErrorCount > 0 || oVerifyResults.WarningCount > 0))
                {
                    // The wording counts warnings only: one warning gives "There is a warning."
                    // and "ignore the warning", while three give "There are 3 warnings." and
                    // "ignore the warnings".
                    string strMessage = (oVerifyResults.WarningCount == 1 ? "There is a warning. " : "There are " + oVerifyResults.WarningCount + " warnings.") + "\n\nWould you like to ignore the warning" + (oVerifyResults.WarningCount == 1 ? "" : "s") + " and continue to generate a design?";
                    if (System.Windows.Forms.DialogResult.Yes != realStudy.ShowVerifyForm(oVerifyResults, true, true, strMessage))
                        return;
                }

                MaxDiffDesignParams oDesignParams = Exercise.DesignParams;

                // -1 means the item count comes from the list. GetDesignParams stores an explicit
                // count only for constructed lists; otherwise the parent list's Count is used. If
                // no parent list is found, lNumItems stays 0.
                if (oDesignParams.NumItems != -1)
                {
                    lNumItems = oDesignParams.NumItems;
                }
                else
                {
                    PredefinedList oParentList = ListManager.GetParentListByName(Exercise.ListName);
                    if (oParentList != null)
                    {
                        lNumItems = oParentList.Count;
                    }
                }

                // The set count is read from the manager, which Save has just updated through
                // SetQuestions.
                lNumSets = MaxDiffManager.GetNumSetsById(Exercise.ExerciseId);

                // The prohibitions are read from a clone and turned into Item1/Item2 pairs, the
                // form the designer factory accepts.
                MaxDiffProhibitions oDesignProhibitions = oDesignParams.ProhibitionsClone;

                {
                    List<BRASATEC.Data.MaxDiff.Prohibition> oDesignProhib = new List<BRASATEC.Data.MaxDiff.Prohibition>();
                    for (int i = 0; i < oDesignProhibitions.Count; i++)
                    {
                        int lItem1;
                        int lItem2;
                        oDesignProhibitions.GetProhibition(i, out lItem1, out lItem2);
                        oDesignProhib.Add(new BRASATEC.Data.MaxDiff.Prohibition { Item1 = lItem1, Item2 = lItem2 });
                    }

                    BRASATEC.Data.MaxDiff.IMaxDiffDesigner oMaxDiffDesigner = null;
                    TextProgressForm oProgress = null;
                    string report = null;

                    // The progress form runs Action. The designer is created inside it and given
                    // the form itself through CreateDesign, and the captured oMaxDiffDesigner and
                    // report are read after the dialog closes.
                    oProgress = new TextProgressForm()
                    {
                        ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Continuous,
                        Action = () =>
                        {
                            oMaxDiffDesigner = BRASATEC.Data.MaxDiff.MaxDiffDesignerFactory.Create(LighthouseUnlockModule.Create(LighthouseUnlockModule.UnlockType.MAXDIFF_DESIGN), lNumItems, lNumSets, oDesignParams.NumItemsPerSet, oDesignParams.NumVersions, oDesignParams.NumIterations, oDesignParams.AllowLackingConnectivity, oDesignParams.DesignSeed, oDesignProhib);
                            report = oMaxDiffDesigner.CreateDesign(oProgress);
                        },
                        CancelEnable = true,
                        Width = 364,
                    };

                    // Only OK carries on; Cancel, Abort or any other result disposes the progress
                    // form and returns before any file is written.
                    var result = oProgress.ShowDialog(this);
                    switch (result)
                    {
                        case System.Windows.Forms.DialogResult.OK:
                            oProgress.Dispose();
                            break;
                        case System.Windows.Forms.DialogResult.Cancel:
                        case System.Windows.Forms.DialogResult.Abort:
                        default:
                            oProgress.Dispose();
                            return;
                    }

                    // The path is Study.Path, a backslash, Study.Name and the suffix; for example
                    // "C:\S", "Study1" and "_MXD.mxd" give "C:\S\Study1_MXD.mxd".
                    MaxDiffDesignFile oDesignFile = new MaxDiffDesignFile();
                    string fullDesignFileName = GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + Exercise.DesignFileNameSuffix;
                    // Licensed use writes the designer's real design. Otherwise a preview file is
                    // written from the exercise and set count, and the user is told what the demo
                    // design does.
                    if (_licenseManager.IsMaxDiffLicensed)
                    {
                        oDesignFile.WriteDesignFile(fullDesignFileName, oMaxDiffDesigner, Exercise);
                    }
                    else
                    {
                        oDesignFile.WritePreviewDesignFile(fullDesignFileName, Exercise, lNumSets);
                        MessageBox.Show(GlobalStrings.STR_DEMO_DESIGN_REPEATS_MAXDIFF_TASKS, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    // Report
                    using (var frm = new ReportForm())
                    {
                        // In demo mode a notice heads the report, because the real report is still
                        // shown while the file holds the sequential demo design.
                        string reportText = "";
                        if (!_licenseManager.IsMaxDiffLicensed)
                        {
                            reportText = "DEMO MODE.  This report shows the information for your design, " + Environment.NewLine
                                + "as would be generated by the professional (rather than demo) " + Environment.NewLine
                                + "version of the software.  The design actually used in demo " + Environment.NewLine
                                + "questionnaires (when previewing or testing/running the survey) " + Environment.NewLine
                                + "is simply the items appearing in sequential order, for all respondents." + Environment.NewLine + Environment.NewLine;
                        }
                        // Each line feed not already preceded by a carriage return becomes CRLF,
                        // and existing CRLF pairs are left alone; for example "a\nb\r\nc" becomes
                        // "a\r\nb\r\nc".
                        reportText += System.Text.RegularExpressions.Regex.Replace(oMaxDiffDesigner.Report, "(?<!\r)\n", "\r\n");
                        frm.Report = reportText;
                        frm.Text = Exercise.Name + " - MaxDiff Design Report";
                        // The report's F1 topic is the Design tab topic.
                        frm.HelpContextId = m_strDesignTabHelpId;
                        JintMethods.ShowDialog(frm, this);
                    }
                }

            }
            catch (Exception exc)
            {
                // Exceptions from verification, the designer or file writing all end in this one
                // message.
                MessageBox.Show("The following error occurred while generating the MaxDiff Design File: \n\n" + exc.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }


		/// <summary>
		/// Copies the current design file to a CSV chosen by the user. Requires a license and an
		/// existing design file, and handles overwriting itself instead of using the save dialog's
		/// prompt.
		/// </summary>
		private void cmdExportDesign_Click(System.Object sender, System.EventArgs e)
		{
            if (!_licenseManager.IsMaxDiffLicensed)
            {
                System.Windows.Forms.MessageBox.Show(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Export MaxDiff Design"), "Lighthouse Studio", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            try
			{
                // Same path scheme as generation, so export always reads the file that Generate or
                // Import last wrote.
                string strSrcFile = GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + Exercise.DesignFileNameSuffix;
                if (!File.Exists(strSrcFile))
                {
                    MessageBox.Show("Export is not available because a design file does not exist.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                string strFileName;
                // Suggests a default file name built from the exercise name and "_Design" with a
                // .csv extension; its folder and name seed the save dialog.
                strFileName = StudyHelpers.BuildFilename(EPath.Enum.CUR_DIR, true, Exercise.Name, "_Design", ".csv");

                // OverwritePrompt is off because the code below asks its own question, refuses
                // read-only files and deletes the old file before exporting.
                using (SaveFileDialog dlgSaveFileDialog = new SaveFileDialog() { FileName = Path.GetFileName(strFileName), InitialDirectory = Path.GetDirectoryName(strFileName), Title = "Export MaxDiff Design", Filter = "CSV (Comma Delimited) (*.csv)|*.csv", OverwritePrompt = false })
                {
                    if (dlgSaveFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
                        return;

                    // Remembers the chosen folder for later file dialogs.
                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dlgSaveFileDialog.FileName));

                    if (File.Exists(dlgSaveFileDialog.FileName))
                    {
                        if (MessageBox.Show("The following file already exists on your computer:\n\n" + dlgSaveFileDialog.FileName + "\n\nWould you like to overwrite this file?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            return;
                        FileInfo delFile = new FileInfo(dlgSaveFileDialog.FileName);
                        // A read-only target raises an exception, which the catch below shows as
                        // the error message.
                        if (delFile.IsReadOnly)
                        { throw new Exception("The following file is currently a read-only file:\n\n" + dlgSaveFileDialog.FileName + "\n\nPlease make the file writable, or choose another file."); }
                        delFile.Delete();
                    }

                    // The wait cursor is reset both on success and in the catch.
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    MaxDiffDesignFile oDesignFile = new MaxDiffDesignFile();
                    oDesignFile.ExportDesignFile(strSrcFile, dlgSaveFileDialog.FileName);
                }

                Cursor = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("The design was exported successfully.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

			}
            catch (Exception exc)
            {
                Cursor = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("The following error occurred while exporting the design file: \n\n" + exc.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
		}

		/// <summary>
		/// Loads a design from a user-chosen CSV into the exercise's design file. License,
		/// VerifyCanImport and Save run before the file dialog, so the saved settings are what the
		/// import is checked against.
		/// </summary>
		private void cmdImportDesign_Click(System.Object sender, System.EventArgs e)
		{
            if (!_licenseManager.IsMaxDiffLicensed)
            {
                System.Windows.Forms.MessageBox.Show(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Import MaxDiff Design"), "Lighthouse Studio", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            if (VerifyCanImport() == false)
            {
                return;
            }
            Save();
            try
            {
                using (System.Windows.Forms.OpenFileDialog dlgOpenFileDialog = new System.Windows.Forms.OpenFileDialog())
                {
                    // CurrentDirectory seeds the dialog, and the chosen folder is stored again
                    // below.
                    dlgOpenFileDialog.InitialDirectory = CurrentDirectory;
                    dlgOpenFileDialog.Title = "Import MaxDiff Design";
                    dlgOpenFileDialog.Filter = FileFilters.BuildFilter(new string[] { "CSV (Comma Delimited) (*.csv)|*.csv", "All Files (*.*)|*.*" });
                    if (dlgOpenFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(dlgOpenFileDialog.FileName));

                        // A new design ID is taken before the file is read, so the imported design
                        // is tracked separately from any earlier one.
                        Exercise.DesignParams.NewDesignID();

                        Cursor = System.Windows.Forms.Cursors.WaitCursor;

                        MaxDiffDesignFile oDesignFile = new MaxDiffDesignFile();
                        string fullDesignFileName = GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + Exercise.DesignFileNameSuffix;
                        // When checked, ImportDesignFile is told to skip the first row of the CSV;
                        // it starts checked in the designer.
                        bool ignoreFirstRow = (chkIgnoreFirstRow.CheckState == System.Windows.Forms.CheckState.Checked);
                        oDesignFile.ImportDesignFile(dlgOpenFileDialog.FileName, ignoreFirstRow, fullDesignFileName, Exercise);

                        Cursor = System.Windows.Forms.Cursors.Default;
                        MessageBox.Show("The design was imported successfully.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }

            }
            catch (Exception exc)
            {
                Cursor = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("The following error occurred while importing the MaxDiff design:\n\n" + exc.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
		}


		/// <summary>
		/// Closes with OK only after Verify passes and Save has copied everything into Exercise; on
		/// failure the dialog stays open on the offending tab.
		/// </summary>
		private void cmdOK_Click(System.Object sender, System.EventArgs e)
		{
            if (Verify() == false)
            {
                return;
            }
            Save();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }


		/// <summary>
		/// Preview path: general checks, then a refresh of the item count, then the stricter
		/// preview checks, then Save and ShowPreview.
		/// </summary>
		private void cmdPreview_Click(System.Object sender, System.EventArgs e)
		{
            try
            {
                if (Verify() == false)
                {
                    return;
                }
                // Puts a predefined list's current Count into ctlNumItems so VerifyCanPreview
                // reads an up-to-date value.
                RefreshNumItems();
                if (VerifyCanPreview() == false)
                {
                    return;
                }
                Save();
                ShowPreview();
            }
            catch (Exception exc)
            {
                MessageBox.Show("The following preview error occurred:\n\n" + exc.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
		}


		/// <summary>
		/// Edits item prohibitions in a child dialog. They are only allowed for predefined lists
		/// with at least one item, and the result replaces the exercise's prohibitions only on OK.
		/// </summary>
		private void cmdProhibitions_Click(System.Object sender, System.EventArgs e)
		{
            if (ctlItemsList.List.ListType == Modules.EListType.Enum.CONSTRUCTED)
            {
                MessageBox.Show("Prohibitions are not allowed with constructed lists.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            // The cast holds because constructed lists were turned away above.
            PredefinedList oItemsList = (PredefinedList)ctlItemsList.List;
            if (oItemsList.Count < 1)
            {
                MessageBox.Show("This MaxDiff Exercise does not have any items defined.  Please define the items before adding prohibitions.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            // The child dialog receives a clone, so Cancel leaves the exercise's prohibitions
            // untouched.
            using (var frm = new dlgMaxDiffProhibitions() { Prohibitions = Exercise.DesignParams.ProhibitionsClone, ItemsList = oItemsList, Exercise = Exercise, MaxDiffManager = MaxDiffManager })
            {
                if (System.Windows.Forms.DialogResult.OK == JintMethods.ShowDialog(frm, null))
                {
                    Exercise.DesignParams.Prohibitions = frm.Prohibitions;
                    RefreshProhibitionsLabel();
                }
            }
		}


		/// <summary>
		/// Renames through a stand-alone question object that carries the exercise name, then reads
		/// oQuestion.Name back after the call to update the title and the list control's question
		/// name.
		/// </summary>
		private void cmdRename_Click(System.Object sender, System.EventArgs e)
		{
            MaxDiffQuestion oQuestion = new MaxDiffQuestion { Name = Exercise.Name, QuestionType = Modules.EQuestionType.Enum.MAXDIFF };
            StudyHelpers.RenameQuestion(this, oQuestion);

            this.Text = "MaxDiff Exercise Settings - " + oQuestion.Name;
            ctlItemsList.QuestionName = oQuestion.Name;
        }


		private void cmdShowAdvanced_Click(System.Object sender, System.EventArgs e)
		{
            // The flag lives on the design parameters, so the expanded or collapsed state is kept
            // with the exercise.
            Exercise.DesignParams.ShowAdvanced = !Exercise.DesignParams.ShowAdvanced;
            RefreshShowAdvanced();
        }

		/// <summary>
		/// Tests the design currently on disk, not the dialog's settings. It needs a license, an
		/// existing file and a file that is not a demo preview, then feeds every version into the
		/// test object and shows its report.
		/// </summary>
		private void cmdTestDesign_Click(System.Object sender, System.EventArgs e)
		{
            if (!_licenseManager.IsMaxDiffLicensed)
            {
                System.Windows.Forms.MessageBox.Show(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Test MaxDiff Design"), "Lighthouse Studio", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            string strReport;
            try
            {
                string strDesignFile = GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + Exercise.DesignFileNameSuffix;
                if (!File.Exists(strDesignFile))
                {
                    MessageBox.Show("Test Design is not available because a design file does not exist.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }


                MaxDiffDesignFile oDesignFile = new MaxDiffDesignFile();
                oDesignFile.ReadDesignFile(strDesignFile);
                // Demo preview files, such as those written by unlicensed generation, cannot be
                // tested.
                if (oDesignFile.IsDemoPreview())
                {
                    MessageBox.Show("Test Design is not available because the design file is a demo design file.\n\nPlease Generate a new design first.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }


                Cursor = System.Windows.Forms.Cursors.WaitCursor;

                int lNumVersions = oDesignFile.NumVersions;
                // The test dimensions come from the file itself, so unsaved changes to the fields
                // have no effect here.
                BRASATEC.Data.MaxDiff.MaxDiffTestDesign oDesignTest = new BRASATEC.Data.MaxDiff.MaxDiffTestDesign(lNumVersions, oDesignFile.NumItems, oDesignFile.NumSetsPerResp, oDesignFile.NumItemsPerSet);
                int iVer;
                // Versions are added in order from 0 to NumVersions minus 1.
                for (iVer = 0; iVer < lNumVersions; iVer++)
                {
                    oDesignTest.AddVersion(iVer, oDesignFile.GetVersion(iVer));
                }
                strReport = oDesignTest.GetReport();
                // Line feeds are turned into CRLF so the report form shows line breaks.
                strReport = strReport.Replace("\n", "\r\n");
                strReport += "\r\n\r\n\r\nNote: Test design tests the current design on file.  It does not reflect changes made to the MaxDiff settings dialog since the design was generated or imported.";

                Cursor = System.Windows.Forms.Cursors.Default;
                using (var frm = new ReportForm { Report = strReport, Text = Exercise.Name + " - MaxDiff Test Design Report", HelpContextId = m_strDesignTabHelpId })
                {
                    JintMethods.ShowDialog(frm, null);
                }
            }
            catch (Exception exc)
            {
                Cursor = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("The following error occurred during Test Design:\n\n" + exc.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }


		private void ctlDesignSeed_Enter(System.Object sender, System.EventArgs e)
		{
            lblDesignHelp.Text = "This random seed is used for determining the starting point for the design algorithm. Different random seeds will yield different designs, all having approximately the same overall design efficiency.  You can try different starting seeds to see if you obtain slightly better designs.";
        }

        private void ctlDesignSeed_Leave(System.Object sender, System.EventArgs e)
        {
            lblDesignHelp.Text = "";
        }


		/// <summary>
		/// Applies an accepted list change. It clears prohibitions if the user agreed to that,
		/// reminds the user to review any remaining prohibitions, then stores the new list name,
		/// starts a new design ID and resets the item count.
		/// </summary>
		private void ctlItemsList_ListChange(object sender, BRASATEC.ZaldeVia.Controls.QuestionListManager.ListChangeEventArgs e)
		{
            if (m_bIgnoreEvents)
                return;

            var strNewListName = e.strNewListName;

            if (m_bListChangeDeletesProhibitions)
            {
                // Prohibitions are changed on a clone and then assigned back, so the change goes
                // through the Prohibitions setter.
                var oProhos = Exercise.DesignParams.ProhibitionsClone;
                oProhos.RemoveAll();
                Exercise.DesignParams.Prohibitions = oProhos;
                m_bListChangeDeletesProhibitions = false;
            }
            else if (Exercise.DesignParams.ProhibitionsClone.Count > 0)
            {
                MessageBox.Show("You should review the prohibitions in this exercise and make sure they still apply.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            Exercise.ListName = strNewListName;
            Exercise.DesignParams.NewDesignID();
            // -1 makes the item count come from the new list again; InitNumItems then refreshes
            // the field.
            Exercise.DesignParams.NumItems = -1;

            InitNumItems();
        }


		/// <summary>
		/// Runs before a list change and can veto it through e.bCancel. The manager may refuse
		/// outright; otherwise the user is asked to confirm when existing prohibitions would no
		/// longer fit the new list.
		/// </summary>
		private void ctlItemsList_QueryListChange(object sender, BRASATEC.ZaldeVia.Controls.QuestionListManager.QueryListChangeEventArgs e)
		{
            if (m_bIgnoreEvents)
                return;

            if (!MaxDiffManager.AllowListChange(Exercise))
            {
                e.bCancel = true;
                return;
            }

            int lProhoCount = Exercise.DesignParams.ProhibitionsClone.Count;
            // Reset on every query, so consent given for an earlier, abandoned change cannot carry
            // over.
            m_bListChangeDeletesProhibitions = false;
            if (e.enumNewListType == Modules.EListType.Enum.CONSTRUCTED && lProhoCount > 0)
            {
                if (MessageBox.Show("Changing the list to a constructed list will delete the prohibitions for this exercise.\n\nAre you sure you want to change the list and delete the prohibitions?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    e.bCancel = true;
                    return;
                }
                m_bListChangeDeletesProhibitions = true;
            }
            else if (e.enumNewListType == Modules.EListType.Enum.PREDEFINED && lProhoCount > 0 && ctlItemsList.List.ListType == Modules.EListType.Enum.PREDEFINED && ((PredefinedList)ctlItemsList.List).Count != e.lNewListSize)
            {
                if (MessageBox.Show("Changing the list to a different-sized list will delete the prohibitions for this exercise.\n\nAre you sure you want to change the list and delete the prohibitions?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    e.bCancel = true;
                    return;
                }

                m_bListChangeDeletesProhibitions = true;
            }
        }


		/// <summary>
		/// The help text depends on whether the field is editable, which InitNumItems and
		/// RefreshNumItems decide from the list type.
		/// </summary>
		private void ctlNumItems_Enter(System.Object sender, System.EventArgs e)
		{
			string strHelp;
			strHelp = "This shows the number of items in the exercise.";
			if (ctlNumItems.Enabled == false)
			{
				strHelp = strHelp + "  It is not editable, but is equal to the number of items in the item list.";
			}
			else
			{
				strHelp = strHelp + "  It must be equal to the number of items in the constructed list.";
			}
			lblDesignHelp.Text = strHelp;
		}

		private void ctlNumItems_Leave(System.Object sender, System.EventArgs e)
		{
            lblDesignHelp.Text = "";
        }


		private void ctlNumItemsPerSet_Enter(System.Object sender, System.EventArgs e)
		{
            lblDesignHelp.Text = "This field determines how many items appear in each question.  We recommend about five or fewer.";
        }

        private void ctlNumItemsPerSet_Leave(System.Object sender, System.EventArgs e)
        {
            lblDesignHelp.Text = "";
        }


		private void ctlNumIterations_Enter(System.Object sender, System.EventArgs e)
		{
            lblDesignHelp.Text = "This field shows how many times the designer tries to find an efficient plan, where each attempt uses a different random starting point.  Increasing the number of iterations can sometimes lead to small improvements in the design.";
        }

        private void ctlNumIterations_Leave(System.Object sender, System.EventArgs e)
        {
            lblDesignHelp.Text = "";
        }


		/// <summary>
		/// Shows the suggested range of sets. With 12 items and 4 per set, RecommendedSets gives
		/// (36+3)/4 = 9 and (60+3)/4 = 15, so the text reads "from 9 to 15".
		/// </summary>
		private void ctlNumSetsPerRespondent_Enter(System.Object sender, System.EventArgs e)
		{
			string strHelp;

			strHelp = "We recommend asking enough questions so that each item appears from three to five times for each respondent.  The suggested number of questions therefore is from 3K/k to 5K/k, where K is the total number of items and k is the number of items shown per set.";
			// The empty and "0" checks keep RecommendedSets from dividing by zero and TextAsLong
			// from reading an empty field.
			if (ctlNumItems.Text != "" && ctlNumItemsPerSet.Text != "" && ctlNumItems.Text != "0" && ctlNumItemsPerSet.Text != "0")
			{
				int lNumItems = ctlNumItems.TextAsLong;
				int lNumItemsPerSet = ctlNumItemsPerSet.TextAsLong;
				strHelp = strHelp + "\n\nBased on current settings for this exercise, the suggested number of questions is from " + RecommendedSets(3, lNumItems, lNumItemsPerSet) + " to " + RecommendedSets(5, lNumItems, lNumItemsPerSet) + ".";
			}

			lblDesignHelp.Text = strHelp;
		}

        private void ctlNumSetsPerRespondent_Leave(System.Object sender, System.EventArgs e)
        {
            lblDesignHelp.Text = "";
        }


		private void ctlNumVersions_Enter(System.Object sender, System.EventArgs e)
		{
            lblDesignHelp.Text = "For computerized interviewing we suggest from 300 to 999 versions.  For paper questionnaires, you’ll probably want to use eight or fewer.  Having many versions decreases order and context effects and can lead to gains in design efficiency.";
        }

        private void ctlNumVersions_Leave(System.Object sender, System.EventArgs e)
        {
            lblDesignHelp.Text = "";
        }


		/// <summary>
		/// Copies the exercise into the controls. List setup runs with events muted, the style
		/// radios then rebuild the style combo, the format and design fields are filled with events
		/// muted again, and finally the tab handler sets the help topic.
		/// </summary>
		private void dlgMaxDiff_Load(System.Object sender, System.EventArgs e)
		{
            m_bIgnoreEvents = true;

            QuestionManager qstmgr = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener(typeof(QuestionManager).Name);

            this.Text = "MaxDiff Exercise Settings - " + Exercise.Name;
			HelpContextId = m_strQuestionTextTabHelpId;


            // Question Text tab
            ctlHeader1.Initialize(Exercise.Header1Text, this, (newValue) => Exercise.Header1Text.Text = newValue);
            ctlHeader2.Initialize(Exercise.Header2Text, this, (newValue) => Exercise.Header2Text.Text = newValue);
            ctlFooter.Initialize(Exercise.FooterText, this, (newValue) => Exercise.FooterText.Text = newValue);

            // Labels tab
            ctlBestLabel.Initialize(Exercise.BestText, this, (newValue) => Exercise.BestText.Text = newValue);
            ctlWorstLabel.Initialize(Exercise.WorstText, this, (newValue) => Exercise.WorstText.Text = newValue);
            ctlItemsHeaderLabel.Initialize(Exercise.ItemsHeaderText, this, (newValue) => Exercise.ItemsHeaderText.Text = newValue);

            // Items tab
            ctlItemsList.HelpContextId = m_strItemsTabHelpId;
            // ListManager must be assigned before ListName so the control can find the named list.
            ctlItemsList.ListManager = ListManager;
            ctlItemsList.QuestionName = Exercise.Name;
            ctlItemsList.ListSuffix = "List";
            ctlItemsList.ListName = Exercise.ListName;

            // An exercise with no list name takes the name of whatever list the control now holds.
            if (Exercise.ListName == "")
            {
                Exercise.ListName = ctlItemsList.List.Name;
            }

            // Format tab
            ctlItemFormat.FormattedText = Exercise.ItemFormat;

            // Events are unmuted here so the radio and style handlers below can rebuild the style
            // combo.
            m_bIgnoreEvents = false;

            MaxDiffDesignParams oDesignParams;
            int lNumSets;

            // Style
            EMaxdiffResponses.Enum oMaxDiffResponseType = Exercise.MaxDiffResponseType;
            // The radio is set and its handler is then called directly, because optAskBestAndWorst
            // starts checked in the designer and setting it again raises no CheckedChanged. The
            // handler clears the combo and selects index 0, so the stored style's index has to be
            // set afterwards.
            switch (oMaxDiffResponseType)
            {
                case EMaxdiffResponses.Enum.BEST_AND_WORST:
                    optAskBestAndWorst.Checked = true;
                    optAskBestAndWorst_CheckedChanged(optAskBestAndWorst, System.EventArgs.Empty);
                    switch (Exercise.MaxDiffStyle)
                    {
                        // These indexes must match the caption order in
                        // InitializepicMaxDiffBestAndWorstStyle and the switch in Save; a style
                        // not listed here leaves index 0.
                        case EMaxdiffStyles.Enum.SPLIT:
                            cboQuestionStyle.SelectedIndex = 0;
                            break;
                        case EMaxdiffStyles.Enum.LEFT:
                            cboQuestionStyle.SelectedIndex = 1;
                            break;
                        case EMaxdiffStyles.Enum.RIGHT:
                            cboQuestionStyle.SelectedIndex = 2;
                            break;
                        case EMaxdiffStyles.Enum.BOTTOM:
                            cboQuestionStyle.SelectedIndex = 3;
                            break;
                        case EMaxdiffStyles.Enum.SPLIT_WORST_FIRST:
                            cboQuestionStyle.SelectedIndex = 4;
                            break;
                        case EMaxdiffStyles.Enum.LEFT_WORST_FIRST:
                            cboQuestionStyle.SelectedIndex = 5;
                            break;
                        case EMaxdiffStyles.Enum.RIGHT_WORST_FIRST:
                            cboQuestionStyle.SelectedIndex = 6;
                            break;
                        case EMaxdiffStyles.Enum.BOTTOM_WORST_FIRST:
                            cboQuestionStyle.SelectedIndex = 7;
                            break;
                    }
                    break;
                // Best-only has just LEFT, RIGHT and BOTTOM; any other stored style leaves the
                // combo at index 0.
                case EMaxdiffResponses.Enum.BEST_ONLY:
                    optAskBestOnly.Checked = true;
                    optAskBestOnly_CheckedChanged(optAskBestOnly, System.EventArgs.Empty);
                    switch (Exercise.MaxDiffStyle)
                    {
                        case EMaxdiffStyles.Enum.LEFT:
                            cboQuestionStyle.SelectedIndex = 0;
                            break;
                        case EMaxdiffStyles.Enum.RIGHT:
                            cboQuestionStyle.SelectedIndex = 1;
                            break;
                        case EMaxdiffStyles.Enum.BOTTOM:
                            cboQuestionStyle.SelectedIndex = 2;
                            break;
                    }
                    break;
            }

            // Question Format
            m_bIgnoreEvents = true;
            // AllowEmpty lets these fields show an empty stored value instead of forcing a number.
            ctlQuestWidth.AllowEmpty = true;
            ctlQuestWidth.Text = Exercise.QuestWidth;
            ctlTaskBorder.AllowEmpty = true;
            ctlTaskBorder.Text = Exercise.TaskBorder;
            ctlTaskWidth.AllowEmpty = true;
            ctlTaskWidth.Text = Exercise.TaskWidth;
            ctlItemsColWidth.AllowEmpty = true;
            ctlItemsColWidth.Text = Exercise.ItemsColWidth;
            ctlCellPadding.AllowEmpty = true;
            ctlCellPadding.Text = Exercise.CellPadding;

            // The default branch comes first, but C# still matches the named cases. DEFAULT
            // selects the blank first entry, and any other unlisted value leaves the combo as it
            // is.
            switch (Exercise.TaskAlign)
            {
                default:
                    if (Exercise.TaskAlign == Modules.EAlign.Enum.DEFAULT)
                    {
                        cboTaskAlign.SelectedIndex = 0;
                    }
                    break;
                case Modules.EAlign.Enum.LEFT:
                    cboTaskAlign.SelectedIndex = 1;
                    break;
                case Modules.EAlign.Enum.CENTER:
                    cboTaskAlign.SelectedIndex = 2;
                    break;
                case Modules.EAlign.Enum.RIGHT:
                    cboTaskAlign.SelectedIndex = 3;
                    break;
            }

            // Question Colors
            ctlBestBGColor.Color = Exercise.BestBGColor;
            ctlWorstBgColor.Color = Exercise.WorstBGColor;
            ctlAltColor1.Color = Exercise.AltColor1;
            ctlAltColor2.Color = Exercise.AltColor2;
            // The click handler is called by hand so the Settings button's Enabled state matches
            // the restored checkbox.
            chkUseIndirect.Checked = Exercise.UseIndirectScaling;
            chkUseIndirect_Click(null, new EventArgs());

            oDesignParams = Exercise.DesignParams;

            // Fills the item count from the list, or from the stored count for constructed lists.
            InitNumItems();

            // -1 means "not set", so the field keeps the designer text "0".
            if (oDesignParams.NumItemsPerSet != -1)
            {
                ctlNumItemsPerSet.TextAsLong = oDesignParams.NumItemsPerSet;
            }

            // The set count comes from how many questions exist with the name prefix "exercise
            // name_", not from the design parameters.
            lNumSets = qstmgr.GetNumQuestionsWithPrefix(Exercise.Name + "_");
            if (lNumSets > 0)
            {
                ctlNumSetsPerRespondent.TextAsLong = lNumSets;
            }

            if (oDesignParams.NumVersions != -1)
            {
                ctlNumVersions.TextAsLong = oDesignParams.NumVersions;
            }

            if (oDesignParams.NumIterations != -1)
            {
                ctlNumIterations.TextAsLong = oDesignParams.NumIterations;
            }

            if (oDesignParams.DesignSeed != -1)
            {
                ctlDesignSeed.TextAsLong = oDesignParams.DesignSeed;
            }

            chkAllowLackingConnectivity.Checked = oDesignParams.AllowLackingConnectivity;

            // The prohibition label and the advanced-settings layout are refreshed from the stored
            // parameters before events are unmuted.
            RefreshProhibitionsLabel();
            RefreshShowAdvanced();

            m_bIgnoreEvents = false;

            // Called by hand so the help topic and the Design tab data fit whichever tab is
            // showing when the form opens.
            tabSettings_SelectedIndexChanged(tabSettings, System.EventArgs.Empty);
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both buttons; only the one that became checked
        /// refreshes, so the rebuild happens once.
        /// </summary>
        private void optAskBestAndWorst_CheckedChanged(Object sender, System.EventArgs e)
        {
            if (optAskBestAndWorst.Checked)
            {
                RefreshQuestionStylePreview();
                RefreshResponseType();
            }
        }

        private void optAskBestOnly_CheckedChanged(Object sender, System.EventArgs e)
        {
            if (optAskBestOnly.Checked)
            {
                RefreshQuestionStylePreview();
                RefreshResponseType();
            }
        }


		/// <summary>
		/// Picks the F1 topic for the new tab. Entering the Design tab also refreshes the item
		/// count and the prohibition label, because the list may have changed on the Items tab.
		/// </summary>
		private void tabSettings_SelectedIndexChanged(Object sender, System.EventArgs e)
		{

			switch (tabSettings.SelectedIndex)
			{
                case m_lQuestionTextTab:
                    HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lMaxDiffTextTab:
                    HelpContextId = m_strMaxDiffTextTabHelpId;
                    break;
                case m_lItemsTab:
                    HelpContextId = m_strItemsTabHelpId;
					break;
				case m_lFormatTab:
					HelpContextId = m_strFormatTabHelpId;
					break;
				case m_lDesignTab:
					RefreshNumItems();
					RefreshProhibitionsLabel();
					HelpContextId = m_strDesignTabHelpId;
					break;
				case m_lSkipLogicTab:
					HelpContextId = m_strSkipLogicTabHelpId;
					break;
			}
		}

		/// <summary>
		/// Shows the topic for the current tab and marks the event handled so the default help does
		/// not also run.
		/// </summary>
		private void dlgMaxDiff_HelpRequested(Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }


		/// <summary>
		/// Predefined lists lock the field to the list's Count. Constructed lists make it editable
		/// and show the stored count, or leave it blank when the stored value is -1.
		/// </summary>
		private void InitNumItems()
		{
			if (ctlItemsList.List.ListType == Modules.EListType.Enum.PREDEFINED)
			{
				ctlNumItems.Enabled = false;
				PredefinedList oItemsList = (PredefinedList) ctlItemsList.List;
				ctlNumItems.TextAsLong = oItemsList.Count;
			}
			else
			{
				ctlNumItems.Enabled = true;
				if (Exercise.DesignParams.NumItems != -1)
				{
					ctlNumItems.TextAsLong = Exercise.DesignParams.NumItems;
				}
				else
				{
					ctlNumItems.Text = "";
				}
			}
		}


		/// <summary>
		/// Integer ceiling of factor times items over items per set; adding k minus 1 before
		/// dividing rounds up. For example factor 2, 10 items and 4 per set gives (20+3)/4 = 5,
		/// which is the ceiling of 5. Zero items per set would divide by zero, so callers guard or
		/// validate first.
		/// </summary>
		private int RecommendedSets(int lFactor, int lNumItems, int lNumItemsPerSet)
		{
			int RecommendedSetsRet = 0;
			RecommendedSetsRet = ((lFactor * lNumItems) + (lNumItemsPerSet - 1)) / lNumItemsPerSet;
			return RecommendedSetsRet;
		}

		/// <summary>
		/// Like InitNumItems, but leaves the text of a constructed list's field alone so a typed
		/// count survives tab switches.
		/// </summary>
		private void RefreshNumItems()
		{
			if (ctlItemsList.List.ListType == Modules.EListType.Enum.PREDEFINED)
			{
				ctlNumItems.Enabled = false;
				PredefinedList oItemsList = (PredefinedList) ctlItemsList.List;
				ctlNumItems.TextAsLong = oItemsList.Count;
			}
			else
			{
				ctlNumItems.Enabled = true;
			}
		}


		/// <summary>
		/// Picks singular or plural wording: 0 gives "no prohibitions", 1 gives "1 prohibition",
		/// and 4 gives "4 prohibitions".
		/// </summary>
		private void RefreshProhibitionsLabel()
		{
            // Only the clone's Count is read; the clone is not stored.
            MaxDiffProhibitions oHouseProhos = Exercise.DesignParams.ProhibitionsClone;
            if (oHouseProhos.Count == 0)
            {
                lblProhibitions.Text = "There are no prohibitions.";
            }
            else if (oHouseProhos.Count == 1)
            {
                lblProhibitions.Text = "There is 1 prohibition.";
            }
            else
            {
                lblProhibitions.Text = "There are " + oHouseProhos.Count + " prohibitions.";
            }
        }


		/// <summary>
		/// All eleven pictures sit at the same spot (208,24), so only the picture at the combo's
		/// index in the active group is shown and the other group is hidden. An index of -1 hides
		/// every picture.
		/// </summary>
		private void RefreshQuestionStylePreview()
		{
			if (optAskBestAndWorst.Checked == true)
			{
                for (var iStyle = 0; iStyle < bestWorstPictures.Count; iStyle++)
                {
                    bestWorstPictures[iStyle].Item2.Visible = (cboQuestionStyle.SelectedIndex == iStyle);
                }

                foreach (PictureBox pic in bestOnlyPictures.Select(t => t.Item2))
                {
                    pic.Visible = false;
                }
            }
            else
            {
                for (var iStyle = 0; iStyle < bestOnlyPictures.Count; iStyle++)
                {
                    bestOnlyPictures[iStyle].Item2.Visible = (cboQuestionStyle.SelectedIndex == iStyle);
                }

                foreach (PictureBox pic in bestWorstPictures.Select(t => t.Item2))
                {
                    pic.Visible = false;
                }
            }
        }


		/// <summary>
		/// Refills the combo with the captions for the chosen response type and selects index 0,
		/// which also refreshes the preview. The worst-color picker is enabled only when worst
		/// answers are asked.
		/// </summary>
		private void RefreshResponseType()
		{
            cboQuestionStyle.Items.Clear();
            if (optAskBestAndWorst.Checked == true)
            {
                foreach (var text in bestWorstPictures.Select(t => t.Item1))
                {
                    cboQuestionStyle.Items.Add(text);
                }

                cboQuestionStyle.SelectedIndex = 0;
                ctlWorstBgColor.Enabled = true;
            }
            else if (optAskBestOnly.Checked == true)
            {
                foreach (var text in bestOnlyPictures.Select(t => t.Item1))
                {
                    cboQuestionStyle.Items.Add(text);
                }

                cboQuestionStyle.SelectedIndex = 0;
                ctlWorstBgColor.Enabled = false;
            }
        }


		/// <summary>
		/// Collapsed, the settings frame is as tall as fraHelp (169). Expanded, it runs from
		/// fraHelp's top to fraImportDesign's bottom: 191+233-15 = 409. The advanced fields and
		/// prohibition controls are enabled only while expanded.
		/// </summary>
		private void RefreshShowAdvanced()
		{
			if (Exercise.DesignParams.ShowAdvanced == false)
			{
                fraDesignSettings.Height = fraHelp.Height;
                cmdShowAdvanced.Text = "Show Advanced Settings";
            }
            else
            {
				fraDesignSettings.Height = fraImportDesign.Bottom - fraHelp.Top;
                cmdShowAdvanced.Text = "Hide Advanced Settings";
            }

            ctlNumVersions.Enabled = Exercise.DesignParams.ShowAdvanced;
            ctlNumIterations.Enabled = Exercise.DesignParams.ShowAdvanced;
            ctlDesignSeed.Enabled = Exercise.DesignParams.ShowAdvanced;
            chkAllowLackingConnectivity.Enabled = Exercise.DesignParams.ShowAdvanced;
            cmdProhibitions.Enabled = Exercise.DesignParams.ShowAdvanced;
            lblProhibitions.Enabled = Exercise.DesignParams.ShowAdvanced;
        }

        /// <summary>
        /// Copies every control back into Exercise, then has MaxDiffManager make the exercise's
        /// questions match the set count. Callers run Verify or VerifyCan* first, because
        /// TextAsLong is read without further checks.
        /// </summary>
        public void Save()
        {
            // Question Text tab

            Exercise.Header1Text = ctlHeader1.FormattedText;
            Exercise.Header2Text = ctlHeader2.FormattedText;
            Exercise.FooterText = ctlFooter.FormattedText;

            // MaxDiff Text Tab

            Exercise.BestText = ctlBestLabel.FormattedText;
            // Worst text is saved only for best-and-worst, so switching to best-only keeps the
            // previous worst text on the exercise.
            if (optAskBestAndWorst.Checked)
                Exercise.WorstText = ctlWorstLabel.FormattedText;
            Exercise.ItemsHeaderText = ctlItemsHeaderLabel.FormattedText;

            // Items tab

            ctlItemsList.Save();
            Exercise.ListName = ctlItemsList.ListName;

            // Format tab

            if (optAskBestAndWorst.Checked)
            {
                Exercise.MaxDiffResponseType = EMaxdiffResponses.Enum.BEST_AND_WORST;

                // Mirrors the mapping in dlgMaxDiff_Load; an index outside 0 to 7 leaves
                // MaxDiffStyle unchanged.
                switch (cboQuestionStyle.SelectedIndex)
                {
                    case 0:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.SPLIT;
                        break;
                    case 1:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.LEFT;
                        break;
                    case 2:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.RIGHT;
                        break;
                    case 3:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.BOTTOM;
                        break;
                    case 4:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.SPLIT_WORST_FIRST;
                        break;
                    case 5:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.LEFT_WORST_FIRST;
                        break;
                    case 6:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.RIGHT_WORST_FIRST;
                        break;
                    case 7:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.BOTTOM_WORST_FIRST;
                        break;
                }
            }
            else if (optAskBestOnly.Checked)
            {
                Exercise.MaxDiffResponseType = EMaxdiffResponses.Enum.BEST_ONLY;

                // Best-only indexes map to LEFT, RIGHT and BOTTOM; any other index leaves the
                // style as it was.
                switch (cboQuestionStyle.SelectedIndex)
                {
                    case 0:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.LEFT;
                        break;
                    case 1:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.RIGHT;
                        break;
                    case 2:
                        Exercise.MaxDiffStyle = EMaxdiffStyles.Enum.BOTTOM;
                        break;
                }
            }

            Exercise.QuestWidth = ctlQuestWidth.Text;
            Exercise.TaskBorder = ctlTaskBorder.Text;
            Exercise.TaskWidth = ctlTaskWidth.Text;
            Exercise.ItemsColWidth = ctlItemsColWidth.Text;
            Exercise.CellPadding = ctlCellPadding.Text;
            // Index 0 is the blank entry and stands for DEFAULT; an index of -1 keeps the stored
            // alignment.
            switch (cboTaskAlign.SelectedIndex)
            {
                case 0:
                    Exercise.TaskAlign = Modules.EAlign.Enum.DEFAULT;
                    break;
                case 1:
                    Exercise.TaskAlign = Modules.EAlign.Enum.LEFT;
                    break;
                case 2:
                    Exercise.TaskAlign = Modules.EAlign.Enum.CENTER;
                    break;
                case 3:
                    Exercise.TaskAlign = Modules.EAlign.Enum.RIGHT;
                    break;
            }

            // Question Colors

            Exercise.ItemFormat = ctlItemFormat.FormattedText;
            Exercise.AltColor1 = ctlAltColor1.Color;
            Exercise.AltColor2 = ctlAltColor2.Color;
            Exercise.BestBGColor = ctlBestBGColor.Color;
            // As with the worst text, the worst background color is saved only when worst answers
            // are asked.
            if (optAskBestAndWorst.Checked)
                Exercise.WorstBGColor = ctlWorstBgColor.Color;
            Exercise.UseIndirectScaling = chkUseIndirect.Checked;

            // Design settings

            GetDesignParams(Exercise.DesignParams);

            // question(s)

            int lNumSets = ctlNumSetsPerRespondent.TextAsLong;
            // Runs last, after the list name and design parameters are stored on the exercise.
            MaxDiffManager.SetQuestions(Exercise.Name, lNumSets, PreferredQIdx);
        }


		/// <summary>
		/// Previews the exercise's first question in a clone of the global study. For the duration
		/// of the preview the global study's list manager is replaced with this dialog's
		/// ListManager.
		/// </summary>
		public void ShowPreview()
		{
			IListManager listManager = null;

			try
			{
                Study previewStudy = GlobalVariablesSingleton.Study.GetPreviewClone();

                EventSubscriber es2 = (EventSubscriber)GlobalVariablesSingleton.EventManager.GetListener(typeof(QuestionManager).Name);
				QuestionManager qstmgr = (QuestionManager)es2;

				// Uses the first question whose name starts with "exercise name_"; the preview
				// clone receives only that question and a clone of the exercise.
				int lFirstQIdx = qstmgr.GetFirstIdxOfPrefix(Exercise.Name + "_");
				IQuestion firstQ = qstmgr[lFirstQIdx];

				previewStudy.QuestionManager.Add(firstQ.Clone());
				previewStudy.MaxDiffManager.Add((MaxDiffExercise)Exercise.Clone());

				// The global list manager is saved before the swap; finally puts it back, but only
				// when the saved value was not null.
				listManager = GlobalVariablesSingleton.Study.ListManager;
                GlobalVariablesSingleton.Study.ListManager = ListManager;

				PreviewManager oPreviewManager = new PreviewManager(_licenseManager);
				oPreviewManager.PreviewStudy(previewStudy, EPreviewType.Enum.QUESTION, 0);
			}
			finally
			{
				if (listManager != null)
				{
					GlobalVariablesSingleton.Study.ListManager = listManager;
				}
			}
		}


		/// <summary>
		/// Field checks in tab order; the first failure selects its tab, focuses the field and
		/// returns false. Empty design fields pass here and are checked more strictly by
		/// VerifyCanPreview and VerifyCanGenerate.
		/// </summary>
		public bool Verify()
		{
			// Verify Items tab

			if (ctlItemsList.Verify() == false)
			{
				tabSettings.SelectedIndex = m_lItemsTab;
				ctlItemsList.Focus();
				return false;
			}

			// Verify Format tab

			if (ctlQuestWidth.VerifyIsNumeric(ctlQuestWidth.Text) == false)
			{
				tabSettings.SelectedIndex = m_lFormatTab;
				ctlQuestWidth.Focus();
				return false;
			}

			if (ctlTaskBorder.VerifyIsNumeric(ctlTaskBorder.Text) == false)
			{
				tabSettings.SelectedIndex = m_lFormatTab;
				ctlTaskBorder.Focus();
				return false;
			}

			if (ctlTaskWidth.VerifyIsNumeric(ctlTaskWidth.Text) == false)
			{
				tabSettings.SelectedIndex = m_lFormatTab;
				ctlTaskWidth.Focus();
				return false;
			}

			// Items column width is a percentage and must lie between 0 and 100.
			if (ctlItemsColWidth.VerifyBetween(ctlItemsColWidth.Text, 0, 100) == false)
			{
				tabSettings.SelectedIndex = m_lFormatTab;
				ctlItemsColWidth.Focus();
				return false;
			}

			if (ctlCellPadding.VerifyIsNumeric(ctlCellPadding.Text) == false)
			{
				tabSettings.SelectedIndex = m_lFormatTab;
				ctlCellPadding.Focus();
				return false;
			}

			// Verify Design tab
			if (ctlNumItems.Text != "" && ctlNumItems.VerifyIsNumeric(lblNumItems.Text) == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				ctlNumItems.Focus();
				return false;
			}

			if (ctlNumItemsPerSet.Text != "" && ctlNumItemsPerSet.VerifyIsNumeric(lblNumItemsPerSet.Text) == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				ctlNumItemsPerSet.Focus();
				return false;
			}

			// Sets per respondent may not be left empty: an empty field gets its own message, and
			// a filled one must be at least 1.
			if (ctlNumSetsPerRespondent.Text != "")
			{
				if (ctlNumSetsPerRespondent.VerifyGreaterThanOrEqual(lblNumSetsPerResp.Text, 1) == false)
				{
					tabSettings.SelectedIndex = m_lDesignTab;
					ctlNumSetsPerRespondent.Focus();
					return false;
				}
			}
			else
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				MessageBox.Show("The value for \"" + lblNumSetsPerResp.Text + "\" must be greater than or equal to 1.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ctlNumSetsPerRespondent.Focus();
				return false;
			}

			// Errors in advanced fields also expand the advanced panel, because
			// RefreshShowAdvanced disables those fields while it is collapsed and they could not
			// take focus.
			if (ctlNumVersions.Text != "" && ctlNumVersions.VerifyIsNumeric(lblNumVersions.Text) == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				Exercise.DesignParams.ShowAdvanced = true;
				RefreshShowAdvanced();
				ctlNumVersions.Focus();
				return false;
			}


			if (ctlNumIterations.Text != "" && ctlNumIterations.VerifyIsNumeric(lblNumIterations.Text) == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				Exercise.DesignParams.ShowAdvanced = true;
				RefreshShowAdvanced();
				ctlNumIterations.Focus();
				return false;
			}


			if (ctlDesignSeed.Text != "" && ctlDesignSeed.VerifyIsNumeric(lblDesignSeed.Text) == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				Exercise.DesignParams.ShowAdvanced = true;
				RefreshShowAdvanced();
				ctlDesignSeed.Focus();
				return false;
			}

            // Verify question style

            if (ctlNumItemsPerSet.Text != "" && ctlNumItemsPerSet.TextAsLong == 2 && optAskBestAndWorst.Checked == true)
            {
                tabSettings.SelectedIndex = m_lFormatTab;
                MessageBox.Show("When showing only 2 items per set the \"" + fraQuestionStyle.Text + "\" should be set to Ask Best Only.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                optAskBestAndWorst.Focus();
                return false;
            }

            // The manager gets the last word on the proposed design parameters and question count.
            if (DesignCheck() == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				return false;
			}

			return true;
		}


		/// <summary>
		/// Hard checks first: the preview rules, then versions, iterations and seed each at least
		/// 1, then DesignCheck. Soft warnings follow, where Generate continues and Cancel (result
		/// 2) stops with focus on the field. Last comes consent to replace an existing design file.
		/// </summary>
		private bool VerifyCanGenerate()
		{
			string strString;

			if (VerifyCanPreview() == false)
			{
				return false;
			}

			if (ctlNumVersions.VerifyGreaterThanOrEqual(lblNumVersions.Text, 1) == false)
			{
				Exercise.DesignParams.ShowAdvanced = true;
				RefreshShowAdvanced();
				ctlNumVersions.Focus();
				return false;
			}


			if (ctlNumIterations.VerifyGreaterThanOrEqual(lblNumIterations.Text, 1) == false)
			{
				Exercise.DesignParams.ShowAdvanced = true;
				RefreshShowAdvanced();
				ctlNumIterations.Focus();
				return false;
			}


			if (ctlDesignSeed.VerifyGreaterThanOrEqual(lblDesignSeed.Text, 1) == false)
			{
				Exercise.DesignParams.ShowAdvanced = true;
				RefreshShowAdvanced();
				ctlDesignSeed.Focus();
				return false;
			}


			if (DesignCheck() == false)
			{
				return false;
			}


			string StrWarningButtons = Environment.NewLine + Environment.NewLine + "Press 'Generate' to ignore the warning and generate the design.  " + Environment.NewLine + "Press 'Cancel' to return and make changes to your settings.";

			int lNumItems = ctlNumItems.TextAsLong;
			int lNumItemsPerSet = ctlNumItemsPerSet.TextAsLong;
			int lNumSetsPerResp = ctlNumSetsPerRespondent.TextAsLong;
			int lNumVersions = ctlNumVersions.TextAsLong;

			// More than half the items in each set triggers a warning; for example 6 per set out
			// of 10 items gives 12 > 10.
			if (lNumItemsPerSet * 2 > lNumItems)
			{
				strString = "Warning: showing more than one-half the total number of items in your exercise within each set is not recommended.  There are currently " + lNumItems + " total items in your study and you are displaying " + lNumItemsPerSet + " items per set." + StrWarningButtons;
				if (CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, strString, System.Windows.Forms.MessageBoxIcon.Exclamation, "Generate", "Cancel", "", 2, null, null, 0) == 2)
				{
					ctlNumItemsPerSet.Focus();
					return false;
				}
			}

			if (lNumItemsPerSet > 6)
			{
				strString = "Warning: preliminary research suggests that displaying more than six items per set may not be optimal." + StrWarningButtons;
				if (CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, strString, System.Windows.Forms.MessageBoxIcon.Exclamation, "Generate", "Cancel", "", 2, null, null, 0) == 2)
				{
					ctlNumItemsPerSet.Focus();
					return false;
				}
			}

			// The minimum is RecommendedSets with factor 2. With 12 items and 4 per set it is
			// (24+3)/4 = 6, so 5 sets per respondent triggers the warning.
			int lRecommendedSets = RecommendedSets(2, lNumItems, lNumItemsPerSet);
			if (lNumSetsPerResp < lRecommendedSets)
			{
				strString = "Warning: with default estimation using the MaxDiff / Web System, we recommend asking a minimum of " + lRecommendedSets + " sets per respondent, based on the number of items in your exercise and number if items displayed per set." + StrWarningButtons;
				if (CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, strString, System.Windows.Forms.MessageBoxIcon.Exclamation, "Generate", "Cancel", "", 2, null, null, 0) == 2)
				{
					ctlNumSetsPerRespondent.Focus();
					return false;
				}
			}

			// Fewer than 10 versions triggers a warning, and Cancel also expands the advanced
			// panel to reach the field.
			if (lNumVersions < 10)
			{
				strString = "Warning: the number of versions is less than 10.  For computerized interviewing, we recommend many more versions.  For paper questionnaires, you’ll probably want to use eight or fewer." + StrWarningButtons;
				if (CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, strString, System.Windows.Forms.MessageBoxIcon.Exclamation, "Generate", "Cancel", "", 2, null, null, 0) == 2)
				{
					Exercise.DesignParams.ShowAdvanced = true;
					RefreshShowAdvanced();
					ctlNumVersions.Focus();
					return false;
				}
			}

			string strDesignFile = GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + Exercise.DesignFileNameSuffix;
			if (File.Exists(strDesignFile))
			{
				MaxDiffDesignFile oDesignFile = new MaxDiffDesignFile();
				// An imported design is deleted right away once the user agrees, and a new design
				// ID is taken. A generated design only needs confirmation, since generation writes
				// over it later.
				if (oDesignFile.IsImportedDesignFile(strDesignFile))
				{
                    if (MessageBox.Show("The current MaxDiff design was imported into Lighthouse Studio.  Generating a new design will invalidate the MaxDiff design file.  If you are currently fielding your survey or have already collected data using this design, we recommend that you NOT make this change.\n\nWould you like to continue and delete the MaxDiff design file?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
						return false;
					File.Delete(strDesignFile);
					Exercise.DesignParams.NewDesignID();
				}
				else
				{
                    if (MessageBox.Show("It appears that a current MaxDiff design file already exists for this exercise.\n\nWould  you like to continue and regenerate the design file?", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Preview rules: at least 3 items, and a constructed list may not ask for more items than
		/// its parent list holds. At least 2 items per set, no more per set than in total, and at
		/// least 1 set.
		/// </summary>
		private bool VerifyCanPreview()
		{
			PredefinedList oItemsList = null;

			// Verify Items tab
			if (ctlItemsList.List.ListType == Modules.EListType.Enum.PREDEFINED)
			{
				oItemsList = (PredefinedList) ctlItemsList.List;
				if (oItemsList.Count < 3)
				{
					tabSettings.SelectedIndex = m_lItemsTab;
                    MessageBox.Show(string.Format("Not enough items have been specified.  Please enter a minimum of {0} items.", 3), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					ctlItemsList.Focus();
					return false;
				}
			}

			// Verify Design tab
			if (ctlNumItems.VerifyGreaterThanOrEqual(lblNumItems.Text, 3) == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				ctlNumItems.Focus();
				return false;
			}

			// Verify list(we couldn't do it earlier, because we didn't know the items list when we were verifying the format tab)
			if (ctlItemsList.List.ListType == Modules.EListType.Enum.CONSTRUCTED)
			{
				ConstructedList oListForDesign = (ConstructedList) ctlItemsList.List;
				// The parent list is looked up by the name stored on the constructed list; a
				// missing parent blocks preview.
				oItemsList = ListManager.GetParentListByName(oListForDesign.Parent);

				if (oItemsList != null)
				{
					if (ctlNumItems.TextAsLong > oItemsList.Count)
					{
						MessageBox.Show("The value for \"" + lblNumItems.Text + "\" must be less than or equal to the number of items in the parent list of '" + oListForDesign.Name + "'." + "\n\n" + "There are " + oItemsList.Count + " items in the parent list '" + oItemsList.Name + "'.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						tabSettings.SelectedIndex = m_lDesignTab;
						ctlNumItems.Focus();
						return false;
					}
				}
				else
				{
					MessageBox.Show("The value for \"" + lblNumItems.Text + "\" must be less than or equal to the number of items in the parent list of '" + oListForDesign.Name + "'." + "\n\n" + "The parent list is currently undefined.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					tabSettings.SelectedIndex = m_lDesignTab;
					ctlNumItems.Focus();
					return false;
				}
			}

            // Number of Items Per Set is at least 2

            if (ctlNumItemsPerSet.VerifyGreaterThanOrEqual(lblNumItemsPerSet.Text, 2) == false)
            {
                tabSettings.SelectedIndex = m_lDesignTab;
                ctlNumItemsPerSet.Focus();
                return false;
            }


            // For example 5 items per set with only 4 items is refused.
            if (ctlNumItemsPerSet.TextAsLong > ctlNumItems.TextAsLong)
            {
                MessageBox.Show("The value for \"" + lblNumItemsPerSet.Text + "\" must be less than or equal to the value for \"" + lblNumItems.Text + "\".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tabSettings.SelectedIndex = m_lDesignTab;
                ctlNumItemsPerSet.Focus();
                return false;
            }


			if (ctlNumSetsPerRespondent.VerifyGreaterThanOrEqual(lblNumSetsPerResp.Text, 1) == false)
			{
				tabSettings.SelectedIndex = m_lDesignTab;
				ctlNumSetsPerRespondent.Focus();
				return false;
			}

			return true;
		}


		/// <summary>
		/// Import needs the preview rules, at least one version, and the manager's consent to drop
		/// the current design file.
		/// </summary>
		private bool VerifyCanImport()
		{
			if (VerifyCanPreview() == false)
			{
				return false;
			}

			if (ctlNumVersions.VerifyGreaterThanOrEqual(lblNumVersions.Text, 1) == false)
			{
				Exercise.DesignParams.ShowAdvanced = true;
				RefreshShowAdvanced();
				ctlNumVersions.Focus();
				return false;
			}

			if (MaxDiffManager.AllowInvalidateDesignFile(Exercise) == false)
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Builds a throwaway parameters object from the controls plus the current prohibitions, so
		/// the manager can judge the proposed settings without the exercise being changed.
		/// </summary>
		private bool DesignCheck()
		{
			MaxDiffDesignParams oDesignParams = new MaxDiffDesignParams();
			GetDesignParams(oDesignParams);
			oDesignParams.Prohibitions = Exercise.DesignParams.ProhibitionsClone;

			if (MaxDiffManager.AllowSetDesignParams(Exercise, oDesignParams) == false)
			{
				return false;
			}

			if (MaxDiffManager.AllowSetNumQuestions(Exercise, ctlNumSetsPerRespondent.TextAsLong) == false)
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Copies the design fields into the given object, using -1 for every empty field. NumItems
		/// is stored only for constructed lists; predefined lists always get -1 so the count is
		/// taken from the list when a design is generated.
		/// </summary>
		private void GetDesignParams(MaxDiffDesignParams oDesignParams)
		{
			oDesignParams.AllowLackingConnectivity = chkAllowLackingConnectivity.Checked;

			if (ctlDesignSeed.Text == "")
			{
				oDesignParams.DesignSeed = -1;
			}
			else
			{
				oDesignParams.DesignSeed = ctlDesignSeed.TextAsLong;
			}
			if (ctlItemsList.List.ListType == Modules.EListType.Enum.CONSTRUCTED)
			{
				if (ctlNumItems.Text == "")
				{
					oDesignParams.NumItems = -1;
				}
				else
				{
					oDesignParams.NumItems = ctlNumItems.TextAsLong;
				}
			}
			else
			{
				oDesignParams.NumItems = -1;
			}
			if (ctlNumItemsPerSet.Text == "")
			{
				oDesignParams.NumItemsPerSet = -1;
			}
			else
			{
				oDesignParams.NumItemsPerSet = ctlNumItemsPerSet.TextAsLong;
			}
			if (ctlNumIterations.Text == "")
			{
				oDesignParams.NumIterations = -1;
			}
			else
			{
				oDesignParams.NumIterations = ctlNumIterations.TextAsLong;
			}
			if (ctlNumVersions.Text == "")
			{
				oDesignParams.NumVersions = -1;
			}
			else
			{
				oDesignParams.NumVersions = ctlNumVersions.TextAsLong;
			}
		}

        /// <summary>
        /// Enables the indirect settings from the use indirect option and warns about too many items per set
        /// </summary>
        private void chkUseIndirect_Click(object sender, EventArgs e)
        {
            // The indirect Settings button is usable only while the dual-response option is
            // checked.
            cmdIndirectSettings.Enabled = chkUseIndirect.Checked;

            // Alert user if they are using the Dual-Response Indirect Method
            // with more than 4 Items Per Set.
            if (chkUseIndirect.Checked && (ctlNumItemsPerSet.TextAsLong > 4))
            {
                // Warning message box.
                MessageBox.Show("Warning: it is not recommended to use the Anchored Scaling (Dual-Response Indirect Method) with MaxDiff questionnaires that display more than 4 items per set.  Displaying more than 4 items per set leads to an increase in responses of \"Only some of these are important\" which provides weak information for anchoring the scores to the threshold.", "Lighthouse Studio", 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }


        private void cmdIndirectSettings_Click(object sender, EventArgs e)
        {

            // The child form starts from the exercise's current indirect texts and formatting,
            // which are copied back only on OK.
            using (var frm = new dlgMaxDiffLouviereSettings() { Responses = Exercise.IndirectResponses, QuestionText = Exercise.IndirectQuestionText, ResponsesFormatting = Exercise.ResponsesFormatting })
            {
                if (System.Windows.Forms.DialogResult.OK == JintMethods.ShowDialog(frm, null))
                {
                    Exercise.IndirectQuestionText = frm.QuestionText;
                    Exercise.IndirectResponses = frm.Responses;
                    Exercise.ResponsesFormatting = frm.ResponsesFormatting;
                }
            }
        }

        /// <summary>
        /// Runs on every text change, including changes made in code, so typing "5" or setting the
        /// field to 6 while the option is checked shows the warning again.
        /// </summary>
        private void ctlNumItemsPerSet_TextChanged(object sender, EventArgs e)
        {

            // Alert user if they are using the Dual-Response Indirect Method
            // with more than 4 Items Per Set.
            if (chkUseIndirect.Checked && ctlNumItemsPerSet.TextAsLong > 4)
            {
                // Warning message box.
                MessageBox.Show("Warning: it is not recommended to use the Anchored Scaling (Dual-Response Indirect Method) with MaxDiff questionnaires that display more than 4 items per set.  Displaying more than 4 items per set leads to an increase in responses of \"Only some of these are important\" which provides weak information for anchoring the scores to the threshold.", "Lighthouse Studio", 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void lnkHelpAnchoredScaling_LinkClicked(object sender, EventArgs e)
        {
            // Opens a fixed help topic rather than the current tab's topic.
            HelpProvider.ShowHelpTopic("Anchored_MaxDiff");
        }

        #region Generated Code 

		public IEnumerable<IJintControl> GetControls()
		{
			// Returns null, so no controls are offered through this interface.
			return null;
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			// The designer's component container, which holds the tooltip, is disposed only on an
			// explicit Dispose; the base class disposes the child controls.
			if (Disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

        /// <summary>
        /// Container that owns ToolTipMain, created first in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.Button cmdRename;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader1;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader2;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlFooter;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlBestLabel;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlWorstLabel;
        private BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlItemsHeaderLabel;
        private BRASATEC.ZaldeVia.Controls.FormatEditor ctlItemFormat;
        private System.Windows.Forms.GroupBox fraItemFormat;
        private BRASATEC.ZaldeVia.Controls.QuestionListManager ctlItemsList;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlBestBGColor;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlWorstBgColor;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor1;
        private BRASATEC.ZaldeVia.Controls.ColorPicker ctlAltColor2;
        private System.Windows.Forms.GroupBox fraQuestColors;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestWidth;
        private System.Windows.Forms.ComboBox cboTaskAlign;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlItemsColWidth;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlTaskBorder;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlTaskWidth;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlCellPadding;
        private System.Windows.Forms.Label lblCellPadding;
        private System.Windows.Forms.Label lblTaskWidth;
        private System.Windows.Forms.Label lblQuestWidth;
        private System.Windows.Forms.Label lblItemsColWidth;
        private System.Windows.Forms.Label lblTaskAlign;
        private System.Windows.Forms.Label lblTaskBorder;
        private System.Windows.Forms.GroupBox fraQuestFormat;
        /// <summary>
        /// Style preview pictures; InitializepicMaxDiffBestAndWorstStyle and
        /// InitializepicMaxDiffBestOnlyStyle pair them with captions, and
        /// RefreshQuestionStylePreview decides which one is visible.
        /// </summary>
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_0;
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_7;
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_6;
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_5;
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_4;
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_3;
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_2;
        private System.Windows.Forms.PictureBox _picMaxDiffBestAndWorstStyle_1;
        private System.Windows.Forms.PictureBox _picMaxDiffBestOnlyStyle_2;
        private System.Windows.Forms.PictureBox _picMaxDiffBestOnlyStyle_1;
        private System.Windows.Forms.PictureBox _picMaxDiffBestOnlyStyle_0;
        private System.Windows.Forms.RadioButton optAskBestOnly;
        private System.Windows.Forms.RadioButton optAskBestAndWorst;
        private System.Windows.Forms.ComboBox cboQuestionStyle;
        private System.Windows.Forms.GroupBox fraQuestionStyle;
        private System.Windows.Forms.Label lblDesignHelp;
        private System.Windows.Forms.GroupBox fraHelp;
        private System.Windows.Forms.Button cmdTestDesign;
        private System.Windows.Forms.Button cmdExportDesign;
        private System.Windows.Forms.CheckBox chkIgnoreFirstRow;
        private System.Windows.Forms.Button cmdImportDesign;
        private System.Windows.Forms.Label Line4;
        private System.Windows.Forms.Label Line3;
        private System.Windows.Forms.Label Line2;
        private System.Windows.Forms.Label Line1;
        private System.Windows.Forms.Label lblImportExportHelp;
        private System.Windows.Forms.Label lblImportNote;
        private System.Windows.Forms.GroupBox fraImportDesign;
        private System.Windows.Forms.Button cmdGenerateDesign;
        private System.Windows.Forms.Button cmdShowAdvanced;
        private System.Windows.Forms.CheckBox chkAllowLackingConnectivity;
        private System.Windows.Forms.Button cmdProhibitions;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlNumItems;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlNumItemsPerSet;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlNumSetsPerRespondent;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlNumVersions;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlNumIterations;
        private BRASATEC.ZaldeVia.Components.NumericTextBox ctlDesignSeed;
        private System.Windows.Forms.Label lblProhibitions;
        private System.Windows.Forms.Label lblNumIterations;
        private System.Windows.Forms.Label lblDesignSeed;
        private System.Windows.Forms.Label lblNumVersions;
        private System.Windows.Forms.Label lblNumSetsPerResp;
        private System.Windows.Forms.Label lblNumItemsPerSet;
        private System.Windows.Forms.Label lblNumItems;
        private System.Windows.Forms.GroupBox fraDesignSettings;
        private System.Windows.Forms.Label lblSkipLogic;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdPreview;
        private System.Windows.Forms.TabPage _tabSettings_Tab1;
        private System.Windows.Forms.TabPage _tabSettings_Tab2;
        private System.Windows.Forms.TabPage _tabSettings_Tab3;
        private System.Windows.Forms.TabPage _tabSettings_Tab4;
        private System.Windows.Forms.TabPage _tabSettings_Tab5;
        private System.Windows.Forms.TabPage _tabSettings_Tab6;
        private System.Windows.Forms.TabControl tabSettings;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.GroupBox fraLouviere;
        private System.Windows.Forms.CheckBox chkUseIndirect;
        private System.Windows.Forms.Button cmdIndirectSettings;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel lnkHelpAnchoredScaling;

		/// <summary>
		/// Builds and lays out every control and wires its event handlers. optAskBestAndWorst
		/// starts checked, chkIgnoreFirstRow starts checked, and the numeric fields start at "0",
		/// which dlgMaxDiff_Load relies on when a stored value is -1.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgMaxDiff));
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            cmdAdvanced = new System.Windows.Forms.Button();
            cmdRename = new System.Windows.Forms.Button();
            fraItemFormat = new System.Windows.Forms.GroupBox();
            ctlItemFormat = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            fraQuestColors = new System.Windows.Forms.GroupBox();
            ctlBestBGColor = new Controls.ColorPicker();
            ctlWorstBgColor = new Controls.ColorPicker();
            ctlAltColor1 = new Controls.ColorPicker();
            ctlAltColor2 = new Controls.ColorPicker();
            fraQuestFormat = new System.Windows.Forms.GroupBox();
            ctlQuestWidth = new Components.NumericTextBox();
            cboTaskAlign = new System.Windows.Forms.ComboBox();
            ctlItemsColWidth = new Components.NumericTextBox();
            ctlTaskBorder = new Components.NumericTextBox();
            ctlTaskWidth = new Components.NumericTextBox();
            ctlCellPadding = new Components.NumericTextBox();
            lblCellPadding = new System.Windows.Forms.Label();
            lblTaskWidth = new System.Windows.Forms.Label();
            lblQuestWidth = new System.Windows.Forms.Label();
            lblItemsColWidth = new System.Windows.Forms.Label();
            lblTaskAlign = new System.Windows.Forms.Label();
            lblTaskBorder = new System.Windows.Forms.Label();
            fraQuestionStyle = new System.Windows.Forms.GroupBox();
            _picMaxDiffBestAndWorstStyle_0 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestAndWorstStyle_7 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestAndWorstStyle_6 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestAndWorstStyle_5 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestAndWorstStyle_4 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestAndWorstStyle_3 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestAndWorstStyle_2 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestAndWorstStyle_1 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestOnlyStyle_2 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestOnlyStyle_1 = new System.Windows.Forms.PictureBox();
            _picMaxDiffBestOnlyStyle_0 = new System.Windows.Forms.PictureBox();
            optAskBestOnly = new System.Windows.Forms.RadioButton();
            optAskBestAndWorst = new System.Windows.Forms.RadioButton();
            cboQuestionStyle = new System.Windows.Forms.ComboBox();
            fraHelp = new System.Windows.Forms.GroupBox();
            lblDesignHelp = new System.Windows.Forms.Label();
            cmdTestDesign = new System.Windows.Forms.Button();
            fraImportDesign = new System.Windows.Forms.GroupBox();
            Line4 = new System.Windows.Forms.Label();
            Line2 = new System.Windows.Forms.Label();
            cmdExportDesign = new System.Windows.Forms.Button();
            chkIgnoreFirstRow = new System.Windows.Forms.CheckBox();
            cmdImportDesign = new System.Windows.Forms.Button();
            Line3 = new System.Windows.Forms.Label();
            Line1 = new System.Windows.Forms.Label();
            lblImportExportHelp = new System.Windows.Forms.Label();
            lblImportNote = new System.Windows.Forms.Label();
            cmdGenerateDesign = new System.Windows.Forms.Button();
            fraDesignSettings = new System.Windows.Forms.GroupBox();
            cmdShowAdvanced = new System.Windows.Forms.Button();
            chkAllowLackingConnectivity = new System.Windows.Forms.CheckBox();
            cmdProhibitions = new System.Windows.Forms.Button();
            ctlNumItems = new Components.NumericTextBox();
            ctlNumItemsPerSet = new Components.NumericTextBox();
            ctlNumSetsPerRespondent = new Components.NumericTextBox();
            ctlNumVersions = new Components.NumericTextBox();
            ctlNumIterations = new Components.NumericTextBox();
            ctlDesignSeed = new Components.NumericTextBox();
            lblProhibitions = new System.Windows.Forms.Label();
            lblNumIterations = new System.Windows.Forms.Label();
            lblDesignSeed = new System.Windows.Forms.Label();
            lblNumVersions = new System.Windows.Forms.Label();
            lblNumSetsPerResp = new System.Windows.Forms.Label();
            lblNumItemsPerSet = new System.Windows.Forms.Label();
            lblNumItems = new System.Windows.Forms.Label();
            lblSkipLogic = new System.Windows.Forms.Label();
            cmdCancel = new System.Windows.Forms.Button();
            cmdOK = new System.Windows.Forms.Button();
            cmdPreview = new System.Windows.Forms.Button();
            tabSettings = new System.Windows.Forms.TabControl();
            _tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            ctlHeader1 = new Controls.FormattedTextEditor();
            ctlHeader2 = new Controls.FormattedTextEditor();
            ctlFooter = new Controls.FormattedTextEditor();
            _tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            ctlBestLabel = new Controls.FormattedTextEditor();
            ctlWorstLabel = new Controls.FormattedTextEditor();
            ctlItemsHeaderLabel = new Controls.FormattedTextEditor();
            _tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            ctlItemsList = new Controls.QuestionListManager();
            _tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            groupBox1 = new System.Windows.Forms.GroupBox();
            lnkHelpAnchoredScaling = new System.Windows.Forms.LinkLabel();
            label2 = new System.Windows.Forms.Label();
            fraLouviere = new System.Windows.Forms.GroupBox();
            cmdIndirectSettings = new System.Windows.Forms.Button();
            chkUseIndirect = new System.Windows.Forms.CheckBox();
            _tabSettings_Tab5 = new System.Windows.Forms.TabPage();
            _tabSettings_Tab6 = new System.Windows.Forms.TabPage();
            lblNote = new System.Windows.Forms.Label();
            fraItemFormat.SuspendLayout();
            fraQuestColors.SuspendLayout();
            fraQuestFormat.SuspendLayout();
            fraQuestionStyle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_0).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_0).BeginInit();
            fraHelp.SuspendLayout();
            fraImportDesign.SuspendLayout();
            fraDesignSettings.SuspendLayout();
            tabSettings.SuspendLayout();
            _tabSettings_Tab1.SuspendLayout();
            _tabSettings_Tab2.SuspendLayout();
            _tabSettings_Tab3.SuspendLayout();
            _tabSettings_Tab4.SuspendLayout();
            groupBox1.SuspendLayout();
            fraLouviere.SuspendLayout();
            _tabSettings_Tab5.SuspendLayout();
            _tabSettings_Tab6.SuspendLayout();
            SuspendLayout();
            // cmdAdvanced
            cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdAdvanced.Location = new System.Drawing.Point(104, 544);
            cmdAdvanced.Name = "cmdAdvanced";
            cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            cmdAdvanced.TabIndex = 2;
            cmdAdvanced.Text = "&Advanced...";
            cmdAdvanced.UseVisualStyleBackColor = true;
            cmdAdvanced.Click += new System.EventHandler(cmdAdvanced_Click);
            // cmdRename
            cmdRename.BackColor = System.Drawing.SystemColors.Control;
            cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdRename.Location = new System.Drawing.Point(8, 544);
            cmdRename.Name = "cmdRename";
            cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdRename.Size = new System.Drawing.Size(89, 25);
            cmdRename.TabIndex = 1;
            cmdRename.Text = "&Rename";
            cmdRename.UseVisualStyleBackColor = true;
            cmdRename.Click += new System.EventHandler(cmdRename_Click);
            // fraItemFormat
            fraItemFormat.Controls.Add(ctlItemFormat);
            fraItemFormat.Location = new System.Drawing.Point(429, 164);
            fraItemFormat.Name = "fraItemFormat";
            fraItemFormat.Size = new System.Drawing.Size(337, 73);
            fraItemFormat.TabIndex = 1;
            fraItemFormat.TabStop = false;
            fraItemFormat.Text = "Item Format";
            // ctlItemFormat
            ctlItemFormat.AutoSize = true;
            ctlItemFormat.Location = new System.Drawing.Point(24, 24);
            ctlItemFormat.Name = "ctlItemFormat";
            ctlItemFormat.ShowLabel = false;
            ctlItemFormat.Size = new System.Drawing.Size(33, 33);
            ctlItemFormat.TabIndex = 0;
            // fraQuestColors
            fraQuestColors.Controls.Add(ctlBestBGColor);
            fraQuestColors.Controls.Add(ctlWorstBgColor);
            fraQuestColors.Controls.Add(ctlAltColor1);
            fraQuestColors.Controls.Add(ctlAltColor2);
            fraQuestColors.Location = new System.Drawing.Point(389, 205);
            fraQuestColors.Name = "fraQuestColors";
            fraQuestColors.Size = new System.Drawing.Size(377, 178);
            fraQuestColors.TabIndex = 2;
            fraQuestColors.TabStop = false;
            fraQuestColors.Text = "Question Colors";
            // ctlBestBGColor
            ctlBestBGColor.AutoSize = true;
            ctlBestBGColor.Caption = "Best Background Color";
            ctlBestBGColor.Color = "";
            ctlBestBGColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlBestBGColor.Location = new System.Drawing.Point(18, 22);
            ctlBestBGColor.Name = "ctlBestBGColor";
            ctlBestBGColor.Size = new System.Drawing.Size(243, 29);
            ctlBestBGColor.TabIndex = 0;
            // ctlWorstBgColor
            ctlWorstBgColor.AutoSize = true;
            ctlWorstBgColor.Caption = "Worst Background Color";
            ctlWorstBgColor.Color = "";
            ctlWorstBgColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlWorstBgColor.Location = new System.Drawing.Point(18, 59);
            ctlWorstBgColor.Name = "ctlWorstBgColor";
            ctlWorstBgColor.Size = new System.Drawing.Size(243, 29);
            ctlWorstBgColor.TabIndex = 1;
            // ctlAltColor1
            ctlAltColor1.AutoSize = true;
            ctlAltColor1.Caption = "Alternating Color #1";
            ctlAltColor1.Color = "";
            ctlAltColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlAltColor1.Location = new System.Drawing.Point(18, 95);
            ctlAltColor1.Name = "ctlAltColor1";
            ctlAltColor1.Size = new System.Drawing.Size(243, 29);
            ctlAltColor1.TabIndex = 2;
            // ctlAltColor2
            ctlAltColor2.AutoSize = true;
            ctlAltColor2.Caption = "Alternating Color #2";
            ctlAltColor2.Color = "";
            ctlAltColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlAltColor2.Location = new System.Drawing.Point(18, 133);
            ctlAltColor2.Name = "ctlAltColor2";
            ctlAltColor2.Size = new System.Drawing.Size(243, 29);
            ctlAltColor2.TabIndex = 3;
            // fraQuestFormat
            fraQuestFormat.Controls.Add(ctlQuestWidth);
            fraQuestFormat.Controls.Add(cboTaskAlign);
            fraQuestFormat.Controls.Add(ctlItemsColWidth);
            fraQuestFormat.Controls.Add(ctlTaskBorder);
            fraQuestFormat.Controls.Add(ctlTaskWidth);
            fraQuestFormat.Controls.Add(ctlCellPadding);
            fraQuestFormat.Controls.Add(lblCellPadding);
            fraQuestFormat.Controls.Add(lblTaskWidth);
            fraQuestFormat.Controls.Add(lblQuestWidth);
            fraQuestFormat.Controls.Add(lblItemsColWidth);
            fraQuestFormat.Controls.Add(lblTaskAlign);
            fraQuestFormat.Controls.Add(lblTaskBorder);
            fraQuestFormat.Location = new System.Drawing.Point(3, 205);
            fraQuestFormat.Name = "fraQuestFormat";
            fraQuestFormat.Size = new System.Drawing.Size(380, 178);
            fraQuestFormat.TabIndex = 1;
            fraQuestFormat.TabStop = false;
            fraQuestFormat.Text = "Question Format";
            // ctlQuestWidth
            ctlQuestWidth.Location = new System.Drawing.Point(218, 19);
            ctlQuestWidth.MaxLength = 4;
            ctlQuestWidth.Name = "ctlQuestWidth";
            ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            ctlQuestWidth.TabIndex = 0;
            ctlQuestWidth.Text = "0";
            // cboTaskAlign
            cboTaskAlign.BackColor = System.Drawing.SystemColors.Window;
            cboTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            cboTaskAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboTaskAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            cboTaskAlign.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            cboTaskAlign.Location = new System.Drawing.Point(218, 149);
            cboTaskAlign.Name = "cboTaskAlign";
            cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cboTaskAlign.Size = new System.Drawing.Size(65, 21);
            cboTaskAlign.TabIndex = 5;
            // ctlItemsColWidth
            ctlItemsColWidth.Location = new System.Drawing.Point(218, 97);
            ctlItemsColWidth.MaxLength = 3;
            ctlItemsColWidth.Name = "ctlItemsColWidth";
            ctlItemsColWidth.Size = new System.Drawing.Size(41, 20);
            ctlItemsColWidth.TabIndex = 3;
            ctlItemsColWidth.Text = "0";
            // ctlTaskBorder
            ctlTaskBorder.Location = new System.Drawing.Point(218, 71);
            ctlTaskBorder.MaxLength = 4;
            ctlTaskBorder.Name = "ctlTaskBorder";
            ctlTaskBorder.Size = new System.Drawing.Size(41, 20);
            ctlTaskBorder.TabIndex = 2;
            ctlTaskBorder.Text = "0";
            // ctlTaskWidth
            ctlTaskWidth.Location = new System.Drawing.Point(218, 44);
            ctlTaskWidth.MaxLength = 4;
            ctlTaskWidth.Name = "ctlTaskWidth";
            ctlTaskWidth.Size = new System.Drawing.Size(41, 20);
            ctlTaskWidth.TabIndex = 1;
            ctlTaskWidth.Text = "0";
            // ctlCellPadding
            ctlCellPadding.Location = new System.Drawing.Point(218, 123);
            ctlCellPadding.MaxLength = 4;
            ctlCellPadding.Name = "ctlCellPadding";
            ctlCellPadding.Size = new System.Drawing.Size(41, 20);
            ctlCellPadding.TabIndex = 4;
            ctlCellPadding.Text = "0";
            // lblCellPadding
            lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            lblCellPadding.Location = new System.Drawing.Point(35, 126);
            lblCellPadding.Name = "lblCellPadding";
            lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblCellPadding.Size = new System.Drawing.Size(177, 17);
            lblCellPadding.TabIndex = 8;
            lblCellPadding.Text = "Cell Padding (pixels)";
            lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblTaskWidth
            lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            lblTaskWidth.Cursor = System.Windows.Forms.Cursors.Default;
            lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblTaskWidth.Location = new System.Drawing.Point(35, 47);
            lblTaskWidth.Name = "lblTaskWidth";
            lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblTaskWidth.Size = new System.Drawing.Size(177, 17);
            lblTaskWidth.TabIndex = 2;
            lblTaskWidth.Text = "Task Width (pixels)";
            lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblQuestWidth
            lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
            lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
            lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblQuestWidth.Location = new System.Drawing.Point(35, 22);
            lblQuestWidth.Name = "lblQuestWidth";
            lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblQuestWidth.Size = new System.Drawing.Size(177, 17);
            lblQuestWidth.TabIndex = 0;
            lblQuestWidth.Text = "Question Width (pixels)";
            lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblItemsColWidth
            lblItemsColWidth.BackColor = System.Drawing.SystemColors.Control;
            lblItemsColWidth.Cursor = System.Windows.Forms.Cursors.Default;
            lblItemsColWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblItemsColWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblItemsColWidth.Location = new System.Drawing.Point(35, 100);
            lblItemsColWidth.Name = "lblItemsColWidth";
            lblItemsColWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblItemsColWidth.Size = new System.Drawing.Size(177, 17);
            lblItemsColWidth.TabIndex = 6;
            lblItemsColWidth.Text = "Width of Items Column (%)";
            lblItemsColWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblTaskAlign
            lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            lblTaskAlign.Location = new System.Drawing.Point(35, 152);
            lblTaskAlign.Name = "lblTaskAlign";
            lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblTaskAlign.Size = new System.Drawing.Size(177, 17);
            lblTaskAlign.TabIndex = 10;
            lblTaskAlign.Text = "Task Alignment";
            lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblTaskBorder
            lblTaskBorder.BackColor = System.Drawing.SystemColors.Control;
            lblTaskBorder.Cursor = System.Windows.Forms.Cursors.Default;
            lblTaskBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblTaskBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            lblTaskBorder.Location = new System.Drawing.Point(35, 74);
            lblTaskBorder.Name = "lblTaskBorder";
            lblTaskBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblTaskBorder.Size = new System.Drawing.Size(177, 17);
            lblTaskBorder.TabIndex = 4;
            lblTaskBorder.Text = "Task Border (pixels)";
            lblTaskBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // fraQuestionStyle
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_0);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_7);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_6);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_5);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_4);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_3);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_2);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestAndWorstStyle_1);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestOnlyStyle_2);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestOnlyStyle_1);
            fraQuestionStyle.Controls.Add(_picMaxDiffBestOnlyStyle_0);
            fraQuestionStyle.Controls.Add(optAskBestOnly);
            fraQuestionStyle.Controls.Add(optAskBestAndWorst);
            fraQuestionStyle.Controls.Add(cboQuestionStyle);
            fraQuestionStyle.Location = new System.Drawing.Point(3, 3);
            fraQuestionStyle.Name = "fraQuestionStyle";
            fraQuestionStyle.Size = new System.Drawing.Size(763, 193);
            fraQuestionStyle.TabIndex = 0;
            fraQuestionStyle.TabStop = false;
            fraQuestionStyle.Text = "Question Style";
            // _picMaxDiffBestAndWorstStyle_0
            _picMaxDiffBestAndWorstStyle_0.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_0.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_0.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_0.Image");
            _picMaxDiffBestAndWorstStyle_0.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_0.Name = "_picMaxDiffBestAndWorstStyle_0";
            _picMaxDiffBestAndWorstStyle_0.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_0.TabIndex = 46;
            _picMaxDiffBestAndWorstStyle_0.TabStop = false;
            // _picMaxDiffBestAndWorstStyle_7
            _picMaxDiffBestAndWorstStyle_7.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_7.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_7.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_7.Image");
            _picMaxDiffBestAndWorstStyle_7.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_7.Name = "_picMaxDiffBestAndWorstStyle_7";
            _picMaxDiffBestAndWorstStyle_7.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_7.TabIndex = 56;
            _picMaxDiffBestAndWorstStyle_7.TabStop = false;
            // _picMaxDiffBestAndWorstStyle_6
            _picMaxDiffBestAndWorstStyle_6.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_6.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_6.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_6.Image");
            _picMaxDiffBestAndWorstStyle_6.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_6.Name = "_picMaxDiffBestAndWorstStyle_6";
            _picMaxDiffBestAndWorstStyle_6.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_6.TabIndex = 55;
            _picMaxDiffBestAndWorstStyle_6.TabStop = false;
            // _picMaxDiffBestAndWorstStyle_5
            _picMaxDiffBestAndWorstStyle_5.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_5.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_5.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_5.Image");
            _picMaxDiffBestAndWorstStyle_5.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_5.Name = "_picMaxDiffBestAndWorstStyle_5";
            _picMaxDiffBestAndWorstStyle_5.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_5.TabIndex = 54;
            _picMaxDiffBestAndWorstStyle_5.TabStop = false;
            // _picMaxDiffBestAndWorstStyle_4
            _picMaxDiffBestAndWorstStyle_4.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_4.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_4.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_4.Image");
            _picMaxDiffBestAndWorstStyle_4.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_4.Name = "_picMaxDiffBestAndWorstStyle_4";
            _picMaxDiffBestAndWorstStyle_4.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_4.TabIndex = 50;
            _picMaxDiffBestAndWorstStyle_4.TabStop = false;
            // _picMaxDiffBestAndWorstStyle_3
            _picMaxDiffBestAndWorstStyle_3.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_3.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_3.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_3.Image");
            _picMaxDiffBestAndWorstStyle_3.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_3.Name = "_picMaxDiffBestAndWorstStyle_3";
            _picMaxDiffBestAndWorstStyle_3.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_3.TabIndex = 49;
            _picMaxDiffBestAndWorstStyle_3.TabStop = false;
            // _picMaxDiffBestAndWorstStyle_2
            _picMaxDiffBestAndWorstStyle_2.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_2.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_2.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_2.Image");
            _picMaxDiffBestAndWorstStyle_2.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_2.Name = "_picMaxDiffBestAndWorstStyle_2";
            _picMaxDiffBestAndWorstStyle_2.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_2.TabIndex = 48;
            _picMaxDiffBestAndWorstStyle_2.TabStop = false;
            // _picMaxDiffBestAndWorstStyle_1
            _picMaxDiffBestAndWorstStyle_1.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestAndWorstStyle_1.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestAndWorstStyle_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestAndWorstStyle_1.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestAndWorstStyle_1.Image");
            _picMaxDiffBestAndWorstStyle_1.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestAndWorstStyle_1.Name = "_picMaxDiffBestAndWorstStyle_1";
            _picMaxDiffBestAndWorstStyle_1.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestAndWorstStyle_1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestAndWorstStyle_1.TabIndex = 47;
            _picMaxDiffBestAndWorstStyle_1.TabStop = false;
            // _picMaxDiffBestOnlyStyle_2
            _picMaxDiffBestOnlyStyle_2.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestOnlyStyle_2.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestOnlyStyle_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestOnlyStyle_2.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestOnlyStyle_2.Image");
            _picMaxDiffBestOnlyStyle_2.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestOnlyStyle_2.Name = "_picMaxDiffBestOnlyStyle_2";
            _picMaxDiffBestOnlyStyle_2.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestOnlyStyle_2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestOnlyStyle_2.TabIndex = 53;
            _picMaxDiffBestOnlyStyle_2.TabStop = false;
            // _picMaxDiffBestOnlyStyle_1
            _picMaxDiffBestOnlyStyle_1.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestOnlyStyle_1.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestOnlyStyle_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestOnlyStyle_1.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestOnlyStyle_1.Image");
            _picMaxDiffBestOnlyStyle_1.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestOnlyStyle_1.Name = "_picMaxDiffBestOnlyStyle_1";
            _picMaxDiffBestOnlyStyle_1.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestOnlyStyle_1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestOnlyStyle_1.TabIndex = 52;
            _picMaxDiffBestOnlyStyle_1.TabStop = false;
            // _picMaxDiffBestOnlyStyle_0
            _picMaxDiffBestOnlyStyle_0.BackColor = System.Drawing.SystemColors.Control;
            _picMaxDiffBestOnlyStyle_0.Cursor = System.Windows.Forms.Cursors.Default;
            _picMaxDiffBestOnlyStyle_0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _picMaxDiffBestOnlyStyle_0.Image = (System.Drawing.Image)resources.GetObject("_picMaxDiffBestOnlyStyle_0.Image");
            _picMaxDiffBestOnlyStyle_0.Location = new System.Drawing.Point(208, 24);
            _picMaxDiffBestOnlyStyle_0.Name = "_picMaxDiffBestOnlyStyle_0";
            _picMaxDiffBestOnlyStyle_0.Size = new System.Drawing.Size(536, 160);
            _picMaxDiffBestOnlyStyle_0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _picMaxDiffBestOnlyStyle_0.TabIndex = 51;
            _picMaxDiffBestOnlyStyle_0.TabStop = false;
            // optAskBestOnly
            optAskBestOnly.BackColor = System.Drawing.SystemColors.Control;
            optAskBestOnly.Cursor = System.Windows.Forms.Cursors.Default;
            optAskBestOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            optAskBestOnly.ForeColor = System.Drawing.SystemColors.ControlText;
            optAskBestOnly.Location = new System.Drawing.Point(40, 50);
            optAskBestOnly.Name = "optAskBestOnly";
            optAskBestOnly.RightToLeft = System.Windows.Forms.RightToLeft.No;
            optAskBestOnly.Size = new System.Drawing.Size(137, 17);
            optAskBestOnly.TabIndex = 1;
            optAskBestOnly.TabStop = true;
            optAskBestOnly.Text = "Ask \"Best\" Only";
            optAskBestOnly.UseVisualStyleBackColor = true;
            optAskBestOnly.CheckedChanged += new System.EventHandler(optAskBestOnly_CheckedChanged);
            // optAskBestAndWorst
            optAskBestAndWorst.BackColor = System.Drawing.SystemColors.Control;
            optAskBestAndWorst.Checked = true;
            optAskBestAndWorst.Cursor = System.Windows.Forms.Cursors.Default;
            optAskBestAndWorst.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            optAskBestAndWorst.ForeColor = System.Drawing.SystemColors.ControlText;
            optAskBestAndWorst.Location = new System.Drawing.Point(40, 24);
            optAskBestAndWorst.Name = "optAskBestAndWorst";
            optAskBestAndWorst.RightToLeft = System.Windows.Forms.RightToLeft.No;
            optAskBestAndWorst.Size = new System.Drawing.Size(139, 17);
            optAskBestAndWorst.TabIndex = 0;
            optAskBestAndWorst.TabStop = true;
            optAskBestAndWorst.Text = "Ask \"Best\" and \"Worst\"";
            optAskBestAndWorst.UseVisualStyleBackColor = true;
            optAskBestAndWorst.CheckedChanged += new System.EventHandler(optAskBestAndWorst_CheckedChanged);
            // cboQuestionStyle
            cboQuestionStyle.BackColor = System.Drawing.SystemColors.Window;
            cboQuestionStyle.Cursor = System.Windows.Forms.Cursors.Default;
            cboQuestionStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboQuestionStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboQuestionStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            cboQuestionStyle.Location = new System.Drawing.Point(40, 82);
            cboQuestionStyle.Name = "cboQuestionStyle";
            cboQuestionStyle.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cboQuestionStyle.Size = new System.Drawing.Size(147, 21);
            cboQuestionStyle.TabIndex = 2;
            cboQuestionStyle.SelectedIndexChanged += new System.EventHandler(cboQuestionStyle_SelectedIndexChanged);
            // fraHelp
            fraHelp.Controls.Add(lblDesignHelp);
            fraHelp.Location = new System.Drawing.Point(411, 15);
            fraHelp.Name = "fraHelp";
            fraHelp.Size = new System.Drawing.Size(337, 169);
            fraHelp.TabIndex = 3;
            fraHelp.TabStop = false;
            fraHelp.Text = "Design Settings Help";
            // lblDesignHelp
            lblDesignHelp.BackColor = System.Drawing.SystemColors.Control;
            lblDesignHelp.Cursor = System.Windows.Forms.Cursors.Default;
            lblDesignHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblDesignHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            lblDesignHelp.Location = new System.Drawing.Point(16, 16);
            lblDesignHelp.Name = "lblDesignHelp";
            lblDesignHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblDesignHelp.Size = new System.Drawing.Size(313, 145);
            lblDesignHelp.TabIndex = 0;
            lblDesignHelp.Text = "Help for Design Settings will be displayed here as the settings are selected.";
            // cmdTestDesign
            cmdTestDesign.BackColor = System.Drawing.SystemColors.Control;
            cmdTestDesign.Cursor = System.Windows.Forms.Cursors.Default;
            cmdTestDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdTestDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdTestDesign.Location = new System.Drawing.Point(195, 455);
            cmdTestDesign.Name = "cmdTestDesign";
            cmdTestDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdTestDesign.Size = new System.Drawing.Size(113, 25);
            cmdTestDesign.TabIndex = 1;
            cmdTestDesign.Text = "Test Design";
            cmdTestDesign.UseVisualStyleBackColor = true;
            cmdTestDesign.Click += new System.EventHandler(cmdTestDesign_Click);
            // fraImportDesign
            fraImportDesign.Controls.Add(Line4);
            fraImportDesign.Controls.Add(Line2);
            fraImportDesign.Controls.Add(cmdExportDesign);
            fraImportDesign.Controls.Add(chkIgnoreFirstRow);
            fraImportDesign.Controls.Add(cmdImportDesign);
            fraImportDesign.Controls.Add(Line3);
            fraImportDesign.Controls.Add(Line1);
            fraImportDesign.Controls.Add(lblImportExportHelp);
            fraImportDesign.Controls.Add(lblImportNote);
            fraImportDesign.Location = new System.Drawing.Point(411, 191);
            fraImportDesign.Name = "fraImportDesign";
            fraImportDesign.Size = new System.Drawing.Size(337, 233);
            fraImportDesign.TabIndex = 2;
            fraImportDesign.TabStop = false;
            fraImportDesign.Text = "Import / Export Design";
            // Line4
            Line4.BackColor = System.Drawing.SystemColors.ControlLight;
            Line4.Enabled = false;
            Line4.Location = new System.Drawing.Point(24, 177);
            Line4.Name = "Line4";
            Line4.Size = new System.Drawing.Size(288, 1);
            Line4.TabIndex = 6;
            // Line2
            Line2.BackColor = System.Drawing.SystemColors.ControlLight;
            Line2.Enabled = false;
            Line2.Location = new System.Drawing.Point(24, 121);
            Line2.Name = "Line2";
            Line2.Size = new System.Drawing.Size(288, 1);
            Line2.TabIndex = 3;
            // cmdExportDesign
            cmdExportDesign.BackColor = System.Drawing.SystemColors.Control;
            cmdExportDesign.Cursor = System.Windows.Forms.Cursors.Default;
            cmdExportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdExportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdExportDesign.Location = new System.Drawing.Point(112, 136);
            cmdExportDesign.Name = "cmdExportDesign";
            cmdExportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdExportDesign.Size = new System.Drawing.Size(113, 25);
            cmdExportDesign.TabIndex = 3;
            cmdExportDesign.Text = "Export Design...";
            cmdExportDesign.UseVisualStyleBackColor = true;
            cmdExportDesign.Click += new System.EventHandler(cmdExportDesign_Click);
            // chkIgnoreFirstRow
            chkIgnoreFirstRow.BackColor = System.Drawing.SystemColors.Control;
            chkIgnoreFirstRow.Checked = true;
            chkIgnoreFirstRow.CheckState = System.Windows.Forms.CheckState.Checked;
            chkIgnoreFirstRow.Cursor = System.Windows.Forms.Cursors.Default;
            chkIgnoreFirstRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            chkIgnoreFirstRow.ForeColor = System.Drawing.SystemColors.ControlText;
            chkIgnoreFirstRow.Location = new System.Drawing.Point(24, 56);
            chkIgnoreFirstRow.Name = "chkIgnoreFirstRow";
            chkIgnoreFirstRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkIgnoreFirstRow.Size = new System.Drawing.Size(305, 17);
            chkIgnoreFirstRow.TabIndex = 1;
            chkIgnoreFirstRow.Text = "First row contains column headers (these will be ignored)";
            chkIgnoreFirstRow.UseVisualStyleBackColor = true;
            // cmdImportDesign
            cmdImportDesign.BackColor = System.Drawing.SystemColors.Control;
            cmdImportDesign.Cursor = System.Windows.Forms.Cursors.Default;
            cmdImportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdImportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdImportDesign.Location = new System.Drawing.Point(112, 24);
            cmdImportDesign.Name = "cmdImportDesign";
            cmdImportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdImportDesign.Size = new System.Drawing.Size(113, 25);
            cmdImportDesign.TabIndex = 0;
            cmdImportDesign.Text = "Import Design...";
            cmdImportDesign.UseVisualStyleBackColor = true;
            cmdImportDesign.Click += new System.EventHandler(cmdImportDesign_Click);
            // Line3
            Line3.BackColor = System.Drawing.SystemColors.ControlDark;
            Line3.Enabled = false;
            Line3.Location = new System.Drawing.Point(24, 176);
            Line3.Name = "Line3";
            Line3.Size = new System.Drawing.Size(288, 1);
            Line3.TabIndex = 7;
            // Line1
            Line1.BackColor = System.Drawing.SystemColors.ControlDark;
            Line1.Enabled = false;
            Line1.Location = new System.Drawing.Point(24, 120);
            Line1.Name = "Line1";
            Line1.Size = new System.Drawing.Size(288, 1);
            Line1.TabIndex = 4;
            // lblImportExportHelp
            lblImportExportHelp.BackColor = System.Drawing.SystemColors.Control;
            lblImportExportHelp.Cursor = System.Windows.Forms.Cursors.Default;
            lblImportExportHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblImportExportHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            lblImportExportHelp.Location = new System.Drawing.Point(24, 192);
            lblImportExportHelp.Name = "lblImportExportHelp";
            lblImportExportHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblImportExportHelp.Size = new System.Drawing.Size(305, 33);
            lblImportExportHelp.TabIndex = 8;
            lblImportExportHelp.Text = "Press F1 on the keyboard for information about the import / export file layout.";
            // lblImportNote
            lblImportNote.BackColor = System.Drawing.SystemColors.Control;
            lblImportNote.Cursor = System.Windows.Forms.Cursors.Default;
            lblImportNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblImportNote.ForeColor = System.Drawing.SystemColors.ControlText;
            lblImportNote.Location = new System.Drawing.Point(24, 80);
            lblImportNote.Name = "lblImportNote";
            lblImportNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblImportNote.Size = new System.Drawing.Size(305, 33);
            lblImportNote.TabIndex = 2;
            lblImportNote.Text = "Note: Most users will not import a design, but will use those generated by the MaxDiff designer.";
            // cmdGenerateDesign
            cmdGenerateDesign.BackColor = System.Drawing.SystemColors.Control;
            cmdGenerateDesign.Cursor = System.Windows.Forms.Cursors.Default;
            cmdGenerateDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdGenerateDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdGenerateDesign.Location = new System.Drawing.Point(51, 455);
            cmdGenerateDesign.Name = "cmdGenerateDesign";
            cmdGenerateDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdGenerateDesign.Size = new System.Drawing.Size(113, 25);
            cmdGenerateDesign.TabIndex = 0;
            cmdGenerateDesign.Text = "Generate Design";
            cmdGenerateDesign.UseVisualStyleBackColor = true;
            cmdGenerateDesign.Click += new System.EventHandler(cmdGenerateDesign_Click);
            // fraDesignSettings
            fraDesignSettings.Controls.Add(cmdShowAdvanced);
            fraDesignSettings.Controls.Add(chkAllowLackingConnectivity);
            fraDesignSettings.Controls.Add(cmdProhibitions);
            fraDesignSettings.Controls.Add(ctlNumItems);
            fraDesignSettings.Controls.Add(ctlNumItemsPerSet);
            fraDesignSettings.Controls.Add(ctlNumSetsPerRespondent);
            fraDesignSettings.Controls.Add(ctlNumVersions);
            fraDesignSettings.Controls.Add(ctlNumIterations);
            fraDesignSettings.Controls.Add(ctlDesignSeed);
            fraDesignSettings.Controls.Add(lblProhibitions);
            fraDesignSettings.Controls.Add(lblNumIterations);
            fraDesignSettings.Controls.Add(lblDesignSeed);
            fraDesignSettings.Controls.Add(lblNumVersions);
            fraDesignSettings.Controls.Add(lblNumSetsPerResp);
            fraDesignSettings.Controls.Add(lblNumItemsPerSet);
            fraDesignSettings.Controls.Add(lblNumItems);
            fraDesignSettings.Location = new System.Drawing.Point(3, 15);
            fraDesignSettings.Name = "fraDesignSettings";
            fraDesignSettings.Size = new System.Drawing.Size(385, 409);
            fraDesignSettings.TabIndex = 0;
            fraDesignSettings.TabStop = false;
            fraDesignSettings.Text = "Design Settings";
            // cmdShowAdvanced
            cmdShowAdvanced.BackColor = System.Drawing.SystemColors.Control;
            cmdShowAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            cmdShowAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdShowAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdShowAdvanced.Location = new System.Drawing.Point(120, 128);
            cmdShowAdvanced.Name = "cmdShowAdvanced";
            cmdShowAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdShowAdvanced.Size = new System.Drawing.Size(137, 25);
            cmdShowAdvanced.TabIndex = 3;
            cmdShowAdvanced.Text = "Show Advanced Settings";
            cmdShowAdvanced.UseVisualStyleBackColor = true;
            cmdShowAdvanced.Click += new System.EventHandler(cmdShowAdvanced_Click);
            // chkAllowLackingConnectivity
            chkAllowLackingConnectivity.BackColor = System.Drawing.SystemColors.Control;
            chkAllowLackingConnectivity.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkAllowLackingConnectivity.Cursor = System.Windows.Forms.Cursors.Default;
            chkAllowLackingConnectivity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            chkAllowLackingConnectivity.ForeColor = System.Drawing.SystemColors.ControlText;
            chkAllowLackingConnectivity.Location = new System.Drawing.Point(9, 286);
            chkAllowLackingConnectivity.Name = "chkAllowLackingConnectivity";
            chkAllowLackingConnectivity.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkAllowLackingConnectivity.Size = new System.Drawing.Size(269, 17);
            chkAllowLackingConnectivity.TabIndex = 8;
            chkAllowLackingConnectivity.Text = "Allow Individual Designs Lacking Connectivity";
            chkAllowLackingConnectivity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkAllowLackingConnectivity.UseVisualStyleBackColor = true;
            chkAllowLackingConnectivity.Enter += new System.EventHandler(chkAllowLackingConnectivity_Enter);
            chkAllowLackingConnectivity.Leave += new System.EventHandler(chkAllowLackingConnectivity_Leave);
            // cmdProhibitions
            cmdProhibitions.BackColor = System.Drawing.SystemColors.Control;
            cmdProhibitions.Cursor = System.Windows.Forms.Cursors.Default;
            cmdProhibitions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdProhibitions.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdProhibitions.Location = new System.Drawing.Point(136, 344);
            cmdProhibitions.Name = "cmdProhibitions";
            cmdProhibitions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdProhibitions.Size = new System.Drawing.Size(113, 25);
            cmdProhibitions.TabIndex = 9;
            cmdProhibitions.Text = "Prohibitions...";
            cmdProhibitions.UseVisualStyleBackColor = true;
            cmdProhibitions.Click += new System.EventHandler(cmdProhibitions_Click);
            // ctlNumItems
            ctlNumItems.Location = new System.Drawing.Point(264, 32);
            ctlNumItems.MaxLength = 3;
            ctlNumItems.Name = "ctlNumItems";
            ctlNumItems.Size = new System.Drawing.Size(49, 20);
            ctlNumItems.TabIndex = 0;
            ctlNumItems.Text = "0";
            ctlNumItems.Enter += new System.EventHandler(ctlNumItems_Enter);
            ctlNumItems.Leave += new System.EventHandler(ctlNumItems_Leave);
            // ctlNumItemsPerSet
            ctlNumItemsPerSet.Location = new System.Drawing.Point(264, 63);
            ctlNumItemsPerSet.MaxLength = 3;
            ctlNumItemsPerSet.Name = "ctlNumItemsPerSet";
            ctlNumItemsPerSet.Size = new System.Drawing.Size(49, 20);
            ctlNumItemsPerSet.TabIndex = 1;
            ctlNumItemsPerSet.Text = "0";
            ctlNumItemsPerSet.TextChanged += new System.EventHandler(ctlNumItemsPerSet_TextChanged);
            ctlNumItemsPerSet.Enter += new System.EventHandler(ctlNumItemsPerSet_Enter);
            ctlNumItemsPerSet.Leave += new System.EventHandler(ctlNumItemsPerSet_Leave);
            // ctlNumSetsPerRespondent
            ctlNumSetsPerRespondent.Location = new System.Drawing.Point(264, 95);
            ctlNumSetsPerRespondent.MaxLength = 3;
            ctlNumSetsPerRespondent.Name = "ctlNumSetsPerRespondent";
            ctlNumSetsPerRespondent.Size = new System.Drawing.Size(49, 20);
            ctlNumSetsPerRespondent.TabIndex = 2;
            ctlNumSetsPerRespondent.Text = "0";
            ctlNumSetsPerRespondent.Enter += new System.EventHandler(ctlNumSetsPerRespondent_Enter);
            ctlNumSetsPerRespondent.Leave += new System.EventHandler(ctlNumSetsPerRespondent_Leave);
            // ctlNumVersions
            ctlNumVersions.Location = new System.Drawing.Point(264, 183);
            ctlNumVersions.MaxLength = 3;
            ctlNumVersions.Name = "ctlNumVersions";
            ctlNumVersions.Size = new System.Drawing.Size(49, 20);
            ctlNumVersions.TabIndex = 4;
            ctlNumVersions.Text = "0";
            ctlNumVersions.Enter += new System.EventHandler(ctlNumVersions_Enter);
            ctlNumVersions.Leave += new System.EventHandler(ctlNumVersions_Leave);
            // ctlNumIterations
            ctlNumIterations.Location = new System.Drawing.Point(264, 215);
            ctlNumIterations.MaxLength = 6;
            ctlNumIterations.Name = "ctlNumIterations";
            ctlNumIterations.Size = new System.Drawing.Size(57, 20);
            ctlNumIterations.TabIndex = 5;
            ctlNumIterations.Text = "0";
            ctlNumIterations.Enter += new System.EventHandler(ctlNumIterations_Enter);
            ctlNumIterations.Leave += new System.EventHandler(ctlNumIterations_Leave);
            // ctlDesignSeed
            ctlDesignSeed.Location = new System.Drawing.Point(264, 247);
            ctlDesignSeed.MaxLength = 9;
            ctlDesignSeed.Name = "ctlDesignSeed";
            ctlDesignSeed.Size = new System.Drawing.Size(65, 20);
            ctlDesignSeed.TabIndex = 6;
            ctlDesignSeed.Text = "0";
            ctlDesignSeed.Enter += new System.EventHandler(ctlDesignSeed_Enter);
            ctlDesignSeed.Leave += new System.EventHandler(ctlDesignSeed_Leave);
            // lblProhibitions
            lblProhibitions.BackColor = System.Drawing.SystemColors.Control;
            lblProhibitions.Cursor = System.Windows.Forms.Cursors.Default;
            lblProhibitions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblProhibitions.ForeColor = System.Drawing.SystemColors.ControlText;
            lblProhibitions.Location = new System.Drawing.Point(102, 376);
            lblProhibitions.Name = "lblProhibitions";
            lblProhibitions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblProhibitions.Size = new System.Drawing.Size(185, 17);
            lblProhibitions.TabIndex = 16;
            lblProhibitions.Text = "There are no prohibitions.";
            lblProhibitions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // lblNumIterations
            lblNumIterations.BackColor = System.Drawing.SystemColors.Control;
            lblNumIterations.Cursor = System.Windows.Forms.Cursors.Default;
            lblNumIterations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNumIterations.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumIterations.Location = new System.Drawing.Point(40, 216);
            lblNumIterations.Name = "lblNumIterations";
            lblNumIterations.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNumIterations.Size = new System.Drawing.Size(217, 17);
            lblNumIterations.TabIndex = 9;
            lblNumIterations.Text = "Number of Iterations";
            lblNumIterations.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblDesignSeed
            lblDesignSeed.BackColor = System.Drawing.SystemColors.Control;
            lblDesignSeed.Cursor = System.Windows.Forms.Cursors.Default;
            lblDesignSeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblDesignSeed.ForeColor = System.Drawing.SystemColors.ControlText;
            lblDesignSeed.Location = new System.Drawing.Point(40, 250);
            lblDesignSeed.Name = "lblDesignSeed";
            lblDesignSeed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblDesignSeed.Size = new System.Drawing.Size(217, 17);
            lblDesignSeed.TabIndex = 11;
            lblDesignSeed.Text = "Design Seed";
            lblDesignSeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblNumVersions
            lblNumVersions.BackColor = System.Drawing.SystemColors.Control;
            lblNumVersions.Cursor = System.Windows.Forms.Cursors.Default;
            lblNumVersions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNumVersions.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumVersions.Location = new System.Drawing.Point(40, 184);
            lblNumVersions.Name = "lblNumVersions";
            lblNumVersions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNumVersions.Size = new System.Drawing.Size(217, 17);
            lblNumVersions.TabIndex = 7;
            lblNumVersions.Text = "Number of Versions";
            lblNumVersions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblNumSetsPerResp
            lblNumSetsPerResp.BackColor = System.Drawing.SystemColors.Control;
            lblNumSetsPerResp.Cursor = System.Windows.Forms.Cursors.Default;
            lblNumSetsPerResp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNumSetsPerResp.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumSetsPerResp.Location = new System.Drawing.Point(6, 96);
            lblNumSetsPerResp.Name = "lblNumSetsPerResp";
            lblNumSetsPerResp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNumSetsPerResp.Size = new System.Drawing.Size(251, 17);
            lblNumSetsPerResp.TabIndex = 4;
            lblNumSetsPerResp.Text = "Number of Sets (Questions) per Respondent";
            lblNumSetsPerResp.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblNumItemsPerSet
            lblNumItemsPerSet.BackColor = System.Drawing.SystemColors.Control;
            lblNumItemsPerSet.Cursor = System.Windows.Forms.Cursors.Default;
            lblNumItemsPerSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNumItemsPerSet.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumItemsPerSet.Location = new System.Drawing.Point(40, 64);
            lblNumItemsPerSet.Name = "lblNumItemsPerSet";
            lblNumItemsPerSet.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNumItemsPerSet.Size = new System.Drawing.Size(217, 17);
            lblNumItemsPerSet.TabIndex = 2;
            lblNumItemsPerSet.Text = "Number of Items per Set (Question)";
            lblNumItemsPerSet.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblNumItems
            lblNumItems.BackColor = System.Drawing.SystemColors.Control;
            lblNumItems.Cursor = System.Windows.Forms.Cursors.Default;
            lblNumItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNumItems.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumItems.Location = new System.Drawing.Point(40, 33);
            lblNumItems.Name = "lblNumItems";
            lblNumItems.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNumItems.Size = new System.Drawing.Size(217, 17);
            lblNumItems.TabIndex = 0;
            lblNumItems.Text = "Number of Items (Attributes)";
            lblNumItems.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // lblSkipLogic
            lblSkipLogic.BackColor = System.Drawing.SystemColors.Control;
            lblSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
            lblSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblSkipLogic.ForeColor = System.Drawing.SystemColors.ControlText;
            lblSkipLogic.Location = new System.Drawing.Point(3, 15);
            lblSkipLogic.Name = "lblSkipLogic";
            lblSkipLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblSkipLogic.Size = new System.Drawing.Size(745, 33);
            lblSkipLogic.TabIndex = 0;
            lblSkipLogic.Text = "MaxDiff questions cannot be skipped from or skipped to directly.  However, you may create an empty Text question next to a MaxDiff question and skip using the Text question.";
            // cmdCancel
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(696, 544);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 6;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            // cmdOK
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(592, 544);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 5;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            // cmdPreview
            cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdPreview.Location = new System.Drawing.Point(488, 544);
            cmdPreview.Name = "cmdPreview";
            cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdPreview.Size = new System.Drawing.Size(89, 25);
            cmdPreview.TabIndex = 4;
            cmdPreview.Text = "&Preview";
            cmdPreview.UseVisualStyleBackColor = true;
            cmdPreview.Click += new System.EventHandler(cmdPreview_Click);
            // tabSettings
            tabSettings.Controls.Add(_tabSettings_Tab1);
            tabSettings.Controls.Add(_tabSettings_Tab2);
            tabSettings.Controls.Add(_tabSettings_Tab3);
            tabSettings.Controls.Add(_tabSettings_Tab4);
            tabSettings.Controls.Add(_tabSettings_Tab5);
            tabSettings.Controls.Add(_tabSettings_Tab6);
            tabSettings.Location = new System.Drawing.Point(8, 8);
            tabSettings.Name = "tabSettings";
            tabSettings.SelectedIndex = 0;
            tabSettings.Size = new System.Drawing.Size(777, 529);
            tabSettings.TabIndex = 0;
            tabSettings.SelectedIndexChanged += new System.EventHandler(tabSettings_SelectedIndexChanged);
            // _tabSettings_Tab1
            _tabSettings_Tab1.Controls.Add(ctlHeader1);
            _tabSettings_Tab1.Controls.Add(ctlHeader2);
            _tabSettings_Tab1.Controls.Add(ctlFooter);
            _tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab1.Name = "_tabSettings_Tab1";
            _tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab1.TabIndex = 0;
            _tabSettings_Tab1.Text = "Question Text";
            // ctlHeader1
            ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlHeader1.Label = "Header 1";
            ctlHeader1.Location = new System.Drawing.Point(3, 15);
            ctlHeader1.Name = "ctlHeader1";
            ctlHeader1.PreviewableForm = null;
            ctlHeader1.SaveValFunc = null;
            ctlHeader1.Size = new System.Drawing.Size(760, 145);
            ctlHeader1.TabIndex = 0;
            // ctlHeader2
            ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlHeader2.Label = "Header 2";
            ctlHeader2.Location = new System.Drawing.Point(3, 175);
            ctlHeader2.Name = "ctlHeader2";
            ctlHeader2.PreviewableForm = null;
            ctlHeader2.SaveValFunc = null;
            ctlHeader2.Size = new System.Drawing.Size(760, 145);
            ctlHeader2.TabIndex = 1;
            // ctlFooter
            ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlFooter.Label = "Footer";
            ctlFooter.Location = new System.Drawing.Point(3, 335);
            ctlFooter.Name = "ctlFooter";
            ctlFooter.PreviewableForm = null;
            ctlFooter.SaveValFunc = null;
            ctlFooter.Size = new System.Drawing.Size(760, 145);
            ctlFooter.TabIndex = 2;
            // _tabSettings_Tab2
            _tabSettings_Tab2.Controls.Add(ctlBestLabel);
            _tabSettings_Tab2.Controls.Add(ctlWorstLabel);
            _tabSettings_Tab2.Controls.Add(ctlItemsHeaderLabel);
            _tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab2.Name = "_tabSettings_Tab2";
            _tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab2.TabIndex = 1;
            _tabSettings_Tab2.Text = "Label Text";
            // ctlBestLabel
            ctlBestLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlBestLabel.Label = "Best Label";
            ctlBestLabel.Location = new System.Drawing.Point(3, 15);
            ctlBestLabel.Name = "ctlBestLabel";
            ctlBestLabel.PreviewableForm = null;
            ctlBestLabel.SaveValFunc = null;
            ctlBestLabel.Size = new System.Drawing.Size(760, 145);
            ctlBestLabel.TabIndex = 0;
            // ctlWorstLabel
            ctlWorstLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlWorstLabel.Label = "Worst Label";
            ctlWorstLabel.Location = new System.Drawing.Point(3, 175);
            ctlWorstLabel.Name = "ctlWorstLabel";
            ctlWorstLabel.PreviewableForm = null;
            ctlWorstLabel.SaveValFunc = null;
            ctlWorstLabel.Size = new System.Drawing.Size(760, 145);
            ctlWorstLabel.TabIndex = 1;
            // ctlItemsHeaderLabel
            ctlItemsHeaderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlItemsHeaderLabel.Label = "Items Header Label";
            ctlItemsHeaderLabel.Location = new System.Drawing.Point(3, 335);
            ctlItemsHeaderLabel.Name = "ctlItemsHeaderLabel";
            ctlItemsHeaderLabel.PreviewableForm = null;
            ctlItemsHeaderLabel.SaveValFunc = null;
            ctlItemsHeaderLabel.Size = new System.Drawing.Size(760, 145);
            ctlItemsHeaderLabel.TabIndex = 2;
            // _tabSettings_Tab3
            _tabSettings_Tab3.Controls.Add(fraItemFormat);
            _tabSettings_Tab3.Controls.Add(ctlItemsList);
            _tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab3.Name = "_tabSettings_Tab3";
            _tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab3.TabIndex = 2;
            _tabSettings_Tab3.Text = "Items";
            // ctlItemsList
            ctlItemsList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlItemsList.HelpContextId = null;
            ctlItemsList.Location = new System.Drawing.Point(3, 3);
            ctlItemsList.Name = "ctlItemsList";
            ctlItemsList.Size = new System.Drawing.Size(409, 481);
            ctlItemsList.TabIndex = 0;
            ctlItemsList.QueryListChange += ctlItemsList_QueryListChange;
            ctlItemsList.ListChange += ctlItemsList_ListChange;
            // _tabSettings_Tab4
            _tabSettings_Tab4.Controls.Add(groupBox1);
            _tabSettings_Tab4.Controls.Add(fraLouviere);
            _tabSettings_Tab4.Controls.Add(fraQuestColors);
            _tabSettings_Tab4.Controls.Add(fraQuestionStyle);
            _tabSettings_Tab4.Controls.Add(fraQuestFormat);
            _tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab4.Name = "_tabSettings_Tab4";
            _tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab4.TabIndex = 3;
            _tabSettings_Tab4.Text = "Format";
            // groupBox1
            groupBox1.Controls.Add(lnkHelpAnchoredScaling);
            groupBox1.Controls.Add(label2);
            groupBox1.Location = new System.Drawing.Point(389, 389);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(377, 111);
            groupBox1.TabIndex = 14;
            groupBox1.TabStop = false;
            groupBox1.Text = "Anchored Scaling (Direct Binary Approach)";
            // lnkHelpAnchoredScaling
            lnkHelpAnchoredScaling.AutoSize = true;
            lnkHelpAnchoredScaling.Location = new System.Drawing.Point(15, 88);
            lnkHelpAnchoredScaling.Name = "lnkHelpAnchoredScaling";
            lnkHelpAnchoredScaling.Size = new System.Drawing.Size(61, 13);
            lnkHelpAnchoredScaling.TabIndex = 1;
            lnkHelpAnchoredScaling.TabStop = true;
            lnkHelpAnchoredScaling.Text = "More Info...";
            lnkHelpAnchoredScaling.Click += new System.EventHandler(lnkHelpAnchoredScaling_LinkClicked);
            // label2
            label2.Location = new System.Drawing.Point(15, 20);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(345, 68);
            label2.TabIndex = 0;
            label2.Text = "To use the Direct Binary Approach, add general-interviewing questions using the format you desire (grid, ranking, select, etc.). These questions are then incorporated during utility estimation.";
            // fraLouviere
            fraLouviere.Controls.Add(cmdIndirectSettings);
            fraLouviere.Controls.Add(chkUseIndirect);
            fraLouviere.Location = new System.Drawing.Point(3, 389);
            fraLouviere.Name = "fraLouviere";
            fraLouviere.Size = new System.Drawing.Size(380, 111);
            fraLouviere.TabIndex = 3;
            fraLouviere.TabStop = false;
            fraLouviere.Text = "Anchored Scaling (Dual-Response Indirect Method)";
            // cmdIndirectSettings
            cmdIndirectSettings.Location = new System.Drawing.Point(42, 51);
            cmdIndirectSettings.Name = "cmdIndirectSettings";
            cmdIndirectSettings.Size = new System.Drawing.Size(75, 23);
            cmdIndirectSettings.TabIndex = 13;
            cmdIndirectSettings.Text = "Settings...";
            cmdIndirectSettings.UseVisualStyleBackColor = true;
            cmdIndirectSettings.Click += new System.EventHandler(cmdIndirectSettings_Click);
            // chkUseIndirect
            chkUseIndirect.AutoSize = true;
            chkUseIndirect.Location = new System.Drawing.Point(13, 30);
            chkUseIndirect.Name = "chkUseIndirect";
            chkUseIndirect.Size = new System.Drawing.Size(166, 17);
            chkUseIndirect.TabIndex = 12;
            chkUseIndirect.Text = "Add Dual-Response Question";
            chkUseIndirect.UseVisualStyleBackColor = true;
            chkUseIndirect.Click += new System.EventHandler(chkUseIndirect_Click);
            // _tabSettings_Tab5
            _tabSettings_Tab5.Controls.Add(fraHelp);
            _tabSettings_Tab5.Controls.Add(fraDesignSettings);
            _tabSettings_Tab5.Controls.Add(cmdTestDesign);
            _tabSettings_Tab5.Controls.Add(cmdGenerateDesign);
            _tabSettings_Tab5.Controls.Add(fraImportDesign);
            _tabSettings_Tab5.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab5.Name = "_tabSettings_Tab5";
            _tabSettings_Tab5.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab5.TabIndex = 4;
            _tabSettings_Tab5.Text = "Design";
            // _tabSettings_Tab6
            _tabSettings_Tab6.Controls.Add(lblSkipLogic);
            _tabSettings_Tab6.Location = new System.Drawing.Point(4, 22);
            _tabSettings_Tab6.Name = "_tabSettings_Tab6";
            _tabSettings_Tab6.Size = new System.Drawing.Size(769, 503);
            _tabSettings_Tab6.TabIndex = 5;
            _tabSettings_Tab6.Text = "Skip Logic";
            // lblNote
            lblNote.BackColor = System.Drawing.SystemColors.Control;
            lblNote.Cursor = System.Windows.Forms.Cursors.Default;
            lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblNote.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNote.Location = new System.Drawing.Point(192, 548);
            lblNote.Name = "lblNote";
            lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNote.Size = new System.Drawing.Size(297, 17);
            lblNote.TabIndex = 3;
            lblNote.Text = "Note:  All MaxDiff questions in this exercise use this format.";
            lblNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // dlgMaxDiff
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(792, 575);
            ControlBox = false;
            Controls.Add(cmdAdvanced);
            Controls.Add(cmdRename);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(cmdPreview);
            Controls.Add(tabSettings);
            Controls.Add(lblNote);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "dlgMaxDiff";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "MaxDiff Exercise Settings";
            Load += new System.EventHandler(dlgMaxDiff_Load);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(dlgMaxDiff_HelpRequested);
            fraItemFormat.ResumeLayout(false);
            fraItemFormat.PerformLayout();
            fraQuestColors.ResumeLayout(false);
            fraQuestColors.PerformLayout();
            fraQuestFormat.ResumeLayout(false);
            fraQuestFormat.PerformLayout();
            fraQuestionStyle.ResumeLayout(false);
            fraQuestionStyle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_0).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_7).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_6).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_5).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_4).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_3).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_2).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestAndWorstStyle_1).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_2).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_1).EndInit();
            ((System.ComponentModel.ISupportInitialize)_picMaxDiffBestOnlyStyle_0).EndInit();
            fraHelp.ResumeLayout(false);
            fraImportDesign.ResumeLayout(false);
            fraDesignSettings.ResumeLayout(false);
            fraDesignSettings.PerformLayout();
            tabSettings.ResumeLayout(false);
            _tabSettings_Tab1.ResumeLayout(false);
            _tabSettings_Tab2.ResumeLayout(false);
            _tabSettings_Tab3.ResumeLayout(false);
            _tabSettings_Tab4.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            fraLouviere.ResumeLayout(false);
            fraLouviere.PerformLayout();
            _tabSettings_Tab5.ResumeLayout(false);
            _tabSettings_Tab6.ResumeLayout(false);
            ResumeLayout(false);
		}

		/// <summary>
		/// Order sets the best-only combo indexes 0 to 2, which the switches in Load and Save map
		/// to LEFT, RIGHT and BOTTOM.
		/// </summary>
		private void InitializepicMaxDiffBestOnlyStyle()
		{
			bestOnlyPictures.Add(new ValueTuple<string, PictureBox>("Best - Items", _picMaxDiffBestOnlyStyle_0));
			bestOnlyPictures.Add(new ValueTuple<string, PictureBox>("Items - Best", _picMaxDiffBestOnlyStyle_1));
			bestOnlyPictures.Add(new ValueTuple<string, PictureBox>("Items - Best (Stacked)", _picMaxDiffBestOnlyStyle_2));
		}

		/// <summary>
		/// Order sets the best-and-worst combo indexes 0 to 7; index n here must line up with case
		/// n in Save and with the index dlgMaxDiff_Load picks for the same style.
		/// </summary>
		private void InitializepicMaxDiffBestAndWorstStyle()
		{
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Best - Items - Worst", _picMaxDiffBestAndWorstStyle_0));
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Best - Worst - Items", _picMaxDiffBestAndWorstStyle_1));
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Items - Best - Worst", _picMaxDiffBestAndWorstStyle_2));
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Items - Best - Worst (Stacked)", _picMaxDiffBestAndWorstStyle_3));
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Worst - Items - Best", _picMaxDiffBestAndWorstStyle_4));
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Worst - Best - Items", _picMaxDiffBestAndWorstStyle_5));
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Items - Worst - Best", _picMaxDiffBestAndWorstStyle_6));
            bestWorstPictures.Add(new ValueTuple<string, PictureBox>("Items - Worst - Best (Stacked)", _picMaxDiffBestAndWorstStyle_7));
		}

		#endregion 

        /// <summary>
        /// Explicit interface forwarders to the inherited Form.ShowDialog, with and without an
        /// owner window.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Exposes the form's Name property through the provider interface.
        /// </summary>
        string IJintControlProvider.Name => Name;
    }
}
