/*
 * Dialog that edits the shared ACA Rating template of one ACA exercise across five tabs: question
 * text, attributes, format, design and a skip-logic note. Load copies template values from the
 * exercise into the controls, Verify checks the numeric fields and the design control, and Save
 * writes the control values back into the same exercise object. OK runs Verify then Save before
 * closing, while Preview runs the same pair and then previews a study that holds a cloned question
 * and exercise. GetControls exposes the buttons, and only the controls on the current tab, to the
 * Jint scripting layer. The Exercise property must be set before the form loads.
 */
using BRASATEC.Windows.Application;
using BRASATEC.Windows.HtmlEditing;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Windows.Application.MTab;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UI.WinForms.Controls.Docking;
using BRASATEC.LighthouseStudio.Interfaces;
using WPF.Core;
using ZalmeRex.Core;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using JControl = AldeTix.Wcf.Interfaces.IJintControl;
using BRASATEC.LighthouseStudio.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    public class AcaRatingForm : Form, IJintControlProviderForm, IPreviewableForm
    {
        /// <summary>
        /// Dialog and license services from the constructor; Load passes both to the attributes
        /// control, and ShowPreview passes the license manager to the preview manager.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        /// <summary>
        /// Tab positions used by the help switch, by Verify and by GetControls; they only hold
        /// while the five tab pages keep the order in which InitializeComponent adds them.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        private const int m_lAttributesTab = 1;
        private const int m_lFormatTab = 2;
        private const int m_lAcaDesignTab = 3;
        private const int m_lSkipLogicTab = 4;
        /// <summary>
        /// Help topic ids, one per tab, picked by tabSettings_SelectedIndexChanged and opened when
        /// help is requested.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "HID_WEB_ACA_RATING_Q";
        private const string m_strAttributesTabHelpId = "HID_WEB_CBC_ATTS";
        private const string m_strFormatTabHelpId = "HID_WEB_ACA_RATING_Q2";
        private const string m_strAcaDesignTabHelpId = "HID_WEB_ACAPARAM";
        private const string m_strSkipLogicTabHelpId = "HID_WEB_NOSKIP";
        private BRASATEC.ZaldeVia.Classes.AcaExercise m_oExercise;
        /// <summary>
        /// Blank anchors kept between openings of the anchor text dialog; it stays null until the
        /// first click builds it.
        /// </summary>
        private BRASATEC.ZaldeVia.Classes.AnchorCollection m_oUnusedAnchors;
        /// <summary>
        /// Question index handed to the design control on Load; -1 means the caller never set one.
        /// </summary>
        private int m_lPreferredQIdx = -1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The services are stored before InitializeComponent, so no control is bound to data until
        /// the Load event.
        /// </summary>
        public AcaRatingForm(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
        }

        public BRASATEC.ZaldeVia.Classes.AcaExercise Exercise
	    {
		    get {return m_oExercise;}
		    set {m_oExercise = value;}
	    }

	    /// <summary>
	    /// Write-only, and read only in Load, so a value set after the form has loaded has no
	    /// effect.
	    /// </summary>
	    public int PreferredQIdx {set {m_lPreferredQIdx = value;}}
	    /// <summary>
	    /// Holds the topic opened by F1; it follows the selected tab.
	    /// </summary>
	    public string HelpContextId {get; set;}

        #region LOCAL METHODS

        private void cmdAdvanced_Click(object sender, System.EventArgs e)
	    {
            // The advanced dialog gets the template's error string with its head-tag and
            // JavaScript tabs hidden; the using block disposes it whether or not it is accepted.
            using (var frmAdvancedCiWSettings = new AdvancedCiWSettingsForm() { ErrorString = m_oExercise.ACARatTemplate.ErrorString, HtmlHeadTagTabVisible = false, CustomJavaScriptVerificationTabVisible = false })
            {
                // The error string is copied back only on OK, so cancelling leaves the template as
                // it was.
                if (JintMethods.ShowDialog(frmAdvancedCiWSettings, null) == DialogResult.OK)
                    m_oExercise.ACARatTemplate.ErrorString = frmAdvancedCiWSettings.ErrorString;
            }
        }

	    private void cmdAnchorText_Click(object sender, System.EventArgs e)
	    {
            // Built once: blank anchors fill the list up to index 8. With 5 existing anchors the
            // loop runs for 5, 6, 7 and 8, adding 4 blanks; with 9 or more it adds none.
            if (m_oUnusedAnchors == null)
            {
                m_oUnusedAnchors = new BRASATEC.ZaldeVia.Classes.AnchorCollection();
                for (int lIdx = m_oExercise.ACARatTemplate.Anchors.Count; lIdx <= 8; lIdx++)
                {
                    m_oUnusedAnchors.Add(new BRASATEC.ZaldeVia.Classes.Anchor());
                }
            }

            using (var frmAnchorText = new frmAnchorText()
                                   { Anchors = m_oExercise.ACARatTemplate.Anchors, UnusedAnchors = m_oUnusedAnchors, HelpContextId = "HID_WEB_ACA_RATING_A" })
            {
                // Both the anchor list and the unused list are replaced only on OK, so a later
                // click reopens the dialog with what the user kept.
                if (frmAnchorText.ShowDialog() == DialogResult.OK)
                {
                    m_oExercise.ACARatTemplate.Anchors = frmAnchorText.Anchors;
                    m_oUnusedAnchors = frmAnchorText.UnusedAnchors;
                }
            }
        }

	    private void cmdCancel_Click(object sender, System.EventArgs e)
	    {
		    // The Cancel button's DialogResult is set to Cancel in InitializeComponent, so closing
		    // here returns Cancel and nothing is saved.
		    Close();
	    }

	    private void cmdOK_Click(object sender, System.EventArgs e)
	    {

		    // Verify runs first so that an invalid value is never written into the exercise; on
		    // failure the form stays open on the tab that holds the bad field.
		    if (Verify() == false) return;

		    Save();

		    // The result is set before Close so the caller sees OK.
		    DialogResult = DialogResult.OK;

		    Close();
	    }

	    /// <summary>
	    /// Preview saves into the exercise before showing anything, so the edits stay in the
	    /// exercise object even if the dialog is later cancelled.
	    /// </summary>
	    private void cmdPreview_Click(object sender, System.EventArgs e)
	    {
		    try
		    {
			    if (Verify() == false) return;

			    Save();

			    ShowPreview();
		    }
		    catch (System.Exception exc)
		    {
			    // Any exception from Verify, Save or the preview is reported as a warning instead
			    // of escaping the click handler.
			    MessageBox.Show("The following preview error occurred:\n\n" + exc.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		    }
	    }

	    private void cmdRename_Click(object sender, System.EventArgs e)
	    {
		    // A temporary question carrying the exercise name and the ACA Rating type is what the
		    // rename helper receives.
		    var rglQuestion = new BRASATEC.ZaldeVia.Classes.AcaQuestion();
		    rglQuestion.Name = m_oExercise.Name;
		    rglQuestion.QuestionType = BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_RATING;

            BRASATEC.ZaldeVia.Modules.StudyHelpers.RenameQuestion(this, rglQuestion);

            // The title is rebuilt from the exercise name after the helper returns, in the same
            // form as in Load.
            this.Text = BRASATEC.ZaldeVia.Modules.EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_RATING) + " - " + m_oExercise.Name;
	    }

	    private void frmACARating_Load(object sender, System.EventArgs e)
	    {
		    this.Text = BRASATEC.ZaldeVia.Modules.EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_RATING) + " - " + m_oExercise.Name;

		    HelpContextId = m_strQuestionTextTabHelpId;

		    // Each text editor gets the template text and a callback that writes edits straight
		    // into the template's Text; Save later replaces the whole object with the editor's
		    // FormattedText.
		    ctlHeader1.Initialize(m_oExercise.ACARatTemplate.Header1Text, this, (newValue) => m_oExercise.ACARatTemplate.Header1Text.Text = newValue);
            ctlHeader2.Initialize(m_oExercise.ACARatTemplate.Header2Text, this, (newValue) => m_oExercise.ACARatTemplate.Header2Text.Text = newValue);
            ctlScaleHeader.Initialize(m_oExercise.ACARatTemplate.ScaleHeaderText, this, (newValue) => m_oExercise.ACARatTemplate.ScaleHeaderText.Text = newValue);
            ctlFooter.Initialize(m_oExercise.ACARatTemplate.FooterText, this, (newValue) => m_oExercise.ACARatTemplate.FooterText.Text = newValue);

            // The attributes control is given its exercise key, attribute manager and UI users
            // before Initialize, which is passed the services.
            ctlAttributes.ExerciseKey = m_oExercise.ExerciseKey;
		    ctlAttributes.AttributeManager = m_oExercise.AttManager;
		    ctlAttributes.AttributesUIUser = m_oExercise;
		    ctlAttributes.CondRelUIUser = null;
		    ctlAttributes.ProhibitionsUIUser = m_oExercise;
            ctlAttributes.AllowLevelRanking = true;
            ctlAttributes.Initialize(_dialogService, _licenseManager);

            // AllowEmpty lets these three boxes be left blank; their designer value "0" is
            // replaced here by the template strings.
            ctlQuestWidth.AllowEmpty = true;
		    ctlQuestWidth.Text = m_oExercise.ACARatTemplate.QuestWidth;
		    ctlRowLabelWidth.AllowEmpty = true;
		    ctlRowLabelWidth.Text = m_oExercise.ACARatTemplate.RowLabelWidth;
		    ctlCellPadding.AllowEmpty = true;
		    ctlCellPadding.Text = m_oExercise.ACARatTemplate.CellPadding;
		    ctrlColor1.Color = m_oExercise.ACARatTemplate.AltColor1;
		    ctrlColor2.Color = m_oExercise.ACARatTemplate.AltColor2;
		    ctlAnchorText.FormattedText = m_oExercise.ACARatTemplate.AnchorText;
            ctlLevelText.FormattedText = m_oExercise.ACARatTemplate.LevelText;

            // The design control needs its exercise and preferred index before Initialize.
            ctlAcaDesign.AcaExercise = m_oExercise;
		    ctlAcaDesign.PreferredQIdx = m_lPreferredQIdx;
		    ctlAcaDesign.Initialize();

		    // Called by hand so the help id matches whichever tab is selected when the form opens.
		    tabSettings_SelectedIndexChanged(this.tabSettings, new System.EventArgs());
	    }

	    private void tabSettings_SelectedIndexChanged(object sender, System.EventArgs e)
	    {
		    // An index outside 0 to 4 matches no case and leaves the previous help id unchanged.
		    switch (this.tabSettings.SelectedIndex)
		    {
			    case m_lQuestionTextTab:
				    HelpContextId = m_strQuestionTextTabHelpId;
				    break;
			    case m_lAttributesTab:
				    HelpContextId = m_strAttributesTabHelpId;
				    break;
			    case m_lFormatTab:
				    HelpContextId = m_strFormatTabHelpId;
				    break;
			    case m_lAcaDesignTab:
				    HelpContextId = m_strAcaDesignTabHelpId;
				    break;
                case m_lSkipLogicTab:
                    HelpContextId = m_strSkipLogicTabHelpId;
                    break;
            }
        }

	    private void frmACARating_HelpRequested(object sender, HelpEventArgs hlpevent)
	    {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
		    // Marking the event handled stops it from reaching the parent form after the topic is
		    // shown.
		    hlpevent.Handled = true;
	    }

	    /// <summary>
	    /// Copies every control value into the template in one pass, then lets the design control
	    /// save its own part last; it performs no checks, so callers run Verify first.
	    /// </summary>
	    public void Save()
	    {
		    m_oExercise.ACARatTemplate.Header1Text = ctlHeader1.FormattedText;
		    m_oExercise.ACARatTemplate.Header2Text = ctlHeader2.FormattedText;
		    m_oExercise.ACARatTemplate.ScaleHeaderText = ctlScaleHeader.FormattedText;
		    m_oExercise.ACARatTemplate.FooterText = ctlFooter.FormattedText;
		    m_oExercise.ACARatTemplate.QuestWidth = ctlQuestWidth.Text;
		    m_oExercise.ACARatTemplate.RowLabelWidth = ctlRowLabelWidth.Text;
		    m_oExercise.ACARatTemplate.CellPadding = ctlCellPadding.Text;
		    m_oExercise.ACARatTemplate.AltColor1 = ctrlColor1.Color;
		    m_oExercise.ACARatTemplate.AltColor2 = ctrlColor2.Color;
		    m_oExercise.ACARatTemplate.AnchorText = ctlAnchorText.FormattedText;
            m_oExercise.ACARatTemplate.LevelText = ctlLevelText.FormattedText;
            ctlAcaDesign.Save();
	    }

	    /// <summary>
	    /// Shows the first ACA Rating question from a preview clone of the study.
	    /// </summary>
	    public void ShowPreview()
	    {
            Study rglStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
		    QuestionManager rglQuestionManager = (QuestionManager) GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
		    // The question manager is looked up by listener name, and the index of its first
		    // question whose name carries this exercise's ACA Rating prefix is taken.
		    int lIdx = rglQuestionManager.GetFirstIdxOfPrefix(m_oExercise.GetAcaQTypePrefix(EQuestionType.Enum.ACA_RATING));

		    // A negative index means the exercise has no ACA Rating question, so there is nothing
		    // to show and the user is warned instead.
		    if (lIdx < 0)
		    {

                MessageBox.Show("The " + EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_RATING) + " " + "template cannot be previewed when there are no questions of this type included in the exercise.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
		    }

            IQuestion rglPreviewQuestion = rglQuestionManager[lIdx];
		    // The preview study receives the Clone results of the question and of the exercise,
		    // rather than the live objects.
		    rglStudy.QuestionManager.Add(rglPreviewQuestion.Clone());
            rglStudy.AcaManager.Add((AcaExercise) m_oExercise.Clone());

            var rglPreviewManager = new PreviewManager(_licenseManager);
		    rglPreviewManager.PreviewStudy(rglStudy, EPreviewType.Enum.QUESTION, 0);
	    }

	    /// <summary>
	    /// Checks run in screen order and stop at the first failure, which selects the tab holding
	    /// the bad field and focuses that control; the label text is passed along with each check.
	    /// </summary>
	    public bool Verify()
	    {
            if (ctlQuestWidth.VerifyIsNumeric(lblQuestWidth.Text) == false)
		    {
			    tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
			    ctlQuestWidth.Focus();
			    return false;
		    }

            // The label column width must lie between 0 and 100, which matches its percent label;
            // MaxLength 3 alone would still allow up to 999.
            if (ctlRowLabelWidth.VerifyBetween(lblRowLabelWidth.Text, 0, 100) == false)
		    {
			    tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
			    ctlRowLabelWidth.Focus();
			    return false;
		    }

            if (ctlCellPadding.VerifyIsNumeric(lblCellPadding.Text) == false)
		    {
			    tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
			    ctlCellPadding.Focus();
			    return false;
		    }

            if (ctlAcaDesign.Verify() == false)
		    {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lAcaDesignTab];
                ctlAcaDesign.Focus();
			    return false;
		    }
		    return true;
	    }

        #endregion

        #region Jint API
        /// <summary>
        /// The iterator is lazy: SelectedIndex is read when enumeration reaches the switch, not
        /// when GetControls is called.
        /// </summary>
        public IEnumerable<JControl> GetControls()
        {
            // The form, the tab strip and the five bottom buttons come first in every case.
            yield return new JintWinFormsForm(this, "FormAcaRatingSettings");
            yield return new JintWinFormsTabControl(this.tabSettings, "TabsAcaRatingSettings");
            yield return new JintWinFormsButton(this.cmdRename, "ButtonRename");
            yield return new JintWinFormsButton(this.cmdAdvanced, "ButtonAdvanced");
            yield return new JintWinFormsButton(this.cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(this.cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(this.cmdCancel, "ButtonCancel");  

            switch (tabSettings.SelectedIndex) {
                //q-text
                case 0:
                    yield return new JintWinFormsButton(this.ctlHeader1.cmdEditText, "ButtonEditHeader1");
                    yield return new JintWinFormsButton(this.ctlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");
                    yield return new JintWinFormsButton(this.ctlHeader2.cmdEditText, "ButtonEditHeader2");
                    yield return new JintWinFormsButton(this.ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");
                    yield return new JintWinFormsButton(this.ctlScaleHeader.cmdEditText, "ButtonEditScaleHeader");
                    yield return new JintWinFormsButton(this.ctlScaleHeader.ctlFormat.btFormat, "ButtonFormatScaleHeader");
                    yield return new JintWinFormsButton(this.ctlFooter.cmdEditText, "ButtonEditFooter");
                    yield return new JintWinFormsButton(this.ctlFooter.ctlFormat.btFormat, "ButtonFormatFooter");
                    break;
                //attributes
                case 1:
                    // The attributes tab ends the sequence here, so none of its controls are
                    // exposed.
                    yield break;
                //format
                case 2:
                    yield return new JintWinFormsTextBox(this.ctlQuestWidth, "TextboxQuestionWidth");
                    yield return new JintWinFormsTextBox(this.ctlRowLabelWidth, "TextboxWidthLabels");
                    yield return new JintWinFormsTextBox(this.ctlCellPadding, "TextboxCellPadding");
                    yield return new JintWinFormsButton(this.ctrlColor1.btSelectColor, "ButtonAltColor1");
                    yield return new JintWinFormsButton(this.ctrlColor2.btSelectColor, "ButtonAltColor2");
                    yield return new JintWinFormsButton(this.cmdAnchorText, "ButtonSpecifyAnchor");
                    yield return new JintWinFormsButton(this.ctlAnchorText.btFormat, "ButtonFormatSpecifyAnchor");
                    yield return new JintWinFormsButton(this.ctlLevelText.btFormat, "ButtonFormatLevelText");
                    break;
                //aca design
                case 3:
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
                //skip
                case 4:
                    // The skip-logic tab holds only a label, so nothing beyond the shared controls
                    // is yielded.
                    break;
            }
        }

        /// <summary>
        /// Both explicit ShowDialog members forward to Form.ShowDialog so Jint callers get the
        /// normal modal result.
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
        /// Exposes the WinForms Name, which InitializeComponent sets to "AcaRatingForm".
        /// </summary>
        string IJintControlProvider.Name
        {
            get { return this.Name; }
        }
        #endregion

        /// <summary>
        /// Disposing the components container also disposes the tooltip created inside it;
        /// base.Dispose runs in both branches.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Builds the five tab pages and the buttons below them; the numeric boxes start at "0" and
        /// the attributes and design controls start with null data, and Load overwrites both.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AcaRatingForm));
            this.components = new System.ComponentModel.Container();
            ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlScaleHeader = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.picFormat = new System.Windows.Forms.PictureBox();
            this.fraAcaRatFormat = new System.Windows.Forms.GroupBox();
            this.ctlLevelText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctlAnchorText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.cmdAnchorText = new System.Windows.Forms.Button();
            this.fraQuestionFormat = new System.Windows.Forms.GroupBox();
            this.ctrlColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctrlColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlRowLabelWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.lblRowLabelWidth = new System.Windows.Forms.Label();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.picSkipLogic = new System.Windows.Forms.PictureBox();
            this.lblSkipLogic = new System.Windows.Forms.Label();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.ctlAttributes = new BRASATEC.ZaldeVia.Controls.Attributes();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab4 = new System.Windows.Forms.TabPage();
            this.ctlAcaDesign = new BRASATEC.ZaldeVia.Controls.AcaDesign();
            this._tabSettings_Tab5 = new System.Windows.Forms.TabPage();
            this.lblNote = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)this.picFormat).BeginInit();
            this.picFormat.SuspendLayout();
            this.fraAcaRatFormat.SuspendLayout();
            this.fraQuestionFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.picSkipLogic).BeginInit();
            this.picSkipLogic.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this._tabSettings_Tab4.SuspendLayout();
            this._tabSettings_Tab5.SuspendLayout();
            base.SuspendLayout();
            //
            //ctlHeader2
            //
            this.ctlHeader2.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctlHeader2.Label = "Header 2";
            this.ctlHeader2.Location = new Point(3, 136);
            this.ctlHeader2.Name = "ctlHeader2";
            this.ctlHeader2.Size = new Size(757, 105);
            this.ctlHeader2.TabIndex = 1;
            //
            //ctlHeader1
            //
            this.ctlHeader1.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctlHeader1.Label = "Header 1";
            this.ctlHeader1.Location = new Point(3, 16);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.Size = new Size(757, 105);
            this.ctlHeader1.TabIndex = 0;
            //
            //ctlScaleHeader
            //
            this.ctlScaleHeader.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctlScaleHeader.Label = "Scale Header";
            this.ctlScaleHeader.Location = new Point(3, 256);
            this.ctlScaleHeader.Name = "ctlScaleHeader";
            this.ctlScaleHeader.Size = new Size(757, 105);
            this.ctlScaleHeader.TabIndex = 2;
            //
            //ctlFooter
            //
            this.ctlFooter.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctlFooter.Label = "Footer";
            this.ctlFooter.Location = new Point(3, 376);
            this.ctlFooter.Name = "ctlFooter";
            this.ctlFooter.Size = new Size(757, 105);
            this.ctlFooter.TabIndex = 3;
            //
            //picFormat
            //
            this.picFormat.BackColor = SystemColors.Control;
            this.picFormat.Controls.Add(this.fraAcaRatFormat);
            this.picFormat.Controls.Add(this.fraQuestionFormat);
            this.picFormat.Cursor = Cursors.Default;
            this.picFormat.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.picFormat.Location = new Point(0, 0);
            this.picFormat.Name = "picFormat";
            this.picFormat.Size = new Size(761, 497);
            this.picFormat.TabIndex = 7;
            this.picFormat.TabStop = false;
            //
            //fraAcaRatFormat
            //
            this.fraAcaRatFormat.Controls.Add(this.ctlLevelText);
            this.fraAcaRatFormat.Controls.Add(this.ctlAnchorText);
            this.fraAcaRatFormat.Controls.Add(this.cmdAnchorText);
            this.fraAcaRatFormat.Location = new Point(0, 168);
            this.fraAcaRatFormat.Name = "fraAcaRatFormat";
            this.fraAcaRatFormat.Size = new Size(761, 137);
            this.fraAcaRatFormat.TabIndex = 1;
            this.fraAcaRatFormat.TabStop = false;
            this.fraAcaRatFormat.Text = "ACA Rating Format";
            //
            //ctlLevelText
            //
            this.ctlLevelText.AutoSize = true;
            this.ctlLevelText.Label = "Level Text";
            this.ctlLevelText.Location = new Point(112, 71);
            this.ctlLevelText.Name = "ctlLevelText";
            this.ctlLevelText.Size = new Size(185, 38);
            this.ctlLevelText.TabIndex = 2;
            //
            //ctlAnchorText
            //
            this.ctlAnchorText.AutoSize = true;
            this.ctlAnchorText.Label = "Anchor Text";
            this.ctlAnchorText.Location = new Point(264, 32);
            this.ctlAnchorText.Name = "ctlAnchorText";
            this.ctlAnchorText.ShowAlign = false;
            this.ctlAnchorText.ShowLabel = false;
            this.ctlAnchorText.Size = new Size(33, 33);
            this.ctlAnchorText.TabIndex = 1;
            //
            //cmdAnchorText
            //
            this.cmdAnchorText.BackColor = SystemColors.Control;
            this.cmdAnchorText.Cursor = Cursors.Default;
            this.cmdAnchorText.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdAnchorText.ForeColor = SystemColors.ControlText;
            this.cmdAnchorText.Location = new Point(112, 36);
            this.cmdAnchorText.Name = "cmdAnchorText";
            this.cmdAnchorText.RightToLeft = RightToLeft.No;
            this.cmdAnchorText.Size = new Size(145, 25);
            this.cmdAnchorText.TabIndex = 0;
            this.cmdAnchorText.Text = "Specify Anchor Text...";
            this.cmdAnchorText.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdAnchorText.UseVisualStyleBackColor = true;
            this.cmdAnchorText.Click += new System.EventHandler(this.cmdAnchorText_Click);
            //
            //fraQuestionFormat
            //
            this.fraQuestionFormat.Controls.Add(this.ctrlColor1);
            this.fraQuestionFormat.Controls.Add(this.ctrlColor2);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestWidth);
            this.fraQuestionFormat.Controls.Add(this.ctlRowLabelWidth);
            this.fraQuestionFormat.Controls.Add(this.ctlCellPadding);
            this.fraQuestionFormat.Controls.Add(this.lblCellPadding);
            this.fraQuestionFormat.Controls.Add(this.lblRowLabelWidth);
            this.fraQuestionFormat.Controls.Add(this.lblQuestWidth);
            this.fraQuestionFormat.Location = new Point(0, 8);
            this.fraQuestionFormat.Name = "fraQuestionFormat";
            this.fraQuestionFormat.Size = new Size(761, 145);
            this.fraQuestionFormat.TabIndex = 0;
            this.fraQuestionFormat.TabStop = false;
            this.fraQuestionFormat.Text = "Question Format";
            //
            //ctrlColor1
            //
            this.ctrlColor1.AutoSize = true;
            this.ctrlColor1.Caption = "Alternating Concept Color 1";
            this.ctrlColor1.Color = "";
            this.ctrlColor1.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctrlColor1.Location = new Point(376, 40);
            this.ctrlColor1.Name = "ctrlColor1";
            this.ctrlColor1.Size = new Size(209, 29);
            this.ctrlColor1.TabIndex = 3;
            //
            //ctrlColor2
            //
            this.ctrlColor2.AutoSize = true;
            this.ctrlColor2.Caption = "Alternating Color Concept 2";
            this.ctrlColor2.Color = "";
            this.ctrlColor2.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctrlColor2.Location = new Point(376, 80);
            this.ctrlColor2.Name = "ctrlColor2";
            this.ctrlColor2.Size = new Size(209, 29);
            this.ctrlColor2.TabIndex = 4;
            //
            //ctlQuestWidth
            //
            this.ctlQuestWidth.Location = new Point(264, 32);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new Size(41, 20);
            this.ctlQuestWidth.TabIndex = 0;
            this.ctlQuestWidth.Text = "0";
            //
            //ctlRowLabelWidth
            //
            this.ctlRowLabelWidth.Location = new Point(264, 64);
            this.ctlRowLabelWidth.MaxLength = 3;
            this.ctlRowLabelWidth.Name = "ctlRowLabelWidth";
            this.ctlRowLabelWidth.Size = new Size(41, 20);
            this.ctlRowLabelWidth.TabIndex = 1;
            this.ctlRowLabelWidth.Text = "0";
            //
            //ctlCellPadding
            //
            this.ctlCellPadding.Location = new Point(264, 96);
            this.ctlCellPadding.MaxLength = 2;
            this.ctlCellPadding.Name = "ctlCellPadding";
            this.ctlCellPadding.Size = new Size(41, 20);
            this.ctlCellPadding.TabIndex = 2;
            this.ctlCellPadding.Text = "0";
            //
            //lblCellPadding
            //
            this.lblCellPadding.BackColor = SystemColors.Control;
            this.lblCellPadding.Cursor = Cursors.Default;
            this.lblCellPadding.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.lblCellPadding.ForeColor = SystemColors.ControlText;
            this.lblCellPadding.Location = new Point(16, 99);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = RightToLeft.No;
            this.lblCellPadding.Size = new Size(241, 17);
            this.lblCellPadding.TabIndex = 4;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = ContentAlignment.TopRight;
            //
            //lblRowLabelWidth
            //
            this.lblRowLabelWidth.BackColor = SystemColors.Control;
            this.lblRowLabelWidth.Cursor = Cursors.Default;
            this.lblRowLabelWidth.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.lblRowLabelWidth.ForeColor = SystemColors.ControlText;
            this.lblRowLabelWidth.Location = new Point(16, 67);
            this.lblRowLabelWidth.Name = "lblRowLabelWidth";
            this.lblRowLabelWidth.RightToLeft = RightToLeft.No;
            this.lblRowLabelWidth.Size = new Size(241, 17);
            this.lblRowLabelWidth.TabIndex = 2;
            this.lblRowLabelWidth.Text = "Width of Labels Column (%)";
            this.lblRowLabelWidth.TextAlign = ContentAlignment.TopRight;
            //
            //lblQuestWidth
            //
            this.lblQuestWidth.BackColor = SystemColors.Control;
            this.lblQuestWidth.Cursor = Cursors.Default;
            this.lblQuestWidth.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.lblQuestWidth.ForeColor = SystemColors.ControlText;
            this.lblQuestWidth.Location = new Point(16, 35);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = RightToLeft.No;
            this.lblQuestWidth.Size = new Size(241, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = ContentAlignment.TopRight;
            //
            //cmdAdvanced
            //
            this.cmdAdvanced.BackColor = SystemColors.Control;
            this.cmdAdvanced.Cursor = Cursors.Default;
            this.cmdAdvanced.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdAdvanced.ForeColor = SystemColors.ControlText;
            this.cmdAdvanced.Location = new Point(104, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = RightToLeft.No;
            this.cmdAdvanced.Size = new Size(89, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            //
            //cmdRename
            //
            this.cmdRename.BackColor = SystemColors.Control;
            this.cmdRename.Cursor = Cursors.Default;
            this.cmdRename.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdRename.ForeColor = SystemColors.ControlText;
            this.cmdRename.Location = new Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = RightToLeft.No;
            this.cmdRename.Size = new Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            //
            //cmdCancel
            //
            this.cmdCancel.BackColor = SystemColors.Control;
            this.cmdCancel.Cursor = Cursors.Default;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdCancel.ForeColor = SystemColors.ControlText;
            this.cmdCancel.Location = new Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = RightToLeft.No;
            this.cmdCancel.Size = new Size(89, 25);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            //
            //cmdOK
            //
            this.cmdOK.BackColor = SystemColors.Control;
            this.cmdOK.Cursor = Cursors.Default;
            this.cmdOK.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdOK.ForeColor = SystemColors.ControlText;
            this.cmdOK.Location = new Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = RightToLeft.No;
            this.cmdOK.Size = new Size(89, 25);
            this.cmdOK.TabIndex = 5;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            //cmdPreview
            //
            this.cmdPreview.BackColor = SystemColors.Control;
            this.cmdPreview.Cursor = Cursors.Default;
            this.cmdPreview.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.cmdPreview.ForeColor = SystemColors.ControlText;
            this.cmdPreview.Location = new Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = RightToLeft.No;
            this.cmdPreview.Size = new Size(89, 25);
            this.cmdPreview.TabIndex = 4;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            //
            //picSkipLogic
            //
            this.picSkipLogic.BackColor = SystemColors.Control;
            this.picSkipLogic.Controls.Add(this.lblSkipLogic);
            this.picSkipLogic.Cursor = Cursors.Default;
            this.picSkipLogic.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.picSkipLogic.Location = new Point(-1, 0);
            this.picSkipLogic.Name = "picSkipLogic";
            this.picSkipLogic.Size = new Size(761, 497);
            this.picSkipLogic.TabIndex = 21;
            this.picSkipLogic.TabStop = false;
            //
            //lblSkipLogic
            //
            this.lblSkipLogic.BackColor = SystemColors.Control;
            this.lblSkipLogic.Cursor = Cursors.Default;
            this.lblSkipLogic.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.lblSkipLogic.ForeColor = SystemColors.ControlText;
            this.lblSkipLogic.Location = new Point(8, 8);
            this.lblSkipLogic.Name = "lblSkipLogic";
            this.lblSkipLogic.RightToLeft = RightToLeft.No;
            this.lblSkipLogic.Size = new Size(737, 50);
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
            this.tabSettings.Location = new Point(5, 4);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            //
            //_tabSettings_Tab1
            //
            this._tabSettings_Tab1.Location = new Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
            this._tabSettings_Tab1.Controls.Add(this.ctlScaleHeader);
            this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
            //
            //_tabSettings_Tab2
            //
            this._tabSettings_Tab2.Controls.Add(this.ctlAttributes);
            this._tabSettings_Tab2.Location = new Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Attributes";
            //
            //ctlAttributes
            //
            this.ctlAttributes.AllowLevelRanking = false;
            this.ctlAttributes.AttributeManager = null;
            this.ctlAttributes.AttributesUIUser = null;
            this.ctlAttributes.CondRelUIUser = null;
            this.ctlAttributes.ExerciseKey = null;
            this.ctlAttributes.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctlAttributes.Location = new Point(0, 0);
            this.ctlAttributes.Name = "ctlAttributes";
            this.ctlAttributes.ProhibitionsUIUser = null;
            this.ctlAttributes.Size = new Size(761, 497);
            this.ctlAttributes.TabIndex = 0;
            //
            //_tabSettings_Tab3
            //
            this._tabSettings_Tab3.Controls.Add(this.picFormat);
            this._tabSettings_Tab3.Location = new Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Format";
            //
            //_tabSettings_Tab4
            //
            this._tabSettings_Tab4.Controls.Add(this.ctlAcaDesign);
            this._tabSettings_Tab4.Location = new Point(4, 22);
            this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
            this._tabSettings_Tab4.Size = new Size(769, 503);
            this._tabSettings_Tab4.TabIndex = 3;
            this._tabSettings_Tab4.Text = "Design";
            //
            //ctlAcaDesign
            //
            this.ctlAcaDesign.AcaExercise = null;
            this.ctlAcaDesign.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.ctlAcaDesign.Location = new Point(0, 0);
            this.ctlAcaDesign.Name = "ctlAcaDesign";
            this.ctlAcaDesign.Size = new Size(761, 497);
            this.ctlAcaDesign.TabIndex = 0;
            //
            //_tabSettings_Tab5
            //
            this._tabSettings_Tab5.Controls.Add(this.picSkipLogic);
            this._tabSettings_Tab5.Location = new Point(4, 22);
            this._tabSettings_Tab5.Name = "_tabSettings_Tab5";
            this._tabSettings_Tab5.Size = new Size(769, 503);
            this._tabSettings_Tab5.TabIndex = 4;
            this._tabSettings_Tab5.Text = "Skip Logic";
            //
            //lblNote
            //
            this.lblNote.BackColor = SystemColors.Control;
            this.lblNote.Cursor = Cursors.Default;
            this.lblNote.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.lblNote.ForeColor = SystemColors.ControlText;
            this.lblNote.Location = new Point(200, 533);
            this.lblNote.Name = "lblNote";
            this.lblNote.RightToLeft = RightToLeft.No;
            this.lblNote.Size = new Size(281, 49);
            this.lblNote.TabIndex = 3;
            this.lblNote.Text = "Note:  Every ACA Rating question uses this same format.";
            this.lblNote.TextAlign = ContentAlignment.MiddleCenter;
            //
            //AcaRatingForm
            //
            this.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.tabSettings);
            this.Cursor = Cursors.Default;
            this.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, Convert.ToByte(0));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "AcaRatingForm";
            this.RightToLeft = RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ACA Rating Questions";
            this.Load += new System.EventHandler(this.frmACARating_Load);
            this.HelpRequested += new HelpEventHandler(this.frmACARating_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)this.picFormat).EndInit();
            this.picFormat.ResumeLayout(false);
            this.fraAcaRatFormat.ResumeLayout(false);
            this.fraAcaRatFormat.PerformLayout();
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
        /// Most controls are public, so other code, including the Jint API, can reach their inner
        /// buttons and text boxes.
        /// </summary>
        public System.Windows.Forms.ToolTip ToolTipMain;
        public FormattedTextEditor ctlHeader2;
        public FormattedTextEditor ctlHeader1;
        public FormattedTextEditor ctlScaleHeader;
        public FormattedTextEditor ctlFooter;
        public Attributes ctlAttributes;
        public FormatEditor ctlAnchorText;
        public Button cmdAnchorText;
        public GroupBox fraAcaRatFormat;
        public ColorPicker ctrlColor1;
        public ColorPicker ctrlColor2;
        public NumericTextBox ctlQuestWidth;
        public NumericTextBox ctlRowLabelWidth;
        public NumericTextBox ctlCellPadding;
        public Label lblCellPadding;
        public Label lblRowLabelWidth;
        public Label lblQuestWidth;
        public GroupBox fraQuestionFormat;
        public PictureBox picFormat;
        public AcaDesign ctlAcaDesign;
        public Button cmdAdvanced;
        public Button cmdRename;
        public Button cmdCancel;
        public Button cmdOK;
        public Button cmdPreview;
        public Label lblSkipLogic;
        public PictureBox picSkipLogic;
        private TabPage _tabSettings_Tab1;
        private TabPage _tabSettings_Tab2;
        private TabPage _tabSettings_Tab3;
        private TabPage _tabSettings_Tab4;
        private TabPage _tabSettings_Tab5;
        public TabControl tabSettings;
        public Label lblNote;
        /// <summary>
        /// Private, unlike the other format editor, yet still shown to Jint through its format
        /// button on the format tab.
        /// </summary>
        private FormatEditor ctlLevelText;
    }
}
