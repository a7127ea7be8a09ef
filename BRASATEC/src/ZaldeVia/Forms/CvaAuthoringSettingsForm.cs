/*
 * Edits one CVA conjoint exercise in a five-tab dialog. Load copies the exercise's task template
 * and design parameters into the controls, and Save copies them back and then rebuilds the
 * exercise's questions from the saved task count. Every action that commits state (OK, Preview,
 * Generate, Test, Import) runs Verify, then Save, then its own work, because Save parses the
 * design text boxes and throws on text that Verify would reject. Generate and Import then pass
 * through StudyVerifyCanGenerate, which checks the task count against thresholds from the
 * attribute list, verifies a cloned study and confirms replacing any existing design file. The
 * form also answers the attribute control's prohibition queries and lists its controls, by tab,
 * for a scripting layer.
 */
using ActiproSoftware.SyntaxEditor;
using LegacyData;
using LumenWorks.Framework.IO.Csv;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class CvaAuthoringSettingsForm : Form, BRASATEC.ZaldeVia.Interfaces.IProhibitionsUIUser, AldeTix.Wcf.Interfaces.IJintControlProviderForm, IJintControlProvider, IPreviewableForm
	{

		#region "Form Locals"
		
		/// <summary>
		/// Tab indices must match the order in which tabSettings adds its pages; Verify and
		/// GetControls use them to jump to a page, so reordering the pages in the designer breaks
		/// them.
		/// </summary>
		private const int m_lQuestionTextTab = 0;
		private const int m_lAttributesTab = 1;
		private const int m_lFormatTab = 2;
		private const int m_lDesignTab = 3;
		private const int m_lSkipLogicTab = 4;

		/// <summary>
		/// This is set while the Load handler checks a task-type radio button, so that restoring
		/// the saved type does not delete existing utility runs as a user change would.
		/// </summary>
		private bool m_bProgrammaticTaskType;
		/// <summary>
		/// Being readonly, this can only be assigned in a field initializer or constructor, so its
		/// value is fixed once the form exists. Each radio-button CheckedChanged handler returns
		/// early while it is true.
		/// </summary>
		private readonly bool m_bIsInitializingComponent;
        /// <summary>
        /// These are the minimum, warning and recommended task counts. All three stay 0 until
        /// InitializeTaskRecommendation runs, and that happens only when the Design tab becomes the
        /// selected tab. StudyVerifyCanGenerate compares the saved task count with them, and
        /// GetDefaultDesignHelp shows the recommended one.
        /// </summary>
        private int m_lMinTasks;
		private int m_lWarnTasks;
		private int m_lRecommendedTasks;
		/// <summary>
		/// This holds blank anchor slots kept between openings of the pairwise anchor dialog. It is
		/// null until the first opening fills it, and after that it is replaced by whatever the
		/// dialog returns on OK.
		/// </summary>
		private AnchorCollection m_oPairwiseUnusedAnchors;
		/// <summary>
		/// This plays the same role as m_oPairwiseUnusedAnchors, but for the single-concept anchor
		/// dialog.
		/// </summary>
		private AnchorCollection m_oSingleUnusedAnchors;

		/// <summary>
		/// tabSettings_SelectedIndexChanged assigns one of these help topic IDs to HelpContextId
		/// for each tab. The Design tab's ID is also given to the generation report form.
		/// </summary>
		private const string m_strQuestionTextTabHelpId = "HID_WEB_CVA_QUESTION";
		private const string m_strAttributesTabHelpId = "HID_WEB_ACA_CVA_ATTS";
		private const string m_strFormatTabHelpId = "HID_WEB_CBC_PARAM_FORMAT_2";
		private const string m_strDesignTabHelpId = "ID_CVAGENERATE";
		private const string m_strSkipLogicTabHelpId = "HID_WEB_NOSKIP";

        /// <summary>
        /// These services drive the license checks that limit Generate, Test, Import and Export in
        /// demo mode. They are also passed on to the attribute control, the respondents table and
        /// the preview manager.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly global::ZalmeRex.Core.ILicenseManager _licenseManager;
		#endregion

		#region "Accessors"
		
		/// <summary>
		/// AdvancedTab, AllowProhibitAllLevels, NullLevelsTab and PairsTabHelpId return constants
		/// that never depend on the exercise or the form's state. The attribute control reads them
		/// because Load sets this form as its ProhibitionsUIUser.
		/// </summary>
		public bool AdvancedTab {
			get {return true;}
		}
		public bool AllowProhibitAllLevels {
			get {return false;}
		}
		public bool NullLevelsTab {
			get {return true;}
		}
		public string PairsTabHelpId {
			get {return "ID_CVAPROHIBIT";}
		}
		public int MaxConceptsPerTask {
			get {
				int lMax = 0;
				// Single-concept tasks show 1 concept; pairwise tasks show 2. The prohibitions UI
				// reads this value from the radio buttons, not from the saved parameters.
				if (GetTaskTypeFromUI() == ECvaWebTaskType.Enum.SINGLE) {
					lMax = 1;
				} else {
					lMax = 2;
				}
				return lMax;
			}
		}
		
		/// <summary>
		/// tabSettings_SelectedIndexChanged sets this and the F1 handler reads it. It stays null
		/// until the first tab change, or until Load calls that handler directly at its end.
		/// </summary>
		public string HelpContextId {get; set;}
		/// <summary>
		/// CvaExercise must be set before the form loads, because Load dereferences it at once and
		/// Save, Verify and the design handlers all work on it.
		/// </summary>
		public CvaExercise CvaExercise {get; set;}
		/// <summary>
		/// Load uses this as an index into tabSettings.TabPages. It should be one of the tab
		/// constants above.
		/// </summary>
		public int DefaultTab {get; set;}
		/// <summary>
		/// Save passes this value unchanged to CvaExercise.SetQuestions.
		/// </summary>
		public int PreferredQIdx {get; set;}
		
		#endregion
		
		#region "Form Event Methods"

		/// <summary>
		/// The window argument is not used. The answer comes from the exercise's
		/// AllowInvalidateDesignFile, the same check ImportDesign runs before it imports.
		/// </summary>
		public bool AllowProhibitionsInvalidateDesignFile(System.Windows.Window w) {
            return CvaExercise.AllowInvalidateDesignFile();
        }
		/// <summary>
		/// The label-width box, the labels format editor and their two labels are enabled together
		/// with the checkbox. Save and Verify also only touch the width and labels while labels are
		/// included.
		/// </summary>
		private void chkIncludeAttLabels_CheckStateChanged(object sender, EventArgs e)
		{
			lblAttLabelWidth.Enabled = chkIncludeAttLabels.Checked;
			ctlAttLabelWidth.Enabled = chkIncludeAttLabels.Checked;
			ctlAttLabels.Enabled = chkIncludeAttLabels.Checked;
            lblAttributeLabels.Enabled = chkIncludeAttLabels.Checked;
		}

		/// <summary>
		/// Each Enter handler on the Design tab writes its own explanation into lblDesignHelp. The
		/// matching Leave handler restores the task-count text from GetDefaultDesignHelp, so the
		/// help frame describes whichever design setting has focus.
		/// </summary>
		private void chkThrowOutObviousTasks_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = "The designer can exclude product concepts that are clearly better or worse than others from the questionnaire. To use this, you need to specify that certain attributes have a priori preference order (specified on the Attributes dialog).";
		}

		private void chkThrowOutObviousTasks_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		/// <summary>
		/// Only the error string makes the round trip. It is copied into the dialog and, on OK,
		/// written straight back to the task template rather than through Save. The HTML head and
		/// custom JavaScript tabs are hidden.
		/// </summary>
		private void cmdAdvanced_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
            using (AdvancedCiWSettingsForm myForm = new AdvancedCiWSettingsForm())
            {
                myForm.ErrorString = CvaExercise.TaskTemplate.ErrorString;
                myForm.HtmlHeadTagTabVisible = false;
                myForm.CustomJavaScriptVerificationTabVisible = false;
                if (JintMethods.ShowDialog(myForm, this) == DialogResult.OK)
                {
                    CvaExercise.TaskTemplate.ErrorString = myForm.ErrorString;
                }
            }
        }

		/// <summary>
		/// Calling Close on a modal form leaves its DialogResult as Cancel, so Save never runs on
		/// this path. Changes that other handlers wrote straight into CvaExercise are not reversed
		/// here.
		/// </summary>
		private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			Close();
		}

		private void cmdGenerateDesign_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try {
				if (!Verify()) {
					return;
				}
				// Generation works from the saved exercise, so the form state is verified and
				// saved before anything else. Save also rebuilds the questions.
				Save();
				if (!StudyVerifyCanGenerate()) {
					return;
				}

				// A fresh designer is reset and then loaded with the attribute information, the
				// saved design parameters and the prohibitions, in that order. It is then handed
				// to the progress dialog below as its User.
				CvaDesigner oCvaDesigner = new CvaDesigner();
				oCvaDesigner.Reset();

				AttributeManager oAttManager = CvaExercise.AttManager;
				oAttManager.PopulateAttInfoUser(oCvaDesigner);

			    oCvaDesigner.SetDesignParameters(CvaExercise.DesignParams);
				// Each prohibition is passed to the designer before it runs. Null-level
				// prohibitions are added only when the manager enables them.
				if (oAttManager.ProhibitionManager.Count > 0) {
					for (var lPIdx = 0; lPIdx <= oAttManager.ProhibitionManager.Count - 1; lPIdx++) {
						Prohibition oProh = oAttManager.ProhibitionManager[lPIdx];
						int[] lNulls = oProh.ToLongArray().ToArray();
						oCvaDesigner.AddProhibition(oProh.GetNumAtts(), oProh.GetNumConcepts(), ref lNulls);
					}
				}
				if (oAttManager.ProhibitionManager.UseNullLevels) {
					int[] alNullAttLevs = oAttManager.GetNullAttLevs().ToArray();
					oCvaDesigner.AddNullLevelProhibitions(oAttManager.ProhibitionManager.MinNullLevels, oAttManager.ProhibitionManager.MaxNullLevels, ref alNullAttLevs);
				}
		
				//show the progress dialog
				string strReport;
			    using (dlgComProgress myForm = new dlgComProgress())
			    {
			        myForm.User = oCvaDesigner;

			        myForm.ShowDialog();
			        // Canceling or an error leaves the existing design file untouched, and no
			        // report is shown.
			        if (myForm.CancelClicked || myForm.Error)
			        {
			            return;
			        }

			        // When DesignGenerated is false, only a warning is shown and no file is
			        // written. Control still falls through to the report, so the designer's report
			        // explains the failure.
			        if (oCvaDesigner.DesignGenerated)
			        {
			            CvaDesignFile oDesign = new CvaDesignFile();
			            // The design path is the study folder, a backslash, the study name and the
			            // exercise's suffix. Test, Export, Import and StudyVerifyCanGenerate build
			            // the same path, so all of them must change together for the file checks
			            // to find the same design.
			            string strCvaDesignPath = GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + CvaExercise.DesignFileNameSuffix;
                        // Without a CVA license, a preview design file is written for the
                        // requested task count, and the report gets a demo cover sheet.
                        if (_licenseManager.IsCvaLicensed)
                        {
                            oDesign.WriteDesignFile(strCvaDesignPath, oCvaDesigner, CvaExercise);
                        } else
                        {
                            oDesign.WritePreviewDesignFile(strCvaDesignPath, CvaExercise, CvaExercise.DesignParams.NumTasks);
                            MessageBox.Show(GlobalStrings.STR_DEMO_DESIGN_REPEATS_CVA_TASKS, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
			        }
			        else
			        {
			            MessageBox.Show("An error occurred and the design was NOT generated.\n\nPlease review the report for more information.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			        }

			        // The demo cover sheet goes in front of the report whenever the CVA license is
			        // missing, whether or not the design was generated.
			        string strCoverSheet = "";
			        if (!_licenseManager.IsCvaLicensed) {
			            strCoverSheet = "DEMO MODE.  This report shows the information for your design, " + Environment.NewLine + 
				                        "as would be generated by the professional (rather than demo) " + Environment.NewLine +
				                        "version of the software.  The design actually used in demo " + Environment.NewLine +
				                         "questionnaires (when previewing or testing/running the survey) " + Environment.NewLine + 
				                         "is simply one version using random tasks." + Environment.NewLine + Environment.NewLine;
			        }

			        strReport = strCoverSheet + myForm.FinalReport;
			    }
			    strReport = strReport + "\r\n\r\nFor additional diagnostics, please run Test Design.";

			    //Show the report form
			    using (ReportForm myForm2 = new ReportForm()) {
			        myForm2.Report = strReport;
			        myForm2.Text = CvaExercise.Name + " - CVA Design Report";
			        myForm2.HelpContextId = m_strDesignTabHelpId;
			        JintMethods.ShowDialog(myForm2, this);
			    }
			} catch (Exception e)
			{
				// This catch covers Verify, Save, the study verification, the designer setup and
				// the design-file write. The exception message is shown and the dialog stays open.
				MessageBox.Show("The following error occurred while Generating the CVA design:\n\n" + e.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

        private void cmdImportExportDesign_Click(object sender, EventArgs e)
        {
            // The import/export dialog only records the user's choice. The work happens after it
            // closes, in ImportDesign or ExportDesign, and each of those repeats its own license
            // check. If neither flag is set, the user backed out and nothing happens.
            using(CvaImportExportDesignForm oForm = new CvaImportExportDesignForm())
            {
                JintMethods.ShowDialog(oForm, this);
                if (oForm.Import) {
                    ImportDesign(oForm.IgnoreFirstRow);
                } else if (oForm.Export) {
                    ExportDesign();
                }
            }
        }

        private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			// Setting DialogResult on a modal form closes it. A failed Verify therefore keeps the
			// dialog open, with the offending field's tab selected and the field focused.
			if (!Verify()) {
				return;
			}
		
			Save();
            DialogResult = DialogResult.OK;
		}

		private void cmdPairwiseAnchorText_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (m_oPairwiseUnusedAnchors == null)
            {
				m_oPairwiseUnusedAnchors = new AnchorCollection();
				//add extra, non-existent anchors
				for (int lIdx = CvaExercise.TaskTemplate.PairwiseAnchors.Count; lIdx <= 8; lIdx++) {
					m_oPairwiseUnusedAnchors.Add(new Anchor());
				}
			}

			
            using (frmAnchorText myForm = new frmAnchorText())
            {
                myForm.Anchors = CvaExercise.TaskTemplate.PairwiseAnchors;
                myForm.UnusedAnchors = m_oPairwiseUnusedAnchors;
                myForm.HelpContextId = "HID_WEB_ACA_PAIRS_A_2";
                // On OK, the dialog's anchors and its leftover blanks replace the stored ones
                // directly on the task template. On Cancel, both are left as they were.
                if (myForm.ShowDialog(this) == DialogResult.OK)
                {
                    CvaExercise.TaskTemplate.PairwiseAnchors = myForm.Anchors;
                    m_oPairwiseUnusedAnchors = myForm.UnusedAnchors;
                }
            }
        }

		private void cmdPreview_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			// The preview is built from the saved exercise, so Verify and Save must succeed first.
			// An exception from Save or from the preview itself ends in the message box below.
			try {
				if (!Verify()) {
					return;
				}
				Save();
                ShowPreview();
			} catch (Exception e) {
				MessageBox.Show("The following preview error occurred:\n\n" + e.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Only the name and type are needed for renaming. The caption is refreshed from the
		/// exercise name after the rename.
		/// </summary>
		private void cmdRename_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			CvaQuestion oQuestion = new CvaQuestion();
			oQuestion.Name = CvaExercise.Name;
			oQuestion.QuestionType = BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.CVA;

			BRASATEC.ZaldeVia.Modules.StudyHelpers.RenameQuestion(this, oQuestion);
			Text = "CVA Exercise Settings - " + CvaExercise.Name;
		}

		private void cmdShowAdvanced_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			// ShowAdvanced is toggled directly on the exercise's design parameters, not through
			// Save, so the choice stays with the exercise. RefreshShowAdvanced then resizes the
			// frame and enables or disables the advanced fields.
			CvaExercise.DesignParams.ShowAdvanced = !CvaExercise.DesignParams.ShowAdvanced;
			RefreshShowAdvanced();
		}

		private void cmdShowAdvanced_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = "Shows or hides advanced settings of the designer.";
		}

		private void cmdShowAdvanced_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		private void cmdSingleAnchorText_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
            // This uses the same lazy set-up as the pairwise anchors, but with the single-concept
            // anchors, their own blank slots and their own help topic.
            if (m_oSingleUnusedAnchors == null)
            {
				//initialize with a minimum
				m_oSingleUnusedAnchors = new AnchorCollection();
				//add extra, non-existent anchors
				for (int lIdx = CvaExercise.TaskTemplate.SingleAnchors.Count; lIdx <= 8; lIdx++) {
					m_oSingleUnusedAnchors.Add(new Anchor());
				}
			}

            using (frmAnchorText myForm = new frmAnchorText())
            {
                myForm.Anchors = CvaExercise.TaskTemplate.SingleAnchors;
                myForm.UnusedAnchors = m_oSingleUnusedAnchors;
                myForm.HelpContextId = "HID_WEB_ACA_PAIRS_A_2_2";
                if (myForm.ShowDialog(this) == DialogResult.OK)
                {
                    CvaExercise.TaskTemplate.SingleAnchors = myForm.Anchors;
                    m_oSingleUnusedAnchors = myForm.UnusedAnchors;
                }
            }
        }

        
		private void cmdTestDesign_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			string strReport = "";
			string strFinalWarnings = "";
			int[] alConceptFreqMatrix = null;

            // In demo mode, Test Design is refused before any validation. Otherwise Verify and
            // Save run first, so the tester receives the current settings, which can differ from
            // the ones the existing design file was generated with.
            if (!_licenseManager.IsCvaLicensed) {
                MessageBox.Show(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Test Design"), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (!Verify()) {
				return;
			}
			Save();

			string strCvaDesignPath = GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + CvaExercise.DesignFileNameSuffix;
            // Test Design requires a generated, non-demo design file. It is read version by
            // version into the tester along with the current settings.
            if (!Alphaleonis.Win32.Filesystem.File.Exists(strCvaDesignPath)) {
				MessageBox.Show("Test Design is not available because a design file does not exist.\n\nPlease Generate a design first.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			CvaDesignFile oDesignFile = new CvaDesignFile();
			oDesignFile.ReadDesignFile(strCvaDesignPath);
			if (oDesignFile.IsDemoPreview()) {
				MessageBox.Show("Test Design is not available because the design file is a demo design file.\n\nPlease Generate a new design first.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			// prepare the design with the latest GUI data
			CvaTestDesign oCvaTester = new CvaTestDesign();
			oCvaTester.Reset();
			
			// Check test design with current settings
			AttributeManager oAttManager = CvaExercise.AttManager;
			oAttManager.PopulateAttInfoUser(oCvaTester);
		
			CCVADesignParams oCVADesignParams = CvaExercise.DesignParams;
			// The tester is told whether the design was imported, since imported files go through
			// a different path.
			oCvaTester.SetDesignParameters(oCVADesignParams, oDesignFile.IsImported());
			oCvaTester.SetShowTwoWayFrequencies(true);
		
			// Versions are read in order from 0 to NumVersions - 1. GetVersion fills
			// alConceptFreqMatrix through its ref parameter, and the same variable is then handed
			// by ref to AddVersion.
			for (int lVersionIdx = 0; lVersionIdx <= oDesignFile.NumVersions - 1; lVersionIdx++) {
				oDesignFile.GetVersion(lVersionIdx, ref alConceptFreqMatrix);
				oCvaTester.AddVersion(ref alConceptFreqMatrix);
			}
		
			using (dlgComProgress myForm = new dlgComProgress())
			{
			    myForm.User = oCvaTester;
			    myForm.ShowDialog();
			    // A cancel or an error replaces the report with a one-line message. Only a
			    // completed run produces the tester's report, and any warnings are shown first in
			    // a message box. The report form appears in all three cases.
			    if (myForm.CancelClicked)
			    {
			        strReport = "Testing the design has been canceled.";
			    }
			    else if (myForm.Error)
			    {
			        strReport = "An error occurred while testing the design.";
			    }
			    else
			    {
			        strReport = oCvaTester.Report;
			        strFinalWarnings = oCvaTester.Warnings;
			        if (strFinalWarnings != "")
			        {
			            MessageBox.Show("The design has the following warning(s):\n\n" + strFinalWarnings, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			        }
			    }
			}  // End Using
			
		using (ReportForm myForm2 = new ReportForm())
		{
				myForm2.HelpContextId = "ID_CVATEST";
				myForm2.Report = strReport;
				myForm2.Text = "CVA Test Design Report";
				JintMethods.ShowDialog(myForm2, this);
			}  // End Using
			
		}

		private void ctlDesignSeed_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			// The range given in this help text, 0 to 9999, matches the limits Verify enforces on
			// the seed.
			lblDesignHelp.Text = "CVA's design generation requires a starting seed. You can use any integer from 0 to 9999. " + "\n\n" + "Zero (0) tells CVA to use the time of day as a random seed. Specifying an integer greater than zero provides a specific start that can be repeated at a later time with the same results." + "\n\n" + "If you repeat the analysis using a different starting seed, you will usually obtain a slightly different (sometimes better) result.";
		}

		private void ctlDesignSeed_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		/// <summary>
		/// Entering the task count shows the default help, because that text already gives the
		/// recommended number of tasks.
		/// </summary>
		private void ctlNumTasks_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		private void ctlNumTasks_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		private void ctlNumVersions_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = "Multiple unique questionnaire versions (blocks) help control for psychological order/context effects. If using computer interviewing, it is helpful and convenient to field multiple versions. If using paper-and-pencil interviewing, one or just a few versions may be more practical.";
		}

		private void ctlNumVersions_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		private void ctlTaskPoolMultiplier_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = "When generating a questionnaire version, the Task Pool Multiplier controls how many unique tasks will be used as possible tasks to include. For example, if you request 18 tasks with a Task Pool Multiplier = 10, 180 unique tasks will be searched among to find an optimal 18 tasks.";
		}

		private void ctlTaskPoolMultiplier_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		private void ctlVersionPoolMultiplier_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = "This defines how many tries (passes) will be attempted from different starting points. For example, if you are requesting 10 questionnaire versions and the Version Pool Multiplier is 10, 100 attempts will be made to find optimal versions of the questionnaire. The top 10 (in terms of design efficiency) will be used in the final plan.";
		}

		private void ctlVersionPoolMultiplier_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}
        
		private void dlgCVA_Load(System.Object eventSender, System.EventArgs eventArgs)
		{
			// Load copies each stored setting into its control. Some of these assignments raise
			// change events whose handlers read other controls, so the order below matters where a
			// comment says so.
			Text = "CVA Exercise Settings - " + CvaExercise.Name;
			// DefaultTab indexes TabPages directly and must lie between 0 and 4. The constructor
			// sets it to the Question Text tab.
			tabSettings.SelectedTab = tabSettings.TabPages[DefaultTab];
		
			//Question Text
			ctlHeader1.Initialize(CvaExercise.TaskTemplate.Header1, this, (newValue) => CvaExercise.TaskTemplate.Header1.Text = newValue);
			// Each text editor receives the stored formatted text and a callback that writes
			// edited text into that TaskTemplate object's Text. Save later also replaces the whole
			// object with the editor's FormattedText.
			ctlHeader2.Initialize(CvaExercise.TaskTemplate.Header2, this, (newValue) => CvaExercise.TaskTemplate.Header2.Text = newValue);
			ctlOrText.Initialize(CvaExercise.TaskTemplate.OrText, this, (newValue) => CvaExercise.TaskTemplate.OrText.Text = newValue);
			ctlFooter.Initialize(CvaExercise.TaskTemplate.Footer, this, (newValue) => CvaExercise.TaskTemplate.Footer.Text = newValue);
		
			//Attributes
			ctlAttributes.ExerciseKey = CvaExercise.ExerciseKey;
		    ctlAttributes.AttributeManager = CvaExercise.AttManager;
		    ctlAttributes.AttributesUIUser = CvaExercise;
			ctlAttributes.CondRelUIUser = CvaExercise;
			ctlAttributes.ProhibitionsUIUser = this;
			ctlAttributes.AllowLevelRanking = true;
	        ctlAttributes.Initialize(_dialogService, _licenseManager);
		    
			//Format
			ctlQuestWidth.AllowEmpty = true;
		    // Question width, task width, cell padding and level border are stored as strings and
		    // shown exactly as stored. Verify later checks each of them with VerifyIsNumeric.
		    ctlQuestWidth.Text = CvaExercise.TaskTemplate.QuestWidth;
		    ctlTaskWidth.AllowEmpty = true;
		    ctlTaskWidth.Text = CvaExercise.TaskTemplate.TaskWidth;
		    ctlCellPadding.AllowEmpty = true;
		    ctlCellPadding.Text = CvaExercise.TaskTemplate.CellPadding;
		    ctlLevelBorder.AllowEmpty = true;		    
		    ctlLevelBorder.Text = CvaExercise.TaskTemplate.LevelBorder;
		
			// Combo index 0 to 3 stands for DEFAULT, LEFT, CENTER and RIGHT. Any other stored
			// value leaves the combo unselected (index -1), and Save's switch then leaves
			// TaskAlign as it was, so such a value survives an OK.
			var eTaskAlign = CvaExercise.TaskTemplate.TaskAlign;
			if (eTaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT) {
				cboTaskAlign.SelectedIndex = 0;
			} else if (eTaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT) {
				cboTaskAlign.SelectedIndex = 1;
			} else if (eTaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER) {
				cboTaskAlign.SelectedIndex = 2;
			} else if (eTaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT) {
				cboTaskAlign.SelectedIndex = 3;
			}
		
			ctrlColor1.Color = CvaExercise.TaskTemplate.Color1;
			ctrlColor2.Color = CvaExercise.TaskTemplate.Color2;

            // The alignment list is set before the level text is assigned. That way, a stored
            // LEFT_RIGHT alignment on a pairwise exercise is already among the offered choices.
            bool bIsPairwise = (CvaExercise.DesignParams.TaskType == ECvaWebTaskType.Enum.PAIRWISE);
            InitializeLevelTextAlignment(bIsPairwise);
            ctlLevelText.FormattedText = CvaExercise.TaskTemplate.LevelText;

			chkIncludeAttLabels.Checked = CvaExercise.TaskTemplate.IncludeAttLabels;
			ctlAttLabelWidth.AllowEmpty = true;
		    ctlAttLabelWidth.Text = CvaExercise.TaskTemplate.AttLabelWidth;
		
		    ctlAttLabels.FormattedText = CvaExercise.TaskTemplate.AttLabels;
		    // The handler is called directly because CheckStateChanged may not fire when the
		    // loaded value equals the designer default. This keeps the label controls' enabled
		    // state in step.
		    chkIncludeAttLabels_CheckStateChanged(chkIncludeAttLabels, EventArgs.Empty);
		

			ctlPairwiseAnchorText.FormattedText = CvaExercise.TaskTemplate.PairwiseAnchorText;
		
			var eSingleInputType = CvaExercise.TaskTemplate.SingleInputType;
			// Checking either single-input radio runs RefreshSingleInputControls through its
			// CheckedChanged handler. A stored type other than NUMERIC or RADIO leaves both radios
			// unchecked and the dependent controls as the designer left them.
			if (eSingleInputType == BRASATEC.ZaldeVia.Modules.EInputType.Enum.NUMERIC) {
				optSingleNumericInput.Checked = true;
			} else if (eSingleInputType == BRASATEC.ZaldeVia.Modules.EInputType.Enum.RADIO) {
				optSingleRadioInput.Checked = true;
			}
			ctlSingleMin.TextAsDouble = CvaExercise.TaskTemplate.SingleMin;
			ctlSingleMax.TextAsDouble = CvaExercise.TaskTemplate.SingleMax;
		
			var eSingleInputAlignment = CvaExercise.TaskTemplate.SingleInputAlignment;
			if (eSingleInputAlignment == BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT) {
				cboSingleInputAlignment.SelectedIndex = 0;
			} else if (eSingleInputAlignment == BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT) {
				cboSingleInputAlignment.SelectedIndex = 1;
			} else if (eSingleInputAlignment == BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER) {
				cboSingleInputAlignment.SelectedIndex = 2;
			} else if (eSingleInputAlignment == BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT) {
				cboSingleInputAlignment.SelectedIndex = 3;
			}

            // The label is flattened for the single-line editor, whose document has Multiline set
            // to false. Save applies SingleToMultiLine to reverse this.
            txtSingleInputLabel.Text = StringHelpers.MultiToSingleLine(CvaExercise.TaskTemplate.SingleInputLabel);

		
			var eLabelPosition = CvaExercise.TaskTemplate.SingleInputLabelPosition;
			if (eLabelPosition == BRASATEC.ZaldeVia.Modules.EInputLabelPosition.Enum.LEFT) {
				cboSingleInputLabelPosition.SelectedIndex = 0;
			} else if (eLabelPosition == BRASATEC.ZaldeVia.Modules.EInputLabelPosition.Enum.RIGHT) {
				cboSingleInputLabelPosition.SelectedIndex = 1;
			}
		
			ctlSingleAnchorText.FormattedText = CvaExercise.TaskTemplate.SingleAnchorText;
		
			//Design
			if (CvaExercise.DesignParams.NumTasks != -1){
                ctlNumTasks.TextAsLong = CvaExercise.DesignParams.NumTasks;
			} else {
				ctlNumTasks.Text = "";
			}
		
			lblDesignHelp.Text = GetDefaultDesignHelp();
			// Checking a task-type radio also runs RefreshTaskControls through its handler, which
			// is how the Or Text editor, the level alignment list and the two input frames are set
			// up on load. If the stored type is neither PAIRWISE nor SINGLE, no radio is checked
			// and the refresh does not happen.
			var eTaskType = CvaExercise.DesignParams.TaskType;
			if (eTaskType == BRASATEC.ZaldeVia.Modules.ECvaWebTaskType.Enum.PAIRWISE) {
				// The flag must be raised before Checked is set, because setting Checked fires
				// CheckedChanged synchronously, and that handler would otherwise delete analysis
				// runs.
				m_bProgrammaticTaskType = true;
				optPairwiseTasks.Checked = true;
				m_bProgrammaticTaskType = false;
			} else if (eTaskType == BRASATEC.ZaldeVia.Modules.ECvaWebTaskType.Enum.SINGLE) {
                m_bProgrammaticTaskType = true;
				optSingleTasks.Checked = true;
				m_bProgrammaticTaskType = false;
			}
		    // The advanced values are loaded before RefreshShowAdvanced, which changes only
		    // enabled state, button text and frame height, never the values.
		    ctlNumVersions.TextAsLong = CvaExercise.DesignParams.NumVersions;
		    ctlDesignSeed.TextAsLong = CvaExercise.DesignParams.DesignSeed;
            chkThrowOutObviousTasks.Checked = CvaExercise.DesignParams.ThrowOutObviousTasks;
            ctlTaskPoolMultiplier.TextAsLong = CvaExercise.DesignParams.TaskPoolMultiplier;
            ctlVersionPoolMultiplier.TextAsLong = CvaExercise.DesignParams.VersionPoolMultiplier;
            RefreshShowAdvanced();
            // The randomization type and the first and last randomized attribute go straight to
            // the control. Verify later checks them against the attribute count.
            ctlRandAtts.RandType = CvaExercise.TaskTemplate.RandomizeAttributes;
			ctlRandAtts.FirstRandomAtt = CvaExercise.TaskTemplate.FirstRandomAttribute;
			ctlRandAtts.LastRandomAtt = CvaExercise.TaskTemplate.LastRandomAttribute;

            // The handler is called directly to set the help ID and the task thresholds for the
            // starting tab, since selecting the tab during Load may not raise the event.
            tabSettings_SelectedIndexChanged(tabSettings, EventArgs.Empty);
		}

		private void optPairwiseTasks_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			bool bChecked = ((RadioButton) eventSender).Checked;
			// A RadioButton raises CheckedChanged both on the button losing the check and on the
			// button gaining it. This test limits the work to the newly checked button, so one
			// switch causes one refresh.
			if (bChecked) {
				// m_bIsInitializingComponent is true only inside the constructor, so handlers
				// fired by InitializeComponent skip their refresh work.
				if (m_bIsInitializingComponent) {
					return;
				}
				// Only a change made by the user deletes the utility runs. The analysis runs
				// stored under this exercise name would no longer match the new task type.
				if (!m_bProgrammaticTaskType) {
					DeleteAnalysisRuns();
				}
				RefreshTaskControls();
			}
		}

		/// <summary>
		/// The shared ActiveRespondentsDataTable is set only for the duration of the delete, then
		/// disposed and cleared even if the delete throws, so no stale table is left behind.
		/// </summary>
		private void DeleteAnalysisRuns() {
            BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable = BRASATEC.ZaldeVia.Data.RespondentsDataTable.GetRespondentsDataTable(_licenseManager, _dialogService);
            try
            {
                BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable.DeleteUtilityRuns(CvaExercise.Name);
            }
            finally
            {
                BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable.Dispose();
                BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable = null;
            }
        }

		private void optPairwiseTasks_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetTaskTypeDescription();
		}

		private void optPairwiseTasks_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		private void optSingleNumericInput_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			// Both input-type radios refresh the same controls. RefreshSingleInputControls reads
			// optSingleNumericInput directly, so the sender matters only for the checked test.
			bool bChecked = ((RadioButton) eventSender).Checked;
			if (bChecked) {
				if (m_bIsInitializingComponent) {
					return;
				}
				RefreshSingleInputControls();
			}
		}

		private void optSingleRadioInput_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			bool bChecked = ((RadioButton) eventSender).Checked;
			if (bChecked) {
				if (m_bIsInitializingComponent) {
					return;
				}
				RefreshSingleInputControls();
			}
		}

		private void optSingleTasks_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			// This mirrors optPairwiseTasks_CheckedChanged for the single-concept radio. Only a
			// change the user makes deletes the exercise's utility runs.
			bool bChecked = ((RadioButton) eventSender).Checked;
			if (bChecked) {
				if (m_bIsInitializingComponent) {
					return;
				}
				if (! m_bProgrammaticTaskType) {
					DeleteAnalysisRuns();
				}
				RefreshTaskControls();
			}
		}

		private void optSingleTasks_Enter(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetTaskTypeDescription();
		}

		private void optSingleTasks_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}

		private void tabSettings_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			// A SelectedIndex of -1, when no tab is selected, matches no branch and leaves
			// HelpContextId as it was.
			var lTabIdx = tabSettings.SelectedIndex;
			if (lTabIdx == m_lQuestionTextTab) {
				HelpContextId = m_strQuestionTextTabHelpId;
			} else if (lTabIdx == m_lAttributesTab) {
				HelpContextId = m_strAttributesTabHelpId;
			} else if (lTabIdx == m_lFormatTab) {
				HelpContextId = m_strFormatTabHelpId;
			} else if (lTabIdx == m_lDesignTab) {
				HelpContextId = m_strDesignTabHelpId;
				// The task thresholds are recomputed only when the Design tab is selected.
				// StudyVerifyCanGenerate relies on them, so the Load handler calls this method at
				// its end to make sure they are set even if the Design tab is never opened.
				InitializeTaskRecommendation();
			} else if (lTabIdx == m_lSkipLogicTab) {
				HelpContextId = m_strSkipLogicTabHelpId;
			}
		}

		private void dlgCVA_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            // Setting Handled stops the request from going on to parent controls once the topic
            // for the current tab has been opened.
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }
		#endregion

		#region "Methods"
		
		private bool DesignCheck()
		{
			// GetDesignParams parses the design text boxes with Int32.Parse, so it would throw on
			// empty or non-numeric text. Verify calls this method last, after all the range checks
			// have passed. It fills a new parameters object, so the exercise's own parameters stay
			// untouched during the check.
			BRASATEC.ZaldeVia.Models.CCVADesignParams oDesignParams = new BRASATEC.ZaldeVia.Models.CCVADesignParams();
			GetDesignParams(oDesignParams);
		    return CvaExercise.AllowSetDesignParams(oDesignParams);
		}

		private void ExportDesign()
		{
			string strCvaDesignPath = "";

            // Export is refused in demo mode. A design file must already exist at the study design
            // path, because the export reads from that file.
            if (!_licenseManager.IsCvaLicensed) {
                MessageBox.Show(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Export CVA Design"), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			try {		
				//make sure design file exists
				strCvaDesignPath = GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + CvaExercise.DesignFileNameSuffix;
				if(! Alphaleonis.Win32.Filesystem.File.Exists(strCvaDesignPath)) {
					MessageBox.Show("Export is not available because a design file does not exist.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// The suggested name joins the exercise name with _Design and .csv in the
				// current-directory folder. Only its folder and file-name parts are used to seed
				// the dialog.
				string strFileName = StudyHelpers.BuildFilename(EPath.Enum.CUR_DIR, true, CvaExercise.Name, "_Design", ".csv");
				SaveFileDialog oSaveFileDialog = new SaveFileDialog {
                    FileName = Alphaleonis.Win32.Filesystem.Path.GetFileName(strFileName),
					InitialDirectory = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(strFileName),
					Title = "Export CVA Design",
					Filter = "CSV (Comma Delimited) (*.csv)|*.csv",
					OverwritePrompt = false
				};
		
				// OverwritePrompt is off because overwriting is confirmed here instead. A
				// read-only target is rejected before it is deleted.
				if(oSaveFileDialog.ShowDialog(this) == DialogResult.Cancel) {
					return;
				}
				// The chosen folder is remembered as soon as the dialog returns OK, even if the
				// user then declines the overwrite prompt below.
				CurDirHelpersRemoveMe.SaveCurDirFromPath(Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(oSaveFileDialog.FileName));
		
				if(Alphaleonis.Win32.Filesystem.File.Exists(oSaveFileDialog.FileName)) {
					if(MessageBox.Show("The following file already exists on your computer:\n\n" + oSaveFileDialog.FileName + "\n\nWould you like to overwrite this file?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
						return;
					}

					//try to delete the file
                    Alphaleonis.Win32.Filesystem.FileInfo fi = new Alphaleonis.Win32.Filesystem.FileInfo(oSaveFileDialog.FileName);
                    if (fi.IsReadOnly)
                        throw new Exception("The following file is currently a read-only file:\n\n" + oSaveFileDialog.FileName + "\n\nPlease make the file writable, or choose another file.");
                    
                    fi.Delete();
				}
		
				// The wait cursor is reset after a successful export and in the catch. The success
				// message is reached only when no exception was thrown.
				Cursor = Cursors.WaitCursor;		
				CvaDesignFile oDesignFile = new CvaDesignFile();
			    oDesignFile.ExportDesignFile(strCvaDesignPath, oSaveFileDialog.FileName, CvaExercise.AttManager);
				Cursor = Cursors.Default;
			} catch (Exception e) {
				Cursor = Cursors.Default;
				MessageBox.Show("The following error occurred while exporting the design file: \n\n" + e.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}
			
			MessageBox.Show("The design was exported successfully.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);			
		}
		
		private void ImportDesign(bool bIgnoreFirstRow)
		{
			string strCvaDesignPath = "";

            if (!_licenseManager.IsCvaLicensed) {
                MessageBox.Show(String.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Import CVA Design"), "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return;
			}

			if (!Verify()) {
				return;
			}
			// The form is verified and saved before anything else, so StudyVerifyCanGenerate
			// checks the saved task count and a clone of the current exercise.
			Save();

			try {
				// Import is abandoned if the exercise refuses to invalidate its current design
				// file. A new design ID is assigned only once a file has been chosen.
				if (!CvaExercise.AllowInvalidateDesignFile()) {
					return;
				}
				// StudyVerifyCanGenerate may already delete an imported design file and assign a
				// new design ID before the user picks the file to import.
				if (!StudyVerifyCanGenerate()) {
					return;
				}
		
				OpenFileDialog oOpenFileDialog = new OpenFileDialog();
                oOpenFileDialog.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;
				oOpenFileDialog.Title = "Import CVA Design";
				oOpenFileDialog.Filter = FileFilters.BuildFilter("CSV (Comma Delimited) (*.csv)|*.csv", "All Files (*.*)|*.*");
		
				if (oOpenFileDialog.ShowDialog(this) == DialogResult.OK) {
					CurDirHelpersRemoveMe.SaveCurDirFromPath(Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(oOpenFileDialog.FileName));
					// A new design ID is assigned before ImportDesignFile runs, so the ID has
					// already changed if the import then throws.
					CvaExercise.DesignParams.NewDesignID();

					//show hourglass
					Cursor = Cursors.WaitCursor;

					CvaDesignFile oDesignFile = new CvaDesignFile();
					strCvaDesignPath = GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + CvaExercise.DesignFileNameSuffix;
					// The imported design is written to the same study design path that Generate,
					// Test and Export use.
					oDesignFile.ImportDesignFile(oOpenFileDialog.FileName, bIgnoreFirstRow, strCvaDesignPath, CvaExercise);

					//reset mouse pointer
					Cursor = Cursors.Default;
		
					MessageBox.Show("The design was imported successfully.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);					
				}
			} catch (Exception e) {
				Cursor = Cursors.Default;
				MessageBox.Show("The following error occurred while importing the CVA design:\n\n" + e.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}
		
        /// <summary>
        /// InitializeTaskRecommendation updates the warning labels that specify # of tasks allowed
        /// </summary>
		private void InitializeTaskRecommendation()
		{
			// The minimum task count is the number of parameters to estimate: total levels minus
			// attributes plus one. For example, 4 attributes with 3 levels each give 12 - 4 + 1 =
			// 9. With no attributes the result could go negative, so it is clamped to 0.
			m_lMinTasks = CvaExercise.AttManager.LevelCount - CvaExercise.AttManager.Count + 1;
			if (m_lMinTasks < 0) {
				m_lMinTasks = 0;
			}
			// The warning threshold is 1.5 times the minimum, rounded half up. A minimum of 9
			// gives floor(13.5 + 0.5) = 14, and the recommendation is 9 * 3 = 27.
			m_lWarnTasks = Convert.ToInt32(Math.Floor(m_lMinTasks * 1.5 + 0.5));
			// With a minimum of 0, the warning threshold is floor(0 + 0.5) = 0 and the
			// recommendation is 0. StudyVerifyCanGenerate then accepts any task count that Verify
			// allows.
			m_lRecommendedTasks = m_lMinTasks * 3;
			
			lblDesignHelp.Text = GetDefaultDesignHelp();
		}
		
		private string GetDefaultDesignHelp()
		{
			// The text is built from m_lRecommendedTasks at call time. It reads 0 until
			// InitializeTaskRecommendation has run, and it follows each later recalculation.
			string strHelp = "";

			strHelp = "The recommended number of tasks is " + m_lRecommendedTasks + ", based on your attribute list. This conservative recommendation ensures that there are three times as many observations as parameters to estimate, where the total number of parameters is determined by the formula:" + "\n\n" + "Total number of levels - Total number of attributes + 1";
		
			return strHelp;
		}
		
		private void GetDesignParams(CCVADesignParams oDesignParams)
		{
		    // NumTasks uses -1 for "not set" (the Load handler shows that value as empty text).
		    // Here the text is parsed directly, so an empty box throws.
		    oDesignParams.NumTasks = int.Parse(ctlNumTasks.Text);
		    // The task type comes from the radio buttons, so an unchecked pair is saved as
		    // PAIRWISE, following GetTaskTypeFromUI.
		    oDesignParams.TaskType = GetTaskTypeFromUI();
		    oDesignParams.NumVersions = Int32.Parse(ctlNumVersions.Text);
		    oDesignParams.DesignSeed = Int32.Parse(ctlDesignSeed.Text);
		    // This is true only for CheckState.Checked. The checkbox is not three-state in the
		    // designer, so Unchecked is the only other value.
		    oDesignParams.ThrowOutObviousTasks = (chkThrowOutObviousTasks.CheckState == CheckState.Checked);
		    oDesignParams.TaskPoolMultiplier = Int32.Parse(ctlTaskPoolMultiplier.Text);
		    oDesignParams.VersionPoolMultiplier = Int32.Parse(ctlVersionPoolMultiplier.Text);
		}

		private string GetTaskTypeDescription()
		{
			return "Pairwise Comparison shows respondents two products at a time.  The respondent chooses between the two and indicates strength of preference using a sliding scale." + "\n\n" + "Single Concept shows respondents one product at a time. The respondent indicates a desirability score for each product (or sorts them from best to worst, in the case of paper-and-pencil card sort).";
		}
        private ECvaWebTaskType.Enum GetTaskTypeFromUI()
        {
            if (optPairwiseTasks.Checked) {
                return ECvaWebTaskType.Enum.PAIRWISE;
            } else if (optSingleTasks.Checked) {
                return ECvaWebTaskType.Enum.SINGLE;
            } else  {
                // If neither radio button is checked, for example before the Load handler runs,
                // the task type falls back to pairwise.
                return ECvaWebTaskType.Enum.PAIRWISE;
            }
        }	
		private void InitializeLevelTextAlignment(bool bPairwise)
		{
			// The choices are passed as the enum values cast to int. Pairwise tasks add LEFT_RIGHT
			// as a fifth choice, and RefreshTaskControls moves a LEFT_RIGHT alignment to LEFT when
			// the type switches to single.
			List<int> col = new List<int>();
			col.Add((int)BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT);
            col.Add((int)BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT);
			col.Add((int)BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER);
			col.Add((int)BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT);
			if (bPairwise) {
				col.Add((int)BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT_RIGHT);			
			}			
			ctlLevelText.AlignEnums = col;
		}
		
		private void RefreshShowAdvanced()
		{
			if (! CvaExercise.DesignParams.ShowAdvanced) {
				fraDesignSettings.Height = fraHelp.Height;
				cmdShowAdvanced.Text = "Show Advanced Settings";
			} else {
				// With the advanced settings shown, the frame stretches down to just above the
				// Test Design button, allowing for both controls' margins. With them hidden, it
				// shrinks to the height of the help frame.
				fraDesignSettings.Height = cmdTestDesign.Top - cmdTestDesign.Margin.Top - fraDesignSettings.Margin.Bottom - fraDesignSettings.Top;
				cmdShowAdvanced.Text = "Hide Advanced Settings";
			}
		
			// The five advanced inputs are enabled only while the section is shown. This is why
			// Verify opens the section before it focuses one of them.
			ctlNumVersions.Enabled = CvaExercise.DesignParams.ShowAdvanced;
			ctlDesignSeed.Enabled = CvaExercise.DesignParams.ShowAdvanced;
			chkThrowOutObviousTasks.Enabled = CvaExercise.DesignParams.ShowAdvanced;
			ctlTaskPoolMultiplier.Enabled = CvaExercise.DesignParams.ShowAdvanced;
			ctlVersionPoolMultiplier.Enabled = CvaExercise.DesignParams.ShowAdvanced;
		}
		
		private void RefreshSingleInputControls()
		{
			// Numeric mode enables the minimum, maximum, alignment and input-label controls, while
			// radio mode enables only the anchor text editor and its button. Both sets are driven
			// by the same Checked value, so exactly one set is enabled at a time.
			lblSingleMin.Enabled = optSingleNumericInput.Checked;
			ctlSingleMin.Enabled = optSingleNumericInput.Checked;
			lblSingleMax.Enabled = optSingleNumericInput.Checked;
			ctlSingleMax.Enabled = optSingleNumericInput.Checked;			
			lblSingleInputAlignment.Enabled = optSingleNumericInput.Checked;
			cboSingleInputAlignment.Enabled = optSingleNumericInput.Checked;
			lblSingleInputLabel.Enabled = optSingleNumericInput.Checked;
			txtSingleInputLabel.Enabled = optSingleNumericInput.Checked;
			cmdEditSingleInputLabel.Enabled = optSingleNumericInput.Checked;
			lblSingleInputLabelPositionPre.Enabled = optSingleNumericInput.Checked;
			lblSingleInputLabelPositionPost.Enabled = optSingleNumericInput.Checked;
			cboSingleInputLabelPosition.Enabled = optSingleNumericInput.Checked;
			ctlSingleAnchorText.Enabled = ! optSingleNumericInput.Checked;
			cmdSingleAnchorText.Enabled = ! optSingleNumericInput.Checked;
		}
		
        /// <summary>
        /// RefreshTaskControls enables or disables task controls based on the task type
        /// </summary>
		private void RefreshTaskControls()
		{
			bool bPairwise = false;
		
			if (GetTaskTypeFromUI() == BRASATEC.ZaldeVia.Modules.ECvaWebTaskType.Enum.PAIRWISE) {
				bPairwise = true;
			}
		
			// Or Text on the Question Text tab applies only to pairwise tasks, and Save likewise
			// stores it only in pairwise mode.
			ctlOrText.Enabled = bPairwise;
            InitializeLevelTextAlignment(bPairwise);
            // LEFT_RIGHT alignment is offered only for pairwise tasks. When switching to single
            // tasks, a saved LEFT_RIGHT is coerced to LEFT so the value stays within the new list.
            if (! bPairwise && (ctlLevelText.FormattedText.Alignment == EAlign.Enum.LEFT_RIGHT)) {
                ctlLevelText.FormattedText.Alignment = EAlign.Enum.LEFT;
			}
            // Both input frames sit at the same point on the Format tab, so their visibility
            // decides which one the user sees.
            fraPairwiseInput.Visible = bPairwise;
			fraSingleInput.Visible = ! bPairwise;
		}
		
		private bool StudyVerifyCanGenerate()
		{
			string strVerifyMessage = "";

			//check # of tasks and warn if outside recommended number
			if (CvaExercise.DesignParams.NumTasks < m_lMinTasks) {
				strVerifyMessage = String.Format("Error:  The number of tasks should be at least {0}.  The recommended number of tasks is {1}.  The absolute minimum number is {2} (the number of parameters to be estimated).", m_lWarnTasks, m_lRecommendedTasks, m_lMinTasks);
				MessageBox.Show(strVerifyMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			} else if (CvaExercise.DesignParams.NumTasks < m_lWarnTasks) {
				strVerifyMessage = String.Format("Warning:  The number of tasks should be at least {0}.  The recommended number of tasks is {1}.  The absolute minimum number is {2} (the number of parameters to be estimated).\n\nAre you sure you wish to continue?", m_lWarnTasks, m_lRecommendedTasks, m_lMinTasks);
				if (DialogResult.No == MessageBox.Show(strVerifyMessage, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)) {
					return false;
				}
			}

            //Verify the study
            Study oStudy = (Study)GlobalVariablesSingleton.EventManager.GetListener("Study");
            // The live study and question manager come from the event manager's listeners. The
            // preview clone gets a clone of this exercise, so the checks see the current settings
            // without the exercise being added to the real study.
            QuestionManager oQuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");

            //create a copy of the study so we can add the new CVA exercise
            //and compare all rules in the new exercise vs. your existing study content
            Study oPreviewStudy = oStudy.GetPreviewClone();
            oPreviewStudy.Name = oStudy.Name;
            oPreviewStudy.CvaManager.Add((CvaExercise)CvaExercise.Clone());

            //don't clone existing questions unless there is a chance for duplicate
            //question names.  This will speed up the preview.

            //add all questions with matching prefix (only these questions can possibly
            //conflict with any new question names or anything in the new exercise).
            string strPrefix = CvaExercise.Name + "_";
            // GetNextQuestionWithPrefix takes the previous index, starting from -1, and returns -1
            // when no more questions match.
            int lQIdx = oQuestionManager.GetNextQuestionWithPrefix(strPrefix,-1);
            while (lQIdx != -1)
            {
                BRASATEC.ZaldeVia.Interfaces.IQuestion oQuestion = oQuestionManager[lQIdx];
                oPreviewStudy.QuestionManager.Add(oQuestion.Clone());
                lQIdx = oQuestionManager.GetNextQuestionWithPrefix(strPrefix, lQIdx);
            }

            //if there are no questions (which is impossible at this point)
            //then there is nothing to verify except the new exercise, which
            //will be verified when the other exercises are added
            if (oPreviewStudy.QuestionManager.Count == 0)
            {
                // Returning here also skips the design-file check below, so on this path an
                // existing design file is neither confirmed nor deleted.
                return true;
            }

            oPreviewStudy.PreparePreviewStudy(oStudy);

            VerifyResultCollection arResults;
		    // When StudyVerify returns false, the method stops at once and shows no message of its
		    // own.
		    if (!oPreviewStudy.StudyVerify(out arResults))
            {
                return false;
            }
            // Warnings alone still need the user's confirmation. The message counts only warnings,
            // even when there are also errors.
            if (arResults.ErrorCount > 0 || arResults.WarningCount > 0)
            {
                if (arResults.WarningCount == 1)
                {
                    strVerifyMessage = "There is a warning. ";
                }
                else
                {
                    strVerifyMessage = "There are " + arResults.WarningCount + " warnings.";
                }
                strVerifyMessage = strVerifyMessage + "\n\nWould you like to ignore the warning" + (arResults.WarningCount == 1 ? "" : "s") + " and continue to generate a design?";

                // Only a Yes from the verify form lets generation continue. Any other result
                // cancels it.
                if (DialogResult.Yes != oPreviewStudy.ShowVerifyForm(arResults, true, true, strVerifyMessage, null))
                {
                    return false;
                }
            }


            //if we get to this point, the exercise is good, but we need to
            //check the design file stuff
            string strCvaDesignPath = GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + CvaExercise.DesignFileNameSuffix;
            // This check uses the same path formula as Generate, Test, Export and Import.
            if (Alphaleonis.Win32.Filesystem.File.Exists(strCvaDesignPath))
            {
                var oCvaDesignImporter = new CvaDesignFile();
                // An imported design is deleted before regeneration and is given a new design ID.
                // A generated design is simply overwritten after confirmation.
                if (oCvaDesignImporter.IsImportedDesignFile(strCvaDesignPath))
                {
                    if (MessageBox.Show("The current CVA design was imported into Lighthouse Studio.  Generating a new design will invalidate the CVA design file.  If you are currently fielding your survey or have already collected data using this design, we recommend that you NOT make this change.\n\nWould you like to continue and delete the CVA design file?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        return false;
                    }
                    Alphaleonis.Win32.Filesystem.File.Delete(strCvaDesignPath);
                    CvaExercise.DesignParams.NewDesignID();
                }
                else if (MessageBox.Show("It appears that a current CVA design file already exists for this exercise.\n\nWould you like to continue and regenerate the design file?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Save is public, so code outside this form can also call it. Any such caller must first
		/// run Verify successfully, as the button handlers here do.
		/// </summary>
		public void Save()
		{
			CvaExercise.TaskTemplate.Header1 = ctlHeader1.FormattedText;
			CvaExercise.TaskTemplate.Header2 = ctlHeader2.FormattedText;
			// OrText is saved only for pairwise tasks. In single mode the stored value keeps
			// whatever it was before.
			if (GetTaskTypeFromUI() == ECvaWebTaskType.Enum.PAIRWISE) {
				CvaExercise.TaskTemplate.OrText = ctlOrText.FormattedText;
			}
			CvaExercise.TaskTemplate.Footer = ctlFooter.FormattedText;
            CvaExercise.TaskTemplate.QuestWidth = ctlQuestWidth.Text;
            CvaExercise.TaskTemplate.TaskWidth = ctlTaskWidth.Text;
            CvaExercise.TaskTemplate.CellPadding = ctlCellPadding.Text;
            CvaExercise.TaskTemplate.LevelBorder = ctlLevelBorder.Text;
			// The combo item order "", Left, Center, Right must match index 0 to 3 here and in the
			// Load handler. Any other index leaves the stored alignment unchanged.
			switch (cboTaskAlign.SelectedIndex) {
                case 0:
                    CvaExercise.TaskTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT;
                    break;
				case 1:
                    CvaExercise.TaskTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT;
					break;
				case 2:
                    CvaExercise.TaskTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER;
					break;
				case 3:
                    CvaExercise.TaskTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT;
					break;
			}
			CvaExercise.TaskTemplate.Color1 = ctrlColor1.Color;
			CvaExercise.TaskTemplate.Color2 = ctrlColor2.Color;
			CvaExercise.TaskTemplate.LevelText = ctlLevelText.FormattedText;
		    CvaExercise.TaskTemplate.IncludeAttLabels = chkIncludeAttLabels.Checked;
			// The label width and labels are stored only while labels are included. Otherwise the
			// previous values are kept and are not validated.
			if (CvaExercise.TaskTemplate.IncludeAttLabels) {
				CvaExercise.TaskTemplate.AttLabelWidth = ctlAttLabelWidth.Text;
			    CvaExercise.TaskTemplate.AttLabels = ctlAttLabels.FormattedText;
			}
			// Only the active task type's input settings are stored, and the other type keeps its
			// previous values. In single mode, numeric input saves the minimum, maximum,
			// alignment, label and label position, while radio input saves only the anchor text.
			if (GetTaskTypeFromUI() == ECvaWebTaskType.Enum.PAIRWISE) {
				CvaExercise.TaskTemplate.PairwiseAnchorText = ctlPairwiseAnchorText.FormattedText;
			} else if (GetTaskTypeFromUI() == ECvaWebTaskType.Enum.SINGLE) {
				if (optSingleNumericInput.Checked) {
					CvaExercise.TaskTemplate.SingleInputType = BRASATEC.ZaldeVia.Modules.EInputType.Enum.NUMERIC;
				    // Verify has already checked that the minimum is numeric and the maximum is
				    // greater than it, but only for numeric single-concept input, which is the
				    // only case that reaches this line.
				    CvaExercise.TaskTemplate.SingleMax = ctlSingleMax.TextAsLong;
				    CvaExercise.TaskTemplate.SingleMin = ctlSingleMin.TextAsLong;
					switch (cboSingleInputAlignment.SelectedIndex) {
                        case 0:
                            CvaExercise.TaskTemplate.SingleInputAlignment = BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT;
                            break;
						case 1:
                            CvaExercise.TaskTemplate.SingleInputAlignment = BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT;
							break;
						case 2:
                            CvaExercise.TaskTemplate.SingleInputAlignment = BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER;
							break;
						case 3:
                            CvaExercise.TaskTemplate.SingleInputAlignment = BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT;
							break;
					}
                    // SingleToMultiLine reverses the MultiToSingleLine conversion that Load
                    // applied for the single-line editor.
                    CvaExercise.TaskTemplate.SingleInputLabel = StringHelpers.SingleToMultiLine(txtSingleInputLabel.Text);
					// Index 0 maps to Left and 1 to Right, following the designer's item order.
					// With no selection, the stored position is left unchanged.
					switch (cboSingleInputLabelPosition.SelectedIndex) {
						case 0:
                            CvaExercise.TaskTemplate.SingleInputLabelPosition = BRASATEC.ZaldeVia.Modules.EInputLabelPosition.Enum.LEFT;
							break;
						case 1:
                            CvaExercise.TaskTemplate.SingleInputLabelPosition = BRASATEC.ZaldeVia.Modules.EInputLabelPosition.Enum.RIGHT;
							break;
					}
				} else if (optSingleRadioInput.Checked) {
					CvaExercise.TaskTemplate.SingleInputType = BRASATEC.ZaldeVia.Modules.EInputType.Enum.RADIO;
					CvaExercise.TaskTemplate.SingleAnchorText = ctlSingleAnchorText.FormattedText;
				}
			}

			// GetDesignParams parses the text boxes with int.Parse and will throw on empty or
			// non-numeric text, so Save must only run after Verify has passed.
			GetDesignParams(CvaExercise.DesignParams);

			// The randomization settings are saved after the design parameters. Verify has already
			// checked them against the current attribute count.
			CvaExercise.TaskTemplate.RandomizeAttributes = ctlRandAtts.RandType;
			CvaExercise.TaskTemplate.FirstRandomAttribute = ctlRandAtts.FirstRandomAtt;
			CvaExercise.TaskTemplate.LastRandomAttribute = ctlRandAtts.LastRandomAtt;
			
			// The question set is rebuilt from the saved task count. This is why every action that
			// calls Save runs Verify first.
			CvaExercise.SetQuestions(CvaExercise.DesignParams.NumTasks, PreferredQIdx);
		}
		
		public void ShowPreview()
        {
            // The preview runs on a clone of the global study rather than on the study itself. The
            // exercise is cloned into it, so Save must already have copied the controls into
            // CvaExercise.
            Study oPreviewStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
            oPreviewStudy.CvaManager.Add((CvaExercise)CvaExercise.Clone());
			CvaQuestion oQuestion = new CvaQuestion();
			// The question is named with the exercise name plus _1, following the prefix scheme
			// that StudyVerifyCanGenerate searches for.
			oQuestion.Name = CvaExercise.Name + "_1";
			oQuestion.QuestionType = BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.CVA;
			oPreviewStudy.QuestionManager.Add(oQuestion);

            // The preview runs on a study clone holding a copy of the exercise and a single
            // question named with the "_1" suffix.
            PreviewManager oPreviewManager = new PreviewManager(_licenseManager);
			oPreviewManager.PreviewStudy(oPreviewStudy, BRASATEC.ZaldeVia.Modules.EPreviewType.Enum.QUESTION, 0);
		}

		public bool Verify()
		{
            // The checks run in screen order, Format tab first and then Design. The first failure
            // selects its tab, focuses the control and returns false, so each call reports only
            // one problem.
            if (!ctlQuestWidth.VerifyIsNumeric(lblQuestWidth.Text))
            {
                tabSettings.SelectedIndex = m_lFormatTab;
                ctlQuestWidth.Focus();
                return false;
            }
            if (!ctlTaskWidth.VerifyIsNumeric(lblTaskWidth.Text))
            {
                tabSettings.SelectedIndex = m_lFormatTab;
                ctlTaskWidth.Focus();
                return false;
            }
            if (!ctlCellPadding.VerifyIsNumeric(lblCellPadding.Text))
            {
                tabSettings.SelectedIndex = m_lFormatTab;
                ctlCellPadding.Focus();
                return false;
            }
            if (!ctlLevelBorder.VerifyIsNumeric(lblLevelBorder.Text))
            {
                tabSettings.SelectedIndex = m_lFormatTab;
                ctlLevelBorder.Focus();
                return false;
            }

			// The label width is a percentage, so its range is 0 to 100. It is checked only while
			// labels are shown, which matches when Save stores it.
			if (chkIncludeAttLabels.CheckState == CheckState.Checked) {
			    if (!ctlAttLabelWidth.VerifyBetween(lblAttLabelWidth.Text, 0, 100)) {
                    tabSettings.SelectedIndex = m_lFormatTab;
                    ctlAttLabelWidth.Focus();
                    return false;
			    }
			}
		
			if (GetTaskTypeFromUI() == ECvaWebTaskType.Enum.SINGLE && optSingleNumericInput.Checked) {
			    if (!ctlSingleMin.VerifyIsNumeric(lblSingleMin.Text))
                {
                    tabSettings.SelectedIndex = m_lFormatTab;
                    ctlSingleMin.Focus();
                    return false;
                }
                // Max must be greater than Min, and Min is read as a double from its text box.
                // These checks apply only to numeric single-concept input.
                if (!ctlSingleMax.VerifyGreaterThan(lblSingleMax.Text, ctlSingleMin.TextAsDouble))
                {
                    tabSettings.SelectedIndex = m_lFormatTab;
                    ctlSingleMax.Focus();
                    return false;
                }
			}
		
            // Each range fits the box's designer MaxLength: 3 digits for tasks (1 to 999), 2 for
            // versions (1 to 10), 4 for the seed (0 to 9999) and the task pool (2 to 1000), and 5
            // for the version pool (1 to 10000).
            if (!ctlNumTasks.VerifyBetween(lblNumTasks.Text, 1, 999))
            {
                tabSettings.SelectedIndex = m_lDesignTab;
                ctlNumTasks.Focus();
                return false;
            }
            if (!ctlNumVersions.VerifyBetween(lblNumVersions.Text, 1, 10))
            {
                tabSettings.SelectedIndex = m_lDesignTab;
                // Advanced fields are disabled while hidden, so the advanced section is opened
                // before focus moves to an invalid one.
                CvaExercise.DesignParams.ShowAdvanced = true;
                RefreshShowAdvanced();
                ctlNumVersions.Focus();
                return false;
            }
            if (!ctlDesignSeed.VerifyBetween(lblDesignSeed.Text, 0, 9999))
            {
                tabSettings.SelectedIndex = m_lDesignTab;
                CvaExercise.DesignParams.ShowAdvanced = true;
                RefreshShowAdvanced();
                ctlDesignSeed.Focus();
                return false;
            }
            if (!ctlTaskPoolMultiplier.VerifyBetween(lblTaskPoolMultiplier.Text, 2, 1000))
            {
                tabSettings.SelectedIndex = m_lDesignTab;
                CvaExercise.DesignParams.ShowAdvanced = true;
                RefreshShowAdvanced();
                ctlTaskPoolMultiplier.Focus();
                return false;
            }
            if (!ctlVersionPoolMultiplier.VerifyBetween(lblVersionPoolMultiplier.Text, 1, 10000))
            {
                tabSettings.SelectedIndex = m_lDesignTab;
                CvaExercise.DesignParams.ShowAdvanced = true;
                RefreshShowAdvanced();
                ctlVersionPoolMultiplier.Focus();
                return false;
            }
			
			// The randomization control checks its settings against the attribute count. On
			// failure only the Design tab is selected, and no control is focused here.
			if (!ctlRandAtts.Verify(CvaExercise.AttManager.Count)) {
				tabSettings.SelectedIndex = m_lDesignTab;
				return false;
			}

			// DesignCheck builds the parameters on a throwaway object, so the exercise can veto
			// the change before anything is saved.
			if (!DesignCheck()) {
				return false;
			}
		
			return true;
		}
		
		/// <summary>
		/// This is the designer layout. The five tab pages are added in the order the tab constants
		/// assume, the single and pairwise input frames share one position on the Format tab, and
		/// the two task-type radios share the Design Settings frame, so they form one exclusive
		/// group. It also wires every handler, including Load and HelpRequested. The combo item
		/// order set here fixes the index mappings that Load and Save use.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdEditSingleInputLabel = new System.Windows.Forms.Button();
            this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlOrText = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.cmdRename = new System.Windows.Forms.Button();
            this.fraSingleInput = new System.Windows.Forms.GroupBox();
            this.cboSingleInputAlignment = new System.Windows.Forms.ComboBox();
            this.cmdSingleAnchorText = new System.Windows.Forms.Button();
            this.optSingleNumericInput = new System.Windows.Forms.RadioButton();
            this.optSingleRadioInput = new System.Windows.Forms.RadioButton();
            this.cboSingleInputLabelPosition = new System.Windows.Forms.ComboBox();
            this.ctlSingleAnchorText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctlSingleMin = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlSingleMax = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.txtSingleInputLabel = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.lblSingleInputAlignment = new System.Windows.Forms.Label();
            this.lblSingleMax = new System.Windows.Forms.Label();
            this.lblSingleMin = new System.Windows.Forms.Label();
            this.lblSingleInputLabel = new System.Windows.Forms.Label();
            this.lblSingleInputLabelPositionPre = new System.Windows.Forms.Label();
            this.lblSingleInputLabelPositionPost = new System.Windows.Forms.Label();
            this.fraPairwiseInput = new System.Windows.Forms.GroupBox();
            this.cmdPairwiseAnchorText = new System.Windows.Forms.Button();
            this.ctlPairwiseAnchorText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.fraQuestFormat = new System.Windows.Forms.GroupBox();
            this.lblAttributeLabels = new System.Windows.Forms.Label();
            this.lblLevelText = new System.Windows.Forms.Label();
            this.cboTaskAlign = new System.Windows.Forms.ComboBox();
            this.ctrlColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.chkIncludeAttLabels = new System.Windows.Forms.CheckBox();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlTaskWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlLevelBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlAttLabels = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctlAttLabelWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlLevelText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctrlColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.lblTaskAlign = new System.Windows.Forms.Label();
            this.lblAttLabelWidth = new System.Windows.Forms.Label();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.lblLevelBorder = new System.Windows.Forms.Label();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.lblTaskWidth = new System.Windows.Forms.Label();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdImportExportDesign = new System.Windows.Forms.Button();
            this.fraRandomizeAtts = new System.Windows.Forms.GroupBox();
            this.ctlRandAtts = new BRASATEC.ZaldeVia.Controls.RandAtts();
            this.fraDesignSettings = new System.Windows.Forms.GroupBox();
            this.optSingleTasks = new System.Windows.Forms.RadioButton();
            this.lblNumTasks = new System.Windows.Forms.Label();
            this.lblTaskPoolMultiplier = new System.Windows.Forms.Label();
            this.optPairwiseTasks = new System.Windows.Forms.RadioButton();
            this.lblVersionPoolMultiplier = new System.Windows.Forms.Label();
            this.lblNumVersions = new System.Windows.Forms.Label();
            this.chkThrowOutObviousTasks = new System.Windows.Forms.CheckBox();
            this.ctlVersionPoolMultiplier = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblDesignSeed = new System.Windows.Forms.Label();
            this.cmdShowAdvanced = new System.Windows.Forms.Button();
            this.ctlTaskPoolMultiplier = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlDesignSeed = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlNumTasks = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlNumVersions = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.cmdGenerateDesign = new System.Windows.Forms.Button();
            this.cmdTestDesign = new System.Windows.Forms.Button();
            this.fraHelp = new System.Windows.Forms.GroupBox();
            this.lblDesignHelp = new System.Windows.Forms.Label();
            this.lblSkipLogic = new System.Windows.Forms.Label();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.ctlAttributes = new BRASATEC.ZaldeVia.Controls.Attributes();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab5 = new System.Windows.Forms.TabPage();
            this.lblNote = new System.Windows.Forms.Label();
            this.fraSingleInput.SuspendLayout();
            this.fraPairwiseInput.SuspendLayout();
            this.fraQuestFormat.SuspendLayout();
            this.fraRandomizeAtts.SuspendLayout();
            this.fraDesignSettings.SuspendLayout();
            this.fraHelp.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this._tabSettings_Tab4.SuspendLayout();
            this._tabSettings_Tab5.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdEditSingleInputLabel
            // 
            this.cmdEditSingleInputLabel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdEditSingleInputLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdEditSingleInputLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditSingleInputLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdEditSingleInputLabel.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            this.cmdEditSingleInputLabel.Location = new System.Drawing.Point(264, 103);
            this.cmdEditSingleInputLabel.Name = "cmdEditSingleInputLabel";
            this.cmdEditSingleInputLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdEditSingleInputLabel.Size = new System.Drawing.Size(25, 25);
            this.cmdEditSingleInputLabel.TabIndex = 4;
            this.cmdEditSingleInputLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdEditSingleInputLabel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdEditSingleInputLabel, "Edit Text");
            this.cmdEditSingleInputLabel.UseVisualStyleBackColor = true;
            this.cmdEditSingleInputLabel.Click += new System.EventHandler(this.cmdEditSingleInputLabel_Click);
            // 
            // ctlHeader1
            // 
            this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1.Label = "Header 1";
            this.ctlHeader1.Location = new System.Drawing.Point(4, 12);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.PreviewableForm = null;
            this.ctlHeader1.SaveValFunc = null;
            this.ctlHeader1.Size = new System.Drawing.Size(760, 105);
            this.ctlHeader1.TabIndex = 0;
            // 
            // ctlHeader2
            // 
            this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2.Label = "Header 2";
            this.ctlHeader2.Location = new System.Drawing.Point(4, 132);
            this.ctlHeader2.Name = "ctlHeader2";
            this.ctlHeader2.PreviewableForm = null;
            this.ctlHeader2.SaveValFunc = null;
            this.ctlHeader2.Size = new System.Drawing.Size(760, 105);
            this.ctlHeader2.TabIndex = 1;
            // 
            // ctlFooter
            // 
            this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooter.Label = "Footer";
            this.ctlFooter.Location = new System.Drawing.Point(4, 372);
            this.ctlFooter.Name = "ctlFooter";
            this.ctlFooter.PreviewableForm = null;
            this.ctlFooter.SaveValFunc = null;
            this.ctlFooter.Size = new System.Drawing.Size(760, 105);
            this.ctlFooter.TabIndex = 3;
            // 
            // ctlOrText
            // 
            this.ctlOrText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlOrText.Label = "Or Text";
            this.ctlOrText.Location = new System.Drawing.Point(4, 252);
            this.ctlOrText.Name = "ctlOrText";
            this.ctlOrText.PreviewableForm = null;
            this.ctlOrText.SaveValFunc = null;
            this.ctlOrText.Size = new System.Drawing.Size(760, 105);
            this.ctlOrText.TabIndex = 2;
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // fraSingleInput
            // 
            this.fraSingleInput.Controls.Add(this.cboSingleInputAlignment);
            this.fraSingleInput.Controls.Add(this.cmdSingleAnchorText);
            this.fraSingleInput.Controls.Add(this.optSingleNumericInput);
            this.fraSingleInput.Controls.Add(this.optSingleRadioInput);
            this.fraSingleInput.Controls.Add(this.cmdEditSingleInputLabel);
            this.fraSingleInput.Controls.Add(this.cboSingleInputLabelPosition);
            this.fraSingleInput.Controls.Add(this.ctlSingleAnchorText);
            this.fraSingleInput.Controls.Add(this.ctlSingleMin);
            this.fraSingleInput.Controls.Add(this.ctlSingleMax);
            this.fraSingleInput.Controls.Add(this.txtSingleInputLabel);
            this.fraSingleInput.Controls.Add(this.lblSingleInputAlignment);
            this.fraSingleInput.Controls.Add(this.lblSingleMax);
            this.fraSingleInput.Controls.Add(this.lblSingleMin);
            this.fraSingleInput.Controls.Add(this.lblSingleInputLabel);
            this.fraSingleInput.Controls.Add(this.lblSingleInputLabelPositionPre);
            this.fraSingleInput.Controls.Add(this.lblSingleInputLabelPositionPost);
            this.fraSingleInput.Location = new System.Drawing.Point(5, 266);
            this.fraSingleInput.Name = "fraSingleInput";
            this.fraSingleInput.Size = new System.Drawing.Size(385, 233);
            this.fraSingleInput.TabIndex = 2;
            this.fraSingleInput.TabStop = false;
            this.fraSingleInput.Text = "Single Concept Input";
            // 
            // cboSingleInputAlignment
            // 
            this.cboSingleInputAlignment.BackColor = System.Drawing.SystemColors.Window;
            this.cboSingleInputAlignment.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboSingleInputAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSingleInputAlignment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSingleInputAlignment.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboSingleInputAlignment.Items.AddRange(new object[] {
            "",
            "Left",
            "Center",
            "Right"});
            this.cboSingleInputAlignment.Location = new System.Drawing.Point(152, 76);
            this.cboSingleInputAlignment.Name = "cboSingleInputAlignment";
            this.cboSingleInputAlignment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboSingleInputAlignment.Size = new System.Drawing.Size(81, 21);
            this.cboSingleInputAlignment.TabIndex = 2;
            // 
            // cmdSingleAnchorText
            // 
            this.cmdSingleAnchorText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdSingleAnchorText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdSingleAnchorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSingleAnchorText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdSingleAnchorText.Location = new System.Drawing.Point(56, 192);
            this.cmdSingleAnchorText.Name = "cmdSingleAnchorText";
            this.cmdSingleAnchorText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdSingleAnchorText.Size = new System.Drawing.Size(145, 25);
            this.cmdSingleAnchorText.TabIndex = 6;
            this.cmdSingleAnchorText.Text = "Specify Anchor Text...";
            this.cmdSingleAnchorText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdSingleAnchorText.UseVisualStyleBackColor = true;
            this.cmdSingleAnchorText.Click += new System.EventHandler(this.cmdSingleAnchorText_Click);
            // 
            // optSingleNumericInput
            // 
            this.optSingleNumericInput.BackColor = System.Drawing.SystemColors.Control;
            this.optSingleNumericInput.Cursor = System.Windows.Forms.Cursors.Default;
            this.optSingleNumericInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSingleNumericInput.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optSingleNumericInput.Location = new System.Drawing.Point(16, 24);
            this.optSingleNumericInput.Name = "optSingleNumericInput";
            this.optSingleNumericInput.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optSingleNumericInput.Size = new System.Drawing.Size(113, 17);
            this.optSingleNumericInput.TabIndex = 0;
            this.optSingleNumericInput.TabStop = true;
            this.optSingleNumericInput.Text = "Numeric";
            this.optSingleNumericInput.UseVisualStyleBackColor = true;
            this.optSingleNumericInput.CheckedChanged += new System.EventHandler(this.optSingleNumericInput_CheckedChanged);
            // 
            // optSingleRadioInput
            // 
            this.optSingleRadioInput.BackColor = System.Drawing.SystemColors.Control;
            this.optSingleRadioInput.Cursor = System.Windows.Forms.Cursors.Default;
            this.optSingleRadioInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSingleRadioInput.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optSingleRadioInput.Location = new System.Drawing.Point(16, 168);
            this.optSingleRadioInput.Name = "optSingleRadioInput";
            this.optSingleRadioInput.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optSingleRadioInput.Size = new System.Drawing.Size(113, 17);
            this.optSingleRadioInput.TabIndex = 13;
            this.optSingleRadioInput.TabStop = true;
            this.optSingleRadioInput.Text = "Radio Buttons";
            this.optSingleRadioInput.UseVisualStyleBackColor = true;
            this.optSingleRadioInput.CheckedChanged += new System.EventHandler(this.optSingleRadioInput_CheckedChanged);
            // 
            // cboSingleInputLabelPosition
            // 
            this.cboSingleInputLabelPosition.BackColor = System.Drawing.SystemColors.Window;
            this.cboSingleInputLabelPosition.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboSingleInputLabelPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSingleInputLabelPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSingleInputLabelPosition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboSingleInputLabelPosition.Items.AddRange(new object[] {
            "Left",
            "Right"});
            this.cboSingleInputLabelPosition.Location = new System.Drawing.Point(152, 135);
            this.cboSingleInputLabelPosition.Name = "cboSingleInputLabelPosition";
            this.cboSingleInputLabelPosition.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboSingleInputLabelPosition.Size = new System.Drawing.Size(81, 21);
            this.cboSingleInputLabelPosition.TabIndex = 5;
            // 
            // ctlSingleAnchorText
            // 
            this.ctlSingleAnchorText.AutoSize = true;
            this.ctlSingleAnchorText.Label = "Anchor Text";
            this.ctlSingleAnchorText.Location = new System.Drawing.Point(208, 188);
            this.ctlSingleAnchorText.Name = "ctlSingleAnchorText";
            this.ctlSingleAnchorText.ShowAlign = false;
            this.ctlSingleAnchorText.ShowLabel = false;
            this.ctlSingleAnchorText.Size = new System.Drawing.Size(33, 33);
            this.ctlSingleAnchorText.TabIndex = 7;
            // 
            // ctlSingleMin
            // 
            this.ctlSingleMin.Location = new System.Drawing.Point(152, 48);
            this.ctlSingleMin.MaxLength = 3;
            this.ctlSingleMin.Name = "ctlSingleMin";
            this.ctlSingleMin.Size = new System.Drawing.Size(33, 20);
            this.ctlSingleMin.TabIndex = 0;
            this.ctlSingleMin.Text = "0";
            // 
            // ctlSingleMax
            // 
            this.ctlSingleMax.Location = new System.Drawing.Point(312, 48);
            this.ctlSingleMax.MaxLength = 3;
            this.ctlSingleMax.Name = "ctlSingleMax";
            this.ctlSingleMax.Size = new System.Drawing.Size(33, 20);
            this.ctlSingleMax.TabIndex = 1;
            this.ctlSingleMax.Text = "0";
            // 
            // txtSingleInputLabel
            // 
            this.txtSingleInputLabel.AcceptsTab = false;
            this.txtSingleInputLabel.BracketHighlightingInclusive = true;
            this.txtSingleInputLabel.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtSingleInputLabel.Document = document1;
            this.txtSingleInputLabel.HideSelection = true;
            this.txtSingleInputLabel.IndicatorMarginVisible = false;
            this.txtSingleInputLabel.Location = new System.Drawing.Point(152, 106);
            this.txtSingleInputLabel.Name = "txtSingleInputLabel";
            this.txtSingleInputLabel.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
            this.txtSingleInputLabel.SelectionMarginWidth = 5;
            this.txtSingleInputLabel.Size = new System.Drawing.Size(104, 22);
            this.txtSingleInputLabel.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtSingleInputLabel.TabIndex = 3;
            // 
            // lblSingleInputAlignment
            // 
            this.lblSingleInputAlignment.BackColor = System.Drawing.SystemColors.Control;
            this.lblSingleInputAlignment.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSingleInputAlignment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSingleInputAlignment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSingleInputAlignment.Location = new System.Drawing.Point(72, 78);
            this.lblSingleInputAlignment.Name = "lblSingleInputAlignment";
            this.lblSingleInputAlignment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSingleInputAlignment.Size = new System.Drawing.Size(73, 17);
            this.lblSingleInputAlignment.TabIndex = 5;
            this.lblSingleInputAlignment.Text = "Alignment";
            this.lblSingleInputAlignment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSingleMax
            // 
            this.lblSingleMax.BackColor = System.Drawing.SystemColors.Control;
            this.lblSingleMax.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSingleMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSingleMax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSingleMax.Location = new System.Drawing.Point(200, 51);
            this.lblSingleMax.Name = "lblSingleMax";
            this.lblSingleMax.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSingleMax.Size = new System.Drawing.Size(105, 17);
            this.lblSingleMax.TabIndex = 3;
            this.lblSingleMax.Text = "Maximum Response";
            this.lblSingleMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSingleMin
            // 
            this.lblSingleMin.BackColor = System.Drawing.SystemColors.Control;
            this.lblSingleMin.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSingleMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSingleMin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSingleMin.Location = new System.Drawing.Point(40, 51);
            this.lblSingleMin.Name = "lblSingleMin";
            this.lblSingleMin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSingleMin.Size = new System.Drawing.Size(105, 17);
            this.lblSingleMin.TabIndex = 1;
            this.lblSingleMin.Text = "Minimum Response";
            this.lblSingleMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSingleInputLabel
            // 
            this.lblSingleInputLabel.BackColor = System.Drawing.SystemColors.Control;
            this.lblSingleInputLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSingleInputLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSingleInputLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSingleInputLabel.Location = new System.Drawing.Point(16, 109);
            this.lblSingleInputLabel.Name = "lblSingleInputLabel";
            this.lblSingleInputLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSingleInputLabel.Size = new System.Drawing.Size(129, 17);
            this.lblSingleInputLabel.TabIndex = 7;
            this.lblSingleInputLabel.Text = "Input Label";
            this.lblSingleInputLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSingleInputLabelPositionPre
            // 
            this.lblSingleInputLabelPositionPre.BackColor = System.Drawing.SystemColors.Control;
            this.lblSingleInputLabelPositionPre.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSingleInputLabelPositionPre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSingleInputLabelPositionPre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSingleInputLabelPositionPre.Location = new System.Drawing.Point(16, 137);
            this.lblSingleInputLabelPositionPre.Name = "lblSingleInputLabelPositionPre";
            this.lblSingleInputLabelPositionPre.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSingleInputLabelPositionPre.Size = new System.Drawing.Size(129, 17);
            this.lblSingleInputLabelPositionPre.TabIndex = 10;
            this.lblSingleInputLabelPositionPre.Text = "Position input label";
            this.lblSingleInputLabelPositionPre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSingleInputLabelPositionPost
            // 
            this.lblSingleInputLabelPositionPost.BackColor = System.Drawing.SystemColors.Control;
            this.lblSingleInputLabelPositionPost.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSingleInputLabelPositionPost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSingleInputLabelPositionPost.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSingleInputLabelPositionPost.Location = new System.Drawing.Point(240, 137);
            this.lblSingleInputLabelPositionPost.Name = "lblSingleInputLabelPositionPost";
            this.lblSingleInputLabelPositionPost.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSingleInputLabelPositionPost.Size = new System.Drawing.Size(73, 17);
            this.lblSingleInputLabelPositionPost.TabIndex = 12;
            this.lblSingleInputLabelPositionPost.Text = "of input box";
            // 
            // fraPairwiseInput
            // 
            this.fraPairwiseInput.Controls.Add(this.cmdPairwiseAnchorText);
            this.fraPairwiseInput.Controls.Add(this.ctlPairwiseAnchorText);
            this.fraPairwiseInput.Location = new System.Drawing.Point(5, 266);
            this.fraPairwiseInput.Name = "fraPairwiseInput";
            this.fraPairwiseInput.Size = new System.Drawing.Size(241, 81);
            this.fraPairwiseInput.TabIndex = 1;
            this.fraPairwiseInput.TabStop = false;
            this.fraPairwiseInput.Text = "Pairwise Comparison Input";
            // 
            // cmdPairwiseAnchorText
            // 
            this.cmdPairwiseAnchorText.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPairwiseAnchorText.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPairwiseAnchorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPairwiseAnchorText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPairwiseAnchorText.Location = new System.Drawing.Point(32, 32);
            this.cmdPairwiseAnchorText.Name = "cmdPairwiseAnchorText";
            this.cmdPairwiseAnchorText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPairwiseAnchorText.Size = new System.Drawing.Size(145, 25);
            this.cmdPairwiseAnchorText.TabIndex = 0;
            this.cmdPairwiseAnchorText.Text = "Specify Anchor Text...";
            this.cmdPairwiseAnchorText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPairwiseAnchorText.UseVisualStyleBackColor = true;
            this.cmdPairwiseAnchorText.Click += new System.EventHandler(this.cmdPairwiseAnchorText_Click);
            // 
            // ctlPairwiseAnchorText
            // 
            this.ctlPairwiseAnchorText.AutoSize = true;
            this.ctlPairwiseAnchorText.Label = "Anchor Text";
            this.ctlPairwiseAnchorText.Location = new System.Drawing.Point(184, 28);
            this.ctlPairwiseAnchorText.Name = "ctlPairwiseAnchorText";
            this.ctlPairwiseAnchorText.ShowAlign = false;
            this.ctlPairwiseAnchorText.ShowLabel = false;
            this.ctlPairwiseAnchorText.Size = new System.Drawing.Size(33, 33);
            this.ctlPairwiseAnchorText.TabIndex = 1;
            // 
            // fraQuestFormat
            // 
            this.fraQuestFormat.Controls.Add(this.lblAttributeLabels);
            this.fraQuestFormat.Controls.Add(this.lblLevelText);
            this.fraQuestFormat.Controls.Add(this.cboTaskAlign);
            this.fraQuestFormat.Controls.Add(this.ctrlColor1);
            this.fraQuestFormat.Controls.Add(this.chkIncludeAttLabels);
            this.fraQuestFormat.Controls.Add(this.ctlQuestWidth);
            this.fraQuestFormat.Controls.Add(this.ctlTaskWidth);
            this.fraQuestFormat.Controls.Add(this.ctlCellPadding);
            this.fraQuestFormat.Controls.Add(this.ctlLevelBorder);
            this.fraQuestFormat.Controls.Add(this.ctlAttLabels);
            this.fraQuestFormat.Controls.Add(this.ctlAttLabelWidth);
            this.fraQuestFormat.Controls.Add(this.ctlLevelText);
            this.fraQuestFormat.Controls.Add(this.ctrlColor2);
            this.fraQuestFormat.Controls.Add(this.lblTaskAlign);
            this.fraQuestFormat.Controls.Add(this.lblAttLabelWidth);
            this.fraQuestFormat.Controls.Add(this.lblCellPadding);
            this.fraQuestFormat.Controls.Add(this.lblLevelBorder);
            this.fraQuestFormat.Controls.Add(this.lblQuestWidth);
            this.fraQuestFormat.Controls.Add(this.lblTaskWidth);
            this.fraQuestFormat.Location = new System.Drawing.Point(5, 3);
            this.fraQuestFormat.Name = "fraQuestFormat";
            this.fraQuestFormat.Size = new System.Drawing.Size(761, 257);
            this.fraQuestFormat.TabIndex = 0;
            this.fraQuestFormat.TabStop = false;
            this.fraQuestFormat.Text = "Question Format";
            // 
            // lblAttributeLabels
            // 
            this.lblAttributeLabels.AutoSize = true;
            this.lblAttributeLabels.Location = new System.Drawing.Point(172, 226);
            this.lblAttributeLabels.Name = "lblAttributeLabels";
            this.lblAttributeLabels.Size = new System.Drawing.Size(80, 13);
            this.lblAttributeLabels.TabIndex = 17;
            this.lblAttributeLabels.Text = "Attribute Labels";
            // 
            // lblLevelText
            // 
            this.lblLevelText.AutoSize = true;
            this.lblLevelText.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLevelText.Location = new System.Drawing.Point(195, 135);
            this.lblLevelText.Name = "lblLevelText";
            this.lblLevelText.Size = new System.Drawing.Size(57, 13);
            this.lblLevelText.TabIndex = 16;
            this.lblLevelText.Text = "Level Text";
            // 
            // cboTaskAlign
            // 
            this.cboTaskAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboTaskAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTaskAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboTaskAlign.Items.AddRange(new object[] {
            "",
            "Left",
            "Center",
            "Right"});
            this.cboTaskAlign.Location = new System.Drawing.Point(464, 96);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTaskAlign.Size = new System.Drawing.Size(97, 21);
            this.cboTaskAlign.TabIndex = 10;
            // 
            // ctrlColor1
            // 
            this.ctrlColor1.AutoSize = true;
            this.ctrlColor1.Caption = "Alternating Concept Color 1";
            this.ctrlColor1.Color = "";
            this.ctrlColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlColor1.Location = new System.Drawing.Point(344, 24);
            this.ctrlColor1.Name = "ctrlColor1";
            this.ctrlColor1.Size = new System.Drawing.Size(225, 29);
            this.ctrlColor1.TabIndex = 8;
            // 
            // chkIncludeAttLabels
            // 
            this.chkIncludeAttLabels.BackColor = System.Drawing.SystemColors.Control;
            this.chkIncludeAttLabels.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkIncludeAttLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkIncludeAttLabels.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkIncludeAttLabels.Location = new System.Drawing.Point(192, 160);
            this.chkIncludeAttLabels.Name = "chkIncludeAttLabels";
            this.chkIncludeAttLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkIncludeAttLabels.Size = new System.Drawing.Size(129, 17);
            this.chkIncludeAttLabels.TabIndex = 5;
            this.chkIncludeAttLabels.Text = "Show Attribute Labels";
            this.chkIncludeAttLabels.UseVisualStyleBackColor = true;
            this.chkIncludeAttLabels.CheckStateChanged += new System.EventHandler(this.chkIncludeAttLabels_CheckStateChanged);
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.Location = new System.Drawing.Point(264, 24);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestWidth.TabIndex = 0;
            this.ctlQuestWidth.Text = "0";
            // 
            // ctlTaskWidth
            // 
            this.ctlTaskWidth.Location = new System.Drawing.Point(264, 48);
            this.ctlTaskWidth.MaxLength = 4;
            this.ctlTaskWidth.Name = "ctlTaskWidth";
            this.ctlTaskWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlTaskWidth.TabIndex = 1;
            this.ctlTaskWidth.Text = "0";
            // 
            // ctlCellPadding
            // 
            this.ctlCellPadding.Location = new System.Drawing.Point(264, 72);
            this.ctlCellPadding.MaxLength = 4;
            this.ctlCellPadding.Name = "ctlCellPadding";
            this.ctlCellPadding.Size = new System.Drawing.Size(41, 20);
            this.ctlCellPadding.TabIndex = 2;
            this.ctlCellPadding.Text = "0";
            // 
            // ctlLevelBorder
            // 
            this.ctlLevelBorder.Location = new System.Drawing.Point(264, 96);
            this.ctlLevelBorder.MaxLength = 4;
            this.ctlLevelBorder.Name = "ctlLevelBorder";
            this.ctlLevelBorder.Size = new System.Drawing.Size(41, 20);
            this.ctlLevelBorder.TabIndex = 3;
            this.ctlLevelBorder.Text = "0";
            // 
            // ctlAttLabels
            // 
            this.ctlAttLabels.AutoSize = true;
            this.ctlAttLabels.Label = "Attribute Labels";
            this.ctlAttLabels.Location = new System.Drawing.Point(258, 213);
            this.ctlAttLabels.Name = "ctlAttLabels";
            this.ctlAttLabels.ShowLabel = false;
            this.ctlAttLabels.Size = new System.Drawing.Size(33, 33);
            this.ctlAttLabels.TabIndex = 7;
            // 
            // ctlAttLabelWidth
            // 
            this.ctlAttLabelWidth.Location = new System.Drawing.Point(264, 184);
            this.ctlAttLabelWidth.MaxLength = 4;
            this.ctlAttLabelWidth.Name = "ctlAttLabelWidth";
            this.ctlAttLabelWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlAttLabelWidth.TabIndex = 6;
            this.ctlAttLabelWidth.Text = "0";
            // 
            // ctlLevelText
            // 
            this.ctlLevelText.AutoSize = true;
            this.ctlLevelText.Label = "Level Text";
            this.ctlLevelText.Location = new System.Drawing.Point(258, 121);
            this.ctlLevelText.Name = "ctlLevelText";
            this.ctlLevelText.ShowLabel = false;
            this.ctlLevelText.Size = new System.Drawing.Size(33, 33);
            this.ctlLevelText.TabIndex = 4;
            // 
            // ctrlColor2
            // 
            this.ctrlColor2.AutoSize = true;
            this.ctrlColor2.Caption = "Alternating Concept Color 2";
            this.ctrlColor2.Color = "";
            this.ctrlColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlColor2.Location = new System.Drawing.Point(344, 56);
            this.ctrlColor2.Name = "ctrlColor2";
            this.ctrlColor2.Size = new System.Drawing.Size(225, 29);
            this.ctrlColor2.TabIndex = 9;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskAlign.Location = new System.Drawing.Point(352, 98);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(105, 17);
            this.lblTaskAlign.TabIndex = 15;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAttLabelWidth
            // 
            this.lblAttLabelWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblAttLabelWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAttLabelWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttLabelWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAttLabelWidth.Location = new System.Drawing.Point(112, 187);
            this.lblAttLabelWidth.Name = "lblAttLabelWidth";
            this.lblAttLabelWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAttLabelWidth.Size = new System.Drawing.Size(145, 17);
            this.lblAttLabelWidth.TabIndex = 10;
            this.lblAttLabelWidth.Text = "Width of Labels Column (%)";
            this.lblAttLabelWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(96, 75);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(161, 17);
            this.lblCellPadding.TabIndex = 4;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLevelBorder
            // 
            this.lblLevelBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblLevelBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLevelBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLevelBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLevelBorder.Location = new System.Drawing.Point(88, 99);
            this.lblLevelBorder.Name = "lblLevelBorder";
            this.lblLevelBorder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLevelBorder.Size = new System.Drawing.Size(169, 17);
            this.lblLevelBorder.TabIndex = 6;
            this.lblLevelBorder.Text = "Level Border (pixels)";
            this.lblLevelBorder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblQuestWidth
            // 
            this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestWidth.Location = new System.Drawing.Point(96, 27);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(161, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTaskWidth
            // 
            this.lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskWidth.Location = new System.Drawing.Point(96, 51);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(161, 17);
            this.lblTaskWidth.TabIndex = 2;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(89, 25);
            this.cmdPreview.TabIndex = 4;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvanced.Location = new System.Drawing.Point(104, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // cmdImportExportDesign
            // 
            this.cmdImportExportDesign.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImportExportDesign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImportExportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImportExportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImportExportDesign.Location = new System.Drawing.Point(258, 355);
            this.cmdImportExportDesign.Name = "cmdImportExportDesign";
            this.cmdImportExportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImportExportDesign.Size = new System.Drawing.Size(138, 25);
            this.cmdImportExportDesign.TabIndex = 3;
            this.cmdImportExportDesign.Text = "Import / Export Design...";
            this.cmdImportExportDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImportExportDesign.UseVisualStyleBackColor = true;
            this.cmdImportExportDesign.Click += new System.EventHandler(this.cmdImportExportDesign_Click);
            // 
            // fraRandomizeAtts
            // 
            this.fraRandomizeAtts.Controls.Add(this.ctlRandAtts);
            this.fraRandomizeAtts.Location = new System.Drawing.Point(419, 188);
            this.fraRandomizeAtts.Name = "fraRandomizeAtts";
            this.fraRandomizeAtts.Size = new System.Drawing.Size(337, 65);
            this.fraRandomizeAtts.TabIndex = 4;
            this.fraRandomizeAtts.TabStop = false;
            this.fraRandomizeAtts.Text = "Randomize Attribute Position within Concepts";
            // 
            // ctlRandAtts
            // 
            this.ctlRandAtts.FirstRandomAtt = 0;
            this.ctlRandAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlRandAtts.LastRandomAtt = 0;
            this.ctlRandAtts.Location = new System.Drawing.Point(16, 24);
            this.ctlRandAtts.Name = "ctlRandAtts";
            this.ctlRandAtts.RandType = Modules.ERandType.Enum.UNDEFINED;
            this.ctlRandAtts.Size = new System.Drawing.Size(305, 25);
            this.ctlRandAtts.TabIndex = 0;
            // 
            // fraDesignSettings
            // 
            this.fraDesignSettings.Controls.Add(this.optSingleTasks);
            this.fraDesignSettings.Controls.Add(this.lblNumTasks);
            this.fraDesignSettings.Controls.Add(this.lblTaskPoolMultiplier);
            this.fraDesignSettings.Controls.Add(this.optPairwiseTasks);
            this.fraDesignSettings.Controls.Add(this.lblVersionPoolMultiplier);
            this.fraDesignSettings.Controls.Add(this.lblNumVersions);
            this.fraDesignSettings.Controls.Add(this.chkThrowOutObviousTasks);
            this.fraDesignSettings.Controls.Add(this.ctlVersionPoolMultiplier);
            this.fraDesignSettings.Controls.Add(this.lblDesignSeed);
            this.fraDesignSettings.Controls.Add(this.cmdShowAdvanced);
            this.fraDesignSettings.Controls.Add(this.ctlTaskPoolMultiplier);
            this.fraDesignSettings.Controls.Add(this.ctlDesignSeed);
            this.fraDesignSettings.Controls.Add(this.ctlNumTasks);
            this.fraDesignSettings.Controls.Add(this.ctlNumVersions);
            this.fraDesignSettings.Location = new System.Drawing.Point(11, 12);
            this.fraDesignSettings.Name = "fraDesignSettings";
            this.fraDesignSettings.Size = new System.Drawing.Size(385, 337);
            this.fraDesignSettings.TabIndex = 0;
            this.fraDesignSettings.TabStop = false;
            this.fraDesignSettings.Text = "Design Settings";
            // 
            // optSingleTasks
            // 
            this.optSingleTasks.BackColor = System.Drawing.SystemColors.Control;
            this.optSingleTasks.Cursor = System.Windows.Forms.Cursors.Default;
            this.optSingleTasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSingleTasks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optSingleTasks.Location = new System.Drawing.Point(125, 78);
            this.optSingleTasks.Name = "optSingleTasks";
            this.optSingleTasks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optSingleTasks.Size = new System.Drawing.Size(193, 25);
            this.optSingleTasks.TabIndex = 2;
            this.optSingleTasks.TabStop = true;
            this.optSingleTasks.Text = "Single Concept Tasks";
            this.optSingleTasks.UseVisualStyleBackColor = true;
            this.optSingleTasks.CheckedChanged += new System.EventHandler(this.optSingleTasks_CheckedChanged);
            this.optSingleTasks.Enter += new System.EventHandler(this.optSingleTasks_Enter);
            this.optSingleTasks.Leave += new System.EventHandler(this.optSingleTasks_Leave);
            // 
            // lblNumTasks
            // 
            this.lblNumTasks.BackColor = System.Drawing.SystemColors.Control;
            this.lblNumTasks.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNumTasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumTasks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumTasks.Location = new System.Drawing.Point(96, 28);
            this.lblNumTasks.Name = "lblNumTasks";
            this.lblNumTasks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNumTasks.Size = new System.Drawing.Size(145, 17);
            this.lblNumTasks.TabIndex = 0;
            this.lblNumTasks.Text = "Number of Tasks (Questions)";
            this.lblNumTasks.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTaskPoolMultiplier
            // 
            this.lblTaskPoolMultiplier.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskPoolMultiplier.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskPoolMultiplier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskPoolMultiplier.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskPoolMultiplier.Location = new System.Drawing.Point(96, 276);
            this.lblTaskPoolMultiplier.Name = "lblTaskPoolMultiplier";
            this.lblTaskPoolMultiplier.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskPoolMultiplier.Size = new System.Drawing.Size(145, 17);
            this.lblTaskPoolMultiplier.TabIndex = 10;
            this.lblTaskPoolMultiplier.Text = "Task Pool Multiplier";
            this.lblTaskPoolMultiplier.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // optPairwiseTasks
            // 
            this.optPairwiseTasks.BackColor = System.Drawing.SystemColors.Control;
            this.optPairwiseTasks.Cursor = System.Windows.Forms.Cursors.Default;
            this.optPairwiseTasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optPairwiseTasks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optPairwiseTasks.Location = new System.Drawing.Point(125, 54);
            this.optPairwiseTasks.Name = "optPairwiseTasks";
            this.optPairwiseTasks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optPairwiseTasks.Size = new System.Drawing.Size(193, 25);
            this.optPairwiseTasks.TabIndex = 1;
            this.optPairwiseTasks.TabStop = true;
            this.optPairwiseTasks.Text = "Pairwise Comparison Tasks";
            this.optPairwiseTasks.UseVisualStyleBackColor = true;
            this.optPairwiseTasks.CheckedChanged += new System.EventHandler(this.optPairwiseTasks_CheckedChanged);
            this.optPairwiseTasks.Enter += new System.EventHandler(this.optPairwiseTasks_Enter);
            this.optPairwiseTasks.Leave += new System.EventHandler(this.optPairwiseTasks_Leave);
            // 
            // lblVersionPoolMultiplier
            // 
            this.lblVersionPoolMultiplier.BackColor = System.Drawing.SystemColors.Control;
            this.lblVersionPoolMultiplier.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblVersionPoolMultiplier.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersionPoolMultiplier.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblVersionPoolMultiplier.Location = new System.Drawing.Point(96, 308);
            this.lblVersionPoolMultiplier.Name = "lblVersionPoolMultiplier";
            this.lblVersionPoolMultiplier.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblVersionPoolMultiplier.Size = new System.Drawing.Size(145, 17);
            this.lblVersionPoolMultiplier.TabIndex = 12;
            this.lblVersionPoolMultiplier.Text = "Version Pool Multiplier";
            this.lblVersionPoolMultiplier.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblNumVersions
            // 
            this.lblNumVersions.BackColor = System.Drawing.SystemColors.Control;
            this.lblNumVersions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNumVersions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNumVersions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNumVersions.Location = new System.Drawing.Point(96, 179);
            this.lblNumVersions.Name = "lblNumVersions";
            this.lblNumVersions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNumVersions.Size = new System.Drawing.Size(145, 17);
            this.lblNumVersions.TabIndex = 5;
            this.lblNumVersions.Text = "Number of Versions";
            this.lblNumVersions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkThrowOutObviousTasks
            // 
            this.chkThrowOutObviousTasks.BackColor = System.Drawing.SystemColors.Control;
            this.chkThrowOutObviousTasks.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkThrowOutObviousTasks.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkThrowOutObviousTasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkThrowOutObviousTasks.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkThrowOutObviousTasks.Location = new System.Drawing.Point(73, 241);
            this.chkThrowOutObviousTasks.Name = "chkThrowOutObviousTasks";
            this.chkThrowOutObviousTasks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkThrowOutObviousTasks.Size = new System.Drawing.Size(185, 17);
            this.chkThrowOutObviousTasks.TabIndex = 6;
            this.chkThrowOutObviousTasks.Text = "Throw Out Obvious Tasks";
            this.chkThrowOutObviousTasks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkThrowOutObviousTasks.UseVisualStyleBackColor = true;
            this.chkThrowOutObviousTasks.Enter += new System.EventHandler(this.chkThrowOutObviousTasks_Enter);
            this.chkThrowOutObviousTasks.Leave += new System.EventHandler(this.chkThrowOutObviousTasks_Leave);
            // 
            // ctlVersionPoolMultiplier
            // 
            this.ctlVersionPoolMultiplier.Location = new System.Drawing.Point(245, 305);
            this.ctlVersionPoolMultiplier.MaxLength = 5;
            this.ctlVersionPoolMultiplier.Name = "ctlVersionPoolMultiplier";
            this.ctlVersionPoolMultiplier.Size = new System.Drawing.Size(49, 20);
            this.ctlVersionPoolMultiplier.TabIndex = 8;
            this.ctlVersionPoolMultiplier.Text = "0";
            this.ctlVersionPoolMultiplier.Enter += new System.EventHandler(this.ctlVersionPoolMultiplier_Enter);
            this.ctlVersionPoolMultiplier.Leave += new System.EventHandler(this.ctlVersionPoolMultiplier_Leave);
            // 
            // lblDesignSeed
            // 
            this.lblDesignSeed.BackColor = System.Drawing.SystemColors.Control;
            this.lblDesignSeed.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDesignSeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesignSeed.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDesignSeed.Location = new System.Drawing.Point(96, 211);
            this.lblDesignSeed.Name = "lblDesignSeed";
            this.lblDesignSeed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDesignSeed.Size = new System.Drawing.Size(145, 17);
            this.lblDesignSeed.TabIndex = 7;
            this.lblDesignSeed.Text = "Design Seed";
            this.lblDesignSeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdShowAdvanced
            // 
            this.cmdShowAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdShowAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdShowAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdShowAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdShowAdvanced.Location = new System.Drawing.Point(133, 131);
            this.cmdShowAdvanced.Name = "cmdShowAdvanced";
            this.cmdShowAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdShowAdvanced.Size = new System.Drawing.Size(137, 25);
            this.cmdShowAdvanced.TabIndex = 3;
            this.cmdShowAdvanced.Text = "Show Advanced Settings";
            this.cmdShowAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdShowAdvanced.UseVisualStyleBackColor = true;
            this.cmdShowAdvanced.Click += new System.EventHandler(this.cmdShowAdvanced_Click);
            this.cmdShowAdvanced.Enter += new System.EventHandler(this.cmdShowAdvanced_Enter);
            this.cmdShowAdvanced.Leave += new System.EventHandler(this.cmdShowAdvanced_Leave);
            // 
            // ctlTaskPoolMultiplier
            // 
            this.ctlTaskPoolMultiplier.Location = new System.Drawing.Point(245, 273);
            this.ctlTaskPoolMultiplier.MaxLength = 4;
            this.ctlTaskPoolMultiplier.Name = "ctlTaskPoolMultiplier";
            this.ctlTaskPoolMultiplier.Size = new System.Drawing.Size(49, 20);
            this.ctlTaskPoolMultiplier.TabIndex = 7;
            this.ctlTaskPoolMultiplier.Text = "0";
            this.ctlTaskPoolMultiplier.Enter += new System.EventHandler(this.ctlTaskPoolMultiplier_Enter);
            this.ctlTaskPoolMultiplier.Leave += new System.EventHandler(this.ctlTaskPoolMultiplier_Leave);
            // 
            // ctlDesignSeed
            // 
            this.ctlDesignSeed.Location = new System.Drawing.Point(245, 208);
            this.ctlDesignSeed.MaxLength = 4;
            this.ctlDesignSeed.Name = "ctlDesignSeed";
            this.ctlDesignSeed.Size = new System.Drawing.Size(65, 20);
            this.ctlDesignSeed.TabIndex = 5;
            this.ctlDesignSeed.Text = "0";
            this.ctlDesignSeed.Enter += new System.EventHandler(this.ctlDesignSeed_Enter);
            this.ctlDesignSeed.Leave += new System.EventHandler(this.ctlDesignSeed_Leave);
            // 
            // ctlNumTasks
            // 
            this.ctlNumTasks.Location = new System.Drawing.Point(245, 25);
            this.ctlNumTasks.MaxLength = 3;
            this.ctlNumTasks.Name = "ctlNumTasks";
            this.ctlNumTasks.Size = new System.Drawing.Size(49, 20);
            this.ctlNumTasks.TabIndex = 0;
            this.ctlNumTasks.Text = "0";
            this.ctlNumTasks.Enter += new System.EventHandler(this.ctlNumTasks_Enter);
            this.ctlNumTasks.Leave += new System.EventHandler(this.ctlNumTasks_Leave);
            // 
            // ctlNumVersions
            // 
            this.ctlNumVersions.Location = new System.Drawing.Point(245, 176);
            this.ctlNumVersions.MaxLength = 2;
            this.ctlNumVersions.Name = "ctlNumVersions";
            this.ctlNumVersions.Size = new System.Drawing.Size(49, 20);
            this.ctlNumVersions.TabIndex = 4;
            this.ctlNumVersions.Text = "0";
            this.ctlNumVersions.Enter += new System.EventHandler(this.ctlNumVersions_Enter);
            this.ctlNumVersions.Leave += new System.EventHandler(this.ctlNumVersions_Leave);
            // 
            // cmdGenerateDesign
            // 
            this.cmdGenerateDesign.BackColor = System.Drawing.SystemColors.Control;
            this.cmdGenerateDesign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdGenerateDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdGenerateDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdGenerateDesign.Location = new System.Drawing.Point(11, 355);
            this.cmdGenerateDesign.Name = "cmdGenerateDesign";
            this.cmdGenerateDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdGenerateDesign.Size = new System.Drawing.Size(122, 25);
            this.cmdGenerateDesign.TabIndex = 1;
            this.cmdGenerateDesign.Text = "Generate Design";
            this.cmdGenerateDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdGenerateDesign.UseVisualStyleBackColor = true;
            this.cmdGenerateDesign.Click += new System.EventHandler(this.cmdGenerateDesign_Click);
            // 
            // cmdTestDesign
            // 
            this.cmdTestDesign.BackColor = System.Drawing.SystemColors.Control;
            this.cmdTestDesign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdTestDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdTestDesign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdTestDesign.Location = new System.Drawing.Point(139, 355);
            this.cmdTestDesign.Name = "cmdTestDesign";
            this.cmdTestDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdTestDesign.Size = new System.Drawing.Size(113, 25);
            this.cmdTestDesign.TabIndex = 2;
            this.cmdTestDesign.Text = "Test Design";
            this.cmdTestDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdTestDesign.UseVisualStyleBackColor = true;
            this.cmdTestDesign.Click += new System.EventHandler(this.cmdTestDesign_Click);
            // 
            // fraHelp
            // 
            this.fraHelp.Controls.Add(this.lblDesignHelp);
            this.fraHelp.Location = new System.Drawing.Point(419, 12);
            this.fraHelp.Name = "fraHelp";
            this.fraHelp.Size = new System.Drawing.Size(337, 169);
            this.fraHelp.TabIndex = 4;
            this.fraHelp.TabStop = false;
            this.fraHelp.Text = "Design Settings Help";
            // 
            // lblDesignHelp
            // 
            this.lblDesignHelp.BackColor = System.Drawing.SystemColors.Control;
            this.lblDesignHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDesignHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesignHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDesignHelp.Location = new System.Drawing.Point(16, 16);
            this.lblDesignHelp.Name = "lblDesignHelp";
            this.lblDesignHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDesignHelp.Size = new System.Drawing.Size(313, 145);
            this.lblDesignHelp.TabIndex = 0;
            this.lblDesignHelp.Text = "Help for Design Settings will be displayed here as the settings are selected.";
            // 
            // lblSkipLogic
            // 
            this.lblSkipLogic.BackColor = System.Drawing.SystemColors.Control;
            this.lblSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkipLogic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSkipLogic.Location = new System.Drawing.Point(12, 10);
            this.lblSkipLogic.Name = "lblSkipLogic";
            this.lblSkipLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSkipLogic.Size = new System.Drawing.Size(745, 33);
            this.lblSkipLogic.TabIndex = 0;
            this.lblSkipLogic.Text = "Conjoint questions cannot be skipped from or skipped to directly.  However, you ma" +
    "y create an empty Text question next to a conjoint question and skip using the " +
    "Text question.";
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Controls.Add(this._tabSettings_Tab3);
            this.tabSettings.Controls.Add(this._tabSettings_Tab4);
            this.tabSettings.Controls.Add(this._tabSettings_Tab5);
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
            this._tabSettings_Tab1.Controls.Add(this.ctlOrText);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.ctlAttributes);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Attributes";
            // 
            // ctlAttributes
            // 
            this.ctlAttributes.AllowLevelRanking = false;
            this.ctlAttributes.AttributeManager = null;
            this.ctlAttributes.AttributesUIUser = null;
            this.ctlAttributes.CondRelUIUser = null;
            this.ctlAttributes.ExerciseKey = null;
            this.ctlAttributes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAttributes.Location = new System.Drawing.Point(0, 0);
            this.ctlAttributes.Name = "ctlAttributes";
            this.ctlAttributes.ProhibitionsUIUser = null;
            this.ctlAttributes.Size = new System.Drawing.Size(761, 497);
            this.ctlAttributes.TabIndex = 0;
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.fraSingleInput);
            this._tabSettings_Tab3.Controls.Add(this.fraQuestFormat);
            this._tabSettings_Tab3.Controls.Add(this.fraPairwiseInput);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Format";
            // 
            // _tabSettings_Tab4
            // 
            this._tabSettings_Tab4.Controls.Add(this.cmdImportExportDesign);
            this._tabSettings_Tab4.Controls.Add(this.fraRandomizeAtts);
            this._tabSettings_Tab4.Controls.Add(this.fraDesignSettings);
            this._tabSettings_Tab4.Controls.Add(this.fraHelp);
            this._tabSettings_Tab4.Controls.Add(this.cmdGenerateDesign);
            this._tabSettings_Tab4.Controls.Add(this.cmdTestDesign);
            this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
            this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab4.TabIndex = 3;
            this._tabSettings_Tab4.Text = "Design";
            // 
            // _tabSettings_Tab5
            // 
            this._tabSettings_Tab5.Controls.Add(this.lblSkipLogic);
            this._tabSettings_Tab5.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab5.Name = "_tabSettings_Tab5";
            this._tabSettings_Tab5.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab5.TabIndex = 4;
            this._tabSettings_Tab5.Text = "Skip Logic";
            // 
            // lblNote
            // 
            this.lblNote.BackColor = System.Drawing.SystemColors.Control;
            this.lblNote.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNote.Location = new System.Drawing.Point(208, 550);
            this.lblNote.Name = "lblNote";
            this.lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNote.Size = new System.Drawing.Size(265, 17);
            this.lblNote.TabIndex = 3;
            this.lblNote.Text = "Note:  All CVA Tasks use this format.";
            this.lblNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // CvaAuthoringSettingsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.tabSettings);
            this.Controls.Add(this.lblNote);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CvaAuthoringSettingsForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CVA Exercise Settings";
            this.Load += new System.EventHandler(this.dlgCVA_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgCVA_HelpRequested);
            this.fraSingleInput.ResumeLayout(false);
            this.fraSingleInput.PerformLayout();
            this.fraPairwiseInput.ResumeLayout(false);
            this.fraPairwiseInput.PerformLayout();
            this.fraQuestFormat.ResumeLayout(false);
            this.fraQuestFormat.PerformLayout();
            this.fraRandomizeAtts.ResumeLayout(false);
            this.fraDesignSettings.ResumeLayout(false);
            this.fraDesignSettings.PerformLayout();
            this.fraHelp.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this._tabSettings_Tab3.ResumeLayout(false);
            this._tabSettings_Tab4.ResumeLayout(false);
            this._tabSettings_Tab5.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        
        #region IJintControlProvider Members

        /// <summary>
        /// This returns the Form's Name, which the designer sets to the class name.
        /// </summary>
        string IJintControlProvider.Name { get { return Name; } }

        /// <summary>
        /// The explicit interface members forward to the standard modal Form.ShowDialog overloads.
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
        /// The controls exposed for scripting depend on the selected tab and, on the Format tab, on
        /// the task type. Both task types expose the anchor button under the same script name.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            // GetControls is an iterator, so the tab and task-type checks run while the caller
            // enumerates, not when it is called. The form, the tab control and the five bottom
            // buttons are yielded whatever tab is selected.
            yield return new JintWinFormsForm(this, "FormCvaSettings");
            yield return new JintWinFormsTabControl(tabSettings, "TabsCvaSettings");
            yield return new JintWinFormsButton(cmdRename, "ButtonRename");
            yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
            yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
            // The Attributes tab has no case and yields only the common controls. Skip Logic has a
            // case but adds nothing.
            switch (tabSettings.SelectedIndex) {
				case 0: //Question Text
                    yield return new JintWinFormsButton(ctlHeader1.cmdEditText, "ButtonEditHeader1");
			        yield return new JintWinFormsButton(ctlHeader1.ctlFormat.btFormat,"ButtonFormatHeader1");
			        yield return new JintWinFormsButton(ctlHeader2.cmdEditText, "ButtonEditHeader2");
			        yield return new JintWinFormsButton(ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");
			        yield return new JintWinFormsButton(ctlOrText.cmdEditText, "ButtonEditOrText");
			        yield return new JintWinFormsButton(ctlOrText.ctlFormat.btFormat,"ButtonFormatOrText");
			        yield return new JintWinFormsButton(ctlFooter.cmdEditText, "ButtonEditFooter");
			        yield return new JintWinFormsButton(ctlFooter.ctlFormat.btFormat,"ButtonFormatFooter");
			        break;
				// The tab constants are used as case labels. Question Text uses the literal 0,
				// which equals m_lQuestionTextTab.
				case m_lFormatTab: // Format
					yield return new JintWinFormsTextBox(ctlQuestWidth, "TextboxQuestionWidth");
                    yield return new JintWinFormsTextBox(ctlTaskWidth, "TextboxTaskWidth");
                    yield return new JintWinFormsTextBox(ctlCellPadding, "TextboxCellPadding");
                    yield return new JintWinFormsTextBox(ctlLevelBorder, "TextboxLevelBorder");
			        yield return new JintWinFormsButton(ctlLevelText.btFormat, "ButtonFormatLevelText");
			        yield return new JintWinFormsCheckBox(chkIncludeAttLabels, "CheckboxShowAttributeLabels");
			        yield return new JintWinFormsTextBox(ctlAttLabelWidth, "TextboxWidthOfLabels");
			        yield return new JintWinFormsButton(ctlAttLabels.btFormat, "ButtonFormatAttributeLabels");
			        yield return new JintWinFormsButton(ctrlColor1.btSelectColor, "ButtonAltColor1");
			        yield return new JintWinFormsButton(ctrlColor2.btSelectColor, "ButtonAltColor2");
			        yield return new JintWinFormsComboBox(cboTaskAlign, "ComboboxTaskAlignment");
					// If neither task-type radio is checked, the Format tab exposes no input
					// controls beyond the shared format ones above.
					if (optSingleTasks.Checked) {
                        yield return new JintWinFormsRadioButton(optSingleNumericInput, "RadioNumeric");
                        yield return new JintWinFormsTextBox(ctlSingleMin, "TextboxMinimum");
                        yield return new JintWinFormsTextBox(ctlSingleMax, "TextboxMaximum");
				        yield return new JintWinFormsComboBox(cboSingleInputAlignment,"ComboboxNumericAlignment");
				        yield return new JintWinFormsButton(cmdEditSingleInputLabel, "ButtonEditInputLabel");
				        yield return new JintWinFormsComboBox(cboSingleInputLabelPosition, "ComboboxInputLabelPosition");
				        yield return new JintWinFormsRadioButton(optSingleRadioInput, "RadioRadio");
				        yield return new JintWinFormsButton(cmdSingleAnchorText, "ButtonSpecifyAnchorText");
				        yield return new JintWinFormsButton(ctlSingleAnchorText.btFormat,"ButtonFormatSpecifyAnchorText");
                    } else if (optPairwiseTasks.Checked) {
				        yield return new JintWinFormsButton(cmdPairwiseAnchorText, "ButtonSpecifyAnchorText");
				        yield return new JintWinFormsButton(ctlPairwiseAnchorText.btFormat,"ButtonFormatSpecifyAnchorText");
					}
			        break;
				case m_lDesignTab: // Design
				    yield return new JintWinFormsTextBox(ctlNumTasks, "TextboxNumberOfTasks");
			        yield return new JintWinFormsRadioButton(optPairwiseTasks, "RadioPairwise");
			        yield return new JintWinFormsRadioButton(optSingleTasks, "RadioSingleConcept");
			        yield return new JintWinFormsButton(cmdShowAdvanced, "ButtonToggleAdvanced");
					yield return new JintWinFormsTextBox(ctlNumVersions, "TextboxNumberOfVersions");
                    yield return new JintWinFormsTextBox(ctlDesignSeed, "TextboxDesignSeed");
			        yield return new JintWinFormsCheckBox(chkThrowOutObviousTasks, "CheckboxThrowOutObvious");
                    yield return new JintWinFormsTextBox(ctlTaskPoolMultiplier, "TextboxTaskPoolMultiplier");
			        yield return new JintWinFormsTextBox(ctlVersionPoolMultiplier, "TextboxVersionPoolMultiplier");
			        yield return new JintWinFormsButton(cmdGenerateDesign, "ButtonGenerateDesign");
			        yield return new JintWinFormsButton(cmdTestDesign, "ButtonTestDesign");
			        yield return new JintWinFormsButton(cmdImportExportDesign, "ButtonImportExportDesign");
			        yield return new JintWinFormsComboBox(ctlRandAtts.cboRandAtts, "ComboboxRandomizeAttributePosition");
			        yield return new JintWinFormsButton(ctlRandAtts.cmdSettings,"ButtonRandomizeSettings");
			        break;
			    case m_lSkipLogicTab: // Skip Logic
			        break;
            }
        }
		#endregion
	}
}
