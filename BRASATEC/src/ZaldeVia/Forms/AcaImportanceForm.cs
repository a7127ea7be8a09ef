/*
 * A Windows Forms dialog that edits the ACA importance question template held by an AcaExercise,
 * along with that exercise's attributes and design settings. The caller must assign Exercise, and
 * optionally PreferredQIdx, before the form loads. On load, template values are copied into editor
 * controls, and the exercise is handed to the attributes and design controls. OK and Preview both
 * run Verify and then Save, which writes the control values back into the same template object.
 * The anchor dialog and the text editor callbacks change the template directly, outside Save.
 * GetControls exposes named wrappers of the visible controls to a Jint scripting layer, and the
 * help topic follows the selected tab.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Windows.Application;
using BRASATEC.ZaldeVia.Interfaces;
using AldeTix.Wcf.Interfaces;
using AldeTix.Wcf.Classes;
using WPF.Core;
using ZalmeRex.Core;
using Prism.Events;
using BRASATEC.LighthouseStudio.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
	public class AcaImportanceForm : Form, IJintControlProviderForm, IJintControlProvider, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
	{
		/// <summary>
		/// Tab indexes must match the order in which InitializeComponent adds pages to tabSettings:
		/// Question Text, Attributes, Format, Design, Skip Logic. Verify uses them to jump to the
		/// tab holding an invalid value.
		/// </summary>
		private const int m_lQuestionTextTab = 0;
		private const int m_lAttributesTab = 1;
		private const int m_lFormatTab = 2;
		private const int m_lAcaDesignTab = 3;
		private const int m_lSkipLogicTab = 4;

		/// <summary>
		/// One help id per tab, chosen in tabSettings_SelectedIndexChanged and passed unchanged to
		/// HelpProvider.ShowHelpTopic.
		/// </summary>
		private const string m_strQuestionTextTabHelpId = "HID_WEB_ACA_IMPORTANCE_Q";
		private const string m_strAttributesTabHelpId = "HID_WEB_ACA_CVA_ATTS";
		private const string m_strFormatTabHelpId = "HID_WEB_ACA_IMPORTANCE_Q2";
		private const string m_strAcaDesignTabHelpId = "HID_WEB_ACAPARAM";
		private const string m_strSkipLogicTabHelpId = "HID_WEB_NOSKIP";

		/// <summary>
		/// Must be set through Exercise before Load runs, because Load, Save, Verify's design check
		/// and every button handler dereference it.
		/// </summary>
		private AcaExercise m_oExercise;
		/// <summary>
		/// Pool of blank anchors offered by the anchor text dialog. It is built on first use and
		/// then kept for the life of this form instance, replaced by whatever the dialog returns on
		/// OK.
		/// </summary>
		private AnchorCollection m_oUnusedAnchors;
		private readonly IDialogService _dialogService;
		private readonly ILicenseManager _licenseManager;
		/// <summary>
		/// Stays -1 unless the caller sets PreferredQIdx. It is read only in Load, so it must be
		/// set before the form is shown.
		/// </summary>
		private int m_lPreferredQIdx = -1;

		public AcaExercise Exercise
		{
			get
			{
				return m_oExercise;
			}
			set
			{
				m_oExercise = value;
			}
		}

		public int PreferredQIdx
		{
			set
			{
				m_lPreferredQIdx = value;
			}
		}

		/// <summary>
		/// Rewritten on every tab change and read when the user asks for help.
		/// </summary>
		public string HelpContextId { get; set; }

		/// <summary>
		/// Both services are kept for ctlAttributes.Initialize in Load and for the PreviewManager
		/// that ShowPreview builds.
		/// </summary>
		public AcaImportanceForm(IDialogService dialogService, ILicenseManager licenseManager)
		{
			_dialogService = dialogService;
			_licenseManager = licenseManager;
			InitializeComponent();
		}

		/// <summary>
		/// Only the template's error string is edited here. The dialog's HTML head and JavaScript
		/// verification tabs are hidden, and the value is written back only when the dialog returns
		/// OK.
		/// </summary>
		private void cmdAdvanced_Click(Object sender, EventArgs e)
		{
			AdvancedCiWSettingsForm frmAdvancedCiWSettings = new AdvancedCiWSettingsForm();
			frmAdvancedCiWSettings.ErrorString = m_oExercise.ACAImpTemplate.ErrorString;
			frmAdvancedCiWSettings.HtmlHeadTagTabVisible = false;
			frmAdvancedCiWSettings.CustomJavaScriptVerificationTabVisible = false;

			using (frmAdvancedCiWSettings)
			{
				if (JintMethods.ShowDialog(frmAdvancedCiWSettings, null) == DialogResult.OK)
				{
					m_oExercise.ACAImpTemplate.ErrorString = frmAdvancedCiWSettings.ErrorString;
				}
			}
		}

		/// <summary>
		/// Pads the pool so that template anchors plus blank ones reach nine slots. For example, 5
		/// existing anchors give i = 5..8, which adds 4 blanks; with 9 or more anchors the loop
		/// adds none.
		/// </summary>
		private void cmdAnchorText_Click(Object sender, EventArgs e)
		{
			if (m_oUnusedAnchors == null)
			{
				m_oUnusedAnchors = new AnchorCollection();

				for (int i = m_oExercise.ACAImpTemplate.Anchors.Count; i <= 8; i++)
				{
					m_oUnusedAnchors.Add(new BRASATEC.ZaldeVia.Classes.Anchor());
				}
			}

			frmAnchorText frmAnchorText = new frmAnchorText();
			frmAnchorText.Anchors = m_oExercise.ACAImpTemplate.Anchors;
			frmAnchorText.UnusedAnchors = m_oUnusedAnchors;
			frmAnchorText.HelpContextId = "HID_WEB_ACA_IMPORTANCE_A";

			using (frmAnchorText)
			{
				// On OK the template's Anchors are replaced immediately rather than in Save, so
				// the change stays in the exercise even if this form is then cancelled.
				if (frmAnchorText.ShowDialog() == DialogResult.OK)
				{
					m_oExercise.ACAImpTemplate.Anchors = frmAnchorText.Anchors;
					m_oUnusedAnchors = frmAnchorText.UnusedAnchors;
				}
			}
		}

		/// <summary>
		/// Closes without calling Save. The designer also gives cmdCancel a DialogResult of Cancel.
		/// </summary>
		private void cmdCancel_Click(Object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Verify runs first so invalid values never reach the template. DialogResult is set to OK
		/// before Close so the caller can tell OK from Cancel.
		/// </summary>
		private void cmdOK_Click(Object sender, EventArgs e)
		{
			if (!Verify())
			{
				return;
			}

			Save();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Saves into the exercise before previewing, so the preview shows current settings; those
		/// edits remain in the exercise even if Cancel is pressed afterwards. Any exception from
		/// verifying, saving or previewing is shown in a message box and the form stays open.
		/// </summary>
		private void cmdPreview_Click(Object sender, EventArgs e)
		{
			try
			{
				if (!Verify())
				{
					return;
				}

				Save();
				ShowPreview();
			}
			catch (Exception exc)
			{
				MessageBox.Show("The following preview error occurred:\n\n" + exc.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// A temporary AcaQuestion carrying the exercise name and the ACA_IMPORTANCE type is what
		/// RenameQuestion receives. The title is then rebuilt from m_oExercise.Name as it stands
		/// after that call.
		/// </summary>
		private void cmdRename_Click(Object sender, EventArgs e)
		{
			AcaQuestion oQuestion = new AcaQuestion();
			oQuestion.Name = m_oExercise.Name;
			oQuestion.QuestionType = EQuestionType.Enum.ACA_IMPORTANCE;

			StudyHelpers.RenameQuestion(this, oQuestion);
			this.Text = EQuestionType.EnumToString(EQuestionType.Enum.ACA_IMPORTANCE) + " - " + m_oExercise.Name;
		}

		/// <summary>
		/// Each text editor is given a callback that writes new text straight into the matching
		/// template field, in addition to the FormattedText copy that Save makes.
		/// </summary>
		private void frmACAImp_Load(Object eventSender, EventArgs eventArgs)
		{
			this.Text = EQuestionType.EnumToString(EQuestionType.Enum.ACA_IMPORTANCE) + " - " + m_oExercise.Name;
			HelpContextId = m_strQuestionTextTabHelpId;

			ctlHeader1.Initialize(m_oExercise.ACAImpTemplate.Header1Text, this, newValue => m_oExercise.ACAImpTemplate.Header1Text.Text = newValue);
			ctlHeader2.Initialize(m_oExercise.ACAImpTemplate.Header2Text, this, newValue => m_oExercise.ACAImpTemplate.Header2Text.Text = newValue);
			ctlScaleHeader.Initialize(m_oExercise.ACAImpTemplate.ScaleHeaderText, this, newValue => m_oExercise.ACAImpTemplate.ScaleHeaderText.Text = newValue);
			ctlLevelText.Initialize(m_oExercise.ACAImpTemplate.LevelText, this, newValue => m_oExercise.ACAImpTemplate.LevelText.Text = newValue);
			ctlFooter.Initialize(m_oExercise.ACAImpTemplate.FooterText, this, newValue => m_oExercise.ACAImpTemplate.FooterText.Text = newValue);

			// All of ctlAttributes' properties are assigned before Initialize, which also receives
			// the dialog and license services. Level ranking is enabled and no conditional
			// relationship user is supplied.
			ctlAttributes.ExerciseKey = m_oExercise.ExerciseKey;
			ctlAttributes.AttributeManager = m_oExercise.AttManager;
			ctlAttributes.AttributesUIUser = m_oExercise;
			ctlAttributes.CondRelUIUser = null;
			ctlAttributes.ProhibitionsUIUser = m_oExercise;
			ctlAttributes.AllowLevelRanking = true;
			ctlAttributes.Initialize(_dialogService, _licenseManager);

			// Widths and padding are kept as strings in the template and copied in as text.
			// Whether they are numeric is checked only later, in Verify.
			ctlQuestWidth.AllowEmpty = true;
			ctlQuestWidth.Text = m_oExercise.ACAImpTemplate.QuestWidth;

			ctlRowLabelWidth.AllowEmpty = true;
			ctlRowLabelWidth.Text = m_oExercise.ACAImpTemplate.RowLabelWidth;

			ctlCellPadding.AllowEmpty = true;
			ctlCellPadding.Text = m_oExercise.ACAImpTemplate.CellPadding;

			ctrlColor1.Color = m_oExercise.ACAImpTemplate.AltColor1;
			ctrlColor2.Color = m_oExercise.ACAImpTemplate.AltColor2;

			ctlAnchorText.FormattedText = m_oExercise.ACAImpTemplate.AnchorText;

			// The design control needs the exercise and the preferred question index before its
			// own Initialize.
			ctlAcaDesign.AcaExercise = m_oExercise;
			ctlAcaDesign.PreferredQIdx = m_lPreferredQIdx;
			ctlAcaDesign.Initialize();

			//initialize the help context
			tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
		}

		/// <summary>
		/// Case labels mirror the tab constants. An index outside 0 to 4, such as -1 when no tab is
		/// selected, leaves HelpContextId unchanged.
		/// </summary>
		private void tabSettings_SelectedIndexChanged(Object eventSender, EventArgs eventArgs)
		{
			switch (tabSettings.SelectedIndex)
			{
				case 0:
					HelpContextId = m_strQuestionTextTabHelpId;
					break;
				case 1:
					HelpContextId = m_strAttributesTabHelpId;
					break;
				case 2:
					HelpContextId = m_strFormatTabHelpId;
					break;
				case 3:
					HelpContextId = m_strAcaDesignTabHelpId;
					break;
				case 4:
					HelpContextId = m_strSkipLogicTabHelpId;
					break;
			}
		}

		/// <summary>
		/// Marking the event handled stops it from being passed on to parent controls after the
		/// topic opens.
		/// </summary>
		private void frmACAImp_HelpRequested(Object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Copies every editor value back into ACAImpTemplate without checking anything, so callers
		/// run Verify first. The design control saves its own settings last.
		/// </summary>
		public void Save()
		{
			m_oExercise.ACAImpTemplate.Header1Text = ctlHeader1.FormattedText;
			m_oExercise.ACAImpTemplate.Header2Text = ctlHeader2.FormattedText;
			m_oExercise.ACAImpTemplate.ScaleHeaderText = ctlScaleHeader.FormattedText;
			m_oExercise.ACAImpTemplate.LevelText = ctlLevelText.FormattedText;
			m_oExercise.ACAImpTemplate.FooterText = ctlFooter.FormattedText;

			m_oExercise.ACAImpTemplate.QuestWidth = ctlQuestWidth.Text;
			m_oExercise.ACAImpTemplate.RowLabelWidth = ctlRowLabelWidth.Text;
			m_oExercise.ACAImpTemplate.CellPadding = ctlCellPadding.Text;

			m_oExercise.ACAImpTemplate.AltColor1 = ctrlColor1.Color;
			m_oExercise.ACAImpTemplate.AltColor2 = ctrlColor2.Color;

			m_oExercise.ACAImpTemplate.AnchorText = ctlAnchorText.FormattedText;

			ctlAcaDesign.Save();
		}

		/// <summary>
		/// Works on a preview clone of the global study and finds the live QuestionManager by its
		/// listener name. It looks up the index of the first question whose prefix matches this
		/// exercise's importance prefix. If there is none, the index is negative and only a warning
		/// is shown. Otherwise that question and the exercise are cloned into the preview study,
		/// and a question-type preview starts at index 0.
		/// </summary>
		public void ShowPreview()
		{
			Study oStudy;
			BRASATEC.ZaldeVia.Classes.QuestionManager oQManager;
			int lFirstQIdx;
			Interfaces.IQuestion oQuestionPrev;
			PreviewManager oPrevMgr;

			oStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
			oQManager = (BRASATEC.ZaldeVia.Classes.QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
			lFirstQIdx = oQManager.GetFirstIdxOfPrefix(m_oExercise.GetAcaQTypePrefix(EQuestionType.Enum.ACA_IMPORTANCE));

			if (lFirstQIdx < 0)
			{
				MessageBox.Show("The " + EQuestionType.EnumToString(EQuestionType.Enum.ACA_IMPORTANCE) + " template cannot be previewed when there are no questions of this type included in the exercise.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				oQuestionPrev = oQManager[lFirstQIdx];
				oStudy.QuestionManager.Add(oQuestionPrev.Clone());
				oStudy.AcaManager.Add((AcaExercise)m_oExercise.Clone());

				oPrevMgr = new PreviewManager(_licenseManager);
				oPrevMgr.PreviewStudy(oStudy, EPreviewType.Enum.QUESTION, 0);
			}
		}

		/// <summary>
		/// Checks run in a fixed order and stop at the first failure, which selects the tab holding
		/// the bad value and focuses its control. The label captions are passed along to each
		/// check. Label column width must lie between 0 and 100.
		/// </summary>
		public bool Verify()
		{
			if (!ctlQuestWidth.VerifyIsNumeric(lblQuestWidth.Text))
			{
				tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
				ctlQuestWidth.Focus();
				return false;
			}

			if (!ctlRowLabelWidth.VerifyBetween(lblRowLabelWidth.Text, 0, 100))
			{
				tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
				ctlRowLabelWidth.Focus();
				return false;
			}

			if (!ctlCellPadding.VerifyIsNumeric(lblCellPadding.Text))
			{
				tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
				ctlCellPadding.Focus();
				return false;
			}

			if (!ctlAcaDesign.Verify())
			{
				tabSettings.SelectedTab = tabSettings.TabPages[m_lAcaDesignTab];
				ctlAcaDesign.Focus();
				return false;
			}

			return true;
		}

		/// <summary>
		/// An iterator, so the selected tab is read only when enumeration reaches the switch. The
		/// form, the tab control and the five buttons are always yielded. Tab-specific controls
		/// follow, and the Attributes and Skip Logic tabs add none. Each string is the name its
		/// Jint wrapper is given.
		/// </summary>
		public IEnumerable<IJintControl> GetControls()
		{
			yield return new JintWinFormsForm(this, "FormAcaImportanceSettings");
			yield return new JintWinFormsTabControl(tabSettings, "TabsAcaImportanceSettings");
			yield return new JintWinFormsButton(cmdRename, "ButtonRename");
			yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
			yield return new JintWinFormsButton(cmdPreview, "ButtonPreview");
			yield return new JintWinFormsButton(cmdOK, "ButtonOK");
			yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");

			switch (tabSettings.SelectedIndex)
			{
				case 0:
					{
						yield return new JintWinFormsButton(ctlHeader1.cmdEditText, "ButtonEditHeader1");
						yield return new JintWinFormsButton(ctlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");

						yield return new JintWinFormsButton(ctlHeader2.cmdEditText, "ButtonEditHeader2");
						yield return new JintWinFormsButton(ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");

						yield return new JintWinFormsButton(ctlScaleHeader.cmdEditText, "ButtonEditScaleHeader");
						yield return new JintWinFormsButton(ctlScaleHeader.ctlFormat.btFormat, "ButtonFormatScaleHeader");

						yield return new JintWinFormsButton(ctlLevelText.cmdEditText, "ButtonEditLevelText");
						yield return new JintWinFormsButton(ctlLevelText.ctlFormat.btFormat, "ButtonFormatLevelText");

						yield return new JintWinFormsButton(ctlFooter.cmdEditText, "ButtonEditFooter");
						yield return new JintWinFormsButton(ctlFooter.ctlFormat.btFormat, "ButtonFormatFooter");
						break;
					}

				case 1:
					{
						break;
					}

				// m_lFormatTab equals 2, so this case follows the literal 0 and 1 cases in tab
				// order.
				case m_lFormatTab:
					{
						yield return new JintWinFormsTextBox(ctlQuestWidth, "TextboxQuestionWidth");
						yield return new JintWinFormsTextBox(ctlRowLabelWidth, "TextboxWidthLabels");
						yield return new JintWinFormsTextBox(ctlCellPadding, "TextboxCellPadding");

						yield return new JintWinFormsButton(ctrlColor1.btSelectColor, "ButtonAltColor1");
						yield return new JintWinFormsButton(ctrlColor2.btSelectColor, "ButtonAltColor2");

						yield return new JintWinFormsButton(cmdAnchorText, "ButtonSpecifyAnchor");
						yield return new JintWinFormsButton(ctlAnchorText.btFormat, "ButtonFormatSpecifyAnchor");
						break;
					}

				case m_lAcaDesignTab:
					{
						yield return new JintWinFormsCheckBox(ctlAcaDesign.chkRandLevsInRats, "CheckboxRandomizeLevels");
						yield return new JintWinFormsCheckBox(ctlAcaDesign.chkRandAttsInRatsAndImps, "CheckboxRandomizeAttributesRatingImportance");

						yield return new JintWinFormsRadioButton(ctlAcaDesign.optUseAcaImpQuestion, "RadioUseDefaultImportance");
						yield return new JintWinFormsRadioButton(ctlAcaDesign.optUseAdvancedAcaImp, "RadioSkipImportance");
						yield return new JintWinFormsButton(ctlAcaDesign.cmdHelp, "ButtonHelp");

						yield return new JintWinFormsRadioButton(ctlAcaDesign.optImpGroupMeans, "RadioGroupMeans");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtImpGroupMeansPrelimResps, "TextboxGroupMeans");

						yield return new JintWinFormsRadioButton(ctlAcaDesign.optImpSetEqual, "RadioSetImportancesEqual");

						yield return new JintWinFormsRadioButton(ctlAcaDesign.optImpSpecifyQuestions, "RadioSetImportancesQuestions");
						yield return new JintWinFormsButton(ctlAcaDesign.cmdImpSpecifyQuestions, "ButtonSpecifyQuestions");

						yield return new JintWinFormsButton(ctlAcaDesign.cmdPairsSetToDefaults, "ButtonSetPairsToDefault");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtParMaxAtts, "TextboxPairsMaximumAttributes");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtParNumQuestions, "TextboxPairsQuestions");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtParNumPairsPerStage, "TextboxPairsQuestionsPerStage");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtParNumAttsAtFirstStage, "TextboxAttributesFirstStage");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtParNumAttsAtLastStage, "TextboxAttributesLastStage");
						yield return new JintWinFormsCheckBox(ctlAcaDesign.chkRandomizeAttsInPars, "CheckboxRandomizeAttributesPairs");

						yield return new JintWinFormsButton(ctlAcaDesign.cmdCalibSetToDefaults, "ButtonSetCalibrationsToDefault");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtCalNumQuestions, "TextboxCalibrationsConcepts");
						yield return new JintWinFormsTextBox(ctlAcaDesign.txtCalMaxAtts, "TextboxCalibrationAttributes");
						yield return new JintWinFormsCheckBox(ctlAcaDesign.chkRandomizeAttsInCals, "CheckboxRandomizeAttributesCalibrations");
						break;
					}

				case m_lSkipLogicTab:
					{
						break;
					}
			}
		}

		#region Designer

		/// <summary>
		/// Disposes the designer container, which owns the tooltip, before the base form cleans up
		/// its child controls.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(Disposing);
		}

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTipMain;

		/// <summary>
		/// Designer layout. It adds tab pages in the order the tab constants assume and wires the
		/// Click, SelectedIndexChanged, Load and HelpRequested handlers. ControlBox is off, so the
		/// form is closed through OK or Cancel.
		/// </summary>
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcaImportanceForm));
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlScaleHeader = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlLevelText = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
			this.ctlAttributes = new BRASATEC.ZaldeVia.Controls.Attributes();
			this.picFormat = new System.Windows.Forms.PictureBox();
			this.fraACAImpFormat = new System.Windows.Forms.GroupBox();
			this.ctlAnchorText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
			this.cmdAnchorText = new System.Windows.Forms.Button();
			this.fraQuestionFormat = new System.Windows.Forms.GroupBox();
			this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlRowLabelWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctlCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
			this.ctrlColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
			this.ctrlColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
			this.lblCellPadding = new System.Windows.Forms.Label();
			this.lblRowLabelWidth = new System.Windows.Forms.Label();
			this.lblQuestWidth = new System.Windows.Forms.Label();
			this.ctlAcaDesign = new BRASATEC.ZaldeVia.Controls.AcaDesign();
			this.cmdRename = new System.Windows.Forms.Button();
			this.cmdAdvanced = new System.Windows.Forms.Button();
			this.cmdPreview = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.picSkipLogic = new System.Windows.Forms.PictureBox();
			this.lblSkipLogic = new System.Windows.Forms.Label();
			this.tabSettings = new System.Windows.Forms.TabControl();
			this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
			this._tabSettings_Tab5 = new System.Windows.Forms.TabPage();
			this.lblNote = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.picFormat).BeginInit();
			this.picFormat.SuspendLayout();
			this.fraACAImpFormat.SuspendLayout();
			this.fraQuestionFormat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.picSkipLogic).BeginInit();
			this.picSkipLogic.SuspendLayout();
			this.tabSettings.SuspendLayout();
			this._tabSettings_Tab1.SuspendLayout();
			this._tabSettings_Tab2.SuspendLayout();
			this._tabSettings_Tab3.SuspendLayout();
			this._tabSettings_Tab4.SuspendLayout();
			this._tabSettings_Tab5.SuspendLayout();
			this.SuspendLayout();
			//ctlHeader2
			//
			this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctlHeader2.Label = "Header 2";
			this.ctlHeader2.Location = new System.Drawing.Point(3, 112);
			this.ctlHeader2.Name = "ctlHeader2";
			this.ctlHeader2.Size = new System.Drawing.Size(757, 89);
			this.ctlHeader2.TabIndex = 1;
			//ctlHeader1
			//
			this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctlHeader1.Label = "Header 1";
			this.ctlHeader1.Location = new System.Drawing.Point(3, 16);
			this.ctlHeader1.Name = "ctlHeader1";
			this.ctlHeader1.Size = new System.Drawing.Size(757, 89);
			this.ctlHeader1.TabIndex = 0;
			//ctlScaleHeader
			//
			this.ctlScaleHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctlScaleHeader.Label = "Scale Header";
			this.ctlScaleHeader.Location = new System.Drawing.Point(3, 208);
			this.ctlScaleHeader.Name = "ctlScaleHeader";
			this.ctlScaleHeader.Size = new System.Drawing.Size(757, 89);
			this.ctlScaleHeader.TabIndex = 2;
			//ctlLevelText
			//
			this.ctlLevelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctlLevelText.Label = "Level Text";
			this.ctlLevelText.Location = new System.Drawing.Point(3, 304);
			this.ctlLevelText.Name = "ctlLevelText";
			this.ctlLevelText.Size = new System.Drawing.Size(757, 89);
			this.ctlLevelText.TabIndex = 3;
			//ctlFooter
			//
			this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctlFooter.Label = "Footer";
			this.ctlFooter.Location = new System.Drawing.Point(3, 400);
			this.ctlFooter.Name = "ctlFooter";
			this.ctlFooter.Size = new System.Drawing.Size(757, 89);
			this.ctlFooter.TabIndex = 4;
			//
			//ctlAttributes
			//
			this.ctlAttributes.AllowLevelRanking = false;
			this.ctlAttributes.AttributeManager = null;
			this.ctlAttributes.AttributesUIUser = null;
			this.ctlAttributes.CondRelUIUser = null;
			this.ctlAttributes.ExerciseKey = null;
			this.ctlAttributes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctlAttributes.Location = new System.Drawing.Point(0, 0);
			this.ctlAttributes.Name = "ctlAttributes";
			this.ctlAttributes.ProhibitionsUIUser = null;
			this.ctlAttributes.Size = new System.Drawing.Size(761, 497);
			this.ctlAttributes.TabIndex = 0;
			//
			//picFormat
			//
			this.picFormat.BackColor = System.Drawing.SystemColors.Control;
			this.picFormat.Controls.Add(this.fraACAImpFormat);
			this.picFormat.Controls.Add(this.fraQuestionFormat);
			this.picFormat.Cursor = System.Windows.Forms.Cursors.Default;
			this.picFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.picFormat.Location = new System.Drawing.Point(0, 0);
			this.picFormat.Name = "picFormat";
			this.picFormat.Size = new System.Drawing.Size(761, 497);
			this.picFormat.TabIndex = 6;
			this.picFormat.TabStop = false;
			//
			//fraACAImpFormat
			//
			this.fraACAImpFormat.Controls.Add(this.ctlAnchorText);
			this.fraACAImpFormat.Controls.Add(this.cmdAnchorText);
			this.fraACAImpFormat.Location = new System.Drawing.Point(0, 168);
			this.fraACAImpFormat.Name = "fraACAImpFormat";
			this.fraACAImpFormat.Size = new System.Drawing.Size(761, 105);
			this.fraACAImpFormat.TabIndex = 1;
			this.fraACAImpFormat.TabStop = false;
			this.fraACAImpFormat.Text = "ACA Importance Format";
			//
			//ctlAnchorText
			//
			this.ctlAnchorText.AutoSize = true;
			this.ctlAnchorText.Label = "Anchor Text";
			this.ctlAnchorText.Location = new System.Drawing.Point(264, 32);
			this.ctlAnchorText.Name = "ctlAnchorText";
			this.ctlAnchorText.ShowAlign = false;
			this.ctlAnchorText.ShowLabel = false;
			this.ctlAnchorText.Size = new System.Drawing.Size(33, 33);
			this.ctlAnchorText.TabIndex = 1;
			//
			//cmdAnchorText
			//
			this.cmdAnchorText.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAnchorText.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAnchorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmdAnchorText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAnchorText.Location = new System.Drawing.Point(112, 36);
			this.cmdAnchorText.Name = "cmdAnchorText";
			this.cmdAnchorText.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAnchorText.Size = new System.Drawing.Size(145, 25);
			this.cmdAnchorText.TabIndex = 0;
			this.cmdAnchorText.Text = "Specify Anchor Text...";
			this.cmdAnchorText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdAnchorText.UseVisualStyleBackColor = true;
			this.cmdAnchorText.Click += new System.EventHandler(this.cmdAnchorText_Click);
			//
			//fraQuestionFormat
			//
			this.fraQuestionFormat.Controls.Add(this.ctlQuestWidth);
			this.fraQuestionFormat.Controls.Add(this.ctlRowLabelWidth);
			this.fraQuestionFormat.Controls.Add(this.ctlCellPadding);
			this.fraQuestionFormat.Controls.Add(this.ctrlColor1);
			this.fraQuestionFormat.Controls.Add(this.ctrlColor2);
			this.fraQuestionFormat.Controls.Add(this.lblCellPadding);
			this.fraQuestionFormat.Controls.Add(this.lblRowLabelWidth);
			this.fraQuestionFormat.Controls.Add(this.lblQuestWidth);
			this.fraQuestionFormat.Location = new System.Drawing.Point(0, 8);
			this.fraQuestionFormat.Name = "fraQuestionFormat";
			this.fraQuestionFormat.Size = new System.Drawing.Size(761, 145);
			this.fraQuestionFormat.TabIndex = 0;
			this.fraQuestionFormat.TabStop = false;
			this.fraQuestionFormat.Text = "Question Format";
			//
			//ctlQuestWidth
			//
			this.ctlQuestWidth.Location = new System.Drawing.Point(264, 32);
			this.ctlQuestWidth.MaxLength = 4;
			this.ctlQuestWidth.Name = "ctlQuestWidth";
			this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
			this.ctlQuestWidth.TabIndex = 0;
			this.ctlQuestWidth.Text = "0";
			//
			//ctlRowLabelWidth
			//
			this.ctlRowLabelWidth.Location = new System.Drawing.Point(264, 64);
			this.ctlRowLabelWidth.MaxLength = 3;
			this.ctlRowLabelWidth.Name = "ctlRowLabelWidth";
			this.ctlRowLabelWidth.Size = new System.Drawing.Size(41, 20);
			this.ctlRowLabelWidth.TabIndex = 1;
			this.ctlRowLabelWidth.Text = "0";
			//
			//ctlCellPadding
			//
			this.ctlCellPadding.Location = new System.Drawing.Point(264, 96);
			this.ctlCellPadding.MaxLength = 2;
			this.ctlCellPadding.Name = "ctlCellPadding";
			this.ctlCellPadding.Size = new System.Drawing.Size(41, 20);
			this.ctlCellPadding.TabIndex = 2;
			this.ctlCellPadding.Text = "0";
			//
			//ctrlColor1
			//
			this.ctrlColor1.AutoSize = true;
			this.ctrlColor1.Caption = "Alternating Concept Color 1";
			this.ctrlColor1.Color = "";
			this.ctrlColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctrlColor1.Location = new System.Drawing.Point(368, 40);
			this.ctrlColor1.Name = "ctrlColor1";
			this.ctrlColor1.Size = new System.Drawing.Size(217, 29);
			this.ctrlColor1.TabIndex = 3;
			//
			//ctrlColor2
			//
			this.ctrlColor2.AutoSize = true;
			this.ctrlColor2.Caption = "Alternating Concept Color 2";
			this.ctrlColor2.Color = "";
			this.ctrlColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctrlColor2.Location = new System.Drawing.Point(376, 80);
			this.ctrlColor2.Name = "ctrlColor2";
			this.ctrlColor2.Size = new System.Drawing.Size(209, 29);
			this.ctrlColor2.TabIndex = 4;
			//
			//lblCellPadding
			//
			this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
			this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCellPadding.Location = new System.Drawing.Point(80, 99);
			this.lblCellPadding.Name = "lblCellPadding";
			this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCellPadding.Size = new System.Drawing.Size(177, 17);
			this.lblCellPadding.TabIndex = 4;
			this.lblCellPadding.Text = "Cell Padding (pixels)";
			this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblRowLabelWidth
			//
			this.lblRowLabelWidth.BackColor = System.Drawing.SystemColors.Control;
			this.lblRowLabelWidth.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblRowLabelWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblRowLabelWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRowLabelWidth.Location = new System.Drawing.Point(80, 67);
			this.lblRowLabelWidth.Name = "lblRowLabelWidth";
			this.lblRowLabelWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblRowLabelWidth.Size = new System.Drawing.Size(177, 17);
			this.lblRowLabelWidth.TabIndex = 2;
			this.lblRowLabelWidth.Text = "Width of Labels Column (%)";
			this.lblRowLabelWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//lblQuestWidth
			//
			this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
			this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblQuestWidth.Location = new System.Drawing.Point(104, 35);
			this.lblQuestWidth.Name = "lblQuestWidth";
			this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblQuestWidth.Size = new System.Drawing.Size(153, 17);
			this.lblQuestWidth.TabIndex = 0;
			this.lblQuestWidth.Text = "Question Width (pixels)";
			this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			//ctlAcaDesign
			//
			this.ctlAcaDesign.AcaExercise = null;
			this.ctlAcaDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.ctlAcaDesign.Location = new System.Drawing.Point(0, 0);
			this.ctlAcaDesign.Name = "ctlAcaDesign";
			this.ctlAcaDesign.Size = new System.Drawing.Size(761, 497);
			this.ctlAcaDesign.TabIndex = 0;
			//
			//cmdRename
			//
			this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			//cmdAdvanced
			//
			this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			//cmdPreview
			//
			this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			//cmdOK
			//
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			//cmdCancel
			//
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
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
			//picSkipLogic
			//
			this.picSkipLogic.BackColor = System.Drawing.SystemColors.Control;
			this.picSkipLogic.Controls.Add(this.lblSkipLogic);
			this.picSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
			this.picSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.picSkipLogic.Location = new System.Drawing.Point(0, 0);
			this.picSkipLogic.Name = "picSkipLogic";
			this.picSkipLogic.Size = new System.Drawing.Size(761, 497);
			this.picSkipLogic.TabIndex = 21;
			this.picSkipLogic.TabStop = false;
			//
			//lblSkipLogic
			//
			this.lblSkipLogic.BackColor = System.Drawing.SystemColors.Control;
			this.lblSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblSkipLogic.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSkipLogic.Location = new System.Drawing.Point(8, 8);
			this.lblSkipLogic.Name = "lblSkipLogic";
			this.lblSkipLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblSkipLogic.Size = new System.Drawing.Size(745, 50);
			this.lblSkipLogic.TabIndex = 0;
			this.lblSkipLogic.Text = resources.GetString("lblSkipLogic.Text");
			//
			//tabSettings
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
			//_tabSettings_Tab1
			//
			this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
			this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab1.TabIndex = 0;
			this._tabSettings_Tab1.Text = "Question Text";
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
			this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
			this._tabSettings_Tab1.Controls.Add(this.ctlScaleHeader);
			this._tabSettings_Tab1.Controls.Add(this.ctlLevelText);
			this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
			//
			//_tabSettings_Tab2
			//
			this._tabSettings_Tab2.Controls.Add(this.ctlAttributes);
			this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
			this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab2.TabIndex = 1;
			this._tabSettings_Tab2.Text = "Attributes";
			//
			//_tabSettings_Tab3
			//
			this._tabSettings_Tab3.Controls.Add(this.picFormat);
			this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
			this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab3.TabIndex = 2;
			this._tabSettings_Tab3.Text = "Format";
			//
			//_tabSettings_Tab4
			//
			this._tabSettings_Tab4.Controls.Add(this.ctlAcaDesign);
			this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
			this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab4.TabIndex = 3;
			this._tabSettings_Tab4.Text = "Design";
			//
			//_tabSettings_Tab5
			//
			this._tabSettings_Tab5.Controls.Add(this.picSkipLogic);
			this._tabSettings_Tab5.Location = new System.Drawing.Point(4, 22);
			this._tabSettings_Tab5.Name = "_tabSettings_Tab5";
			this._tabSettings_Tab5.Size = new System.Drawing.Size(769, 503);
			this._tabSettings_Tab5.TabIndex = 4;
			this._tabSettings_Tab5.Text = "Skip Logic";
			//
			//lblNote
			//
			this.lblNote.BackColor = System.Drawing.SystemColors.Control;
			this.lblNote.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblNote.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblNote.Location = new System.Drawing.Point(200, 548);
			this.lblNote.Name = "lblNote";
			this.lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblNote.Size = new System.Drawing.Size(281, 17);
			this.lblNote.TabIndex = 3;
			this.lblNote.Text = "Note:  Every ACA Importance question uses this format.";
			this.lblNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			//
			//AcaImportanceForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(794, 575);
			this.ControlBox = false;
			this.Controls.Add(this.cmdRename);
			this.Controls.Add(this.cmdAdvanced);
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.tabSettings);
			this.Controls.Add(this.lblNote);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AcaImportanceForm";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ACA Importance Questions";
			this.Load += new System.EventHandler(this.frmACAImp_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmACAImp_HelpRequested);
			((System.ComponentModel.ISupportInitialize)this.picFormat).EndInit();
			this.picFormat.ResumeLayout(false);
			this.fraACAImpFormat.ResumeLayout(false);
			this.fraACAImpFormat.PerformLayout();
			this.fraQuestionFormat.ResumeLayout(false);
			this.fraQuestionFormat.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.picSkipLogic).EndInit();
			this.picSkipLogic.ResumeLayout(false);
			this.tabSettings.ResumeLayout(false);
			this._tabSettings_Tab1.ResumeLayout(false);
			this._tabSettings_Tab2.ResumeLayout(false);
			this._tabSettings_Tab3.ResumeLayout(false);
			this._tabSettings_Tab4.ResumeLayout(false);
			this._tabSettings_Tab5.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Controls are public so that GetControls and outside code can reach nested parts such as
		/// ctlHeader1.cmdEditText or ctlAcaDesign's check boxes.
		/// </summary>
		public FormattedTextEditor ctlHeader2;
		public FormattedTextEditor ctlHeader1;
		public FormattedTextEditor ctlScaleHeader;
		public FormattedTextEditor ctlLevelText;
		public FormattedTextEditor ctlFooter;
		public Attributes ctlAttributes;
		public FormatEditor ctlAnchorText;
		public System.Windows.Forms.Button cmdAnchorText;
		public System.Windows.Forms.GroupBox fraACAImpFormat;
		public Components.NumericTextBox ctlQuestWidth;
		public Components.NumericTextBox ctlRowLabelWidth;
		public Components.NumericTextBox ctlCellPadding;
		public ColorPicker ctrlColor1;
		public ColorPicker ctrlColor2;
		public System.Windows.Forms.Label lblCellPadding;
		public System.Windows.Forms.Label lblRowLabelWidth;
		public System.Windows.Forms.Label lblQuestWidth;
		public System.Windows.Forms.GroupBox fraQuestionFormat;
		public System.Windows.Forms.PictureBox picFormat;
		public AcaDesign ctlAcaDesign;
		public System.Windows.Forms.Button cmdRename;
		public System.Windows.Forms.Button cmdAdvanced;
		public System.Windows.Forms.Button cmdPreview;
		public System.Windows.Forms.Button cmdOK;
		public System.Windows.Forms.Button cmdCancel;
		public System.Windows.Forms.Label lblSkipLogic;
		public System.Windows.Forms.PictureBox picSkipLogic;
		private System.Windows.Forms.TabPage _tabSettings_Tab1;
		private System.Windows.Forms.TabPage _tabSettings_Tab2;
		private System.Windows.Forms.TabPage _tabSettings_Tab3;
		private System.Windows.Forms.TabPage _tabSettings_Tab4;
		private System.Windows.Forms.TabPage _tabSettings_Tab5;
		public System.Windows.Forms.TabControl tabSettings;
		public System.Windows.Forms.Label lblNote;
		#endregion
		
		#region IJintControlProviderForm and IJintControlProvider

		/// <summary>
		/// Explicit interface members forward to the Form's own ShowDialog overloads.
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
		/// Returns the Form's Name, which the designer sets to "AcaImportanceForm".
		/// </summary>
		string AldeTix.Wcf.Interfaces.IJintControlProvider.Name
        {
			get
			{
				return Name;
			}
		}

		#endregion
	}
}
