/*
 * Edits the settings of one CVA exercise in a tabbed dialog: question text, attributes, format,
 * design parameters and skip-logic notes. It also creates, tests, imports and exports the
 * exercise's design file. Initialize copies the exercise into the controls while _isInitializing
 * is set. Verify checks the fields tab by tab and ends with DesignCheck. Save copies the controls
 * back into Exercise and rebuilds its question list. The OK, Preview, Generate, Test and Import
 * handlers call Verify and Save before they act, and the task-count thresholds computed on
 * entering the Design tab gate design generation in StudyVerifyCanGenerate.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

using LighthouseStudio.Core.WPF.Views;

using Infragistics.Documents.Excel;

using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.Wpf.ReportGrid.Infragistics;
using BRASATEC.Design.Cva.Designer.Legacy;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Summary description for CvaAuthoringSettingsForm.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CvaAuthoringSettingsForm : Form, IAttributesUIConfiguration, IProhibitionsUIConfiguration, IConditionalRelationshipsUIConfiguration, IPreviewableForm
    {
        #region Private Fields

        /// <summary>
        /// These indexes must follow the order in which InitializeComponent adds the tab pages to
        /// _tabs. The help handler switches on them, and Verify uses the literal values 2 and 3 for
        /// the Format and Design tabs.
        /// </summary>
        private const int QuestionTextTabIndex = 0;
        private const int AttributesTabIndex = 1;
        private const int FormatTabIndex = 2;
        private const int DesignTabIndex = 3;
        private const int SkipLogicTabIndex = 4;

        /// <summary>
        /// The project that owns the exercise. It supplies the preview and verification clones, the
        /// data manager used to delete analysis runs, and the folders and label used for file
        /// dialogs.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        private int _preferredQIdx = -1;

        /// <summary>
        /// Read only by the pairwise and single task-type CheckedChanged handlers. It is true only
        /// inside Initialize's try block.
        /// </summary>
        private bool _isInitializing;

        /// <summary>
        /// These three counts are set together by InitializeTaskRecommendation and stay 0 until the
        /// Design tab is first shown. GetDefaultDesignHelp reads the recommended count, and
        /// StudyVerifyCanGenerate compares DesignParams.TaskCount with all three. Generate and
        /// Import are launched from the Design tab, so by then the counts reflect the attributes as
        /// they stood when that tab was entered.
        /// </summary>
        private int _minTasks;
        private int _warnTasks;
        private int _recommendedTasks;

        /// <summary>
        /// Container for components created with it in InitializeComponent, such as the tooltip.
        /// Dispose releases it when the form is disposed.
        /// </summary>
        private System.ComponentModel.IContainer components = null;





        private ToolTip _toolTip;
        /// <summary>
        /// Hosts the Attributes tab. Initialize passes this form to it three times, as its
        /// attributes, prohibitions and conditional-relationships configuration.
        /// </summary>
        private AttributesView _attributesView;

        private Button _renameButton;




        /// <summary>
        /// The controls from here through the anchor editor belong to single-concept input.
        /// RefreshSingleInputControls enables the numeric ones or the anchor ones, depending on
        /// which input radio is checked.
        /// </summary>
        private ComboBox _singleInputAlignmentComboBox;
        private Button _singleAnchorTextButton;
        private RadioButton _singleNumericInputRadioButton;
        private RadioButton _singleRadioInputRadioButton;
        private Button _editSingleInputLabelButton;
        private ComboBox _singleInputLabelPositionComboBox;
        private MiniFormattedTextEditorControl _singleAnchorTextFormatEditor;
        private NumericTextBox _singleMinNumericTextBox;
        private NumericTextBox _singleMaxNumericTextBox;
        private Label _singleInputLabelPositionPostLabel;
        private GroupBox _singleInputGroupBox;
        /// <summary>
        /// Pairwise-only controls. RefreshTaskControls shows their group box only when the pairwise
        /// task radio is checked.
        /// </summary>
        private Button _pairwiseAnchorTextButton;
        private MiniFormattedTextEditorControl _pairwiseAnchorTextFormatEditor;
        private GroupBox _pairwiseInputGroupBox;
        /// <summary>
        /// Its items are "", Left, Center and Right, in index order 0 to 3, which Initialize and
        /// Save translate to and from ElementAlignment.
        /// </summary>
        private ComboBox _taskAlignComboBox;
        private ColorPickerView _color1ColorPickerView;
        private NumericTextBox _questWidthNumericTextBox;
        private NumericTextBox _taskWidthNumericTextBox;
        private NumericTextBox _cellPaddingNumericTextBox;
        private NumericTextBox _levelBorderNumericTextBox;
        private Label _taskAlignLabel;
        private Label _cellPaddingLabel;
        private Label _levelBorderLabel;
        private Label _questWidthLabel;
        private Label _taskWidthLabel;
        private GroupBox _questionFormatGroupBox;
        private Button _previewButton;
        private Button _okButton;
        private Button _cancelButton;
        private Button _advancedButton;
        private Button _importExportDesignButton;
        private CvaAttributeRandomizationControl _randomizeAttributesView;
        private GroupBox _randomizeAttsGroupBox;
        /// <summary>
        /// The two task-type radios. Whichever one becomes checked runs RefreshTaskControls, and
        /// outside Initialize it also starts deleting the exercise's analysis runs.
        /// </summary>
        private RadioButton _singleTasksRadioButton;
        private RadioButton _pairwiseTasksRadioButton;
        private CheckBox _throwOutObviousTasksCheckBox;
        /// <summary>
        /// The five design-parameter boxes. Verify checks each against a fixed range, and
        /// UIToDesignSettings parses their raw text.
        /// </summary>
        private NumericTextBox _numTasksNumericTextBox;
        private NumericTextBox _numVersionsNumericTextBox;
        private NumericTextBox _designSeedNumericTextBox;
        private NumericTextBox _taskPoolMultiplierNumericTextBox;
        private NumericTextBox _versionPoolMultiplierNumericTextBox;
        private Label _versionPoolMultiplierLabel;
        private Label _taskPoolMultiplierLabel;
        private Label _numTasksLabel;
        private Label _numVersionsLabel;
        private Label _designSeedLabel;
        private GroupBox _designSettingsGroupBox;

        private Button _generateDesignButton;
        private Button _testDesignButton;
        /// <summary>
        /// Shows either the task recommendation or the task-type description, depending on which
        /// design control has focus.
        /// </summary>
        private Label _designHelpLabel;
        private Label _skipLogicLabel;
        private TabPage _questionTextTabPage;
        private TabPage _attributesTabPage;
        private TabPage _formatTabPage;
        private TabPage _designTabPage;
        private TabPage _skipLogicTabPage;
        private TabControl _tabs;

        private Label _noteLabel;
        /// <summary>
        /// Question Text tab editors. Each one is bound to its TaskTemplate field in Initialize.
        /// </summary>
        private FormattedTextEditorControl _header1FormattedTextEditor;
        private FormattedTextEditorControl _header2FormattedTextEditor;
        private FormattedTextEditorControl _footerFormattedTextEditor;
        private FormattedTextEditorControl _orTextFormattedTextEditor;
        private ColorPickerView _color2ColorPickerView;

        private Label _singleInputAlignmentLabel;
        private Label _singleMaxLabel;
        private Label _singleMinLabel;
        private Label _singleInputLabelLabel;
        private Label _singleInputLabelPositionPreLabel;

        private MiniFormattedTextEditorControl _levelTextFormatEditor;
        /// <summary>
        /// Holds the single-input label on one line. Its document is created with Multiline set to
        /// false in InitializeComponent.
        /// </summary>
        private SyntaxEditor _singleInputLabelSyntaxEditor;
        private Label _levelTextLabel;
        private TableLayoutPanel _questionTextTableLayoutPanel;
        private TableLayoutPanel _formatTableLayoutPanel;
        private TableLayoutPanel _designTableLayoutPanel;
        private TableLayoutPanel _tableLayoutPanel;
        private TableLayoutPanel _designSettingsTableLayoutPanel;
        private GroupBox _advancedSettingsGroupBox;
        private TableLayoutPanel _advancedDesignTableLayoutPanel;
        /// <summary>
        /// Help text for the advanced design boxes. Each box sets it on Enter and resets it to the
        /// default text on Leave.
        /// </summary>
        private Label _advancedDesignHelpLabel;
        #endregion

        #region Constructor / Dispose

        /// <summary>
        /// Builds only the controls. Initialize must run before the form is shown, because the
        /// handlers depend on Exercise.
        /// </summary>
        public CvaAuthoringSettingsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Set only by Initialize. Save, the anchor and Advanced dialogs, and the text editor
        /// callbacks all write straight into this object. A Preview, Generate, Test or Import run
        /// therefore leaves its changes in the exercise even if the dialog is later closed with
        /// Cancel.
        /// </summary>
        public CvaExercise Exercise { get; private set; }

        /// <summary>
        /// Binds the form to an exercise and copies its stored settings into the controls. Call it
        /// once after construction and before the form is shown, because almost every handler reads
        /// Exercise or _lighthouseProject and would fail on null. preferredQIdx is kept only so
        /// that Save can pass it to Exercise.SetQuestions; -1 is its default.
        /// </summary>
        public void Initialize(CvaExercise exercise, ILighthouseProject lighthouseProject, int preferredQIdx = -1)
        {
            // Assigned first because every line below reads Exercise or the project.
            Exercise = exercise;
            _lighthouseProject = lighthouseProject;
            _preferredQIdx = preferredQIdx;

            try
            {
                // While this flag is set, the task-type radio handlers skip
                // DeleteAnalysisRunsAsync. Setting the stored task type below fires
                // CheckedChanged, and without the flag simply opening the dialog would delete
                // analysis runs. The finally block clears the flag even if loading throws.
                _isInitializing = true;


                // Uses the same shared HTML language as the label edit dialog opened by
                // EditSingleInputLabelButton_Click, and it is set before any label text is loaded.
                _singleInputLabelSyntaxEditor.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;

                // Selecting this tab here raises SelectedIndexChanged, but the handler only acts
                // for the Design tab. The task recommendation is therefore built by the explicit
                // Tabs_SelectedIndexChanged call at the end of the try block.
                _tabs.SelectedTab = _attributesTabPage;

                // RenameButton_Click rebuilds the caption in the same way after a rename.
                Text = "CVA Exercise Settings - " + Exercise.Name;

                // Question Text
                _header1FormattedTextEditor.Initialize(Exercise.TaskTemplate.Header1, _lighthouseProject, this, (newValue) => Exercise.TaskTemplate.Header1.Text = newValue);
                // Like the Header 1 line above, each editor gets the stored value, the project,
                // this form, and a callback that assigns an edited value to that TaskTemplate
                // field's Text. Save also copies each editor's FormattedText back.
                _header2FormattedTextEditor.Initialize(Exercise.TaskTemplate.Header2, _lighthouseProject, this, (newValue) => Exercise.TaskTemplate.Header2.Text = newValue);
                // The Or Text editor is loaded in both modes. RefreshTaskControls disables it for
                // single-concept tasks, and Save writes it back only for pairwise tasks.
                _orTextFormattedTextEditor.Initialize(Exercise.TaskTemplate.OrText, _lighthouseProject, this, (newValue) => Exercise.TaskTemplate.OrText.Text = newValue);
                _footerFormattedTextEditor.Initialize(Exercise.TaskTemplate.Footer, _lighthouseProject, this, (newValue) => Exercise.TaskTemplate.Footer.Text = newValue);

                // Attributes
                _attributesView.Initialize(Exercise, _lighthouseProject, this, this, this);

                // Format
                _questWidthNumericTextBox.AllowEmpty = true;
                // The four format values are stored as strings and copied as text in both
                // directions, so whatever text is stored comes back unchanged. AllowEmpty is set
                // on each box before its text is loaded.
                _questWidthNumericTextBox.Text = Exercise.TaskTemplate.QuestWidth;

                _taskWidthNumericTextBox.AllowEmpty = true;
                _taskWidthNumericTextBox.Text = Exercise.TaskTemplate.TaskWidth;

                _cellPaddingNumericTextBox.AllowEmpty = true;
                _cellPaddingNumericTextBox.Text = Exercise.TaskTemplate.CellPadding;

                _levelBorderNumericTextBox.AllowEmpty = true;
                _levelBorderNumericTextBox.Text = Exercise.TaskTemplate.LevelBorder;

                // Combo index order is 0=DEFAULT, 1=LEFT, 2=CENTER, 3=RIGHT, matching the designer
                // items "", Left, Center, Right. The switch in Save uses the same mapping, so the
                // three must be changed together. An alignment not listed leaves the combo
                // unselected.
                switch (Exercise.TaskTemplate.TaskAlign)
                {
                    case ElementAlignment.DEFAULT:
                        _taskAlignComboBox.SelectedIndex = 0;
                        break;
                    case ElementAlignment.LEFT:
                        _taskAlignComboBox.SelectedIndex = 1;
                        break;
                    case ElementAlignment.CENTER:
                        _taskAlignComboBox.SelectedIndex = 2;
                        break;
                    case ElementAlignment.RIGHT:
                        _taskAlignComboBox.SelectedIndex = 3;
                        break;
                }

                // Each colour picker is initialized before its stored colour is assigned.
                _color1ColorPickerView.Initialize();
                _color1ColorPickerView.Color = Exercise.TaskTemplate.Color1;

                _color2ColorPickerView.Initialize();
                _color2ColorPickerView.Color = Exercise.TaskTemplate.Color2;

                // The editor must be initialized before its alignment list is narrowed. That list
                // must be set before FormattedText is assigned, so that a pairwise exercise's
                // LEFT_RIGHT alignment is among the choices when the stored text is loaded.
                _levelTextFormatEditor.Initialize(allowAlignmentLeftRight: true, null);
                // The stored task type is used here because the task-type radios have not been set
                // yet at this point. When a radio is checked further down, RefreshTaskControls
                // recomputes the alignment list from the UI.
                InitializeLevelTextAlignment(Exercise.DesignParams.TaskType == CvaTaskType.PairwiseComparison);
                _levelTextFormatEditor.FormattedText = Exercise.TaskTemplate.LevelText;

                // Anchor text editors do not offer the LEFT_RIGHT alignment, whatever the task
                // type.
                _pairwiseAnchorTextFormatEditor.Initialize(allowAlignmentLeftRight: false, null);
                _pairwiseAnchorTextFormatEditor.FormattedText = Exercise.TaskTemplate.PairwiseAnchorText;

                // This switch has no default. For any other stored input type, neither input radio
                // is checked, RefreshSingleInputControls never runs on load, and Save later writes
                // no single-input settings.
                switch (Exercise.TaskTemplate.SingleInputType)
                {
                    case InputType.NUMERIC:
                        _singleNumericInputRadioButton.Checked = true;
                        break;
                    case InputType.RADIO:
                        _singleRadioInputRadioButton.Checked = true;
                        break;
                }

                // The minimum and maximum are loaded as numeric values, and Save turns them back
                // into ints with Convert.ToInt32.
                _singleMinNumericTextBox.Value = Exercise.TaskTemplate.SingleMin;
                _singleMaxNumericTextBox.Value = Exercise.TaskTemplate.SingleMax;

                // Same index mapping as the task alignment combo and the matching switch in Save.
                switch (Exercise.TaskTemplate.SingleInputAlignment)
                {
                    case ElementAlignment.DEFAULT:
                        _singleInputAlignmentComboBox.SelectedIndex = 0;
                        break;
                    case ElementAlignment.LEFT:
                        _singleInputAlignmentComboBox.SelectedIndex = 1;
                        break;
                    case ElementAlignment.CENTER:
                        _singleInputAlignmentComboBox.SelectedIndex = 2;
                        break;
                    case ElementAlignment.RIGHT:
                        _singleInputAlignmentComboBox.SelectedIndex = 3;
                        break;
                }

                // The syntax editor's document is single-line, so the stored label is flattened
                // here. Save and the edit dialog expand it again with SingleToMultiLine.
                _singleInputLabelSyntaxEditor.Text = Exercise.TaskTemplate.SingleInputLabel.MultiToSingleLine();

                // Index 0 is Left and index 1 is Right, matching both the designer items and the
                // switch in Save.
                switch (Exercise.TaskTemplate.SingleInputLabelPosition)
                {
                    case CvaInputLabelPosition.Left:
                        _singleInputLabelPositionComboBox.SelectedIndex = 0;
                        break;
                    case CvaInputLabelPosition.Right:
                        _singleInputLabelPositionComboBox.SelectedIndex = 1;
                        break;
                }

                _singleAnchorTextFormatEditor.Initialize(allowAlignmentLeftRight: false, null);
                _singleAnchorTextFormatEditor.FormattedText = Exercise.TaskTemplate.SingleAnchorText;

                // A TaskCount of -1 means no task count is set yet, so the box is shown empty
                // rather than showing -1. Verify then rejects the empty box, because it only
                // accepts 1 to 999.
                if (Exercise.DesignParams.TaskCount != -1)
                {
                    _numTasksNumericTextBox.Value = Exercise.DesignParams.TaskCount;
                }
                else
                {
                    _numTasksNumericTextBox.Text = "";
                }

                // _recommendedTasks is still 0 at this point. The Tabs_SelectedIndexChanged call
                // at the end of this block refreshes the text only if the Design tab is selected.
                _designHelpLabel.Text = GetDefaultDesignHelp();

                // Checking a task-type radio fires its CheckedChanged handler, which runs
                // RefreshTaskControls. That is how the group boxes for pairwise or single input
                // get shown or hidden on load. The flag set above keeps the same handler from
                // deleting analysis runs.
                switch (Exercise.DesignParams.TaskType)
                {
                    // For any other stored task type, neither radio is checked and
                    // RefreshTaskControls does not run on load. GetTaskTypeFromUI then reports
                    // pairwise.
                    case CvaTaskType.PairwiseComparison:
                        _pairwiseTasksRadioButton.Checked = true;
                        break;
                    case CvaTaskType.SingleConcept:
                        _singleTasksRadioButton.Checked = true;
                        break;
                }

                // These values are loaded after the task type and are read back only through
                // UIToDesignSettings.
                _numVersionsNumericTextBox.Value = Exercise.DesignParams.VersionCount;
                _designSeedNumericTextBox.Value = Exercise.DesignParams.DesignSeed;
                _throwOutObviousTasksCheckBox.Checked = Exercise.DesignParams.ThrowOutObviousTasks;
                _taskPoolMultiplierNumericTextBox.Value = Exercise.DesignParams.TaskPoolMultiplier;
                _versionPoolMultiplierNumericTextBox.Value = Exercise.DesignParams.VersionPoolMultiplier;

                // The stored randomization range is loaded as it is. Verify later checks it
                // against the current attribute count.
                _randomizeAttributesView.Initialize(Exercise.TaskTemplate.RandomizeAttributes, Exercise.TaskTemplate.FirstRandomAttribute, Exercise.TaskTemplate.LastRandomAttribute);

                // Applies the tab-change logic once by hand, since the tab selection made above
                // does not recompute the task recommendation.
                Tabs_SelectedIndexChanged(null, EventArgs.Empty);
            }
            finally
            {
                // Clearing the flag here also covers an exception thrown partway through loading.
                _isInitializing = false;
            }
        }
        #endregion

        #region IAttributesUIConfiguration Members

        /// <summary>
        /// The fixed values from here to the end of this region are read by the attributes view,
        /// which received this form as its configuration.
        /// </summary>
        public string HelpIdEditAttribute
        {
            get
            {
                return "cbc-specify-attribute-text";
            }
        }

        public string HelpIdEditLevel
        {
            get
            {
                return "cva-level-text";
            }
        }

        /// <summary>
        /// Returns a fixed true, the same value as NullLevelsTab.
        /// </summary>
        public bool AdvancedTab
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Always false for this form.
        /// </summary>
        public bool AllowProhibitAllLevels
        {
            get
            {
                return false;
            }
        }

        public bool NullLevelsTab
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IProhibitionsUIConfiguration Members

        public string ProhibitedPairsTabHelpId
        {
            get
            {
                return "cva-prohibitions";
            }
        }

        /// <summary>
        /// Pairwise tasks show two concepts and single tasks show one. The value is read from the
        /// radio buttons rather than from DesignParams, so prohibition editing follows the choice
        /// the user has not yet saved.
        /// </summary>
        public int MaxConceptsPerTask
        {
            get
            {
                // With the single radio checked this returns 1. With the pairwise radio checked,
                // or with neither checked, GetTaskTypeFromUI reports pairwise and this returns 2.
                return GetTaskTypeFromUI() == CvaTaskType.SingleConcept ? 1 : 2;
            }
        }

        public bool AllowProhibitionsInvalidateDesignFile
        {
            get
            {
                // The exercise is asked again on every read. Import calls the same method before
                // it replaces the design file.
                return Exercise.AllowInvalidateDesignFile();
            }
        }

        #endregion

        #region IConditionalRelationshipsUIConfiguration Members

        public string HelpId
        {
            get
            {
                return "conditional-relationships";
            }
        }

        public bool WarnCondRelInvalidateData
        {
            get
            {
                // Delegates to the exercise on every read, so the answer follows the exercise's
                // current state.
                return Exercise.WarnInvalidateData();
            }
        }

        #endregion

        #region IPreviewableForm Members

        /// <summary>
        /// Checks the controls in the order their tabs appear. On the first failure it switches to
        /// the owning tab (2 is Format, 3 is Design), focuses the bad field and returns false. Only
        /// when every field passes does it run DesignCheck, which may prompt the user about
        /// invalidating an existing design.
        /// </summary>
        public bool Verify()
        {
            // Format checks come first. Each failure selects the Format tab before focusing the
            // box, so that the focused control is on the visible page.
            if (!_questWidthNumericTextBox.VerifyIsNumeric(_questWidthLabel.Text))
            {
                _tabs.SelectedIndex = 2;
                _questWidthNumericTextBox.Focus();
                return false;
            }

            if (!_taskWidthNumericTextBox.VerifyIsNumeric(_taskWidthLabel.Text))
            {
                _tabs.SelectedIndex = 2;
                _taskWidthNumericTextBox.Focus();
                return false;
            }

            if (!_cellPaddingNumericTextBox.VerifyIsNumeric(_cellPaddingLabel.Text))
            {
                _tabs.SelectedIndex = 2;
                _cellPaddingNumericTextBox.Focus();
                return false;
            }

            if (!_levelBorderNumericTextBox.VerifyIsNumeric(_levelBorderLabel.Text))
            {
                _tabs.SelectedIndex = 2;
                _levelBorderNumericTextBox.Focus();
                return false;
            }

            // Minimum and maximum are validated only for single-concept numeric input, because
            // Save stores them only in that case. The maximum must be strictly greater than the
            // minimum, so 0 and 0 is rejected.
            if (GetTaskTypeFromUI() == CvaTaskType.SingleConcept)
            {
                // With the radio-buttons input type selected, the min and max boxes are disabled
                // by RefreshSingleInputControls and are skipped here.
                if (_singleNumericInputRadioButton.Checked)
                {
                    if (!_singleMinNumericTextBox.VerifyIsNumeric(_singleMinLabel.Text))
                    {
                        _tabs.SelectedIndex = 2;
                        _singleMinNumericTextBox.Focus();
                        return false;
                    }

                    // The current minimum is passed as a double. With minimum 1, a maximum of 1
                    // fails and a maximum of 5 passes.
                    if (!_singleMaxNumericTextBox.VerifyGreaterThan(_singleMaxLabel.Text, (double)_singleMinNumericTextBox.Value))
                    {
                        _tabs.SelectedIndex = 2;
                        _singleMaxNumericTextBox.Focus();
                        return false;
                    }
                }
            }

            // These bounds match the MaxLength of each box: tasks 1–999 in 3 digits, versions 1–10
            // in 2, seed 0–9999 in 4, task pool multiplier 2–1000 in 4, and version pool
            // multiplier 1–10000 in 5. UIToDesignSettings relies on these checks having passed,
            // since it calls int.Parse on the raw text.
            if (!_numTasksNumericTextBox.VerifyBetween(_numTasksLabel.Text, 1, 999))
            {
                // Failures in the design boxes select the Design tab, index 3, before focusing the
                // box.
                _tabs.SelectedIndex = 3;
                _numTasksNumericTextBox.Focus();
                return false;
            }

            if (!_numVersionsNumericTextBox.VerifyBetween(_numVersionsLabel.Text, 1, 10))
            {
                _tabs.SelectedIndex = 3;
                _numVersionsNumericTextBox.Focus();
                return false;
            }

            if (!_designSeedNumericTextBox.VerifyBetween(_designSeedLabel.Text, 0, 9999))
            {
                _tabs.SelectedIndex = 3;
                _designSeedNumericTextBox.Focus();
                return false;
            }

            if (!_taskPoolMultiplierNumericTextBox.VerifyBetween(_taskPoolMultiplierLabel.Text, 2, 1000))
            {
                _tabs.SelectedIndex = 3;
                _taskPoolMultiplierNumericTextBox.Focus();
                return false;
            }

            if (!_versionPoolMultiplierNumericTextBox.VerifyBetween(_versionPoolMultiplierLabel.Text, 1, 10000))
            {
                _tabs.SelectedIndex = 3;
                _versionPoolMultiplierNumericTextBox.Focus();
                return false;
            }

            // Checks the randomized attribute range against the current number of attributes. A
            // range saved before attributes were deleted can therefore fail here.
            if (!_randomizeAttributesView.Verify(Exercise.AttManager.Count))
            {
                _tabs.SelectedIndex = 3;
                return false;
            }

            // Builds the design settings as a throwaway copy so that the exercise can approve them
            // before anything is written into Exercise.DesignParams.
            return DesignCheck();
        }

        /// <summary>
        /// Copies the controls back into Exercise. Call it only after Verify has returned true,
        /// because UIToDesignSettings parses the numeric boxes with int.Parse and throws on empty
        /// or non-numeric text.
        /// </summary>
        public void Save()
        {
            // Both headers and the footer are saved whatever the task type is.
            Exercise.TaskTemplate.Header1 = _header1FormattedTextEditor.FormattedText;
            Exercise.TaskTemplate.Header2 = _header2FormattedTextEditor.FormattedText;

            // Or text and the pairwise anchor are saved only in pairwise mode. The single-input
            // settings are saved only in single mode. The fields belonging to the mode not in use
            // keep their earlier values, so switching back restores them.
            if (GetTaskTypeFromUI() == CvaTaskType.PairwiseComparison)
            {
                Exercise.TaskTemplate.OrText = _orTextFormattedTextEditor.FormattedText;
            }

            Exercise.TaskTemplate.Footer = _footerFormattedTextEditor.FormattedText;

            // The format boxes are copied as raw text, so an empty box is stored as an empty
            // string.
            Exercise.TaskTemplate.QuestWidth = _questWidthNumericTextBox.Text;
            Exercise.TaskTemplate.TaskWidth = _taskWidthNumericTextBox.Text;
            Exercise.TaskTemplate.CellPadding = _cellPaddingNumericTextBox.Text;
            Exercise.TaskTemplate.LevelBorder = _levelBorderNumericTextBox.Text;

            // SelectedIndex is -1 when nothing is selected. That matches no case, so TaskAlign
            // keeps its previous value.
            switch (_taskAlignComboBox.SelectedIndex)
            {
                case 0:
                    Exercise.TaskTemplate.TaskAlign = ElementAlignment.DEFAULT;
                    break;
                case 1:
                    Exercise.TaskTemplate.TaskAlign = ElementAlignment.LEFT;
                    break;
                case 2:
                    Exercise.TaskTemplate.TaskAlign = ElementAlignment.CENTER;
                    break;
                case 3:
                    Exercise.TaskTemplate.TaskAlign = ElementAlignment.RIGHT;
                    break;
            }

            // Both colours are saved whatever the task type is.
            Exercise.TaskTemplate.Color1 = _color1ColorPickerView.Color;
            Exercise.TaskTemplate.Color2 = _color2ColorPickerView.Color;

            // Always saved. RefreshTaskControls may already have changed a LEFT_RIGHT alignment to
            // LEFT after a switch to single tasks.
            Exercise.TaskTemplate.LevelText = _levelTextFormatEditor.FormattedText;

            // The task type is read from the radios again at each branch. If neither radio is
            // checked it counts as pairwise.
            if (GetTaskTypeFromUI() == CvaTaskType.PairwiseComparison)
            {
                Exercise.TaskTemplate.PairwiseAnchorText = _pairwiseAnchorTextFormatEditor.FormattedText;
            }
            else if (GetTaskTypeFromUI() == CvaTaskType.SingleConcept)
            {
                // If neither input radio is checked, no single-input field is written at all.
                if (_singleNumericInputRadioButton.Checked)
                {
                    Exercise.TaskTemplate.SingleInputType = InputType.NUMERIC;

                    // Max is assigned before Min. Verify has already required Max to be greater
                    // than Min.
                    Exercise.TaskTemplate.SingleMax = Convert.ToInt32(_singleMaxNumericTextBox.Value);
                    Exercise.TaskTemplate.SingleMin = Convert.ToInt32(_singleMinNumericTextBox.Value);

                    switch (_singleInputAlignmentComboBox.SelectedIndex)
                    {
                        case 0:
                            Exercise.TaskTemplate.SingleInputAlignment = ElementAlignment.DEFAULT;
                            break;
                        case 1:
                            Exercise.TaskTemplate.SingleInputAlignment = ElementAlignment.LEFT;
                            break;
                        case 2:
                            Exercise.TaskTemplate.SingleInputAlignment = ElementAlignment.CENTER;
                            break;
                        case 3:
                            Exercise.TaskTemplate.SingleInputAlignment = ElementAlignment.RIGHT;
                            break;
                    }

                    // Expands the flattened label back to its multi-line form before storing it,
                    // reversing the MultiToSingleLine call made in Initialize.
                    Exercise.TaskTemplate.SingleInputLabel = _singleInputLabelSyntaxEditor.Text.SingleToMultiLine();

                    // As with the alignment combos, index -1 matches no case and leaves the stored
                    // position unchanged.
                    switch (_singleInputLabelPositionComboBox.SelectedIndex)
                    {
                        case 0:
                            Exercise.TaskTemplate.SingleInputLabelPosition = CvaInputLabelPosition.Left;
                            break;
                        case 1:
                            Exercise.TaskTemplate.SingleInputLabelPosition = CvaInputLabelPosition.Right;
                            break;
                    }
                }
                else if (_singleRadioInputRadioButton.Checked)
                {
                    // Only the input type and anchor text are saved for radio input. The numeric
                    // settings keep their earlier values.
                    Exercise.TaskTemplate.SingleInputType = InputType.RADIO;
                    Exercise.TaskTemplate.SingleAnchorText = _singleAnchorTextFormatEditor.FormattedText;
                }
            }

            // Writes the numbers into the exercise's live DesignParams. Generate, Test, Import and
            // Export all read these values right after Save.
            UIToDesignSettings(Exercise.DesignParams);

            // The randomization range written here was already checked against the attribute count
            // by Verify.
            Exercise.TaskTemplate.RandomizeAttributes = _randomizeAttributesView.RandomizationType;
            Exercise.TaskTemplate.FirstRandomAttribute = _randomizeAttributesView.FirstRandomAtt;
            Exercise.TaskTemplate.LastRandomAttribute = _randomizeAttributesView.LastRandomAtt;

            // This must run after UIToDesignSettings, so that the question list is rebuilt from
            // the TaskCount just saved.
            Exercise.SetQuestions(Exercise.DesignParams.TaskCount, _preferredQIdx);
        }

        /// <summary>
        /// Previews a copy of the project that holds only this exercise, with conditional show/hide
        /// logic cleared, plus a single question named "&lt;exercise&gt;_1". The real project is
        /// left unchanged. Cancellation and IgnoredException end the preview quietly; any other
        /// exception goes to the caller.
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                // The clone holds only this exercise. Passing true here, as opposed to the false
                // passed in StudyVerifyCanGenerate, gives the cleared-logic copy used for preview.
                var previewProject = _lighthouseProject.GetCloneWithOnlyExercise(Exercise, true);
                // For an exercise named Cars, the preview question is named Cars_1.
                var question = new CvaQuestion
                {
                    Name = Exercise.Name + "_1",
                    QuestionType = QuestionType.Cva
                };
                previewProject.QuestionManager.Add(question);

                previewProject.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
                // we don't want to give an error if the user cancels while loading
            }
            catch (IgnoredException)
            {
                // Ignore this exception; we don't want to show anything
            }
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Picks the help topic from the selected tab index. The constants must match the order in
        /// which the tab pages are added in InitializeComponent. An index that is not mapped
        /// returns without setting Handled, so the default help processing still runs.
        /// </summary>
        private void CvaAuthoringSettingsForm_HelpRequested(object a, HelpEventArgs hlpevent)
        {
            // Example: with the Design tab selected, the index is 3 and the topic is
            // cva-design-strategy. Handled is then set so the request goes no further.
            string helpId;
            switch (_tabs.SelectedIndex)
            {
                case QuestionTextTabIndex:
                    helpId = "cva-question-text-window";
                    break;
                case AttributesTabIndex:
                    helpId = "cva-attributes-and-levels";
                    break;
                case FormatTabIndex:
                    helpId = "cva-interview-parameters-format";
                    break;
                case DesignTabIndex:
                    helpId = "cva-design-strategy";
                    break;
                case SkipLogicTabIndex:
                    helpId = "no-skips-permitted";
                    break;
                default:
                    return;
            }

            // Fully qualified because System.Windows.Forms also defines a HelpProvider, and both
            // namespaces are imported.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(helpId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The recommendation is recomputed each time the Design tab is opened, because attributes
        /// and levels may have been edited on the Attributes tab since the last time.
        /// </summary>
        private void Tabs_SelectedIndexChanged(object a, EventArgs e)
        {
            // Update the design settings ui if that is the tab they are switching to
            if (_tabs.SelectedTab == _designTabPage)
            {
                // Also called directly by Initialize with a null sender.
                InitializeTaskRecommendation();
            }
        }

        private void PairwiseAnchorTextButton_Click(object a, EventArgs e)
        {
            // A new dialog is created for every click, so no state carries over between edits.
            var anchorTextForm = new AnchorTextForm();
            // The anchor dialog edits a clone. Its result replaces the template's anchors only
            // when the dialog returns true, so cancelling leaves the exercise as it was.
            anchorTextForm.Initialize(_lighthouseProject, Exercise.TaskTemplate.PairwiseAnchors.Clone(), "cva-pairs-text", true, "");
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(anchorTextForm) == true)
            {
                Exercise.TaskTemplate.PairwiseAnchors = anchorTextForm.Anchors;
            }
        }

        /// <summary>
        /// Each radio raises CheckedChanged both when it is checked and when it is unchecked.
        /// Refreshing only on the checked event avoids refreshing twice per switch.
        /// </summary>
        private void SingleNumericInputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                // Runs only for the radio that has just become checked.
                RefreshSingleInputControls();
            }
        }

        private void EditSingleInputLabelButton_Click(object a, EventArgs e)
        {
            // Opens the label in a full editor with the same HTML language and the multi-line form
            // of the text.
            var syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _singleInputLabelSyntaxEditor.Text.SingleToMultiLine(), Language = LanguageSyntaxSingletons.HtmlLanguage };
            // The dialog edits the multi-line form of the label, and the result is flattened again
            // because the inline editor is single-line.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm) == true)
            {
                _singleInputLabelSyntaxEditor.Text = syntaxEditorForm.EditText.MultiToSingleLine();
            }
        }

        private void SingleRadioInputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as the numeric radio: only the newly checked radio refreshes the controls.
            if (((RadioButton)sender).Checked)
            {
                RefreshSingleInputControls();
            }
        }

        private void SingleAnchorTextButton_Click(object a, EventArgs e)
        {
            // Same pattern as the pairwise anchor button: the dialog edits a clone of the single
            // anchors, which replaces the template's anchors only when the dialog returns true.
            // Only the help topic differs.
            var anchorTextForm = new AnchorTextForm();
            anchorTextForm.Initialize(_lighthouseProject, Exercise.TaskTemplate.SingleAnchors.Clone(), "cva-single-concept-text", true, "");
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(anchorTextForm) == true)
            {
                Exercise.TaskTemplate.SingleAnchors = anchorTextForm.Anchors;
            }
        }





        /// <summary>
        /// Wired to both Enter and Leave of the task-count box. It shows the recommendation from
        /// the most recent InitializeTaskRecommendation.
        /// </summary>
        private void NumTasksNumericTextBox_EnterOrLeave(object a, EventArgs e)
        {
            _designHelpLabel.Text = GetDefaultDesignHelp();
        }

        /// <summary>
        /// Changing the task type deletes the analysis runs stored for this exercise. The call is
        /// not awaited, so any prompt it shows can appear after RefreshTaskControls has already
        /// run.
        /// </summary>
        private void PairwiseTasksRadioButton_CheckedChanged(object a, EventArgs e)
        {
            // Tests this radio's own state rather than the sender's. On a switch, the radio being
            // unchecked does nothing, so the deletion starts once per change.
            if (_pairwiseTasksRadioButton.Checked)
            {
                // We don't delete analysis runs while loading the questionnaire
                if (!_isInitializing)
                {
                    // Delete any analysis run data for this question
                    // Note: This may prompt the user asynchronously, so the rest of the code will continue to run
                    DeleteAnalysisRunsAsync();
                }

                // Runs during Initialize as well, which is how the stored task type sets up the
                // Format tab.
                RefreshTaskControls();
            }
        }

        private void PairwiseTasksRadioButton_Enter(object a, EventArgs e)
        {
            // Entering either task-type radio shows the task-type description in the main help
            // label and resets the advanced help label.
            _designHelpLabel.Text = GetTaskTypeDescription();
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
        }

        private void PairwiseTasksRadioButton_Leave(object a, EventArgs e)
        {
            // Leaving restores the recommendation text.
            _designHelpLabel.Text = GetDefaultDesignHelp();
        }

        private void SingleTasksRadioButton_CheckedChanged(object a, EventArgs e)
        {
            // Mirrors the pairwise handler: only the newly checked radio acts, and no analysis
            // runs are deleted while loading.
            if (_singleTasksRadioButton.Checked)
            {
                // We don't delete analysis runs while loading the questionnaire
                if (!_isInitializing)
                {
                    // Delete any analysis run data for this question
                    // Note: This may prompt the user asynchronously, so the rest of the code will continue to run
                    DeleteAnalysisRunsAsync();
                }

                RefreshTaskControls();
            }
        }

        private void SingleTasksRadioButton_Enter(object a, EventArgs e)
        {
            // Same help text as entering the pairwise radio.
            _designHelpLabel.Text = GetTaskTypeDescription();
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
        }

        private void SingleTasksRadioButton_Leave(object a, EventArgs e)
        {
            // Leaving restores the recommendation text, as the pairwise radio does.
            _designHelpLabel.Text = GetDefaultDesignHelp();
        }

        private void NumVersionsNumericTextBox_Enter(object a, EventArgs e)
        {
            // Each advanced box sets both help labels on Enter, but on Leave it resets only the
            // advanced label.
            _designHelpLabel.Text = GetDefaultDesignHelp();
            _advancedDesignHelpLabel.Text = "Multiple unique questionnaire versions (blocks) help control for psychological order/context effects. If using computer interviewing, it is helpful and convenient to field multiple versions. If using paper-and-pencil interviewing, one or just a few versions may be more practical.";
        }

        private void NumVersionsNumericTextBox_Leave(object a, EventArgs e)
        {
            // Resets to the same default text that InitializeComponent gives the label.
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
        }

        private void DesignSeedNumericTextBox_Enter(object a, EventArgs e)
        {
            _designHelpLabel.Text = GetDefaultDesignHelp();
            // The range given in this text matches the 0 to 9999 check in Verify and the box's
            // four-digit MaxLength.
            _advancedDesignHelpLabel.Text = "CVA design generation requires a starting seed. You can use any integer from 0 to 9999.\n\nZero (0) tells CVA to use the time of day as a random seed. Specifying an integer greater than zero provides a specific start that can be repeated at a later time with the same results.\n\nIf you repeat the analysis using a different starting seed, you will usually obtain a slightly different (sometimes better) result.";
        }

        private void DesignSeedNumericTextBox_Leave(object a, EventArgs e)
        {
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
        }

        private void ThrowOutObviousTasksCheckBox_Enter(object a, EventArgs e)
        {
            _designHelpLabel.Text = GetDefaultDesignHelp();
            // The checkbox value reaches the design as ThrowOutObviousTasks through
            // UIToDesignSettings.
            _advancedDesignHelpLabel.Text = "The designer can exclude product concepts that are clearly better or worse than others from the questionnaire. To use this, you need to specify that certain attributes have a priori preference order (specified on the Attributes dialog).";
        }

        private void ThrowOutObviousTasksCheckBox_Leave(object a, EventArgs e)
        {
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
        }

        private void TaskPoolMultiplierNumericTextBox_Enter(object a, EventArgs e)
        {
            _designHelpLabel.Text = GetDefaultDesignHelp();
            // The example in this text uses a multiplier of 10, which lies inside the 2 to 1000
            // range that Verify accepts.
            _advancedDesignHelpLabel.Text = "When generating a questionnaire version, the Task Pool Multiplier controls how many unique tasks will be used as possible tasks to include. For example, if you request 18 tasks with a Task Pool Multiplier = 10, 180 unique tasks will be searched among to find an optimal 18 tasks.";
        }

        private void TaskPoolMultiplierNumericTextBox_Leave(object a, EventArgs e)
        {
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
        }

        private void VersionPoolMultiplierNumericTextBox_Enter(object a, EventArgs e)
        {
            _designHelpLabel.Text = GetDefaultDesignHelp();
            // The example in this text uses 10 versions, the largest count that Verify accepts for
            // the versions box.
            _advancedDesignHelpLabel.Text = "This defines how many tries (passes) will be attempted from different starting points. For example, if you are requesting 10 questionnaire versions and the Version Pool Multiplier is 10, 100 attempts will be made to find optimal versions of the questionnaire. The top 10 (in terms of design efficiency) will be used in the final plan.";
        }

        private void VersionPoolMultiplierNumericTextBox_Leave(object a, EventArgs e)
        {
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
        }

        /// <summary>
        /// Order matters here. Validate, then save, so that DesignParams and the attribute table
        /// reflect the form. Then let StudyVerifyCanGenerate check the task count, verify the study
        /// and confirm any overwrite. Only after that build the designer. The outer catch reports
        /// failures that happen before the progress window exists.
        /// </summary>
        private async void GenerateDesignButton_Click(object a, EventArgs e)
        {
            try
            {
                // Verify runs inside the outer try, so an exception it throws is reported with the
                // generating prefix.
                if (!Verify())
                {
                    return;
                }
                // After Save, DesignParams and the attributes hold the form's values, and the
                // designer is built from them.
                Save();

                if (!StudyVerifyCanGenerate())
                {
                    return;
                }

                // The designer gets the attribute table built from the saved attributes.
                var designer = new CvaDesignerAdapter(Exercise.AttManager.ToAttributeTable());

                // Passes the parameters that Save has just written.
                designer.SetDesignParameters(Exercise.DesignParams);

                // set prohibitions
                var prohibitionManager = Exercise.AttManager.ProhibitionManager;
                // Each prohibition is handed over as a flat array together with its concept and
                // attribute dimensions.
                if (prohibitionManager != null && prohibitionManager.Any())
                {
                    foreach (var p in prohibitionManager)
                    {
                        // The flat array is held in a local because AddProhibition takes it by
                        // ref, which needs a variable.
                        var flatArray = p.ToFlatArray();
                        designer.AddProhibition(p.ConceptCount, p.AttributeCount, ref flatArray);
                    }
                }

                // Here prohibitionManager is dereferenced without the null check used above. A
                // null manager therefore throws, and the outer catch reports that as a generation
                // error.
                if (prohibitionManager.UseNullLevels)
                {
                    designer.AddNullLevelProhibitions(prohibitionManager.MinNullLevels, prohibitionManager.MaxNullLevels, Exercise.AttManager.GetAttributeNullLevelPairs());
                }

                // The progress window is created only after every prohibition has been handed to
                // the designer.
                var progressWindow = new ProgressWindow() { Title = "Generate Design" };
                // Sets the WinForms form as the owner of the WPF progress window, so that it stays
                // above this dialog.
                new System.Windows.Interop.WindowInteropHelper(progressWindow).Owner = Handle;
                try
                {
                    // Show is non-modal, so the form keeps running while the design is computed.
                    progressWindow.Show();

                    // CreateDesign runs off the UI thread. A canceled result falls through to
                    // writing the file. An error result is turned into an exception, which the
                    // inner catch shows without the "Generating" prefix.
                    await Task.Run(() =>
                        {
                            // The progress window supplies both the progress sink and the
                            // cancellation token, so cancelling in the window stops CreateDesign.
                            var result = designer.CreateDesign(progressWindow.Progress, progressWindow.CancellationToken);
                            switch (result.Status)
                            {
                                case OperationResultStatus.Canceled:
                                    // When a cancellation has occurred, continue; don't throw an exception.
                                    break;

                                case OperationResultStatus.Error:
                                    throw new Exception(result.Message);
                            }
                        });


                    // Save the results to a design file
                    var designFile = new CvaDesignFile();
                    // The same path is read by Test, Import, Export and the overwrite checks.
                    var designFilename = Exercise.GetDesignFilePath();

                    // With a CVA license the real design is written. Without one, a
                    // preview design file is written for TaskCount tasks and marked as demo, which
                    // TestDesignButton_Click later refuses.
                    if (LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cva) == true)
                    {
                        // Writes the design produced by the designer above.
                        designFile.WriteDesignFile(designFilename, designer, Exercise);
                    }
                    else
                    {
                        designFile.WritePreviewDesignFile(designFilename, Exercise, Exercise.DesignParams.TaskCount);

                        // The demo notice comes after the preview file has already been written.
                        LighthouseApplicationSingleton.Instance.DialogService.Present(GlobalStrings.STR_DEMO_DESIGN_REPEATS_CVA_TASKS, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    }

                    // Since all of the above worked, we can run "Test Design" without ado
                    TestDesignButton_Click(null, EventArgs.Empty);
                }
                catch (OperationCanceledException)
                {
                    // When a cancellation has occurred, continue; don't throw an exception.
                }
                catch (Exception ex)
                {
                    // Errors from the design run or the file writing are shown with their message
                    // only.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                }
                finally
                {
                    // InvokeIfRequired is used so that the window is hidden on the UI thread
                    // however this finally block is reached.
                    this.InvokeIfRequired(() => progressWindow.Hide());
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while Generating the CVA design: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Shows a report for the design file already on disk. It never generates a design.
        /// A false result or an exception from Verify stops the test, so Save runs only after the
        /// controls have passed Verify.
        /// </summary>
        private void TestDesignButton_Click(object a, EventArgs e)
        {
            // The license check comes before Verify, so an unlicensed user never gets validation
            // errors from this button.
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cva))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Test Design"), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                return;
            }

            try
            {
                if (!Verify())
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // An exception from Verify is shown and the test stops, so Save does not run.
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            // Save runs before the file is read, so the report uses the current attributes and
            // parameters.
            Save();

            // Load the design file, if one exists
            var designFilename = Exercise.GetDesignFilePath();

            // Check for file existence
            if (!Alphaleonis.Win32.Filesystem.File.Exists(designFilename))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Test Design is not available because a design file does not exist. Please Generate a design first.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            var designFile = new CvaDesignFile();
            // The file is read first because its Origin decides below whether the test may go on.
            designFile.ReadDesignFile(designFilename);

            // Demo design files are refused, because their tasks are placeholders from
            // WritePreviewDesignFile and not a real design.
            if (designFile.Origin == CvaDesignFile.DesignOrigin.DemoPreview)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Test Design is not available because the design file is a demo design file. Please Generate a new design first.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return;
            }

            // Create a report.
            var reportGrid = new ReportGridWorkbook(System.Globalization.CultureInfo.InvariantCulture);

            // These extra values become report parameters. The date uses the short "g" format of
            // the current culture.
            var additionalParameters = new Dictionary<string, object>
            {
                ["Date/Time"] = DateTime.Now.ToString("g"),
                ["Exercise Name"] = (string)Exercise.Name,
                ["Random Seed"] = (int)Exercise.DesignParams.DesignSeed,
            };

            // The report receives the current attribute table, every version from the file, the
            // saved design settings, and a flag that is true only for an imported design.
            CvaTestDesignReportGenerator.Generate(reportGrid, Exercise.AttManager.ToAttributeTable(), designFile.GetAllVersions(), Exercise.DesignParams.ToDesignerSettings(), designFile.Origin == CvaDesignFile.DesignOrigin.Imported, additionalParameters);

            var reportName = Exercise.Name + " - Test Design Report";
            // The window title, the workbook and the help topic all come through the view model
            // set as DataContext.
            var reportWindow = new ReportGridWindow
            {
                DataContext = new ReportGridViewModel()
                {
                    Workbook = reportGrid.Workbook,
                    WindowTitle = reportName,
                    HelpTopic = "testing-the-cva-design",
                }
            };

            LighthouseApplicationSingleton.Instance.DialogService.Show(reportWindow, true);
        }

        // Import/Export Design
        private void ImportExportDesignButton_Click(object a, EventArgs e)
        {
            // The form is created first because ImportDesign reads its IgnoreFirstRow option after
            // it has closed. The two local functions run only after the user picks Import or
            // Export.
            CvaImportExportDesignForm importExportForm = new CvaImportExportDesignForm();

            void ImportDesign()
            {
                try
                {
                    // Import has its own license check before it validates or saves anything.
                    if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cva))
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Import CVA Design"), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        return;
                    }

                    // Import validates and saves first, like Generate, so that the parameters in
                    // use match the form.
                    if (!Verify())
                    {
                        return;
                    }
                    Save();

                    // Import replaces the design file, so the exercise first gets a chance to
                    // refuse invalidating it, for example when data already depends on it. This
                    // happens before the same overwrite prompts that Generate uses.
                    if (!Exercise.AllowInvalidateDesignFile())
                    {
                        return;
                    }

                    if (!StudyVerifyCanGenerate())
                    {
                        return;
                    }

                    // The file dialog opens in the project folder and lists CSV files first.
                    var openFileDialog = new OpenFileDialog
                    {
                        InitialDirectory = _lighthouseProject.GetProjectFolder(true),
                        Title = "Import CVA Design",
                        Filter = "Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*",
                    };
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(openFileDialog) == true)
                    {
                        // Create a new design ID
                        Exercise.DesignParams.NewDesignID();

                        var designFilename = Exercise.GetDesignFilePath();

                        var designFile = new CvaDesignFile();
                        // Passes the chosen source file, the IgnoreFirstRow choice from the form,
                        // the exercise's design file path as the target, and the exercise.
                        designFile.ImportDesignFile(openFileDialog.FileName, importExportForm.IgnoreFirstRow, designFilename, Exercise);
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The design was imported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    }
                }
                catch (Exception ex)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while importing the CVA design: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }

            void ExportDesign()
            {
                try
                {
                    if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.Cva))
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_IN_DEMO, "Export CVA Design"), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        return;
                    }

                    // Export neither validates nor saves. It exports the design file already on
                    // disk.
                    var designFilename = Exercise.GetDesignFilePath();

                    // Check if the design file exists
                    if (!(Alphaleonis.Win32.Filesystem.File.Exists(designFilename)))
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Export is not available because a design file does not exist.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                        return;
                    }

                    // Example: project label Study1 and exercise Cars suggest
                    // Study1_Cars_Design.csv in the project folder.
                    var suggestedOutputFilename = Alphaleonis.Win32.Filesystem.Path.Combine(_lighthouseProject.GetProjectFolder(true), _lighthouseProject.GetProjectLabel() + "_" + Exercise.Name + "_Design.csv");

                    // The dialog's own overwrite prompt is turned off because the code below asks
                    // the user itself and then deletes the old file.
                    var saveFileDialog = new SaveFileDialog
                    {
                        FileName = Alphaleonis.Win32.Filesystem.Path.GetFileName(suggestedOutputFilename),
                        InitialDirectory = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(suggestedOutputFilename),
                        Title = "Export CVA Design",
                        Filter = "Comma-separated values (*.csv)|*.csv",
                        OverwritePrompt = false,
                    };
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog) == true)
                    {
                        // Delete the file, if it exists.
                        if (Alphaleonis.Win32.Filesystem.File.Exists(saveFileDialog.FileName))
                        {
                            // Answering No stops the export and leaves the existing file
                            // untouched.
                            if (LighthouseApplicationSingleton.Instance.DialogService.Present("The following file already exists on your computer:\n\n" + saveFileDialog.FileName + "\n\nWould you like to overwrite this file?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                            {
                                return;
                            }

                            var fi = new Alphaleonis.Win32.Filesystem.FileInfo(saveFileDialog.FileName);
                            // A read-only target throws, and the catch below shows the message
                            // with the export prefix.
                            if (fi.IsReadOnly == true)
                            {
                                throw new Exception("The following file is currently a read-only file:\n\n" + saveFileDialog.FileName + "\n\nPlease make the file writable, or choose another file.");
                            }
                            else
                            {
                                // The old file is deleted before ExportDesignFile writes the new
                                // one.
                                fi.Delete();
                            }
                        }

                        var designFile = new CvaDesignFile();
                        designFile.ExportDesignFile(saveFileDialog.FileName, designFilename, Exercise);
                        LighthouseApplicationSingleton.Instance.DialogService.Present("The design was exported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    }
                }
                catch (Exception ex)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while exporting the design file: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }

            // Import is checked first, so if both flags were true only the import would run.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(importExportForm) == true)
            {
                if (importExportForm.Import == true)
                {
                    ImportDesign();
                }
                else if (importExportForm.Export == true)
                {
                    ExportDesign();
                }
            }
        }

        private void RenameButton_Click(object a, EventArgs e)
        {
            // Renames through a throwaway question carrying the exercise name. The caption is
            // rebuilt afterwards on the assumption that Exercise.Name has picked up the new name.
            QuestionExtensions.RenameQuestion(new CvaQuestion() { Name = Exercise.Name, QuestionType = QuestionType.Cva }, _lighthouseProject);
            Text = "CVA Exercise Settings - " + Exercise.Name;
        }

        private void AdvancedButton_Click(object a, EventArgs e)
        {
            var advancedQuestionnaireSettingsForm = new AdvancedQuestionnaireSettingsForm();
            // Only the error string round-trips through this dialog. Every other argument is fixed
            // for CVA.
            advancedQuestionnaireSettingsForm.Initialize(_lighthouseProject, true, false, false, Exercise.TaskTemplate.ErrorString, "", false, JavaScriptVerificationCallOrder.AFTER, "");
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(advancedQuestionnaireSettingsForm) == true)
            {
                // The error text is written straight into the template when the dialog returns
                // true, without waiting for Save.
                Exercise.TaskTemplate.ErrorString = advancedQuestionnaireSettingsForm.ErrorText;
            }
        }

        private void PreviewButton_Click(object a, EventArgs e)
        {
            try
            {
                // Verify, Save and ShowPreview all run inside this try, so any exception they let
                // through is shown with the preview prefix.
                if (Verify())
                {
                    Save();

                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        private void CancelButton_Click(object a, EventArgs e)
        {
            // Closes without calling Save. Changes already written to Exercise by the edit
            // dialogs, the editor callbacks or an earlier Save remain in it.
            Close();
        }

        /// <summary>
        /// The dialog closes with OK only after a successful Verify and Save. A failed check leaves
        /// it open on the tab that holds the error.
        /// </summary>
        private void OkButton_Click(object a, EventArgs e)
        {
            if (Verify())
            {
                Save();

                // Setting DialogResult on a modally shown form closes it.
                DialogResult = DialogResult.OK;
            }
        }

        #endregion

        /// <summary>
        /// Builds a separate settings object, so that the exercise can accept or reject the new
        /// parameters without DesignParams being changed.
        /// </summary>
        private bool DesignCheck()
        {
            // A fresh settings object, so Exercise.DesignParams stays untouched if the exercise
            // rejects the values.
            var designSettings = new CvaDesignSettings();
            // Reads the same boxes as Save, with the same int.Parse calls. This is why DesignCheck
            // is placed after the range checks.
            UIToDesignSettings(designSettings);

            return Exercise.AllowSetDesignParams(designSettings);
        }

        /// <summary>
        /// Parameters to estimate = total levels − attributes + 1. For example, 4 attributes with 3
        /// levels each gives 12 − 4 + 1 = 9. The warning threshold rounds 1.5× half-up: floor(9 ×
        /// 1.5 + 0.5) = 14. The recommendation is 3× = 27. The minimum is clamped at 0 so that an
        /// exercise with no levels shows no negative counts.
        /// </summary>
        private void InitializeTaskRecommendation()
        {
            // Update task recommendation
            _minTasks = Exercise.AttManager.GetTotalLevelCount() - Exercise.AttManager.Count + 1;
            // The count goes negative when there are fewer total levels than attributes minus one.
            // For example, 3 attributes with 1 level in total give 1 − 3 + 1 = −1, which is
            // clamped to 0.
            if (_minTasks < 0)
            {
                _minTasks = 0;
            }

            // Adding 0.5 before Floor rounds halves up. With a minimum of 5, 7.5 + 0.5 = 8.
            _warnTasks = Convert.ToInt32(Math.Floor(_minTasks * 1.5 + 0.5));
            // With a minimum of 5, the recommendation is 15.
            _recommendedTasks = _minTasks * 3;

            // Refreshes the help label at once so it shows the new recommendation.
            _designHelpLabel.Text = GetDefaultDesignHelp();
        }

        private string GetDefaultDesignHelp()
        {
            // Before the Design tab is first shown this reads 0. After the 4-attribute, 3-level
            // example above it reads 27.
            return string.Format("The recommended number of tasks is {0}, ensuring at least 3× observations per parameter, where parameters = levels - attributes + 1.", _recommendedTasks);
        }

        /// <summary>
        /// Uses int.Parse, so every box must hold a whole number. Verify is what guarantees this,
        /// and the AllowEmpty boxes are not included.
        /// </summary>
        private void UIToDesignSettings(CvaDesignSettings designSettings)
        {
            // int.Parse uses the current culture and throws on empty text. The box MaxLength
            // values keep every number well within int range.
            designSettings.TaskCount = int.Parse(_numTasksNumericTextBox.Text);
            designSettings.TaskType = GetTaskTypeFromUI();
            designSettings.VersionCount = int.Parse(_numVersionsNumericTextBox.Text);
            designSettings.DesignSeed = int.Parse(_designSeedNumericTextBox.Text);
            // Only Checked counts as true, so an indeterminate state would be stored as false.
            designSettings.ThrowOutObviousTasks = _throwOutObviousTasksCheckBox.CheckState == CheckState.Checked;
            designSettings.TaskPoolMultiplier = int.Parse(_taskPoolMultiplierNumericTextBox.Text);
            designSettings.VersionPoolMultiplier = int.Parse(_versionPoolMultiplierNumericTextBox.Text);
        }

        private string GetTaskTypeDescription()
        {
            // A fixed description, the same for both task-type radios.
            return "Pairwise Comparison presents two products at a time; respondents choose one and rate preference strength via a sliding scale. Single Concept shows one product at a time, rated by desirability or ranked in a card sort.";
        }

        /// <summary>
        /// If neither radio is checked, pairwise is assumed.
        /// </summary>
        private CvaTaskType GetTaskTypeFromUI()
        {
            // Pairwise is tested first, so it wins if both radios report checked.
            if (_pairwiseTasksRadioButton.Checked)
            {
                return CvaTaskType.PairwiseComparison;
            }

            if (_singleTasksRadioButton.Checked)
            {
                return CvaTaskType.SingleConcept;
            }

            return CvaTaskType.PairwiseComparison;
        }

        /// <summary>
        /// LEFT_RIGHT is offered only for pairwise tasks, where there are two concepts to align
        /// against each other.
        /// </summary>
        private void InitializeLevelTextAlignment(bool isPairwise)
        {
            // The four basic alignments are always offered, in this order, and LEFT_RIGHT is added
            // at the end for pairwise tasks.
            var alignments = new List<ElementAlignment> { ElementAlignment.DEFAULT, ElementAlignment.LEFT, ElementAlignment.CENTER, ElementAlignment.RIGHT };
            if (isPairwise)
            {
                alignments.Add(ElementAlignment.LEFT_RIGHT);
            }
            // The level text editor is the only editor whose alignment choices depend on the task
            // type.
            _levelTextFormatEditor.UpdateAvailableAlignments(alignments);
        }

        private void RefreshSingleInputControls()
        {
            // Every numeric-input control follows the numeric radio. The two anchor controls below
            // take the opposite state, so exactly one set is enabled.
            _singleMinLabel.Enabled = _singleNumericInputRadioButton.Checked;
            _singleMinNumericTextBox.Enabled = _singleNumericInputRadioButton.Checked;
            _singleMaxLabel.Enabled = _singleNumericInputRadioButton.Checked;
            _singleMaxNumericTextBox.Enabled = _singleNumericInputRadioButton.Checked;
            _singleInputAlignmentLabel.Enabled = _singleNumericInputRadioButton.Checked;
            _singleInputAlignmentComboBox.Enabled = _singleNumericInputRadioButton.Checked;
            _singleInputLabelLabel.Enabled = _singleNumericInputRadioButton.Checked;
            _singleInputLabelSyntaxEditor.Enabled = _singleNumericInputRadioButton.Checked;
            _editSingleInputLabelButton.Enabled = _singleNumericInputRadioButton.Checked;
            _singleInputLabelPositionPreLabel.Enabled = _singleNumericInputRadioButton.Checked;
            _singleInputLabelPositionPostLabel.Enabled = _singleNumericInputRadioButton.Checked;
            _singleInputLabelPositionComboBox.Enabled = _singleNumericInputRadioButton.Checked;

            // Anchor text applies only to radio-button input.
            _singleAnchorTextFormatEditor.Enabled = !_singleNumericInputRadioButton.Checked;
            _singleAnchorTextButton.Enabled = !_singleNumericInputRadioButton.Checked;
        }

        private void RefreshTaskControls()
        {
            // When neither radio is checked, GetTaskTypeFromUI reports pairwise, so the pairwise
            // layout is shown.
            bool isPairwise = false;
            if (GetTaskTypeFromUI() == CvaTaskType.PairwiseComparison)
            {
                isPairwise = true;
            }
            // Disabled for single tasks, which matches Save skipping the Or Text in that mode.
            _orTextFormattedTextEditor.Enabled = isPairwise;

            // The alignment list is narrowed before the current alignment is checked below.
            InitializeLevelTextAlignment(isPairwise);
            // When switching to single tasks, a LEFT_RIGHT alignment is moved to LEFT, because
            // single tasks no longer offer it.
            if (!isPairwise && _levelTextFormatEditor.FormattedText.Alignment == ElementAlignment.LEFT_RIGHT)
            {
                // The change is made on the editor's FormattedText object, which Save later stores
                // as LevelText.
                _levelTextFormatEditor.FormattedText.Alignment = ElementAlignment.LEFT;
            }

            // The two input group boxes are always in opposite states.
            _pairwiseInputGroupBox.Visible = isPairwise;
            _singleInputGroupBox.Visible = !isPairwise;
        }

        /// <summary>
        /// Gate for writing a design file. It returns false when the task count is below the
        /// parameter count, when the user declines the warning, when study verification is
        /// cancelled, or when the user declines overwriting. An imported design is deleted here and
        /// given a new design ID, whereas a generated one is only confirmed.
        /// </summary>
        private bool StudyVerifyCanGenerate()
        {
            // Task check
            if (Exercise.DesignParams.TaskCount < _minTasks)
            {
                // Example: with minimum 9, warning threshold 14 and recommendation 27, a task
                // count of 8 stops here with this message and no option to go on.
                var message = string.Format("Error: The number of tasks should be at least {0}. The recommended number of tasks is {1}. The absolute minimum number is {2} (the number of parameters to be estimated).", _warnTasks, _recommendedTasks, _minTasks);
                LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                return false;
            }

            // Between the minimum and the warning threshold the user may go on. Below the minimum
            // is a hard stop.
            if (Exercise.DesignParams.TaskCount < _warnTasks)
            {
                // With the same thresholds, a count of 12 shows this warning, while a count of 14
                // or more passes without any prompt.
                var message = string.Format("Warning: The number of tasks should be at least {0}. The recommended number of tasks is {1}. The absolute minimum number is {2} (the number of parameters to be estimated). Are you sure you wish to continue?", _warnTasks, _recommendedTasks, _minTasks);
                if (UserInteractionResult.No == LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning))
                {
                    return false;
                }
            }

            // Verify Logic
            ILighthouseProject verifyStudy = null;
            try
            {
                // False here keeps the exercise's conditional logic in the clone, unlike the
                // preview clone.
                verifyStudy = _lighthouseProject.GetCloneWithOnlyExercise(Exercise, false);
                // Verification runs on a copy that holds only this exercise, with its conditional
                // logic kept. The finally block closes the copy's data manager whether
                // verification succeeds or throws.
                verifyStudy.PrepareForPreview(null);

                // Runs verification with no cancellation token on the prepared clone.
                var errorQueryResults = verifyStudy.StudyVerify(null, CancellationToken.None);

                // Only show verify list if there are errors or warnings
                if (errorQueryResults.GetErrorCount() > 0 || errorQueryResults.GetWarningCount() > 0)
                {
                    // The list is shown only when there is something to report.
                    var errorListWindow = new ErrorListWindow();
                    // The list window is told whether it may continue, which is only the case when
                    // there are no errors. Returning false from the dialog cancels generation.
                    errorListWindow.Initialize(errorQueryResults, errorQueryResults.GetErrorCount() == 0);
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow) == false)
                    {
                        // The user chose to cancel
                        return false;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation stops generation without any message.
                return false;
            }
            catch (IgnoredException)
            {
                // Ignore this exception; we don't want to show anything
                return false;
            }
            finally
            {
                // The pattern match also covers the case where cloning threw and verifyStudy is
                // still null, and it closes the data manager only when the clone is a Study.
                if (verifyStudy is Study study)
                {
                    study.CloseDataManager(false);
                }
            }

            // Warning about overwriting design file
            var designFilename = Exercise.GetDesignFilePath();
            // The overwrite prompts appear only when a design file already exists at the
            // exercise's path.
            if (Alphaleonis.Win32.Filesystem.File.Exists(designFilename))
            {
                var designFile = new CvaDesignFile();
                // The file is checked on disk to see whether it came from an import.
                if (designFile.IsImportedDesignFile(designFilename))
                {
                    var question = "The current CVA design was imported into Lighthouse Studio. Generating a new design will invalidate the CVA design file. If you are currently fielding your survey or have already collected data using this design, we recommend that you NOT make this change. Would you like to continue and delete the CVA design file?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(question, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
                    {
                        return false;
                    }

                    // The file is deleted here, before the designer runs or an import file is
                    // chosen. If the user stops after this point, no design file remains.
                    Alphaleonis.Win32.Filesystem.File.Delete(designFilename);
                    // A new ID goes with the deletion of the imported design.
                    Exercise.DesignParams.NewDesignID();
                }
                else
                {
                    // A generated design is kept for now and is only replaced when the new file is
                    // written.
                    var question = "It appears that a current CVA design file already exists for this exercise. Would you like to continue and regenerate the design file?";
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(question, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
                    {
                        return false;
                    }
                }
            }

            // Reached only when every check has passed and every prompt was accepted.
            return true;
        }

        /// <summary>
        /// The returned task is not awaited by callers, so any exception it throws is not observed
        /// here.
        /// </summary>
        private Task DeleteAnalysisRunsAsync()
        {
            // This shows a prompt if there is a dataset (after deleting the runs)
            return _lighthouseProject.DataManager.DeleteRunsForExercise(Exercise.Name);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here. The base Form disposes the child
            // controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every event handler. The tab pages are added in the order
        /// the index constants expect, each combo's items follow the index mapping in Initialize
        /// and Save, and the MaxLength of each design box matches its range in Verify.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var singleLineDocument1 = new ActiproSoftware.SyntaxEditor.Document();

            _toolTip = new ToolTip(components);

            _editSingleInputLabelButton = new Button();
            _renameButton = new Button();
            _singleInputGroupBox = new GroupBox();
            _singleInputAlignmentComboBox = new ComboBox();
            _singleAnchorTextButton = new Button();
            _singleNumericInputRadioButton = new RadioButton();
            _singleRadioInputRadioButton = new RadioButton();
            _singleInputLabelPositionComboBox = new ComboBox();
            _singleMinNumericTextBox = new NumericTextBox();
            _singleMaxNumericTextBox = new NumericTextBox();
            _singleInputLabelSyntaxEditor = new SyntaxEditor();
            _singleInputAlignmentLabel = new Label();
            _singleMaxLabel = new Label();
            _singleMinLabel = new Label();
            _singleInputLabelLabel = new Label();
            _singleInputLabelPositionPreLabel = new Label();
            _singleInputLabelPositionPostLabel = new Label();
            _pairwiseInputGroupBox = new GroupBox();
            _pairwiseAnchorTextButton = new Button();
            _questionFormatGroupBox = new GroupBox();
            _levelTextLabel = new Label();
            _taskAlignComboBox = new ComboBox();
            _questWidthNumericTextBox = new NumericTextBox();
            _taskWidthNumericTextBox = new NumericTextBox();
            _cellPaddingNumericTextBox = new NumericTextBox();
            _levelBorderNumericTextBox = new NumericTextBox();
            _taskAlignLabel = new Label();
            _cellPaddingLabel = new Label();
            _levelBorderLabel = new Label();
            _questWidthLabel = new Label();
            _taskWidthLabel = new Label();
            _previewButton = new Button();
            _okButton = new Button();
            _cancelButton = new Button();
            _advancedButton = new Button();
            _importExportDesignButton = new Button();
            _randomizeAttsGroupBox = new GroupBox();
            _designSettingsGroupBox = new GroupBox();
            _designHelpLabel = new Label();
            _singleTasksRadioButton = new RadioButton();
            _numTasksLabel = new Label();
            _taskPoolMultiplierLabel = new Label();
            _pairwiseTasksRadioButton = new RadioButton();
            _versionPoolMultiplierLabel = new Label();
            _numVersionsLabel = new Label();
            _throwOutObviousTasksCheckBox = new CheckBox();
            _versionPoolMultiplierNumericTextBox = new NumericTextBox();
            _designSeedLabel = new Label();
            _taskPoolMultiplierNumericTextBox = new NumericTextBox();
            _designSeedNumericTextBox = new NumericTextBox();
            _numTasksNumericTextBox = new NumericTextBox();
            _numVersionsNumericTextBox = new NumericTextBox();
            _generateDesignButton = new Button();
            _testDesignButton = new Button();
            _skipLogicLabel = new Label();
            _tabs = new TabControl();
            _questionTextTabPage = new TabPage();
            _questionTextTableLayoutPanel = new TableLayoutPanel();
            _attributesTabPage = new TabPage();
            _formatTabPage = new TabPage();
            _formatTableLayoutPanel = new TableLayoutPanel();
            _designTabPage = new TabPage();
            _designTableLayoutPanel = new TableLayoutPanel();
            _skipLogicTabPage = new TabPage();
            _noteLabel = new Label();
            _tableLayoutPanel = new TableLayoutPanel();
            _header1FormattedTextEditor = new FormattedTextEditorControl();
            _footerFormattedTextEditor = new FormattedTextEditorControl();
            _header2FormattedTextEditor = new FormattedTextEditorControl();
            _orTextFormattedTextEditor = new FormattedTextEditorControl();
            _attributesView = new AttributesView();
            _color1ColorPickerView = new ColorPickerView();
            _levelTextFormatEditor = new MiniFormattedTextEditorControl();
            _color2ColorPickerView = new ColorPickerView();
            _pairwiseAnchorTextFormatEditor = new MiniFormattedTextEditorControl();
            _singleAnchorTextFormatEditor = new MiniFormattedTextEditorControl();
            _randomizeAttributesView = new CvaAttributeRandomizationControl();
            _designSettingsTableLayoutPanel = new TableLayoutPanel();
            _advancedSettingsGroupBox = new GroupBox();
            _advancedDesignTableLayoutPanel = new TableLayoutPanel();
            _advancedDesignHelpLabel = new Label();
            _singleInputGroupBox.SuspendLayout();
            _pairwiseInputGroupBox.SuspendLayout();
            _questionFormatGroupBox.SuspendLayout();
            _randomizeAttsGroupBox.SuspendLayout();
            _designSettingsGroupBox.SuspendLayout();
            _tabs.SuspendLayout();
            _questionTextTabPage.SuspendLayout();
            _questionTextTableLayoutPanel.SuspendLayout();
            _attributesTabPage.SuspendLayout();
            _formatTabPage.SuspendLayout();
            _formatTableLayoutPanel.SuspendLayout();
            _designTabPage.SuspendLayout();
            _designTableLayoutPanel.SuspendLayout();
            _skipLogicTabPage.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            _designSettingsTableLayoutPanel.SuspendLayout();
            _advancedSettingsGroupBox.SuspendLayout();
            _advancedDesignTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _editSingleInputLabelButton
            // 
            _editSingleInputLabelButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_16;
            _editSingleInputLabelButton.Location = new Point(264, 103);
            _editSingleInputLabelButton.Name = "_editSingleInputLabelButton";
            _editSingleInputLabelButton.Size = new Size(25, 25);
            _editSingleInputLabelButton.TabIndex = 9;
            _toolTip.SetToolTip(_editSingleInputLabelButton, "Edit Text");
            _editSingleInputLabelButton.UseVisualStyleBackColor = true;
            _editSingleInputLabelButton.Click += EditSingleInputLabelButton_Click;
            // 
            // _renameButton
            // 
            _renameButton.Dock = DockStyle.Fill;
            _renameButton.Location = new Point(3, 523);
            _renameButton.Name = "_renameButton";
            _renameButton.Size = new Size(89, 25);
            _renameButton.TabIndex = 1;
            _renameButton.Text = "&Rename...";
            _renameButton.UseVisualStyleBackColor = true;
            _renameButton.Click += RenameButton_Click;
            // 
            // _singleInputGroupBox
            // 
            _singleInputGroupBox.AutoSize = true;
            _singleInputGroupBox.Controls.Add(_singleInputAlignmentComboBox);
            _singleInputGroupBox.Controls.Add(_singleAnchorTextButton);
            _singleInputGroupBox.Controls.Add(_singleNumericInputRadioButton);
            _singleInputGroupBox.Controls.Add(_singleRadioInputRadioButton);
            _singleInputGroupBox.Controls.Add(_editSingleInputLabelButton);
            _singleInputGroupBox.Controls.Add(_singleInputLabelPositionComboBox);
            _singleInputGroupBox.Controls.Add(_singleAnchorTextFormatEditor);
            _singleInputGroupBox.Controls.Add(_singleMinNumericTextBox);
            _singleInputGroupBox.Controls.Add(_singleMaxNumericTextBox);
            _singleInputGroupBox.Controls.Add(_singleInputLabelSyntaxEditor);
            _singleInputGroupBox.Controls.Add(_singleInputAlignmentLabel);
            _singleInputGroupBox.Controls.Add(_singleMaxLabel);
            _singleInputGroupBox.Controls.Add(_singleMinLabel);
            _singleInputGroupBox.Controls.Add(_singleInputLabelLabel);
            _singleInputGroupBox.Controls.Add(_singleInputLabelPositionPreLabel);
            _singleInputGroupBox.Controls.Add(_singleInputLabelPositionPostLabel);
            _singleInputGroupBox.Dock = DockStyle.Fill;
            _singleInputGroupBox.Location = new Point(3, 260);
            _singleInputGroupBox.Name = "_singleInputGroupBox";
            _singleInputGroupBox.Size = new Size(754, 240);
            _singleInputGroupBox.TabIndex = 2;
            _singleInputGroupBox.TabStop = false;
            _singleInputGroupBox.Text = "Single Concept Input";
            // 
            // _singleInputAlignmentComboBox
            // 
            _singleInputAlignmentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _singleInputAlignmentComboBox.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            _singleInputAlignmentComboBox.Location = new Point(152, 76);
            _singleInputAlignmentComboBox.Name = "_singleInputAlignmentComboBox";
            _singleInputAlignmentComboBox.Size = new Size(81, 21);
            _singleInputAlignmentComboBox.TabIndex = 6;
            // 
            // _singleAnchorTextButton
            // 
            _singleAnchorTextButton.Location = new Point(56, 192);
            _singleAnchorTextButton.Name = "_singleAnchorTextButton";
            _singleAnchorTextButton.Size = new Size(145, 25);
            _singleAnchorTextButton.TabIndex = 14;
            _singleAnchorTextButton.Text = "Specify Anchor Text...";
            _singleAnchorTextButton.UseVisualStyleBackColor = true;
            _singleAnchorTextButton.Click += SingleAnchorTextButton_Click;
            // 
            // _singleNumericInputRadioButton
            // 
            _singleNumericInputRadioButton.Location = new Point(16, 24);
            _singleNumericInputRadioButton.Name = "_singleNumericInputRadioButton";
            _singleNumericInputRadioButton.Size = new Size(113, 17);
            _singleNumericInputRadioButton.TabIndex = 0;
            _singleNumericInputRadioButton.TabStop = true;
            _singleNumericInputRadioButton.Text = "Numeric";
            _singleNumericInputRadioButton.UseVisualStyleBackColor = true;
            _singleNumericInputRadioButton.CheckedChanged += SingleNumericInputRadioButton_CheckedChanged;
            // 
            // _singleRadioInputRadioButton
            // 
            _singleRadioInputRadioButton.Location = new Point(16, 168);
            _singleRadioInputRadioButton.Name = "_singleRadioInputRadioButton";
            _singleRadioInputRadioButton.Size = new Size(113, 17);
            _singleRadioInputRadioButton.TabIndex = 13;
            _singleRadioInputRadioButton.TabStop = true;
            _singleRadioInputRadioButton.Text = "Radio Buttons";
            _singleRadioInputRadioButton.UseVisualStyleBackColor = true;
            _singleRadioInputRadioButton.CheckedChanged += SingleRadioInputRadioButton_CheckedChanged;
            // 
            // _singleInputLabelPositionComboBox
            // 
            _singleInputLabelPositionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _singleInputLabelPositionComboBox.Items.AddRange(new object[] { "Left", "Right" });
            _singleInputLabelPositionComboBox.Location = new Point(152, 135);
            _singleInputLabelPositionComboBox.Name = "_singleInputLabelPositionComboBox";
            _singleInputLabelPositionComboBox.Size = new Size(81, 21);
            _singleInputLabelPositionComboBox.TabIndex = 11;
            // 
            // _singleMinNumericTextBox
            // 
            _singleMinNumericTextBox.Location = new Point(152, 48);
            _singleMinNumericTextBox.MaxLength = 3;
            _singleMinNumericTextBox.Name = "_singleMinNumericTextBox";
            _singleMinNumericTextBox.Size = new Size(33, 20);
            _singleMinNumericTextBox.TabIndex = 2;
            _singleMinNumericTextBox.Text = "0";
            _singleMinNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _singleMaxNumericTextBox
            // 
            _singleMaxNumericTextBox.Location = new Point(312, 48);
            _singleMaxNumericTextBox.MaxLength = 3;
            _singleMaxNumericTextBox.Name = "_singleMaxNumericTextBox";
            _singleMaxNumericTextBox.Size = new Size(33, 20);
            _singleMaxNumericTextBox.TabIndex = 4;
            _singleMaxNumericTextBox.Text = "0";
            _singleMaxNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _singleInputLabelSyntaxEditor
            // 
            _singleInputLabelSyntaxEditor.AcceptsTab = false;
            _singleInputLabelSyntaxEditor.BracketHighlightingInclusive = true;
            _singleInputLabelSyntaxEditor.BracketHighlightingVisible = true;
            singleLineDocument1.Multiline = false;
            _singleInputLabelSyntaxEditor.Document = singleLineDocument1;
            _singleInputLabelSyntaxEditor.HideSelection = true;
            _singleInputLabelSyntaxEditor.IndicatorMarginVisible = false;
            _singleInputLabelSyntaxEditor.Location = new Point(152, 106);
            _singleInputLabelSyntaxEditor.Name = "_singleInputLabelSyntaxEditor";
            _singleInputLabelSyntaxEditor.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Horizontal;
            _singleInputLabelSyntaxEditor.SelectionMarginWidth = 5;
            _singleInputLabelSyntaxEditor.Size = new Size(104, 22);
            _singleInputLabelSyntaxEditor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            _singleInputLabelSyntaxEditor.TabIndex = 8;
            // 
            // _singleInputAlignmentLabel
            // 
            _singleInputAlignmentLabel.Location = new Point(72, 78);
            _singleInputAlignmentLabel.Name = "_singleInputAlignmentLabel";
            _singleInputAlignmentLabel.Size = new Size(73, 17);
            _singleInputAlignmentLabel.TabIndex = 5;
            _singleInputAlignmentLabel.Text = "Alignment";
            _singleInputAlignmentLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _singleMaxLabel
            // 
            _singleMaxLabel.Location = new Point(200, 51);
            _singleMaxLabel.Name = "_singleMaxLabel";
            _singleMaxLabel.Size = new Size(105, 17);
            _singleMaxLabel.TabIndex = 3;
            _singleMaxLabel.Text = "Maximum Response";
            _singleMaxLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _singleMinLabel
            // 
            _singleMinLabel.Location = new Point(40, 51);
            _singleMinLabel.Name = "_singleMinLabel";
            _singleMinLabel.Size = new Size(105, 17);
            _singleMinLabel.TabIndex = 1;
            _singleMinLabel.Text = "Minimum Response";
            _singleMinLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _singleInputLabelLabel
            // 
            _singleInputLabelLabel.Location = new Point(16, 109);
            _singleInputLabelLabel.Name = "_singleInputLabelLabel";
            _singleInputLabelLabel.Size = new Size(129, 17);
            _singleInputLabelLabel.TabIndex = 7;
            _singleInputLabelLabel.Text = "Input Label";
            _singleInputLabelLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _singleInputLabelPositionPreLabel
            // 
            _singleInputLabelPositionPreLabel.Location = new Point(16, 137);
            _singleInputLabelPositionPreLabel.Name = "_singleInputLabelPositionPreLabel";
            _singleInputLabelPositionPreLabel.Size = new Size(129, 17);
            _singleInputLabelPositionPreLabel.TabIndex = 10;
            _singleInputLabelPositionPreLabel.Text = "Position input label";
            _singleInputLabelPositionPreLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _singleInputLabelPositionPostLabel
            // 
            _singleInputLabelPositionPostLabel.Location = new Point(240, 137);
            _singleInputLabelPositionPostLabel.Name = "_singleInputLabelPositionPostLabel";
            _singleInputLabelPositionPostLabel.Size = new Size(73, 17);
            _singleInputLabelPositionPostLabel.TabIndex = 12;
            _singleInputLabelPositionPostLabel.Text = "of input box";
            // 
            // _pairwiseInputGroupBox
            // 
            _pairwiseInputGroupBox.AutoSize = true;
            _pairwiseInputGroupBox.Controls.Add(_pairwiseAnchorTextButton);
            _pairwiseInputGroupBox.Controls.Add(_pairwiseAnchorTextFormatEditor);
            _pairwiseInputGroupBox.Dock = DockStyle.Fill;
            _pairwiseInputGroupBox.Location = new Point(3, 183);
            _pairwiseInputGroupBox.Name = "_pairwiseInputGroupBox";
            _pairwiseInputGroupBox.Size = new Size(754, 71);
            _pairwiseInputGroupBox.TabIndex = 1;
            _pairwiseInputGroupBox.TabStop = false;
            _pairwiseInputGroupBox.Text = "Pairwise Comparison Input";
            // 
            // _pairwiseAnchorTextButton
            // 
            _pairwiseAnchorTextButton.Location = new Point(6, 23);
            _pairwiseAnchorTextButton.Name = "_pairwiseAnchorTextButton";
            _pairwiseAnchorTextButton.Size = new Size(145, 25);
            _pairwiseAnchorTextButton.TabIndex = 0;
            _pairwiseAnchorTextButton.Text = "Specify Anchor Text...";
            _pairwiseAnchorTextButton.UseVisualStyleBackColor = true;
            _pairwiseAnchorTextButton.Click += PairwiseAnchorTextButton_Click;
            // 
            // _questionFormatGroupBox
            // 
            _questionFormatGroupBox.AutoSize = true;
            _questionFormatGroupBox.Controls.Add(_levelTextLabel);
            _questionFormatGroupBox.Controls.Add(_taskAlignComboBox);
            _questionFormatGroupBox.Controls.Add(_color1ColorPickerView);
            _questionFormatGroupBox.Controls.Add(_questWidthNumericTextBox);
            _questionFormatGroupBox.Controls.Add(_taskWidthNumericTextBox);
            _questionFormatGroupBox.Controls.Add(_cellPaddingNumericTextBox);
            _questionFormatGroupBox.Controls.Add(_levelBorderNumericTextBox);
            _questionFormatGroupBox.Controls.Add(_levelTextFormatEditor);
            _questionFormatGroupBox.Controls.Add(_color2ColorPickerView);
            _questionFormatGroupBox.Controls.Add(_taskAlignLabel);
            _questionFormatGroupBox.Controls.Add(_cellPaddingLabel);
            _questionFormatGroupBox.Controls.Add(_levelBorderLabel);
            _questionFormatGroupBox.Controls.Add(_questWidthLabel);
            _questionFormatGroupBox.Controls.Add(_taskWidthLabel);
            _questionFormatGroupBox.Dock = DockStyle.Fill;
            _questionFormatGroupBox.Location = new Point(3, 3);
            _questionFormatGroupBox.Name = "_questionFormatGroupBox";
            _questionFormatGroupBox.Size = new Size(754, 174);
            _questionFormatGroupBox.TabIndex = 0;
            _questionFormatGroupBox.TabStop = false;
            _questionFormatGroupBox.Text = "Question Format";
            // 
            // _levelTextLabel
            // 
            _levelTextLabel.AutoSize = true;
            _levelTextLabel.Location = new Point(195, 135);
            _levelTextLabel.Name = "_levelTextLabel";
            _levelTextLabel.Size = new Size(57, 13);
            _levelTextLabel.TabIndex = 8;
            _levelTextLabel.Text = "Level Text";
            // 
            // _taskAlignComboBox
            // 
            _taskAlignComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _taskAlignComboBox.Items.AddRange(new object[] { "", "Left", "Center", "Right" });
            _taskAlignComboBox.Location = new Point(464, 96);
            _taskAlignComboBox.Name = "_taskAlignComboBox";
            _taskAlignComboBox.Size = new Size(97, 21);
            _taskAlignComboBox.TabIndex = 13;
            // 
            // _questWidthNumericTextBox
            // 
            _questWidthNumericTextBox.Location = new Point(264, 24);
            _questWidthNumericTextBox.MaxLength = 4;
            _questWidthNumericTextBox.Name = "_questWidthNumericTextBox";
            _questWidthNumericTextBox.Size = new Size(41, 20);
            _questWidthNumericTextBox.TabIndex = 1;
            _questWidthNumericTextBox.Text = "0";
            _questWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _taskWidthNumericTextBox
            // 
            _taskWidthNumericTextBox.Location = new Point(264, 48);
            _taskWidthNumericTextBox.MaxLength = 4;
            _taskWidthNumericTextBox.Name = "_taskWidthNumericTextBox";
            _taskWidthNumericTextBox.Size = new Size(41, 20);
            _taskWidthNumericTextBox.TabIndex = 3;
            _taskWidthNumericTextBox.Text = "0";
            _taskWidthNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _cellPaddingNumericTextBox
            // 
            _cellPaddingNumericTextBox.Location = new Point(264, 72);
            _cellPaddingNumericTextBox.MaxLength = 4;
            _cellPaddingNumericTextBox.Name = "_cellPaddingNumericTextBox";
            _cellPaddingNumericTextBox.Size = new Size(41, 20);
            _cellPaddingNumericTextBox.TabIndex = 5;
            _cellPaddingNumericTextBox.Text = "0";
            _cellPaddingNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _levelBorderNumericTextBox
            // 
            _levelBorderNumericTextBox.Location = new Point(264, 96);
            _levelBorderNumericTextBox.MaxLength = 4;
            _levelBorderNumericTextBox.Name = "_levelBorderNumericTextBox";
            _levelBorderNumericTextBox.Size = new Size(41, 20);
            _levelBorderNumericTextBox.TabIndex = 7;
            _levelBorderNumericTextBox.Text = "0";
            _levelBorderNumericTextBox.TextAlign = HorizontalAlignment.Right;
            // 
            // _taskAlignLabel
            // 
            _taskAlignLabel.Location = new Point(352, 98);
            _taskAlignLabel.Name = "_taskAlignLabel";
            _taskAlignLabel.Size = new Size(105, 17);
            _taskAlignLabel.TabIndex = 12;
            _taskAlignLabel.Text = "Task Alignment";
            _taskAlignLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _cellPaddingLabel
            // 
            _cellPaddingLabel.Location = new Point(96, 75);
            _cellPaddingLabel.Name = "_cellPaddingLabel";
            _cellPaddingLabel.Size = new Size(161, 17);
            _cellPaddingLabel.TabIndex = 4;
            _cellPaddingLabel.Text = "Cell Padding (pixels)";
            _cellPaddingLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _levelBorderLabel
            // 
            _levelBorderLabel.Location = new Point(88, 99);
            _levelBorderLabel.Name = "_levelBorderLabel";
            _levelBorderLabel.Size = new Size(169, 17);
            _levelBorderLabel.TabIndex = 6;
            _levelBorderLabel.Text = "Level Border (pixels)";
            _levelBorderLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _questWidthLabel
            // 
            _questWidthLabel.Location = new Point(96, 27);
            _questWidthLabel.Name = "_questWidthLabel";
            _questWidthLabel.Size = new Size(161, 17);
            _questWidthLabel.TabIndex = 0;
            _questWidthLabel.Text = "Question Width (pixels)";
            _questWidthLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _taskWidthLabel
            // 
            _taskWidthLabel.Location = new Point(96, 51);
            _taskWidthLabel.Name = "_taskWidthLabel";
            _taskWidthLabel.Size = new Size(161, 17);
            _taskWidthLabel.TabIndex = 2;
            _taskWidthLabel.Text = "Task Width (pixels)";
            _taskWidthLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _previewButton
            // 
            _previewButton.Dock = DockStyle.Fill;
            _previewButton.Location = new Point(478, 523);
            _previewButton.Margin = new Padding(3, 3, 10, 3);
            _previewButton.Name = "_previewButton";
            _previewButton.Size = new Size(89, 25);
            _previewButton.TabIndex = 4;
            _previewButton.Text = "&Preview...";
            _previewButton.UseVisualStyleBackColor = true;
            _previewButton.Click += PreviewButton_Click;
            // 
            // _okButton
            // 
            _okButton.Dock = DockStyle.Fill;
            _okButton.Location = new Point(580, 523);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(89, 25);
            _okButton.TabIndex = 5;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;
            // 
            // _cancelButton
            // 
            _cancelButton.Dock = DockStyle.Fill;
            _cancelButton.Location = new Point(675, 523);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(89, 25);
            _cancelButton.TabIndex = 6;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += CancelButton_Click;
            // 
            // _advancedButton
            // 
            _advancedButton.Dock = DockStyle.Fill;
            _advancedButton.Location = new Point(98, 523);
            _advancedButton.Name = "_advancedButton";
            _advancedButton.Size = new Size(89, 25);
            _advancedButton.TabIndex = 2;
            _advancedButton.Text = "&Advanced...";
            _advancedButton.UseVisualStyleBackColor = true;
            _advancedButton.Click += AdvancedButton_Click;
            // 
            // _importExportDesignButton
            // 
            _importExportDesignButton.Dock = DockStyle.Fill;
            _importExportDesignButton.Location = new Point(250, 349);
            _importExportDesignButton.Name = "_importExportDesignButton";
            _importExportDesignButton.Size = new Size(138, 25);
            _importExportDesignButton.TabIndex = 5;
            _importExportDesignButton.Text = "Import / Export Design...";
            _importExportDesignButton.UseVisualStyleBackColor = true;
            _importExportDesignButton.Click += ImportExportDesignButton_Click;
            // 
            // _randomizeAttsGroupBox
            // 
            _randomizeAttsGroupBox.AutoSize = true;
            _randomizeAttsGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _designTableLayoutPanel.SetColumnSpan(_randomizeAttsGroupBox, 4);
            _randomizeAttsGroupBox.Controls.Add(_randomizeAttributesView);
            _randomizeAttsGroupBox.Dock = DockStyle.Fill;
            _randomizeAttsGroupBox.Location = new Point(3, 275);
            _randomizeAttsGroupBox.Name = "_randomizeAttsGroupBox";
            _randomizeAttsGroupBox.Padding = new Padding(7, 3, 3, 3);
            _randomizeAttsGroupBox.Size = new Size(754, 68);
            _randomizeAttsGroupBox.TabIndex = 2;
            _randomizeAttsGroupBox.TabStop = false;
            _randomizeAttsGroupBox.Text = "Randomize Attribute Position within Concepts";
            // 
            // _designSettingsGroupBox
            // 
            _designTableLayoutPanel.SetColumnSpan(_designSettingsGroupBox, 4);
            _designSettingsGroupBox.Controls.Add(_designSettingsTableLayoutPanel);
            _designSettingsGroupBox.Dock = DockStyle.Fill;
            _designSettingsGroupBox.Location = new Point(3, 3);
            _designSettingsGroupBox.Name = "_designSettingsGroupBox";
            _designSettingsGroupBox.Padding = new Padding(10, 3, 3, 3);
            _designSettingsGroupBox.Size = new Size(754, 105);
            _designSettingsGroupBox.TabIndex = 0;
            _designSettingsGroupBox.TabStop = false;
            _designSettingsGroupBox.Text = "Design Settings";
            // 
            // _designHelpLabel
            // 
            _designHelpLabel.Dock = DockStyle.Fill;
            _designHelpLabel.ForeColor = SystemColors.HotTrack;
            _designHelpLabel.Location = new Point(458, 0);
            _designHelpLabel.Name = "_designHelpLabel";
            _designHelpLabel.Padding = new Padding(5);
            _designSettingsTableLayoutPanel.SetRowSpan(_designHelpLabel, 4);
            _designHelpLabel.Size = new Size(280, 86);
            _designHelpLabel.TabIndex = 4;
            _designHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
            // 
            // _singleTasksRadioButton
            // 
            _singleTasksRadioButton.CheckAlign = ContentAlignment.MiddleRight;
            _designSettingsTableLayoutPanel.SetColumnSpan(_singleTasksRadioButton, 2);
            _singleTasksRadioButton.Dock = DockStyle.Fill;
            _singleTasksRadioButton.Location = new Point(103, 54);
            _singleTasksRadioButton.Margin = new Padding(3, 0, 40, 3);
            _singleTasksRadioButton.Name = "_singleTasksRadioButton";
            _singleTasksRadioButton.Size = new Size(212, 25);
            _singleTasksRadioButton.TabIndex = 3;
            _singleTasksRadioButton.TabStop = true;
            _singleTasksRadioButton.Text = "Single Concept Tasks";
            _singleTasksRadioButton.TextAlign = ContentAlignment.MiddleRight;
            _singleTasksRadioButton.UseVisualStyleBackColor = true;
            _singleTasksRadioButton.CheckedChanged += SingleTasksRadioButton_CheckedChanged;
            _singleTasksRadioButton.Enter += SingleTasksRadioButton_Enter;
            _singleTasksRadioButton.Leave += SingleTasksRadioButton_Leave;
            // 
            // _numTasksLabel
            // 
            _numTasksLabel.Dock = DockStyle.Fill;
            _numTasksLabel.Location = new Point(103, 0);
            _numTasksLabel.Name = "_numTasksLabel";
            _numTasksLabel.Size = new Size(194, 26);
            _numTasksLabel.TabIndex = 0;
            _numTasksLabel.Text = "Number of Tasks (Questions)";
            _numTasksLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _taskPoolMultiplierLabel
            // 
            _taskPoolMultiplierLabel.Dock = DockStyle.Fill;
            _taskPoolMultiplierLabel.Location = new Point(103, 75);
            _taskPoolMultiplierLabel.Name = "_taskPoolMultiplierLabel";
            _taskPoolMultiplierLabel.Size = new Size(194, 26);
            _taskPoolMultiplierLabel.TabIndex = 5;
            _taskPoolMultiplierLabel.Text = "Task Pool Multiplier";
            _taskPoolMultiplierLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _pairwiseTasksRadioButton
            // 
            _pairwiseTasksRadioButton.CheckAlign = ContentAlignment.MiddleRight;
            _designSettingsTableLayoutPanel.SetColumnSpan(_pairwiseTasksRadioButton, 2);
            _pairwiseTasksRadioButton.Dock = DockStyle.Fill;
            _pairwiseTasksRadioButton.Location = new Point(103, 29);
            _pairwiseTasksRadioButton.Margin = new Padding(3, 3, 40, 0);
            _pairwiseTasksRadioButton.Name = "_pairwiseTasksRadioButton";
            _pairwiseTasksRadioButton.Size = new Size(212, 25);
            _pairwiseTasksRadioButton.TabIndex = 2;
            _pairwiseTasksRadioButton.TabStop = true;
            _pairwiseTasksRadioButton.Text = "Pairwise Comparison Tasks";
            _pairwiseTasksRadioButton.TextAlign = ContentAlignment.MiddleRight;
            _pairwiseTasksRadioButton.UseVisualStyleBackColor = true;
            _pairwiseTasksRadioButton.CheckedChanged += PairwiseTasksRadioButton_CheckedChanged;
            _pairwiseTasksRadioButton.Enter += PairwiseTasksRadioButton_Enter;
            _pairwiseTasksRadioButton.Leave += PairwiseTasksRadioButton_Leave;
            // 
            // _versionPoolMultiplierLabel
            // 
            _versionPoolMultiplierLabel.Dock = DockStyle.Fill;
            _versionPoolMultiplierLabel.Location = new Point(103, 101);
            _versionPoolMultiplierLabel.Name = "_versionPoolMultiplierLabel";
            _versionPoolMultiplierLabel.Size = new Size(194, 26);
            _versionPoolMultiplierLabel.TabIndex = 7;
            _versionPoolMultiplierLabel.Text = "Version Pool Multiplier";
            _versionPoolMultiplierLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _numVersionsLabel
            // 
            _numVersionsLabel.Dock = DockStyle.Fill;
            _numVersionsLabel.Location = new Point(103, 0);
            _numVersionsLabel.Name = "_numVersionsLabel";
            _numVersionsLabel.Size = new Size(194, 26);
            _numVersionsLabel.TabIndex = 0;
            _numVersionsLabel.Text = "Number of Versions";
            _numVersionsLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _throwOutObviousTasksCheckBox
            // 
            _throwOutObviousTasksCheckBox.CheckAlign = ContentAlignment.MiddleRight;
            _advancedDesignTableLayoutPanel.SetColumnSpan(_throwOutObviousTasksCheckBox, 2);
            _throwOutObviousTasksCheckBox.Dock = DockStyle.Fill;
            _throwOutObviousTasksCheckBox.Location = new Point(103, 55);
            _throwOutObviousTasksCheckBox.Margin = new Padding(3, 3, 38, 3);
            _throwOutObviousTasksCheckBox.Name = "_throwOutObviousTasksCheckBox";
            _throwOutObviousTasksCheckBox.Size = new Size(214, 17);
            _throwOutObviousTasksCheckBox.TabIndex = 4;
            _throwOutObviousTasksCheckBox.Text = "Throw Out Obvious Tasks";
            _throwOutObviousTasksCheckBox.TextAlign = ContentAlignment.MiddleRight;
            _throwOutObviousTasksCheckBox.UseVisualStyleBackColor = true;
            _throwOutObviousTasksCheckBox.Enter += ThrowOutObviousTasksCheckBox_Enter;
            _throwOutObviousTasksCheckBox.Leave += ThrowOutObviousTasksCheckBox_Leave;
            // 
            // _versionPoolMultiplierNumericTextBox
            // 
            _versionPoolMultiplierNumericTextBox.Location = new Point(303, 104);
            _versionPoolMultiplierNumericTextBox.MaxLength = 5;
            _versionPoolMultiplierNumericTextBox.Name = "_versionPoolMultiplierNumericTextBox";
            _versionPoolMultiplierNumericTextBox.Size = new Size(49, 20);
            _versionPoolMultiplierNumericTextBox.TabIndex = 8;
            _versionPoolMultiplierNumericTextBox.Text = "0";
            _versionPoolMultiplierNumericTextBox.TextAlign = HorizontalAlignment.Right;
            _versionPoolMultiplierNumericTextBox.Enter += VersionPoolMultiplierNumericTextBox_Enter;
            _versionPoolMultiplierNumericTextBox.Leave += VersionPoolMultiplierNumericTextBox_Leave;
            // 
            // _designSeedLabel
            // 
            _designSeedLabel.Dock = DockStyle.Fill;
            _designSeedLabel.Location = new Point(103, 26);
            _designSeedLabel.Name = "_designSeedLabel";
            _designSeedLabel.Size = new Size(194, 26);
            _designSeedLabel.TabIndex = 2;
            _designSeedLabel.Text = "Design Seed";
            _designSeedLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // _taskPoolMultiplierNumericTextBox
            // 
            _taskPoolMultiplierNumericTextBox.Location = new Point(303, 78);
            _taskPoolMultiplierNumericTextBox.MaxLength = 4;
            _taskPoolMultiplierNumericTextBox.Name = "_taskPoolMultiplierNumericTextBox";
            _taskPoolMultiplierNumericTextBox.Size = new Size(49, 20);
            _taskPoolMultiplierNumericTextBox.TabIndex = 6;
            _taskPoolMultiplierNumericTextBox.Text = "0";
            _taskPoolMultiplierNumericTextBox.TextAlign = HorizontalAlignment.Right;
            _taskPoolMultiplierNumericTextBox.Enter += TaskPoolMultiplierNumericTextBox_Enter;
            _taskPoolMultiplierNumericTextBox.Leave += TaskPoolMultiplierNumericTextBox_Leave;
            // 
            // _designSeedNumericTextBox
            // 
            _designSeedNumericTextBox.Location = new Point(303, 29);
            _designSeedNumericTextBox.MaxLength = 4;
            _designSeedNumericTextBox.Name = "_designSeedNumericTextBox";
            _designSeedNumericTextBox.Size = new Size(49, 20);
            _designSeedNumericTextBox.TabIndex = 3;
            _designSeedNumericTextBox.Text = "0";
            _designSeedNumericTextBox.TextAlign = HorizontalAlignment.Right;
            _designSeedNumericTextBox.Enter += DesignSeedNumericTextBox_Enter;
            _designSeedNumericTextBox.Leave += DesignSeedNumericTextBox_Leave;
            // 
            // _numTasksNumericTextBox
            // 
            _numTasksNumericTextBox.Location = new Point(303, 3);
            _numTasksNumericTextBox.MaxLength = 3;
            _numTasksNumericTextBox.Name = "_numTasksNumericTextBox";
            _numTasksNumericTextBox.Size = new Size(49, 20);
            _numTasksNumericTextBox.TabIndex = 1;
            _numTasksNumericTextBox.Text = "0";
            _numTasksNumericTextBox.TextAlign = HorizontalAlignment.Right;
            _numTasksNumericTextBox.Enter += NumTasksNumericTextBox_EnterOrLeave;
            _numTasksNumericTextBox.Leave += NumTasksNumericTextBox_EnterOrLeave;
            // 
            // _numVersionsNumericTextBox
            // 
            _numVersionsNumericTextBox.Location = new Point(303, 3);
            _numVersionsNumericTextBox.MaxLength = 2;
            _numVersionsNumericTextBox.Name = "_numVersionsNumericTextBox";
            _numVersionsNumericTextBox.Size = new Size(49, 20);
            _numVersionsNumericTextBox.TabIndex = 1;
            _numVersionsNumericTextBox.Text = "0";
            _numVersionsNumericTextBox.TextAlign = HorizontalAlignment.Right;
            _numVersionsNumericTextBox.Enter += NumVersionsNumericTextBox_Enter;
            _numVersionsNumericTextBox.Leave += NumVersionsNumericTextBox_Leave;
            // 
            // _generateDesignButton
            // 
            _generateDesignButton.Dock = DockStyle.Fill;
            _generateDesignButton.Location = new Point(3, 349);
            _generateDesignButton.Name = "_generateDesignButton";
            _generateDesignButton.Size = new Size(122, 25);
            _generateDesignButton.TabIndex = 3;
            _generateDesignButton.Text = "Generate Design...";
            _generateDesignButton.UseVisualStyleBackColor = true;
            _generateDesignButton.Click += GenerateDesignButton_Click;
            // 
            // _testDesignButton
            // 
            _testDesignButton.Dock = DockStyle.Fill;
            _testDesignButton.Location = new Point(131, 349);
            _testDesignButton.Name = "_testDesignButton";
            _testDesignButton.Size = new Size(113, 25);
            _testDesignButton.TabIndex = 4;
            _testDesignButton.Text = "Test Design...";
            _testDesignButton.UseVisualStyleBackColor = true;
            _testDesignButton.Click += TestDesignButton_Click;
            // 
            // _skipLogicLabel
            // 
            _skipLogicLabel.Dock = DockStyle.Fill;
            _skipLogicLabel.Location = new Point(0, 0);
            _skipLogicLabel.Name = "_skipLogicLabel";
            _skipLogicLabel.Padding = new Padding(10);
            _skipLogicLabel.Size = new Size(760, 511);
            _skipLogicLabel.TabIndex = 0;
            _skipLogicLabel.Text = "Conjoint questions cannot be skipped from or skipped to directly.  However, you may create an empty Text question next to a conjoint question and skip using the Text question.";
            // 
            // _tabs
            // 
            _tableLayoutPanel.SetColumnSpan(_tabs, 6);
            _tabs.Controls.Add(_questionTextTabPage);
            _tabs.Controls.Add(_attributesTabPage);
            _tabs.Controls.Add(_formatTabPage);
            _tabs.Controls.Add(_designTabPage);
            _tabs.Controls.Add(_skipLogicTabPage);
            _tabs.Dock = DockStyle.Fill;
            _tabs.Location = new Point(3, 3);
            _tabs.Name = "_tabs";
            _tabs.SelectedIndex = 0;
            _tabs.Size = new Size(768, 514);
            _tabs.TabIndex = 0;
            _tabs.SelectedIndexChanged += Tabs_SelectedIndexChanged;
            // 
            // _questionTextTabPage
            // 
            _questionTextTabPage.Controls.Add(_questionTextTableLayoutPanel);
            _questionTextTabPage.Location = new Point(4, 22);
            _questionTextTabPage.Name = "_questionTextTabPage";
            _questionTextTabPage.Size = new Size(760, 511);
            _questionTextTabPage.TabIndex = 0;
            _questionTextTabPage.Text = "Question Text";
            // 
            // _questionTextTableLayoutPanel
            // 
            _questionTextTableLayoutPanel.ColumnCount = 1;
            _questionTextTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _questionTextTableLayoutPanel.Controls.Add(_header1FormattedTextEditor, 0, 0);
            _questionTextTableLayoutPanel.Controls.Add(_footerFormattedTextEditor, 0, 3);
            _questionTextTableLayoutPanel.Controls.Add(_header2FormattedTextEditor, 0, 1);
            _questionTextTableLayoutPanel.Controls.Add(_orTextFormattedTextEditor, 0, 2);
            _questionTextTableLayoutPanel.Dock = DockStyle.Fill;
            _questionTextTableLayoutPanel.Location = new Point(0, 0);
            _questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            _questionTextTableLayoutPanel.RowCount = 4;
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _questionTextTableLayoutPanel.Size = new Size(760, 511);
            _questionTextTableLayoutPanel.TabIndex = 4;
            // 
            // _attributesTabPage
            // 
            _attributesTabPage.Controls.Add(_attributesView);
            _attributesTabPage.Location = new Point(4, 22);
            _attributesTabPage.Name = "_attributesTabPage";
            _attributesTabPage.Size = new Size(760, 511);
            _attributesTabPage.TabIndex = 1;
            _attributesTabPage.Text = "Attributes";
            // 
            // _formatTabPage
            // 
            _formatTabPage.Controls.Add(_formatTableLayoutPanel);
            _formatTabPage.Location = new Point(4, 22);
            _formatTabPage.Name = "_formatTabPage";
            _formatTabPage.Size = new Size(760, 511);
            _formatTabPage.TabIndex = 2;
            _formatTabPage.Text = "Format";
            // 
            // _formatTableLayoutPanel
            // 
            _formatTableLayoutPanel.ColumnCount = 1;
            _formatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _formatTableLayoutPanel.Controls.Add(_questionFormatGroupBox, 0, 0);
            _formatTableLayoutPanel.Controls.Add(_pairwiseInputGroupBox, 0, 1);
            _formatTableLayoutPanel.Controls.Add(_singleInputGroupBox, 0, 2);
            _formatTableLayoutPanel.Dock = DockStyle.Fill;
            _formatTableLayoutPanel.Location = new Point(0, 0);
            _formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
            _formatTableLayoutPanel.RowCount = 4;
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle());
            _formatTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _formatTableLayoutPanel.Size = new Size(760, 511);
            _formatTableLayoutPanel.TabIndex = 3;
            // 
            // _designTabPage
            // 
            _designTabPage.Controls.Add(_designTableLayoutPanel);
            _designTabPage.Location = new Point(4, 22);
            _designTabPage.Name = "_designTabPage";
            _designTabPage.Size = new Size(760, 488);
            _designTabPage.TabIndex = 3;
            _designTabPage.Text = "Design";
            // 
            // _designTableLayoutPanel
            // 
            _designTableLayoutPanel.ColumnCount = 4;
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _designTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _designTableLayoutPanel.Controls.Add(_designSettingsGroupBox, 0, 0);
            _designTableLayoutPanel.Controls.Add(_randomizeAttsGroupBox, 0, 2);
            _designTableLayoutPanel.Controls.Add(_importExportDesignButton, 2, 3);
            _designTableLayoutPanel.Controls.Add(_generateDesignButton, 0, 3);
            _designTableLayoutPanel.Controls.Add(_testDesignButton, 1, 3);
            _designTableLayoutPanel.Controls.Add(_advancedSettingsGroupBox, 0, 1);
            _designTableLayoutPanel.Dock = DockStyle.Fill;
            _designTableLayoutPanel.Location = new Point(0, 0);
            _designTableLayoutPanel.Name = "_designTableLayoutPanel";
            _designTableLayoutPanel.RowCount = 5;
            _designTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _designTableLayoutPanel.Size = new Size(760, 488);
            _designTableLayoutPanel.TabIndex = 0;
            // 
            // _skipLogicTabPage
            // 
            _skipLogicTabPage.Controls.Add(_skipLogicLabel);
            _skipLogicTabPage.Location = new Point(4, 22);
            _skipLogicTabPage.Name = "_skipLogicTabPage";
            _skipLogicTabPage.Size = new Size(760, 511);
            _skipLogicTabPage.TabIndex = 4;
            _skipLogicTabPage.Text = "Skip Logic";
            // 
            // _noteLabel
            // 
            _noteLabel.Dock = DockStyle.Fill;
            _noteLabel.Location = new Point(193, 520);
            _noteLabel.Name = "_noteLabel";
            _noteLabel.Size = new Size(279, 31);
            _noteLabel.TabIndex = 3;
            _noteLabel.Text = "Note:  All CVA Tasks use this format.";
            _noteLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.BackColor = Color.Transparent;
            _tableLayoutPanel.ColumnCount = 6;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_renameButton, 0, 1);
            _tableLayoutPanel.Controls.Add(_tabs, 0, 0);
            _tableLayoutPanel.Controls.Add(_cancelButton, 5, 1);
            _tableLayoutPanel.Controls.Add(_okButton, 4, 1);
            _tableLayoutPanel.Controls.Add(_previewButton, 3, 1);
            _tableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
            _tableLayoutPanel.Controls.Add(_noteLabel, 2, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(5, 5);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(774, 551);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _header1FormattedTextEditor
            // 
            _header1FormattedTextEditor.Dock = DockStyle.Fill;
            _header1FormattedTextEditor.Label = "Header 1";
            _header1FormattedTextEditor.Location = new Point(3, 3);
            _header1FormattedTextEditor.Name = "_header1FormattedTextEditor";
            _header1FormattedTextEditor.Size = new Size(754, 121);
            _header1FormattedTextEditor.TabIndex = 0;
            // 
            // _footerFormattedTextEditor
            // 
            _footerFormattedTextEditor.Dock = DockStyle.Fill;
            _footerFormattedTextEditor.Label = "Footer";
            _footerFormattedTextEditor.Location = new Point(3, 384);
            _footerFormattedTextEditor.Name = "_footerFormattedTextEditor";
            _footerFormattedTextEditor.Size = new Size(754, 124);
            _footerFormattedTextEditor.TabIndex = 3;
            // 
            // _header2FormattedTextEditor
            // 
            _header2FormattedTextEditor.Dock = DockStyle.Fill;
            _header2FormattedTextEditor.Label = "Header 2";
            _header2FormattedTextEditor.Location = new Point(3, 130);
            _header2FormattedTextEditor.Name = "_header2FormattedTextEditor";
            _header2FormattedTextEditor.Size = new Size(754, 121);
            _header2FormattedTextEditor.TabIndex = 1;
            // 
            // _orTextFormattedTextEditor
            // 
            _orTextFormattedTextEditor.Dock = DockStyle.Fill;
            _orTextFormattedTextEditor.Label = "Or Text";
            _orTextFormattedTextEditor.Location = new Point(3, 257);
            _orTextFormattedTextEditor.Name = "_orTextFormattedTextEditor";
            _orTextFormattedTextEditor.Size = new Size(754, 121);
            _orTextFormattedTextEditor.TabIndex = 2;
            // 
            // _attributesView
            // 
            _attributesView.Dock = DockStyle.Fill;
            _attributesView.Location = new Point(0, 0);
            _attributesView.Name = "_attributesView";
            _attributesView.Size = new Size(760, 511);
            _attributesView.TabIndex = 0;
            // 
            // _color1ColorPickerView
            // 
            _color1ColorPickerView.AutoSize = true;
            _color1ColorPickerView.Caption = "Alternating Concept Color 1";
            _color1ColorPickerView.Color = "";
            _color1ColorPickerView.Location = new Point(344, 24);
            _color1ColorPickerView.MaximumSize = new Size(800, 32);
            _color1ColorPickerView.MinimumSize = new Size(100, 32);
            _color1ColorPickerView.Name = "_color1ColorPickerView";
            _color1ColorPickerView.Size = new Size(225, 32);
            _color1ColorPickerView.TabIndex = 10;
            // 
            // _levelTextFormatEditor
            // 
            _levelTextFormatEditor.AutoSize = true;
            _levelTextFormatEditor.Label = "Level Text";
            _levelTextFormatEditor.Location = new Point(264, 122);
            _levelTextFormatEditor.Name = "_levelTextFormatEditor";
            _levelTextFormatEditor.ShowLabel = false;
            _levelTextFormatEditor.Size = new Size(33, 33);
            _levelTextFormatEditor.TabIndex = 9;
            // 
            // _color2ColorPickerView
            // 
            _color2ColorPickerView.AutoSize = true;
            _color2ColorPickerView.Caption = "Alternating Concept Color 2";
            _color2ColorPickerView.Color = "";
            _color2ColorPickerView.Location = new Point(344, 56);
            _color2ColorPickerView.MaximumSize = new Size(800, 32);
            _color2ColorPickerView.MinimumSize = new Size(100, 32);
            _color2ColorPickerView.Name = "_color2ColorPickerView";
            _color2ColorPickerView.Size = new Size(225, 32);
            _color2ColorPickerView.TabIndex = 11;
            // 
            // _pairwiseAnchorTextFormatEditor
            // 
            _pairwiseAnchorTextFormatEditor.AutoSize = true;
            _pairwiseAnchorTextFormatEditor.Label = "Anchor Text";
            _pairwiseAnchorTextFormatEditor.Location = new Point(157, 19);
            _pairwiseAnchorTextFormatEditor.Name = "_pairwiseAnchorTextFormatEditor";
            _pairwiseAnchorTextFormatEditor.ShowLabel = false;
            _pairwiseAnchorTextFormatEditor.Size = new Size(33, 33);
            _pairwiseAnchorTextFormatEditor.TabIndex = 1;
            // 
            // _singleAnchorTextFormatEditor
            // 
            _singleAnchorTextFormatEditor.AutoSize = true;
            _singleAnchorTextFormatEditor.Label = "Anchor Text";
            _singleAnchorTextFormatEditor.Location = new Point(208, 188);
            _singleAnchorTextFormatEditor.Name = "_singleAnchorTextFormatEditor";
            _singleAnchorTextFormatEditor.ShowLabel = false;
            _singleAnchorTextFormatEditor.Size = new Size(33, 33);
            _singleAnchorTextFormatEditor.TabIndex = 15;
            // 
            // _randomizeAttributesView
            // 
            _randomizeAttributesView.Location = new Point(10, 19);
            _randomizeAttributesView.Name = "_randomizeAttributesView";
            _randomizeAttributesView.Size = new Size(305, 30);
            _randomizeAttributesView.TabIndex = 0;
            // 
            // _designSettingsTableLayoutPanel
            // 
            _designSettingsTableLayoutPanel.ColumnCount = 5;
            _designSettingsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            _designSettingsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            _designSettingsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 55F));
            _designSettingsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            _designSettingsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _designSettingsTableLayoutPanel.Controls.Add(_designHelpLabel, 4, 0);
            _designSettingsTableLayoutPanel.Controls.Add(_singleTasksRadioButton, 1, 2);
            _designSettingsTableLayoutPanel.Controls.Add(_numTasksNumericTextBox, 2, 0);
            _designSettingsTableLayoutPanel.Controls.Add(_numTasksLabel, 1, 0);
            _designSettingsTableLayoutPanel.Controls.Add(_pairwiseTasksRadioButton, 1, 1);
            _designSettingsTableLayoutPanel.Dock = DockStyle.Fill;
            _designSettingsTableLayoutPanel.Location = new Point(10, 16);
            _designSettingsTableLayoutPanel.Name = "_designSettingsTableLayoutPanel";
            _designSettingsTableLayoutPanel.RowCount = 4;
            _designSettingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designSettingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designSettingsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _designSettingsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _designSettingsTableLayoutPanel.Size = new Size(741, 86);
            _designSettingsTableLayoutPanel.TabIndex = 0;
            // 
            // _advancedSettingsGroupBox
            // 
            _designTableLayoutPanel.SetColumnSpan(_advancedSettingsGroupBox, 4);
            _advancedSettingsGroupBox.Controls.Add(_advancedDesignTableLayoutPanel);
            _advancedSettingsGroupBox.Dock = DockStyle.Fill;
            _advancedSettingsGroupBox.Location = new Point(3, 114);
            _advancedSettingsGroupBox.Name = "_advancedSettingsGroupBox";
            _advancedSettingsGroupBox.Padding = new Padding(10, 3, 3, 3);
            _advancedSettingsGroupBox.Size = new Size(754, 155);
            _advancedSettingsGroupBox.TabIndex = 1;
            _advancedSettingsGroupBox.TabStop = false;
            _advancedSettingsGroupBox.Text = "Advanced Design Settings";
            // 
            // _advancedDesignTableLayoutPanel
            // 
            _advancedDesignTableLayoutPanel.AutoSize = true;
            _advancedDesignTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _advancedDesignTableLayoutPanel.ColumnCount = 5;
            _advancedDesignTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            _advancedDesignTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            _advancedDesignTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 55F));
            _advancedDesignTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            _advancedDesignTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _advancedDesignTableLayoutPanel.Controls.Add(_advancedDesignHelpLabel, 4, 0);
            _advancedDesignTableLayoutPanel.Controls.Add(_versionPoolMultiplierNumericTextBox, 2, 4);
            _advancedDesignTableLayoutPanel.Controls.Add(_versionPoolMultiplierLabel, 1, 4);
            _advancedDesignTableLayoutPanel.Controls.Add(_taskPoolMultiplierLabel, 1, 3);
            _advancedDesignTableLayoutPanel.Controls.Add(_numVersionsLabel, 1, 0);
            _advancedDesignTableLayoutPanel.Controls.Add(_taskPoolMultiplierNumericTextBox, 2, 3);
            _advancedDesignTableLayoutPanel.Controls.Add(_numVersionsNumericTextBox, 2, 0);
            _advancedDesignTableLayoutPanel.Controls.Add(_throwOutObviousTasksCheckBox, 1, 2);
            _advancedDesignTableLayoutPanel.Controls.Add(_designSeedNumericTextBox, 2, 1);
            _advancedDesignTableLayoutPanel.Controls.Add(_designSeedLabel, 1, 1);
            _advancedDesignTableLayoutPanel.Dock = DockStyle.Fill;
            _advancedDesignTableLayoutPanel.Location = new Point(10, 16);
            _advancedDesignTableLayoutPanel.Name = "_advancedDesignTableLayoutPanel";
            _advancedDesignTableLayoutPanel.RowCount = 6;
            _advancedDesignTableLayoutPanel.RowStyles.Add(new RowStyle());
            _advancedDesignTableLayoutPanel.RowStyles.Add(new RowStyle());
            _advancedDesignTableLayoutPanel.RowStyles.Add(new RowStyle());
            _advancedDesignTableLayoutPanel.RowStyles.Add(new RowStyle());
            _advancedDesignTableLayoutPanel.RowStyles.Add(new RowStyle());
            _advancedDesignTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _advancedDesignTableLayoutPanel.Size = new Size(741, 136);
            _advancedDesignTableLayoutPanel.TabIndex = 0;
            // 
            // _advancedDesignHelpLabel
            // 
            _advancedDesignHelpLabel.AutoSize = true;
            _advancedDesignHelpLabel.Dock = DockStyle.Fill;
            _advancedDesignHelpLabel.ForeColor = SystemColors.HotTrack;
            _advancedDesignHelpLabel.Location = new Point(458, 0);
            _advancedDesignHelpLabel.Name = "_advancedDesignHelpLabel";
            _advancedDesignHelpLabel.Padding = new Padding(5);
            _advancedDesignTableLayoutPanel.SetRowSpan(_advancedDesignHelpLabel, 5);
            _advancedDesignHelpLabel.Size = new Size(280, 127);
            _advancedDesignHelpLabel.TabIndex = 9;
            _advancedDesignHelpLabel.Text = "Help for settings will be displayed here as the settings are selected.";
            // 
            // CvaAuthoringSettingsForm
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(784, 561);
            ControlBox = false;
            Controls.Add(_tableLayoutPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(800, 600);
            Name = "CvaAuthoringSettingsForm";
            Padding = new Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "CVA Exercise Settings";
            HelpRequested += CvaAuthoringSettingsForm_HelpRequested;

            _singleInputGroupBox.ResumeLayout(false);
            _singleInputGroupBox.PerformLayout();
            _pairwiseInputGroupBox.ResumeLayout(false);
            _pairwiseInputGroupBox.PerformLayout();
            _questionFormatGroupBox.ResumeLayout(false);
            _questionFormatGroupBox.PerformLayout();
            _randomizeAttsGroupBox.ResumeLayout(false);
            _designSettingsGroupBox.ResumeLayout(false);
            _tabs.ResumeLayout(false);
            _questionTextTabPage.ResumeLayout(false);
            _questionTextTableLayoutPanel.ResumeLayout(false);
            _attributesTabPage.ResumeLayout(false);
            _formatTabPage.ResumeLayout(false);
            _formatTableLayoutPanel.ResumeLayout(false);
            _formatTableLayoutPanel.PerformLayout();
            _designTabPage.ResumeLayout(false);
            _designTableLayoutPanel.ResumeLayout(false);
            _designTableLayoutPanel.PerformLayout();
            _skipLogicTabPage.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            _designSettingsTableLayoutPanel.ResumeLayout(false);
            _designSettingsTableLayoutPanel.PerformLayout();
            _advancedSettingsGroupBox.ResumeLayout(false);
            _advancedSettingsGroupBox.PerformLayout();
            _advancedDesignTableLayoutPanel.ResumeLayout(false);
            _advancedDesignTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
