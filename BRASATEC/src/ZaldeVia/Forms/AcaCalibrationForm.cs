/*
 * Edits the template for the ACA calibration questions of one ACA exercise, in a dialog with five
 * tabs: question text, attributes, format, design and a skip-logic notice. Load copies values from
 * the exercise's ACACalTemplate into the tab controls and hands the exercise to the attribute and
 * design user controls. Save copies the values back. OK and Preview both run Verify first, so
 * invalid input never reaches the template. Preview builds a study clone that holds copies of the
 * first matching question and of the exercise. The selected tab decides the F1 help topic and
 * which controls GetControls reports as IJintControl wrappers.
 */
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using AldeTix.WinForms.Classes;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Callers must assign Exercise, and PreferredQIdx if needed, before the form loads, because
	/// the Load handler reads both fields.
	/// </summary>
	public class AcaCalibrationForm : Form, IJintControlProviderForm, IJintControlProvider, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
	{
        /// <summary>
        /// These indices follow the order in which InitializeComponent adds the five tab pages to
        /// tabSettings. Reordering the pages without changing these constants would point Verify,
        /// the help lookup and GetControls at the wrong tab.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        private const int m_lAttributesTab = 1;
        private const int m_lFormatTab = 2;
        private const int m_lAcaDesignTab = 3;
        private const int m_lSkipLogicTab = 4;
		
        /// <summary>
        /// Help topic IDs passed to the help provider, one per tab index above. The switch in
        /// tabSettings_SelectedIndexChanged pairs each ID with its index.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "HID_WEB_ACA_CALIBRATION_Q";
        private const string m_strAttributesTabHelpId = "HID_WEB_ACA_CVA_ATTS";
        private const string m_strFormatTabHelpId = "HID_WEB_ACA_CALIBRATION_Q2";
        private const string m_strAcaDesignTabHelpId = "HID_WEB_ACAPARAM";
        private const string m_strSkipLogicTabHelpId = "HID_WEB_NOSKIP";

		/// <summary>
		/// The exercise being edited. Save, the Advanced dialog and the header editors' callbacks
		/// write straight into its ACACalTemplate, not into a copy.
		/// </summary>
		private BRASATEC.ZaldeVia.Classes.AcaExercise m_oExercise;

		/// <summary>
		/// Created in InitializeComponent like the other controls. It only shows a static note
		/// beside the buttons.
		/// </summary>
		public Label lblNote;

        /// <summary>
        /// Both services are only stored here. The Load handler passes them to
        /// ctlAttributes.Initialize, and ShowPreview hands the license manager to PreviewManager.
        /// </summary>
        readonly WPF.Core.IDialogService _dialogService;
        readonly ZalmeRex.Core.ILicenseManager _licenseManager;

		public AcaCalibrationForm(WPF.Core.IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager)
		{
            _dialogService = dialogService;
            _licenseManager = licenseManager;
			// The services are stored before the controls are built. Nothing that uses them runs
			// until Load, so this order is not load-bearing at present.
			InitializeComponent();
		}


        #region Properties

        public BRASATEC.ZaldeVia.Classes.AcaExercise Exercise
		{
			get {return m_oExercise;}
			set {m_oExercise = value;}
		}

        /// <summary>
        /// Starts at -1, which is passed through unchanged to ctlAcaDesign when the caller never
        /// sets it. The property is write-only, so the form itself only reads the value in Load.
        /// </summary>
        private int m_lPreferredQIdx = -1;
        public int PreferredQIdx
        {
            set
            {
                m_lPreferredQIdx = value;
            }
        }

        /// <summary>
        /// Updated on every tab change and read when the user presses F1. The Load handler seeds it
        /// with the question-text topic.
        /// </summary>
        public string HelpContextId { get; set; }
        #endregion

        #region Buttons

        /// <summary>
        /// Opens the shared advanced-settings dialog with only the error-string setting in play.
        /// The change is written back only when that dialog returns OK.
        /// </summary>
        private void cmdAdvanced_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            using (AdvancedCiWSettingsForm dlg = new AdvancedCiWSettingsForm())
            {
                dlg.ErrorString = m_oExercise.ACACalTemplate.ErrorString;
                // The dialog's HTML head and custom JavaScript tabs are hidden, so only
                // ErrorString is exchanged with the template here.
                dlg.HtmlHeadTagTabVisible = false;
                dlg.CustomJavaScriptVerificationTabVisible = false;
                // The dialog is shown through JintMethods rather than dlg.ShowDialog, with null as
                // the second argument. The using block disposes the dialog either way.
                if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(dlg, null) == DialogResult.OK)
                {
                    m_oExercise.ACACalTemplate.ErrorString = dlg.ErrorString;
                }
            }
        }

        private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // cmdCancel also has DialogResult.Cancel set in InitializeComponent, so a modal caller
            // receives Cancel. Nothing is rolled back here: values already pushed into the
            // exercise by Preview or by the header editors' callbacks stay there.
            this.Close();
        }

        /// <summary>
        /// Verify shows its own message and focuses the bad field, so a failed check just returns
        /// and leaves the dialog open.
        /// </summary>
        private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (!Verify())
            {
                return;
            }

            // Save runs before DialogResult is set, so the exercise is up to date by the time a
            // modal caller regains control.
            Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Runs the same Verify and Save as OK but keeps the dialog open. As a result, the exercise
        /// keeps the saved values even if the user cancels afterwards.
        /// </summary>
        private void cmdPreview_Click(System.Object eventSender, System.EventArgs eventArgs)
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
            catch (System.Exception ex)
            {
                // Any exception from Verify, Save or ShowPreview ends up here and is shown to the
                // user instead of propagating out of the click handler.
                System.Windows.Forms.MessageBox.Show("The following preview error occurred:\n\n" + ex.Message,
                                      "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK,
                                      System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Passes RenameQuestion a temporary AcaQuestion that carries the exercise name and the
        /// calibration question type, rather than the exercise itself.
        /// </summary>
        private void cmdRename_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            var exercise = new BRASATEC.ZaldeVia.Classes.AcaQuestion();
            exercise.Name = m_oExercise.Name;
            exercise.QuestionType = BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_CALIBRATION;

            BRASATEC.ZaldeVia.Modules.StudyHelpers.RenameQuestion(this, exercise);

            // The caption is rebuilt from m_oExercise.Name, not from the temporary question. The
            // title therefore only changes if the rename reached the exercise object.
            this.Text = BRASATEC.ZaldeVia.Modules.EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_CALIBRATION)
                        + " - " + m_oExercise.Name;
        }
        #endregion

        #region Form Events

        /// <summary>
        /// Fills every tab from the exercise's template. It assumes Exercise was set and that its
        /// ACACalTemplate is populated.
        /// </summary>
        private void frmACACalib_Load(System.Object eventSender, System.EventArgs eventArgs)
        {
            this.Text = BRASATEC.ZaldeVia.Modules.EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_CALIBRATION)
                        + " - " + m_oExercise.Name;

            HelpContextId = m_strQuestionTextTabHelpId;

            // Each editor gets a callback that writes the edited text straight into the template's
            // Text property. That way, changes can reach the exercise before Save runs.
            ctlHeader1.Initialize(m_oExercise.ACACalTemplate.Header1Text, this, (string newValue) => { m_oExercise.ACACalTemplate.Header1Text.Text = newValue; });
            ctlHeader2.Initialize(m_oExercise.ACACalTemplate.Header2Text, this, (string newValue) => { m_oExercise.ACACalTemplate.Header2Text.Text = newValue; });
            ctlFooter.Initialize(m_oExercise.ACACalTemplate.FooterText, this, (string newValue) => { m_oExercise.ACACalTemplate.FooterText.Text = newValue; });

            // The attribute grid works directly on the exercise's attribute manager and uses the
            // exercise for attribute and prohibition UI callbacks. Conditional relationships are
            // switched off by passing null, and level ranking is turned on.
            ctlAttributes.ExerciseKey = m_oExercise.ExerciseKey;
            ctlAttributes.AttributeManager = m_oExercise.AttManager;
            ctlAttributes.AttributesUIUser = m_oExercise;
            ctlAttributes.CondRelUIUser = null;
            ctlAttributes.ProhibitionsUIUser = m_oExercise;
            ctlAttributes.AllowLevelRanking = true;
            // Initialize comes after all the properties above, so the control already has its
            // manager and callbacks when it builds itself.
            ctlAttributes.Initialize(_dialogService, _licenseManager);

            // Only HORIZONTAL maps to item 0 ("Horizontal"). Every other layout value selects 1
            // ("Vertical"), and Save turns 1 back into VERTICAL. A layout that is neither of the
            // two is therefore stored as VERTICAL after OK.
            cboLayout.SelectedIndex = (m_oExercise.ACACalTemplate.Layout == BRASATEC.ZaldeVia.Modules.EQuestionLayout.Enum.HORIZONTAL)? 0: 1;

            // AllowEmpty lets the four size fields hold a blank string. The template stores these
            // values as text, not numbers.
            ctlQuestWidth.AllowEmpty = true;
            ctlQuestWidth.Text = m_oExercise.ACACalTemplate.QuestWidth;

            ctlLevelBorder.AllowEmpty = true;
            ctlLevelBorder.Text = m_oExercise.ACACalTemplate.LevelBorder;

            ctlTaskWidth.AllowEmpty = true;
            ctlTaskWidth.Text = m_oExercise.ACACalTemplate.TaskWidth;

            ctlCellPadding.AllowEmpty = true;
            ctlCellPadding.Text = m_oExercise.ACACalTemplate.CellPadding;

            // Maps the alignment to the combo items "", Left, Center, Right. For example, CENTER
            // selects index 2. Any unlisted value falls back to the blank item 0, which Save
            // stores as DEFAULT.
            if (m_oExercise.ACACalTemplate.TaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT)
            {
                cboTaskAlign.SelectedIndex = 0;
            }
            else if (m_oExercise.ACACalTemplate.TaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT)
            {
                cboTaskAlign.SelectedIndex = 1;
            }
            else if (m_oExercise.ACACalTemplate.TaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER)
            {
                cboTaskAlign.SelectedIndex = 2;
            }
            else if (m_oExercise.ACACalTemplate.TaskAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT)
            {
                cboTaskAlign.SelectedIndex = 3;
            }
            else
            {
                cboTaskAlign.SelectedIndex = 0;
            }

            ctrlColor1.Color = m_oExercise.ACACalTemplate.AltColor1;
            ctrlColor2.Color = m_oExercise.ACACalTemplate.AltColor2;

            ctlLevelText.FormattedText = m_oExercise.ACACalTemplate.LevelText;

            // Uses the same four-way mapping as the task alignment above, with the same fallback
            // to index 0 / DEFAULT.
            if (m_oExercise.ACACalTemplate.InputBoxAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT)
            {
                cboInputBoxAlign.SelectedIndex = 0;
            }
            else if (m_oExercise.ACACalTemplate.InputBoxAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT)
            {
                cboInputBoxAlign.SelectedIndex = 1;
            }
            else if (m_oExercise.ACACalTemplate.InputBoxAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER)
            {
                cboInputBoxAlign.SelectedIndex = 2;
            }
            else if (m_oExercise.ACACalTemplate.InputBoxAlign == BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT)
            {
                cboInputBoxAlign.SelectedIndex = 3;
            }
            else
            {
                cboInputBoxAlign.SelectedIndex = 0;
            }

            // The calibration anchors move as long values through TextAsLong, unlike the width
            // fields, which move as raw text.
            ctlCalAnchorMin.TextAsLong = m_oExercise.ACACalTemplate.CalAnchorMin;
            ctlCalAnchorMax.TextAsLong = m_oExercise.ACACalTemplate.CalAnchorMax;

            // The design control needs the exercise and the preferred index before Initialize, so
            // these three lines must stay in this order.
            ctlAcaDesign.AcaExercise = m_oExercise;
            ctlAcaDesign.PreferredQIdx = m_lPreferredQIdx;
            ctlAcaDesign.Initialize();

            // Runs the tab handler once by hand so that HelpContextId matches whichever tab is
            // selected when the form first shows.
            tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
        }

        /// <summary>
        /// There is no default case. A selected index outside 0–4, such as -1 when no tab is
        /// selected, leaves the previous help topic in place.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            switch (tabSettings.SelectedIndex)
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
            }
        }

        private void frmACACalib_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            // Marking the event handled stops WinForms from passing the help request on to parent
            // controls.
            hlpevent.Handled = true;
        }

        #endregion

        #region Save/Verify
        
        /// <summary>
        /// Writes every control value back into ACACalTemplate, then lets the design control save
        /// its own part. It does not validate, so callers run Verify first.
        /// </summary>
        public void Save()
        {
            // Replaces the template's text objects with the editors' FormattedText values. This
            // overwrites anything the Load callbacks wrote earlier.
            m_oExercise.ACACalTemplate.Header1Text = ctlHeader1.FormattedText;
            m_oExercise.ACACalTemplate.Header2Text = ctlHeader2.FormattedText;
            m_oExercise.ACACalTemplate.FooterText = ctlFooter.FormattedText;

            // Index 0 becomes HORIZONTAL and anything else becomes VERTICAL. This is the reverse
            // of the Load mapping.
            m_oExercise.ACACalTemplate.Layout = (cboLayout.SelectedIndex == 0)? BRASATEC.ZaldeVia.Modules.EQuestionLayout.Enum.HORIZONTAL: BRASATEC.ZaldeVia.Modules.EQuestionLayout.Enum.VERTICAL;

            m_oExercise.ACACalTemplate.QuestWidth = ctlQuestWidth.Text;
            m_oExercise.ACACalTemplate.LevelBorder = ctlLevelBorder.Text;
            m_oExercise.ACACalTemplate.TaskWidth = ctlTaskWidth.Text;
            m_oExercise.ACACalTemplate.CellPadding = ctlCellPadding.Text;

            m_oExercise.ACACalTemplate.AltColor1 = ctrlColor1.Color;
            m_oExercise.ACACalTemplate.AltColor2 = ctrlColor2.Color;

            // Index 0 (blank), 1 Left, 2 Center, 3 Right. Any other index, including -1 for no
            // selection, is saved as DEFAULT.
            if (cboInputBoxAlign.SelectedIndex == 0)
            {
                m_oExercise.ACACalTemplate.InputBoxAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT;
            }
            else if (cboInputBoxAlign.SelectedIndex == 1)
            {
                m_oExercise.ACACalTemplate.InputBoxAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT;
            }
            else if (cboInputBoxAlign.SelectedIndex == 2)
            {
                m_oExercise.ACACalTemplate.InputBoxAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER;
            }
            else if (cboInputBoxAlign.SelectedIndex == 3)
            {
                m_oExercise.ACACalTemplate.InputBoxAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT;
            }
            else
            {
                m_oExercise.ACACalTemplate.InputBoxAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT;
            }

            if (cboTaskAlign.SelectedIndex == 0)
            {
                m_oExercise.ACACalTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT;
            }
            else if (cboTaskAlign.SelectedIndex == 1)
            {
                m_oExercise.ACACalTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.LEFT;
            }
            else if (cboTaskAlign.SelectedIndex == 2)
            {
                m_oExercise.ACACalTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.CENTER;
            }
            else if (cboTaskAlign.SelectedIndex == 3)
            {
                m_oExercise.ACACalTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.RIGHT;
            }
            else
            {
                m_oExercise.ACACalTemplate.TaskAlign = BRASATEC.ZaldeVia.Modules.EAlign.Enum.DEFAULT;
            }

            m_oExercise.ACACalTemplate.LevelText = ctlLevelText.FormattedText;

            m_oExercise.ACACalTemplate.CalAnchorMin = ctlCalAnchorMin.TextAsLong;
            m_oExercise.ACACalTemplate.CalAnchorMax = ctlCalAnchorMax.TextAsLong;

            // The design tab's settings are committed last, through the control's own Save, rather
            // than field by field here.
            ctlAcaDesign.Save();
        }

        /// <summary>
        /// Previews one question using a preview clone of the global study, so the real study is
        /// not touched. It needs at least one question with the calibration prefix in the global
        /// QuestionManager.
        /// </summary>
        public void ShowPreview()
        {
            var study = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.Study.GetPreviewClone();
            // Fetches the global QuestionManager through the event manager's listener registry by
            // name. The cast assumes that entry is a QuestionManager.
            var qm = (BRASATEC.ZaldeVia.Classes.QuestionManager)BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");

            // Searches for the first question whose name starts with the exercise's calibration
            // prefix. A negative result means no such question exists.
            int qix = qm.GetFirstIdxOfPrefix(m_oExercise.GetAcaQTypePrefix(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_CALIBRATION));
            if (qix < 0)
            {
                System.Windows.Forms.MessageBox.Show("The " + BRASATEC.ZaldeVia.Modules.EQuestionType.EnumToString(BRASATEC.ZaldeVia.Modules.EQuestionType.Enum.ACA_CALIBRATION) + " template cannot be previewed when there are no questions of this type included in the exercise.\n\nYou may add questions by clicking on the \"Design\" tab.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }

            BRASATEC.ZaldeVia.Interfaces.IQuestion q = qm[qix];
            // Clones both the question and the exercise, so the preview works on snapshots of the
            // values Save has just written. Later edits in the dialog do not reach this preview.
            study.QuestionManager.Add(q.Clone());
            study.AcaManager.Add((BRASATEC.ZaldeVia.Classes.AcaExercise)(m_oExercise.Clone()));

            var pm = new BRASATEC.ZaldeVia.Classes.PreviewManager(_licenseManager);
            // Previews the study in QUESTION mode, passing 0 as the final argument.
            pm.PreviewStudy(study, BRASATEC.ZaldeVia.Modules.EPreviewType.Enum.QUESTION, 0);
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. Each failure switches to the
        /// tab holding the field and focuses it, then returns false. The label text is passed so
        /// the validator can name the field.
        /// </summary>
        public bool Verify()
        {
            if (!ctlQuestWidth.VerifyIsNumeric(lblQuestWidth.Text))
            {
                tabSettings.SelectedTab = (TabPage)tabSettings.TabPages[m_lFormatTab];
                ctlQuestWidth.Focus();
                return false;
            }

            if (!ctlTaskWidth.VerifyIsNumeric(lblTaskWidth.Text))
            {
                tabSettings.SelectedTab = (TabPage)tabSettings.TabPages[m_lFormatTab];
                ctlTaskWidth.Focus();
                return false;
            }

            if (!ctlLevelBorder.VerifyIsNumeric(lblLevelBorder.Text))
            {
                tabSettings.SelectedTab = (TabPage)tabSettings.TabPages[m_lFormatTab];
                ctlLevelBorder.Focus();
                return false;
            }

            if (!ctlCellPadding.VerifyIsNumeric(lblCellPadding.Text))
            {
                tabSettings.SelectedTab = (TabPage)tabSettings.TabPages[m_lFormatTab];
                ctlCellPadding.Focus();
                return false;
            }

            // Only the minimum anchor gets a plain numeric check. The maximum is checked against
            // the minimum's current TextAsLong value in the next step, so the minimum must be
            // validated first.
            if (!ctlCalAnchorMin.VerifyIsNumeric(lblCalAnchorMin.Text))
            {
                tabSettings.SelectedTab = (TabPage)tabSettings.TabPages[m_lFormatTab];
                ctlCalAnchorMin.Focus();
                return false;
            }

            if (!ctlCalAnchorMax.VerifyGreaterThan(lblCalAnchorMax.Text, ctlCalAnchorMin.TextAsLong))
            {
                tabSettings.SelectedTab = (TabPage)tabSettings.TabPages[m_lFormatTab];
                ctlCalAnchorMax.Focus();
                return false;
            }

            // Design-tab validation comes last and is fully delegated to the AcaDesign control.
            // Any message it shows comes from that control.
            if (!ctlAcaDesign.Verify())
            {
                tabSettings.SelectedTab = (TabPage)tabSettings.TabPages[m_lAcaDesignTab];
                ctlAcaDesign.Focus();
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Yields the form, the tab control and the five dialog buttons every time. After that come
        /// only the controls on the selected tab. The Attributes and Skip Logic tabs add nothing,
        /// and neither does any other index.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormAcaCalibrationSettings");
            yield return new JintWinFormsTabControl(this.tabSettings, "TabsAcaCalibrationSettings");
            yield return new JintWinFormsButton(this.cmdRename, "ButtonRename");
            yield return new JintWinFormsButton(this.cmdAdvanced, "ButtonAdvanced");
            yield return new JintWinFormsButton(this.cmdPreview, "ButtonPreview");
            yield return new JintWinFormsButton(this.cmdOK, "ButtonOK");
            yield return new JintWinFormsButton(this.cmdCancel, "ButtonCancel");

            // Because this is an iterator, the tab is read when enumeration reaches this point,
            // not when GetControls is called.
            switch (this.tabSettings.SelectedIndex)
            {
                case m_lQuestionTextTab:
                    yield return new JintWinFormsButton(this.ctlHeader1.cmdEditText, "ButtonEditHeader1");
                    yield return new JintWinFormsButton(this.ctlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");
                    yield return new JintWinFormsButton(this.ctlHeader2.cmdEditText, "ButtonEditHeader2");
                    yield return new JintWinFormsButton(this.ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");
                    yield return new JintWinFormsButton(this.ctlFooter.cmdEditText, "ButtonEditFooter");
                    yield return new JintWinFormsButton(this.ctlFooter.ctlFormat.btFormat, "ButtonFormatFooter");
                    break;

                case m_lFormatTab:
                    yield return new JintWinFormsComboBox(this.cboLayout, "ComboboxLayout");
                    yield return new JintWinFormsTextBox(this.ctlQuestWidth, "TextboxQuestionWidth");
                    yield return new JintWinFormsTextBox(this.ctlTaskWidth, "TextboxTaskWidth");
                    yield return new JintWinFormsTextBox(this.ctlLevelBorder, "TextboxLevelBorder");
                    yield return new JintWinFormsComboBox(this.cboTaskAlign, "ComboboxTaskAlignment");
                    yield return new JintWinFormsTextBox(this.ctlCellPadding, "TextboxCellPadding");
                    yield return new JintWinFormsButton(this.ctrlColor1.btSelectColor, "ButtonAltColor1");
                    yield return new JintWinFormsButton(this.ctrlColor2.btSelectColor, "ButtonAltColor2");
                    yield return new JintWinFormsButton(this.ctlLevelText.btFormat, "ButtonFormatLevelText");
                    yield return new JintWinFormsComboBox(this.cboInputBoxAlign, "ComboboxInputAlignment");
                    yield return new JintWinFormsTextBox(this.ctlCalAnchorMin, "TextboxMinimum");
                    yield return new JintWinFormsTextBox(this.ctlCalAnchorMax, "TextboxMaximum");
                    break;

                // Reaches into the public child controls of ctlAcaDesign, so renaming those fields
                // inside AcaDesign would break this list.
                case m_lAcaDesignTab:
                    yield return new JintWinFormsCheckBox(this.ctlAcaDesign.chkRandLevsInRats, "CheckboxRandomizeLevels");
                    yield return new JintWinFormsCheckBox(this.ctlAcaDesign.chkRandAttsInRatsAndImps, "CheckboxRandomizeAttributesRatingImportance");
                    yield return new JintWinFormsRadioButton(this.ctlAcaDesign.optUseAcaImpQuestion, "RadioUseDefaultImportance");
                    yield return new JintWinFormsRadioButton(this.ctlAcaDesign.optUseAdvancedAcaImp, "RadioSkipImportance");
                    yield return new JintWinFormsButton(this.ctlAcaDesign.cmdHelp, "ButtonHelp");
                    yield return new JintWinFormsRadioButton(this.ctlAcaDesign.optImpGroupMeans, "RadioGroupMeans");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtImpGroupMeansPrelimResps, "TextboxGroupMeans");
                    yield return new JintWinFormsRadioButton(this.ctlAcaDesign.optImpSetEqual, "RadioSetImportancesEqual");
                    yield return new JintWinFormsRadioButton(this.ctlAcaDesign.optImpSpecifyQuestions, "RadioSetImportancesQuestions");
                    yield return new JintWinFormsButton(this.ctlAcaDesign.cmdImpSpecifyQuestions, "ButtonSpecifyQuestions");
                    yield return new JintWinFormsButton(this.ctlAcaDesign.cmdPairsSetToDefaults, "ButtonSetPairsToDefault");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtParMaxAtts, "TextboxPairsMaximumAttributes");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtParNumQuestions, "TextboxPairsQuestions");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtParNumPairsPerStage, "TextboxPairsQuestionsPerStage");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtParNumAttsAtFirstStage, "TextboxAttributesFirstStage");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtParNumAttsAtLastStage, "TextboxAttributesLastStage");
                    yield return new JintWinFormsCheckBox(this.ctlAcaDesign.chkRandomizeAttsInPars, "CheckboxRandomizeAttributesPairs");
                    yield return new JintWinFormsButton(this.ctlAcaDesign.cmdCalibSetToDefaults, "ButtonSetCalibrationsToDefault");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtCalNumQuestions, "TextboxCalibrationsConcepts");
                    yield return new JintWinFormsTextBox(this.ctlAcaDesign.txtCalMaxAtts, "TextboxCalibrationAttributes");
                    yield return new JintWinFormsCheckBox(this.ctlAcaDesign.chkRandomizeAttsInCals, "CheckboxRandomizeAttributesCalibrations");
                    break;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds components that need disposal, such as ToolTipMain. Dispose releases it before the
        /// base form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolTip ToolTipMain;
        public BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader1;
        public BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlHeader2;
        public BRASATEC.ZaldeVia.Controls.FormattedTextEditor ctlFooter;
        public BRASATEC.ZaldeVia.Controls.Attributes ctlAttributes;
        public System.Windows.Forms.ComboBox cboInputBoxAlign;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlCalAnchorMin;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlCalAnchorMax;
        public System.Windows.Forms.Label lblCalAnchorMin;
        public System.Windows.Forms.Label lblCalAnchorMax;
        public System.Windows.Forms.Label lblAnchorText;
        public System.Windows.Forms.GroupBox fraACACALFormat;
        public System.Windows.Forms.ComboBox cboLayout;
        public System.Windows.Forms.ComboBox cboTaskAlign;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlQuestWidth;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlLevelBorder;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlTaskWidth;
        public BRASATEC.ZaldeVia.Components.NumericTextBox ctlCellPadding;
        public BRASATEC.ZaldeVia.Controls.ColorPicker ctrlColor1;
        public BRASATEC.ZaldeVia.Controls.ColorPicker ctrlColor2;
        public System.Windows.Forms.Label lblLayout;
        public System.Windows.Forms.Label lblTaskAlign;
        public System.Windows.Forms.Label lblCellPadding;
        public System.Windows.Forms.Label lblTaskWidth;
        public System.Windows.Forms.Label lblLevelBorder;
        public System.Windows.Forms.Label lblQuestWidth;
        public System.Windows.Forms.GroupBox fraQuestionFormat;
        public System.Windows.Forms.PictureBox picFormat;
        public BRASATEC.ZaldeVia.Controls.AcaDesign ctlAcaDesign;
        public System.Windows.Forms.Button cmdRename;
        public System.Windows.Forms.Button cmdAdvanced;
        public System.Windows.Forms.Button cmdPreview;
        public System.Windows.Forms.Button cmdOK;
        public System.Windows.Forms.Button cmdCancel;
        public System.Windows.Forms.Label lblSkipLogic;
        public System.Windows.Forms.PictureBox picSkipLogic;
        /// <summary>
        /// These pages are added to tabSettings in this order, which sets the indices used by the
        /// m_l...Tab constants.
        /// </summary>
        private System.Windows.Forms.TabPage _tabSettings_Tab1;
        private System.Windows.Forms.TabPage _tabSettings_Tab2;
        private System.Windows.Forms.TabPage _tabSettings_Tab3;
        private System.Windows.Forms.TabPage _tabSettings_Tab4;
        private System.Windows.Forms.TabPage _tabSettings_Tab5;
        public System.Windows.Forms.TabControl tabSettings;
        /// <summary>
        /// Round-trips the template's LevelText through FormattedText in Load and Save.
        /// </summary>
        private BRASATEC.ZaldeVia.Controls.FormatEditor ctlLevelText;
        private System.Windows.Forms.Label lblLevelText;

        /// <summary>
        /// Disposes the components container only on an explicit Dispose call, never on the
        /// finalizer path, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Builds and lays out every control. It also sets the defaults that Load later overwrites,
        /// such as "0" in the numeric boxes and a maximum length of 3 digits for the anchors and 4
        /// for the size fields. It wires up the click, tab-change, Load and HelpRequested handlers.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcaCalibrationForm));
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.ctlHeader1 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlHeader2 = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlFooter = new BRASATEC.ZaldeVia.Controls.FormattedTextEditor();
            this.ctlAttributes = new BRASATEC.ZaldeVia.Controls.Attributes();
            this.picFormat = new System.Windows.Forms.PictureBox();
            this.fraACACALFormat = new System.Windows.Forms.GroupBox();
            this.lblLevelText = new System.Windows.Forms.Label();
            this.cboInputBoxAlign = new System.Windows.Forms.ComboBox();
            this.ctlLevelText = new BRASATEC.ZaldeVia.Controls.FormatEditor();
            this.ctlCalAnchorMin = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlCalAnchorMax = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblCalAnchorMin = new System.Windows.Forms.Label();
            this.lblCalAnchorMax = new System.Windows.Forms.Label();
            this.lblAnchorText = new System.Windows.Forms.Label();
            this.fraQuestionFormat = new System.Windows.Forms.GroupBox();
            this.cboLayout = new System.Windows.Forms.ComboBox();
            this.cboTaskAlign = new System.Windows.Forms.ComboBox();
            this.ctlQuestWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlLevelBorder = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlTaskWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctlCellPadding = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.ctrlColor1 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.ctrlColor2 = new BRASATEC.ZaldeVia.Controls.ColorPicker();
            this.lblLayout = new System.Windows.Forms.Label();
            this.lblTaskAlign = new System.Windows.Forms.Label();
            this.lblCellPadding = new System.Windows.Forms.Label();
            this.lblTaskWidth = new System.Windows.Forms.Label();
            this.lblLevelBorder = new System.Windows.Forms.Label();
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
            ((System.ComponentModel.ISupportInitialize)(this.picFormat)).BeginInit();
            this.picFormat.SuspendLayout();
            this.fraACACALFormat.SuspendLayout();
            this.fraQuestionFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSkipLogic)).BeginInit();
            this.picSkipLogic.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this._tabSettings_Tab4.SuspendLayout();
            this._tabSettings_Tab5.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlHeader1
            // 
            this.ctlHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1.Label = "Header 1";
            this.ctlHeader1.Location = new System.Drawing.Point(0, 16);
            this.ctlHeader1.Name = "ctlHeader1";
            this.ctlHeader1.PreviewableForm = null;
            this.ctlHeader1.SaveValFunc = null;
            this.ctlHeader1.Size = new System.Drawing.Size(760, 145);
            this.ctlHeader1.TabIndex = 0;
            // 
            // ctlHeader2
            // 
            this.ctlHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2.Label = "Header 2";
            this.ctlHeader2.Location = new System.Drawing.Point(0, 176);
            this.ctlHeader2.Name = "ctlHeader2";
            this.ctlHeader2.PreviewableForm = null;
            this.ctlHeader2.SaveValFunc = null;
            this.ctlHeader2.Size = new System.Drawing.Size(760, 145);
            this.ctlHeader2.TabIndex = 1;
            // 
            // ctlFooter
            // 
            this.ctlFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooter.Label = "Footer";
            this.ctlFooter.Location = new System.Drawing.Point(0, 336);
            this.ctlFooter.Name = "ctlFooter";
            this.ctlFooter.PreviewableForm = null;
            this.ctlFooter.SaveValFunc = null;
            this.ctlFooter.Size = new System.Drawing.Size(760, 145);
            this.ctlFooter.TabIndex = 2;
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
            // picFormat
            // 
            this.picFormat.BackColor = System.Drawing.SystemColors.Control;
            this.picFormat.Controls.Add(this.fraACACALFormat);
            this.picFormat.Controls.Add(this.fraQuestionFormat);
            this.picFormat.Cursor = System.Windows.Forms.Cursors.Default;
            this.picFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picFormat.Location = new System.Drawing.Point(0, 0);
            this.picFormat.Name = "picFormat";
            this.picFormat.Size = new System.Drawing.Size(761, 497);
            this.picFormat.TabIndex = 4;
            this.picFormat.TabStop = false;
            // 
            // fraACACALFormat
            // 
            this.fraACACALFormat.Controls.Add(this.lblLevelText);
            this.fraACACALFormat.Controls.Add(this.cboInputBoxAlign);
            this.fraACACALFormat.Controls.Add(this.ctlLevelText);
            this.fraACACALFormat.Controls.Add(this.ctlCalAnchorMin);
            this.fraACACALFormat.Controls.Add(this.ctlCalAnchorMax);
            this.fraACACALFormat.Controls.Add(this.lblCalAnchorMin);
            this.fraACACALFormat.Controls.Add(this.lblCalAnchorMax);
            this.fraACACALFormat.Controls.Add(this.lblAnchorText);
            this.fraACACALFormat.Location = new System.Drawing.Point(0, 264);
            this.fraACACALFormat.Name = "fraACACALFormat";
            this.fraACACALFormat.Size = new System.Drawing.Size(760, 185);
            this.fraACACALFormat.TabIndex = 1;
            this.fraACACALFormat.TabStop = false;
            this.fraACACALFormat.Text = "ACA Calibration Format";
            // 
            // lblLevelText
            // 
            this.lblLevelText.AutoSize = true;
            this.lblLevelText.Location = new System.Drawing.Point(200, 41);
            this.lblLevelText.Name = "lblLevelText";
            this.lblLevelText.Size = new System.Drawing.Size(57, 13);
            this.lblLevelText.TabIndex = 6;
            this.lblLevelText.Text = "Level Text";
            // 
            // cboInputBoxAlign
            // 
            this.cboInputBoxAlign.BackColor = System.Drawing.SystemColors.Window;
            this.cboInputBoxAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboInputBoxAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInputBoxAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboInputBoxAlign.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboInputBoxAlign.Items.AddRange(new object[] {
            "",
            "Left",
            "Center",
            "Right"});
            this.cboInputBoxAlign.Location = new System.Drawing.Point(264, 72);
            this.cboInputBoxAlign.Name = "cboInputBoxAlign";
            this.cboInputBoxAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboInputBoxAlign.Size = new System.Drawing.Size(65, 21);
            this.cboInputBoxAlign.TabIndex = 1;
            // 
            // ctlLevelText
            // 
            this.ctlLevelText.AutoSize = true;
            this.ctlLevelText.Label = "Level Text";
            this.ctlLevelText.Location = new System.Drawing.Point(264, 29);
            this.ctlLevelText.Name = "ctlLevelText";
            this.ctlLevelText.ShowLabel = false;
            this.ctlLevelText.Size = new System.Drawing.Size(38, 38);
            this.ctlLevelText.TabIndex = 0;
            // 
            // ctlCalAnchorMin
            // 
            this.ctlCalAnchorMin.Location = new System.Drawing.Point(264, 112);
            this.ctlCalAnchorMin.MaxLength = 3;
            this.ctlCalAnchorMin.Name = "ctlCalAnchorMin";
            this.ctlCalAnchorMin.Size = new System.Drawing.Size(41, 20);
            this.ctlCalAnchorMin.TabIndex = 2;
            this.ctlCalAnchorMin.Text = "0";
            // 
            // ctlCalAnchorMax
            // 
            this.ctlCalAnchorMax.Location = new System.Drawing.Point(264, 144);
            this.ctlCalAnchorMax.MaxLength = 3;
            this.ctlCalAnchorMax.Name = "ctlCalAnchorMax";
            this.ctlCalAnchorMax.Size = new System.Drawing.Size(41, 20);
            this.ctlCalAnchorMax.TabIndex = 3;
            this.ctlCalAnchorMax.Text = "0";
            // 
            // lblCalAnchorMin
            // 
            this.lblCalAnchorMin.BackColor = System.Drawing.SystemColors.Control;
            this.lblCalAnchorMin.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCalAnchorMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalAnchorMin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCalAnchorMin.Location = new System.Drawing.Point(120, 112);
            this.lblCalAnchorMin.Name = "lblCalAnchorMin";
            this.lblCalAnchorMin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCalAnchorMin.Size = new System.Drawing.Size(137, 17);
            this.lblCalAnchorMin.TabIndex = 3;
            this.lblCalAnchorMin.Text = "Minimum Response";
            this.lblCalAnchorMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCalAnchorMax
            // 
            this.lblCalAnchorMax.BackColor = System.Drawing.SystemColors.Control;
            this.lblCalAnchorMax.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCalAnchorMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalAnchorMax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCalAnchorMax.Location = new System.Drawing.Point(128, 144);
            this.lblCalAnchorMax.Name = "lblCalAnchorMax";
            this.lblCalAnchorMax.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCalAnchorMax.Size = new System.Drawing.Size(129, 17);
            this.lblCalAnchorMax.TabIndex = 5;
            this.lblCalAnchorMax.Text = "Maximum Response";
            this.lblCalAnchorMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAnchorText
            // 
            this.lblAnchorText.BackColor = System.Drawing.SystemColors.Control;
            this.lblAnchorText.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAnchorText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAnchorText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAnchorText.Location = new System.Drawing.Point(128, 72);
            this.lblAnchorText.Name = "lblAnchorText";
            this.lblAnchorText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAnchorText.Size = new System.Drawing.Size(129, 17);
            this.lblAnchorText.TabIndex = 1;
            this.lblAnchorText.Text = "Input Box Justification";
            this.lblAnchorText.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraQuestionFormat
            // 
            this.fraQuestionFormat.Controls.Add(this.cboLayout);
            this.fraQuestionFormat.Controls.Add(this.cboTaskAlign);
            this.fraQuestionFormat.Controls.Add(this.ctlQuestWidth);
            this.fraQuestionFormat.Controls.Add(this.ctlLevelBorder);
            this.fraQuestionFormat.Controls.Add(this.ctlTaskWidth);
            this.fraQuestionFormat.Controls.Add(this.ctlCellPadding);
            this.fraQuestionFormat.Controls.Add(this.ctrlColor1);
            this.fraQuestionFormat.Controls.Add(this.ctrlColor2);
            this.fraQuestionFormat.Controls.Add(this.lblLayout);
            this.fraQuestionFormat.Controls.Add(this.lblTaskAlign);
            this.fraQuestionFormat.Controls.Add(this.lblCellPadding);
            this.fraQuestionFormat.Controls.Add(this.lblTaskWidth);
            this.fraQuestionFormat.Controls.Add(this.lblLevelBorder);
            this.fraQuestionFormat.Controls.Add(this.lblQuestWidth);
            this.fraQuestionFormat.Location = new System.Drawing.Point(0, 8);
            this.fraQuestionFormat.Name = "fraQuestionFormat";
            this.fraQuestionFormat.Size = new System.Drawing.Size(760, 241);
            this.fraQuestionFormat.TabIndex = 0;
            this.fraQuestionFormat.TabStop = false;
            this.fraQuestionFormat.Text = "Question Format";
            // 
            // cboLayout
            // 
            this.cboLayout.BackColor = System.Drawing.SystemColors.Window;
            this.cboLayout.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLayout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLayout.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboLayout.Items.AddRange(new object[] {
            "Horizontal",
            "Vertical"});
            this.cboLayout.Location = new System.Drawing.Point(264, 28);
            this.cboLayout.Name = "cboLayout";
            this.cboLayout.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboLayout.Size = new System.Drawing.Size(73, 21);
            this.cboLayout.TabIndex = 0;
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
            this.cboTaskAlign.Location = new System.Drawing.Point(264, 160);
            this.cboTaskAlign.Name = "cboTaskAlign";
            this.cboTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboTaskAlign.Size = new System.Drawing.Size(65, 21);
            this.cboTaskAlign.TabIndex = 4;
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.Location = new System.Drawing.Point(264, 64);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestWidth.TabIndex = 1;
            this.ctlQuestWidth.Text = "0";
            // 
            // ctlLevelBorder
            // 
            this.ctlLevelBorder.Location = new System.Drawing.Point(264, 128);
            this.ctlLevelBorder.MaxLength = 4;
            this.ctlLevelBorder.Name = "ctlLevelBorder";
            this.ctlLevelBorder.Size = new System.Drawing.Size(41, 20);
            this.ctlLevelBorder.TabIndex = 3;
            this.ctlLevelBorder.Text = "0";
            // 
            // ctlTaskWidth
            // 
            this.ctlTaskWidth.Location = new System.Drawing.Point(264, 96);
            this.ctlTaskWidth.MaxLength = 4;
            this.ctlTaskWidth.Name = "ctlTaskWidth";
            this.ctlTaskWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlTaskWidth.TabIndex = 2;
            this.ctlTaskWidth.Text = "0";
            // 
            // ctlCellPadding
            // 
            this.ctlCellPadding.Location = new System.Drawing.Point(264, 192);
            this.ctlCellPadding.MaxLength = 4;
            this.ctlCellPadding.Name = "ctlCellPadding";
            this.ctlCellPadding.Size = new System.Drawing.Size(41, 20);
            this.ctlCellPadding.TabIndex = 5;
            this.ctlCellPadding.Text = "0";
            // 
            // ctrlColor1
            // 
            this.ctrlColor1.AutoSize = true;
            this.ctrlColor1.Caption = "Alternating Concept Color 1";
            this.ctrlColor1.Color = "";
            this.ctrlColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlColor1.Location = new System.Drawing.Point(352, 40);
            this.ctrlColor1.Name = "ctrlColor1";
            this.ctrlColor1.Size = new System.Drawing.Size(233, 29);
            this.ctrlColor1.TabIndex = 6;
            // 
            // ctrlColor2
            // 
            this.ctrlColor2.AutoSize = true;
            this.ctrlColor2.Caption = "Alternating Concept Color 2";
            this.ctrlColor2.Color = "";
            this.ctrlColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlColor2.Location = new System.Drawing.Point(360, 80);
            this.ctrlColor2.Name = "ctrlColor2";
            this.ctrlColor2.Size = new System.Drawing.Size(225, 29);
            this.ctrlColor2.TabIndex = 7;
            // 
            // lblLayout
            // 
            this.lblLayout.BackColor = System.Drawing.SystemColors.Control;
            this.lblLayout.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLayout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLayout.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLayout.Location = new System.Drawing.Point(96, 32);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLayout.Size = new System.Drawing.Size(161, 17);
            this.lblLayout.TabIndex = 0;
            this.lblLayout.Text = "Question Layout";
            this.lblLayout.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTaskAlign
            // 
            this.lblTaskAlign.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskAlign.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskAlign.Location = new System.Drawing.Point(152, 164);
            this.lblTaskAlign.Name = "lblTaskAlign";
            this.lblTaskAlign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskAlign.Size = new System.Drawing.Size(105, 17);
            this.lblTaskAlign.TabIndex = 8;
            this.lblTaskAlign.Text = "Task Alignment";
            this.lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCellPadding
            // 
            this.lblCellPadding.BackColor = System.Drawing.SystemColors.Control;
            this.lblCellPadding.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCellPadding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellPadding.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCellPadding.Location = new System.Drawing.Point(144, 195);
            this.lblCellPadding.Name = "lblCellPadding";
            this.lblCellPadding.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCellPadding.Size = new System.Drawing.Size(113, 17);
            this.lblCellPadding.TabIndex = 10;
            this.lblCellPadding.Text = "Cell Padding (pixels)";
            this.lblCellPadding.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTaskWidth
            // 
            this.lblTaskWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblTaskWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTaskWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaskWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTaskWidth.Location = new System.Drawing.Point(128, 99);
            this.lblTaskWidth.Name = "lblTaskWidth";
            this.lblTaskWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaskWidth.Size = new System.Drawing.Size(129, 17);
            this.lblTaskWidth.TabIndex = 4;
            this.lblTaskWidth.Text = "Task Width (pixels)";
            this.lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblLevelBorder
            // 
            this.lblLevelBorder.BackColor = System.Drawing.SystemColors.Control;
            this.lblLevelBorder.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLevelBorder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLevelBorder.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLevelBorder.Location = new System.Drawing.Point(88, 131);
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
            this.lblQuestWidth.Location = new System.Drawing.Point(96, 67);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(161, 17);
            this.lblQuestWidth.TabIndex = 2;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ctlAcaDesign
            // 
            this.ctlAcaDesign.AcaExercise = null;
            this.ctlAcaDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAcaDesign.Location = new System.Drawing.Point(0, 0);
            this.ctlAcaDesign.Name = "ctlAcaDesign";
            this.ctlAcaDesign.Size = new System.Drawing.Size(761, 497);
            this.ctlAcaDesign.TabIndex = 0;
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
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            // picSkipLogic
            // 
            this.picSkipLogic.BackColor = System.Drawing.SystemColors.Control;
            this.picSkipLogic.Controls.Add(this.lblSkipLogic);
            this.picSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
            this.picSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picSkipLogic.Location = new System.Drawing.Point(0, 0);
            this.picSkipLogic.Name = "picSkipLogic";
            this.picSkipLogic.Size = new System.Drawing.Size(761, 497);
            this.picSkipLogic.TabIndex = 30;
            this.picSkipLogic.TabStop = false;
            // 
            // lblSkipLogic
            // 
            this.lblSkipLogic.BackColor = System.Drawing.SystemColors.Control;
            this.lblSkipLogic.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkipLogic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSkipLogic.Location = new System.Drawing.Point(8, 8);
            this.lblSkipLogic.Name = "lblSkipLogic";
            this.lblSkipLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSkipLogic.Size = new System.Drawing.Size(753, 50);
            this.lblSkipLogic.TabIndex = 0;
            this.lblSkipLogic.Text = resources.GetString("lblSkipLogic.Text");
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
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2);
            this._tabSettings_Tab1.Controls.Add(this.ctlFooter);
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
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.picFormat);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Format";
            // 
            // _tabSettings_Tab4
            // 
            this._tabSettings_Tab4.Controls.Add(this.ctlAcaDesign);
            this._tabSettings_Tab4.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab4.Name = "_tabSettings_Tab4";
            this._tabSettings_Tab4.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab4.TabIndex = 3;
            this._tabSettings_Tab4.Text = "Design";
            // 
            // _tabSettings_Tab5
            // 
            this._tabSettings_Tab5.Controls.Add(this.picSkipLogic);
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
            this.lblNote.Location = new System.Drawing.Point(200, 548);
            this.lblNote.Name = "lblNote";
            this.lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNote.Size = new System.Drawing.Size(281, 17);
            this.lblNote.TabIndex = 3;
            this.lblNote.Text = "Note:  Every ACA Calibration question uses this format.";
            this.lblNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // AcaCalibrationForm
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
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AcaCalibrationForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ACA Calibration Questions";
            this.Load += new System.EventHandler(this.frmACACalib_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmACACalib_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.picFormat)).EndInit();
            this.picFormat.ResumeLayout(false);
            this.fraACACALFormat.ResumeLayout(false);
            this.fraACACALFormat.PerformLayout();
            this.fraQuestionFormat.ResumeLayout(false);
            this.fraQuestionFormat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSkipLogic)).EndInit();
            this.picSkipLogic.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this._tabSettings_Tab3.ResumeLayout(false);
            this._tabSettings_Tab4.ResumeLayout(false);
            this._tabSettings_Tab5.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
