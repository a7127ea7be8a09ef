/*
 * Holds the dialog's state and event handlers for editing one ACA pairs exercise. The caller sets
 * Exercise, and optionally PreferredQIdx, before the form loads. Load then fills every tab's
 * controls from m_oExercise.ACAParTemplate and hands the exercise to the attributes and design
 * controls. OK and Preview run Verify and then Save. Tab changes update HelpContextId, which the
 * help request handler shows. GetControls exposes the form, the tabs and the buttons through
 * IJintControlProviderForm, and adds the controls of whichever tab is currently selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.UIControls;
using AldeTix.Wcf.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces;
using WPF.Core;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Controls;
using AldeTix.WinForms.IApplicationLibraries.ProgramManagers;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class AcaPairsForm
	{
        /// <summary>
        /// Null until the Exercise property is set; Load dereferences it, so it has to be set
        /// before the form is shown.
        /// </summary>
        private BRASATEC.ZaldeVia.Classes.AcaExercise m_oExercise;
        /// <summary>
        /// Built on the first anchor-text click and kept afterwards, so later clicks reuse the same
        /// collection and any changes the dialog made to it.
        /// </summary>
        private BRASATEC.ZaldeVia.Classes.AnchorCollection m_oUnusedAnchors;
        /// <summary>
        /// Stays -1 unless PreferredQIdx is set; it is handed to ctlAcaDesign before that control
        /// initializes.
        /// </summary>
        private int m_lPreferredQIdx=-1;

		//Events

		private void cmdAdvanced_Click(Object sender, EventArgs e)
		{
			// Only the error string is edited here; the HTML head and custom JavaScript
			// verification tabs are hidden.
			using (var frm = new AdvancedCiWSettingsForm() {
				ErrorString = this.m_oExercise.ACAParTemplate.ErrorString,
				HtmlHeadTagTabVisible = false,
				CustomJavaScriptVerificationTabVisible = false,
			}) {
				// The new error string is copied back only when the dialog returns OK, so
				// cancelling leaves the template as it was.
				if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frm, null) == DialogResult.OK) {
					this.m_oExercise.ACAParTemplate.ErrorString = frm.ErrorString;
				}
			}
		}

		private void cmdAnchorText_Click(Object sender, EventArgs e)
		{
			if (m_oUnusedAnchors == null)
			{
				m_oUnusedAnchors = new BRASATEC.ZaldeVia.Classes.AnchorCollection();
				// Adds blank anchors for every index from the current anchor count up to 8
				// inclusive. With 3 anchors it adds 6 (indexes 3 through 8); with 9 or more
				// anchors it adds none.
				for (int i = m_oExercise.ACAParTemplate.Anchors.Count; i <= 8; i++)
				{
					m_oUnusedAnchors.Add(new BRASATEC.ZaldeVia.Classes.Anchor());
				}
			}

			using (var frm = new BRASATEC.ZaldeVia.Forms.frmAnchorText())
			{
				frm.Anchors = m_oExercise.ACAParTemplate.Anchors;
				frm.UnusedAnchors = m_oUnusedAnchors;
				frm.HelpContextId = "HID_WEB_ACA_PAIRS_A";

				// Both the anchors and the unused anchors are replaced only on OK, so the dialog's
				// changes are dropped when it is cancelled.
				if (frm.ShowDialog() == DialogResult.OK)
				{
					m_oExercise.ACAParTemplate.Anchors = frm.Anchors;
					m_oUnusedAnchors = frm.UnusedAnchors;
				}
			}
		}

		/// <summary>
		/// The designer gives this button DialogResult.Cancel, so the form reports Cancel when it
		/// is closed this way.
		/// </summary>
		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// If Verify fails, the form stays open with the bad field focused. On success,
		/// DialogResult is set before Close so that ShowDialog returns OK.
		/// </summary>
		private void cmdOK_Click(System.Object sender, System.EventArgs e)
		{
			if (!Verify())
			{
				return;
			}
			Save();

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void cmdPreview_Click(System.Object sender, System.EventArgs e)
		{
			// Save runs before ShowPreview so the cloned exercise includes the current edits.
			// Values saved here stay in the exercise even if the dialog is later cancelled. Any
			// exception from verifying, saving or previewing is shown as a warning and does not
			// escape the handler.
			try
			{
				if (!Verify())
				{
					return;
				}

				Save();
				ShowPreview();
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		private void cmdRename_Click(System.Object sender, System.EventArgs e)
		{
			// A temporary question that carries only the exercise name and the ACA pair type is
			// passed to RenameQuestion. The title is then rebuilt from m_oExercise.Name in the
			// same format Load uses.
			BRASATEC.ZaldeVia.Classes.AcaQuestion question = new BRASATEC.ZaldeVia.Classes.AcaQuestion();
			question.Name = m_oExercise.Name;
			question.QuestionType = BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_PAIR;
			BRASATEC.ZaldeVia.Modules.StudyHelpers.RenameQuestion(this, question);
			this.Text = BRASATEC.ZaldeVia.Modules.EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_PAIR) + " - " + m_oExercise.Name;
		}

		private void frmAcaPairs_Load(System.Object sender, System.EventArgs e)
		{
			// The title and the first help topic both depend on m_oExercise, which must already be
			// set at this point.
			this.Text = BRASATEC.ZaldeVia.Modules.EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_PAIR) + " - " + m_oExercise.Name;
			HelpContextId = m_strQuestionTextTabHelpId;

			// Each text editor gets the current text plus a callback that writes edits straight
			// into that template field's Text, so these fields can change before Save runs.
			ctlHeader1.Initialize(this.m_oExercise.ACAParTemplate.Header1Text, 
				this,
				newValue => this.m_oExercise.ACAParTemplate.Header1Text.Text = newValue);
			ctlHeader2.Initialize(this.m_oExercise.ACAParTemplate.Header2Text,
				this,
				newValue => this.m_oExercise.ACAParTemplate.Header2Text.Text = newValue);
			ctlOrText.Initialize(this.m_oExercise.ACAParTemplate.OrText,
				this,
				newValue => this.m_oExercise.ACAParTemplate.OrText.Text = newValue);
			ctlFooter.Initialize(this.m_oExercise.ACAParTemplate.FooterText,
				this,
				newValue => this.m_oExercise.ACAParTemplate.FooterText.Text = newValue);
			// These properties are set before ctlAttributes.Initialize so that it starts with this
			// exercise's key, attribute manager and UI users; condition relations get no user, and
			// level ranking is turned on.
			ctlAttributes.ExerciseKey = m_oExercise.ExerciseKey;
			ctlAttributes.AttributeManager = m_oExercise.AttManager;
			ctlAttributes.AttributesUIUser = m_oExercise;
			ctlAttributes.CondRelUIUser = null;
			ctlAttributes.ProhibitionsUIUser = m_oExercise;
			ctlAttributes.AllowLevelRanking = true;
			ctlAttributes.Initialize(_dialogService, _licenseManager);
			// AllowEmpty is set on each numeric box before its text is loaded, so an empty
			// template value can be shown as it is.
			ctlQuestWidth.AllowEmpty = true;
			ctlQuestWidth.Text = m_oExercise.ACAParTemplate.QuestWidth;
			ctlLevelBorder.AllowEmpty = true;
			ctlLevelBorder.Text = m_oExercise.ACAParTemplate.LevelBorder;
			ctlCellPadding.AllowEmpty = true;
			ctlCellPadding.Text = m_oExercise.ACAParTemplate.CellPadding;
			ctrlColor1.Color = m_oExercise.ACAParTemplate.AltColor1;
			ctrlColor2.Color = m_oExercise.ACAParTemplate.AltColor2;
			ctlLevelText.FormattedText = m_oExercise.ACAParTemplate.LevelText;
			// The level text editor gets the all, left, center, right and anchor entries. The
			// anchor text editor keeps the ShowAlign false setting from the designer.
			var alignEnums = new List<int>();
			alignEnums.Add((int)BRASATEC.ZaldeVia.Modules.EFormatElement.Enum.ALL);
			alignEnums.Add((int)BRASATEC.ZaldeVia.Modules.EFormatElement.Enum.LEFT);
			alignEnums.Add((int)BRASATEC.ZaldeVia.Modules.EFormatElement.Enum.CENTER);
			alignEnums.Add((int)BRASATEC.ZaldeVia.Modules.EFormatElement.Enum.RIGHT);
			alignEnums.Add((int)BRASATEC.ZaldeVia.Modules.EFormatElement.Enum.ANCHOR);
			ctlLevelText.AlignEnums = alignEnums;
			ctlAnchorText.FormattedText = m_oExercise.ACAParTemplate.AnchorText;
			// The exercise and the preferred question index are assigned before Initialize, so
			// both are in place when it runs.
			this.ctlAcaDesign.AcaExercise = m_oExercise;
			this.ctlAcaDesign.PreferredQIdx = m_lPreferredQIdx;
			this.ctlAcaDesign.Initialize();

			// Called directly so that HelpContextId matches whichever tab is selected when the
			// form loads.
			tabSettings_SelectedIndexChanged(this.tabSettings, new EventArgs());
		}

		private void tabSettings_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			// The indexes follow the order in which the tab pages were added, from 0 (Question
			// Text) to 4 (Skip Logic); any other index leaves HelpContextId unchanged.
			switch (this.tabSettings.SelectedIndex)
			{
				case m_lQuestionTextTab:
					this.HelpContextId = m_strQuestionTextTabHelpId;
					break;
				case m_lAttributesTab:
					this.HelpContextId = m_strAttributesTabHelpId;
					break;
				case m_lFormatTab:
					this.HelpContextId = m_strFormatTabHelpId;
					break;
				case m_lAcaDesignTab:
					this.HelpContextId = m_strAcaDesignTabHelpId;
					break;
				case m_lSkipLogicTab:
					this.HelpContextId = m_strSkipLogicTabHelpId;
					break;
				default:
					break;
			}
		}

		private void frmAcaPairs_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Setting Handled stops the default help handling from also running for this request.
			BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
			hlpevent.Handled = true;
		}

		//Methods

		const int m_lQuestionTextTab = 0;
		/// <summary>
		/// These indexes must stay in step with the page order of tabSettings. Verify and both
		/// switches rely on them, and they have to be constants to serve as case labels.
		/// </summary>
		const int m_lAttributesTab = 1;
		const int m_lFormatTab = 2;
		const int m_lAcaDesignTab = 3;
		const int m_lSkipLogicTab = 4;
		/// <summary>
		/// One help topic key per tab, selected in tabSettings_SelectedIndexChanged; the anchor
		/// text dialog is given its own key separately.
		/// </summary>
		const string m_strQuestionTextTabHelpId = "HID_WEB_ACA_PAIRS_Q";
		const string m_strAttributesTabHelpId = "HID_WEB_ACA_CVA_ATTS";
		const string m_strFormatTabHelpId = "HID_WEB_ACA_PAIRS_Q2";
		const string m_strAcaDesignTabHelpId = "HID_WEB_ACAPARAM";	
		const string m_strSkipLogicTabHelpId = "HID_WEB_NOSKIP";

		/// <summary>
		/// The form, the tab control and five of the bottom buttons are always returned.
		/// Tab-specific controls follow for the Question Text, Format and Design tabs, while
		/// Attributes and Skip Logic add none. Because this is an iterator, the selected tab is
		/// read when enumeration reaches the switch, not when GetControls is called.
		/// </summary>
		public IEnumerable<IJintControl> GetControls()
		{
			yield return (new AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormAcaPairsSettings"));
			yield return (new AldeTix.Wcf.Classes.JintWinFormsTabControl(this.tabSettings, "TabsAcaPairsSettings"));

			yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdRename, "ButtonRename"));
			yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdAdvanced, "ButtonAdvanced"));
			//Not calling cmdAnchorText because those should only be called if its tab is open, but otherwise there are two buttons
			//that are identical
			yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdPreview, "ButtonPreview"));
			yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdOK, "ButtonOK"));
			yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdCancel, "ButtonCancel"));

			switch (this.tabSettings.SelectedIndex)
			{
				case m_lQuestionTextTab:
					// Each formatted text editor contributes two buttons: its edit button and the
					// format button of its inner format control.
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlHeader1.cmdEditText, "ButtonEditHeader1"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlHeader2.cmdEditText, "ButtonEditHeader2"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlOrText.cmdEditText, "ButtonEditOrText"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlOrText.ctlFormat.btFormat, "ButtonFormatOrText"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlFooter.cmdEditText, "ButtonEditFooter"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlFooter.ctlFormat.btFormat, "ButtonFormatFooter")); 
					break;
				case m_lAttributesTab:
					break;
				case m_lFormatTab:

					// The three numeric boxes, the two color buttons, and the anchor and level
					// text format buttons are exposed only while the Format tab is selected.
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlQuestWidth, "TextboxQuestionWidth"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlLevelBorder, "TextboxLevelBorder"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlCellPadding, "TextboxCellPadding"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctrlColor1.btSelectColor, "ButtonAltColor1"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctrlColor2.btSelectColor, "ButtonAltColor2"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.cmdAnchorText, "ButtonSpecifyAnchor"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlAnchorText.btFormat, "ButtonFormatSpecifyAnchor"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlLevelText.btFormat, "ButtonFormatLevelText")); 
					break;
				case m_lAcaDesignTab:
					// Controls inside ctlAcaDesign are reached directly through its fields, so
					// renaming any of those fields breaks this list.
					yield return (new AldeTix.Wcf.Classes.JintWinFormsCheckBox(this.ctlAcaDesign.chkRandLevsInRats, "CheckboxRandomizeLevels"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsCheckBox(this.ctlAcaDesign.chkRandAttsInRatsAndImps, "CheckboxRandomizeAttributesRatingImportance"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsRadioButton(this.ctlAcaDesign.optUseAcaImpQuestion, "RadioUseDefaultImportance"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsRadioButton(this.ctlAcaDesign.optUseAdvancedAcaImp, "RadioSkipImportance"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlAcaDesign.cmdHelp, "ButtonHelp"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsRadioButton(this.ctlAcaDesign.optImpGroupMeans, "RadioGroupMeans"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtImpGroupMeansPrelimResps, "TextboxGroupMeans"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsRadioButton(this.ctlAcaDesign.optImpSetEqual, "RadioSetImportancesEqual"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsRadioButton(this.ctlAcaDesign.optImpSpecifyQuestions, "RadioSetImportancesQuestions"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlAcaDesign.cmdImpSpecifyQuestions, "ButtonSpecifyQuestions"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlAcaDesign.cmdPairsSetToDefaults, "ButtonSetPairsToDefault"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtParMaxAtts, "TextboxPairsMaximumAttributes"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtParNumQuestions, "TextboxPairsQuestions"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtParNumPairsPerStage, "TextboxPairsQuestionsPerStage"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtParNumAttsAtFirstStage, "TextboxAttributesFirstStage"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtParNumAttsAtLastStage, "TextboxAttributesLastStage"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsCheckBox(this.ctlAcaDesign.chkRandomizeAttsInPars, "CheckboxRandomizeAttributesPairs"));

					yield return (new AldeTix.Wcf.Classes.JintWinFormsButton(this.ctlAcaDesign.cmdCalibSetToDefaults, "ButtonSetCalibrationsToDefault"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtCalNumQuestions, "TextboxCalibrationsConcepts"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsTextBox(this.ctlAcaDesign.txtCalMaxAtts, "TextboxCalibrationAttributes"));
					yield return (new AldeTix.Wcf.Classes.JintWinFormsCheckBox(this.ctlAcaDesign.chkRandomizeAttsInCals, "CheckboxRandomizeAttributesCalibrations"));
					break;
				case m_lSkipLogicTab:
					break;

			}

			
		}

		/// <summary>
		/// These explicit implementations forward to the form's own ShowDialog overloads and to its
		/// Name, which the designer sets to AcaPairsForm.
		/// </summary>
		DialogResult IJintControlProviderForm.ShowDialog()
		{
			return this.ShowDialog();
		}

		DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
		{
			return this.ShowDialog(parent);
		}

		string IJintControlProvider.Name
		{
			get { return this.Name; }
		}
	}
}
