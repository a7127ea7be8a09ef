/*
 * Backs the dialog that edits one MaxDiff exercise across its question text, label text, items,
 * format, design and skip-logic tabs. The constructor builds the controls and pairs each
 * question-style picture with a display label. Initialize must run before Verify: it stores the
 * exercise and the project's list and CalvaVel managers, reads the license item limit and picks
 * the starting tab. Verify checks fields in a fixed order, items first, then format, then design,
 * then a cross-field rule. On the first failure it brings that field's tab forward, focuses the
 * field where it can, and returns false.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;
using Panel = System.Windows.Forms.Panel;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// The MaxDiffExerciseForm class.
/// </summary>
/// <seealso cref="Form" />
/// <seealso cref="IPreviewableForm" />
public partial class MaxDiffExerciseForm : Form, IPreviewableForm
{
    // Tab indices
    private const int QuestionTextTab = 0;
    /// <summary>
    /// Indices assigned to _tabControl.SelectedIndex so the tab holding a failing field comes to
    /// the front, and accepted as the defaultTab argument of Initialize; each value must match the
    /// position of its page in _tabControl.
    /// </summary>
    private const int MaxDiffTextTab = 1;
    private const int ItemsTab = 2;
    private const int FormatTab = 3;
    private const int DesignTab = 4;
    private const int SkipLogicTab = 5;

    // Constructed list design type combo box indices (for cboConstructedDesignGenerated)
    private const int PregeneratedDesignIndex = 0;
    /// <summary>
    /// Verify compares cboConstructedDesignGenerated.SelectedIndex with this index; for a
    /// constructed list it then bounds the item count by the parent list's size instead of
    /// NumberOfItems.
    /// </summary>
    private const int OnTheFlyDesignIndex = 1;

    // Item order combo box indices (for cboOnTheFlyItemOrder)
    private const int RandomItemOrderIndex = 0;
    /// <summary>
    /// Position of the list-order entry in cboOnTheFlyItemOrder, next to the random-order entry at
    /// index 0.
    /// </summary>
    private const int ListOrderItemSortIndex = 1;

    // Tab help IDs
    private const string QuestionTextTabHelpId = "maxdiff-question-and-label-text";
    /// <summary>
    /// Carries the same topic as QuestionTextTabHelpId, so the question text tab and the label text
    /// tab open the same help page.
    /// </summary>
    private const string MaxDiffTextTabHelpId = "maxdiff-question-and-label-text";
    private const string ItemsTabHelpId = "maxdiff-list-of-items";
    private const string FormatTabHelpId = "maxdiff-format";
    private const string DesignTabHelpId = "maxdiff-designing-study";
    private const string SkipLogicTabHelpId = "no-skips-permitted";

    // Dynamic help — shown in the default help panel as settings are selected
    private const string DefaultHelpText = "Help for Design Settings will be displayed here as the settings are selected.";
    /// <summary>
    /// Plain-text help strings; paragraphs are split with \r\n\r\n so they wrap as separate blocks
    /// in a multi-line label.
    /// </summary>
    private const string DesignGeneratedHelpText = "Pre-Generated: The combinations of items to show respondents in the MaxDiff questions are generated prior to fielding the study. Each respondent must use a MaxDiff item list of the same length to use this option.\r\n\r\nOn-The-Fly: The combinations of items to show respondents in the MaxDiff questions are generated at the moment the respondent takes the survey. Each respondent’s list length can vary. The typical use is Relevant Items MaxDiff, where respondents see the subset of items that are relevant or important to them, as established via earlier questions in the survey.";
    private const string AllowLackingConnectivityHelpText = "Check this only if you plan to use a very sparse plan (few questions compared to items in the study) per version, not supporting individual-level estimation. If your design lacks within-version connectivity, some items will not be either directly or indirectly compared within respondents and you should estimate scores using a pooled respondent approach such as aggregate logit or latent class MNL.";
    private const string DesignSeedHelpText = "This random seed is used for determining the starting point for the design algorithm. Different random seeds will yield different designs, all having approximately the same overall design efficiency.  You can try different starting seeds to see if you obtain slightly better designs.";
    private const string ItemsPerSetHelpText = "This field determines how many items appear in each MaxDiff question. We generally recommend around 5 or fewer, depending on the length and complexity of the item text, and to show less than half of your total items per question.";
    private const string NumIterationsHelpText = "This field shows how many times the designer tries to find an efficient plan, where each attempt uses a different random starting point.  Increasing the number of iterations can sometimes lead to small improvements in the design.";
    /// <summary>
    /// Worked example of the rule in this text: with K = 20 items and k = 5 items per set, 3K/k =
    /// 12 and 5K/k = 20, so 12 to 20 questions per respondent are suggested.
    /// </summary>
    private const string NumSetsHelpText = "We recommend asking enough questions so that each item appears from three to five times for each respondent.  The suggested number of questions therefore is from 3K/k to 5K/k, where K is the total number of items and k is the number of items shown per set.";
    private const string NumVersionsHelpText = "For computerized interviewing we suggest from 300 to 999 versions.  For paper questionnaires, you’ll probably want to use eight or fewer.  Having many versions decreases order and context effects and can lead to gains in design efficiency.";
    /// <summary>
    /// Worded for the constructed-list case, where list length can vary per respondent; it pairs
    /// with the on-the-fly sets-per-respondent field.
    /// </summary>
    private const string MaxNumSetsHelpText = "This field determines the maximum number of MaxDiff questions to ask per respondent. Because you have selected a constructed list for the MaxDiff items that can vary in length, you should specify a maximum number of questions to accommodate respondents receiving a large number of items on their constructed lists such that each item appears about 3 to 5 times for such respondents.";
    private const string MaxAppearancesHelpText = "Once we've shown each item at least this number of times (we recommend 5) across MaxDiff questions for a respondent, no more MaxDiff questions will be asked of this respondent because we have already obtained enough information for highly stable individual-level score estimation. Thus, a respondent with a relatively short constructed list of MaxDiff items may see fewer MaxDiff questions because we've achieved enough information.";

    // instance
    private int _maximumItems;
    /// <summary>
    /// Exercise being edited. Verify writes DesignParams.ShowAdvanced on it directly when an
    /// advanced design field fails, so it holds a live object and not a copy of the settings.
    /// </summary>
    private MaxDiffExercise _exercise;
    private ILighthouseProject _lighthouseProject;
    /// <summary>
    /// Taken from the project in Initialize; Verify calls GetParentListByNameOrDefault on it, so
    /// Verify fails with a null reference if Initialize was not called first.
    /// </summary>
    private IListManager _listManager;
    private ICalvaVelManager _calvaVelManager;
    /// <summary>
    /// Passed through Initialize, where it defaults to -1 when the caller gives no value.
    /// </summary>
    private int _preferredQIdx;

    private bool _previousIsPredefined;
    private MaxDiffDesignGenerationType _previousGenerationType;
    private int? _setListLengthArgument;
    private bool _ignoreEvents;
    /// <summary>
    /// Starts false and is not set anywhere in this class body.
    /// </summary>
    private bool _listChangeDeletesProhibitions = false;

    // controls
    private System.ComponentModel.IContainer components;
    private ToolTip _toolTip;
    private Button _advancedButton;
    private Button _renameButton;
    private FormattedTextEditorControl _header1FormattedTextEditorControl;
    private FormattedTextEditorControl _header2FormattedTextEditorControl;
    private FormattedTextEditorControl _footerFormattedTextEditorControl;
    private FormattedTextEditorControl _bestLabelFormattedTextEditorControl;
    private FormattedTextEditorControl _worstLabelFormattedTextEditorControl;
    private FormattedTextEditorControl _itemsHeaderLabelFormattedTextEditorControl;
    private MiniFormattedTextEditorControl _itemFormatMiniFormattedTextEditorControl;
    private GroupBox _itemFormatGroupBox;
    private QuestionListUserControl _itemsQuestionListUserControl;
    private ColorPickerView _bestBGColorPickerView;
    private ColorPickerView _worstBgColorPickerView;
    private ColorPickerView _altColor1ColorPickerView;
    private ColorPickerView _altColor2ColorPickerView;
    private GroupBox _questionColorsGroupBox;
    private NumericTextBox _questionWidthNumericTextBox;
    private ComboBox _taskAlignComboBox;
    private NumericTextBox _itemsColWidthNumericTextBox;
    private NumericTextBox _taskBorderNumericTextBox;
    private NumericTextBox _taskWidthNumericTextBox;
    private NumericTextBox _cellPaddingNumericTextBox;
    private Label _cellPaddingLabel;
    private Label _taskWidthLabel;
    private Label _questionWidthLabel;
    private Label _itemsColWidthLabel;
    private Label _taskAlignLabel;
    private Label _taskBorderLabel;
    private GroupBox _questionFormatGroupBox;
    /// <summary>
    /// Eight best-and-worst style pictures and three best-only style pictures; the constructor
    /// pairs each with a label, and the number in each name matches its position in its list.
    /// </summary>
    private PictureBox _picMaxDiffBestAndWorstStyle_0;
    private PictureBox _picMaxDiffBestAndWorstStyle_7;
    private PictureBox _picMaxDiffBestAndWorstStyle_6;
    private PictureBox _picMaxDiffBestAndWorstStyle_5;
    private PictureBox _picMaxDiffBestAndWorstStyle_4;
    private PictureBox _picMaxDiffBestAndWorstStyle_3;
    private PictureBox _picMaxDiffBestAndWorstStyle_2;
    private PictureBox _picMaxDiffBestAndWorstStyle_1;
    private PictureBox _picMaxDiffBestOnlyStyle_2;
    private PictureBox _picMaxDiffBestOnlyStyle_1;
    private PictureBox _picMaxDiffBestOnlyStyle_0;
    private RadioButton _askBestOnlyRadioButton;
    private RadioButton _askBestAndWorstRadioButton;
    private ComboBox _questionStyleComboBox;
    private GroupBox _questionStyleGroupBox;
    private Label lblDesignHelp;
    private LinkLabel lnkItemOrderHelp;
    private Panel panelDynamicDefaultHelpPanel;
    private LinkLabel lnkDynamicDefaultHelp;
    private Label lblDynamicDefaultHelpCapiWarning;
    private PictureBox picDynamicDefaultHelpCapiWarning;
    private Label lblDynamicDefaultHelpHostingWarning;
    private PictureBox picDynamicDefaultHelpHostingWarning;
    private GroupBox _designHelpGroupBox;
    private Button cmdTestDesign;
    private Button cmdExportDesign;
    private Button cmdImportDesign;
    private Label Line4;
    private Label Line3;
    private Label Line2;
    private Label Line1;
    private Label lblImportExportHelp;
    private Label lblImportNote;
    private GroupBox _importDesignGroupBox;
    private Button cmdGenerateDesign;
    private Button cmdPredefinedShowAdvanced;
    private CheckBox chkPredefinedAllowLackingConnectivity;
    private Button cmdPredefinedProhibitions;
    private NumericTextBox ctlPredefinedNumItems;
    private NumericTextBox ctlPredefinedNumItemsPerSet;
    private NumericTextBox ctlPredefinedNumSetsPerRespondent;
    private NumericTextBox ctlPredefinedNumVersions;
    private NumericTextBox ctlPredefinedNumIterations;
    private NumericTextBox ctlPredefinedDesignSeed;
    private Label lblPredefinedProhibitions;
    private Label lblPredefinedNumIterations;
    private Label lblPredefinedDesignSeed;
    private Label lblPredefinedNumVersions;
    private Label lblPredefinedNumSetsPerResp;
    private Label lblPredefinedNumItemsPerSet;
    private Label lblPredefinedNumItems;
    private GroupBox _designSettingsGroupBox;
    /// <summary>
    /// Switches between the predefined page and the constructed page; constructedMultiPanel inside
    /// the constructed page switches again between pregenerated and on-the-fly settings.
    /// </summary>
    private MultiPanel predefinedOrConstructedMultiPanel;
    private MultiPanelPage predefinedPanel;
    private Panel predefinedAdvancedPanel;
    private MultiPanelPage constructedPanel;
    private Label lblConstructedDesignGenerated;
    private ComboBox cboConstructedDesignGenerated;
    private MultiPanel constructedMultiPanel;
    private MultiPanelPage pregeneratedPanel;
    private Label lblPregeneratedNumItems;
    private NumericTextBox ctlPregeneratedNumItems;
    private Label lblPregeneratedItemsPerSet;
    private NumericTextBox ctlPregeneratedItemsPerSet;
    private Label lblPregeneratedSetsPerRespondent;
    private NumericTextBox ctlPregeneratedSetsPerRespondent;
    private Button cmdPregeneratedShowAdvanced;
    private Panel pregeneratedAdvancedPanel;
    private Label lblPregeneratedVersions;
    private NumericTextBox ctlPregeneratedVersions;
    private Label lblPregeneratedIterations;
    private NumericTextBox ctlPregeneratedIterations;
    private Label lblPregeneratedDesignSeed;
    private NumericTextBox ctlPregeneratedDesignSeed;
    private CheckBox chkPregeneratedAllowLackingConnectivity;
    private MultiPanelPage onTheFlyPanel;
    private Label lblOnTheFlyItemsPerSet;
    private NumericTextBox ctlOnTheFlyItemsPerSet;
    private Label lblOnTheFlySetsPerRespondent;
    private NumericTextBox ctlOnTheFlySetsPerRespondent;
    private Button cmdOnTheFlyShowAdvanced;
    private Panel onTheFlyAdvancedPanel;
    private Label lblOnTheFlyMaxAppearances;
    private NumericTextBox ctlOnTheFlyMaxAppearances;
    private CheckBox chkOnTheFlyAllowLackingConnectivity;
    private Button cmdOnTheFlyProhibitions;
    private Label lblOnTheFlyProhibitions;
    private Label _skipLogicLabel;
    private Button _cancelButton;
    private Button _okButton;
    private Button _previewButton;
    private TabPage _questionTextTabPage;
    private TabPage _labelTextTabPage;
    private TabPage _itemsTabPage;
    private TabPage _formatTabPage;
    private TabPage _designTabPage;
    private TabPage _skipLogicTabPage;
    private TabControl _tabControl;
    private Label _noteLabel;
    private GroupBox _dualResponseAnchoringGroupBox;
    private CheckBox _useDualResponseAnchoringCheckBox;
    private Button _dualResponseAnchoringSettingsButton;
    private GroupBox _directBinaryAnchoringGroupBox;
    private Label _directBinaryAnchoringLabel;
    private LinkLabel _helpAnchoredScalingLinkLabel;
    private Label lblOnTheFlyItemOrder;
    private ComboBox cboOnTheFlyItemOrder;
    private TableLayoutPanel _mainTableLayoutPanel;
    private TableLayoutPanel _questionTextTableLayoutPanel;
    private TableLayoutPanel _labelTextTableLayoutPanel;
    private TableLayoutPanel _itemsTableLayoutPanel;
    private TableLayoutPanel _formatTableLayoutPanel;
    private TableLayoutPanel _directBinaryAnchoringTableLayoutPanel;
    private TableLayoutPanel _questionFormatTableLayoutPanel;
    private TableLayoutPanel _designTableLayoutPanel;

    /// <summary>
    /// Initializes a new instance of the <see cref="MaxDiffExerciseForm" /> class.
    /// </summary>
    public MaxDiffExerciseForm()
    {
        // InitializeComponent has to run first because the picture lists below hold references to
        // controls it creates.
        InitializeComponent();
        // In the designer the constructor stops here, so the picture lists stay empty.
        if (DesignMode)
        {
            return;
        }
        // Each label gives the column order of one best-only layout, and the list order matches
        // the numeric suffix of the picture fields (0, 1, 2).
        bestOnlyPictures.Add(new("Best - Items", _picMaxDiffBestOnlyStyle_0));
        bestOnlyPictures.Add(new("Items - Best", _picMaxDiffBestOnlyStyle_1));
        bestOnlyPictures.Add(new("Items - Best (Stacked)", _picMaxDiffBestOnlyStyle_2));

        // Eight best-and-worst layouts: each of the two "Best before Worst" and "Worst before
        // Best" orders appears with items first, in the middle, last and stacked, so the list
        // indices run 0 to 7 in step with the field suffixes.
        bestWorstPictures.Add(new("Best - Items - Worst", _picMaxDiffBestAndWorstStyle_0));
        bestWorstPictures.Add(new("Best - Worst - Items", _picMaxDiffBestAndWorstStyle_1));
        bestWorstPictures.Add(new("Items - Best - Worst", _picMaxDiffBestAndWorstStyle_2));
        bestWorstPictures.Add(new("Items - Best - Worst (Stacked)", _picMaxDiffBestAndWorstStyle_3));
        bestWorstPictures.Add(new("Worst - Items - Best", _picMaxDiffBestAndWorstStyle_4));
        bestWorstPictures.Add(new("Worst - Best - Items", _picMaxDiffBestAndWorstStyle_5));
        bestWorstPictures.Add(new("Items - Worst - Best", _picMaxDiffBestAndWorstStyle_6));
        bestWorstPictures.Add(new("Items - Worst - Best (Stacked)", _picMaxDiffBestAndWorstStyle_7));
    }

    /// <summary>
    /// Initializes the form with the MaxDiff object and other specific members.
    /// </summary>
    /// <param name="exercise">The exercise.</param>
    /// <param name="lighthouseProject">The Lighthouse project.</param>
    /// <param name="preferredQIdx">The Preferred QIdx.</param>
    /// <param name="defaultTab">The default tab.</param>
    public void Initialize(MaxDiffExercise exercise, ILighthouseProject lighthouseProject, int preferredQIdx = -1, int defaultTab = QuestionTextTab)
    {
        // Reads the limit through the application singleton's license manager before any other
        // field is set.
        _maximumItems = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(
            LicenseManager.ProductCode.MaxDiff,
            LicenseManager.LicenseComponent.General);
        _exercise = exercise;
        _lighthouseProject = lighthouseProject;
        // Both managers come from the same project object, so a different project passed later
        // replaces all three references together.
        _listManager = _lighthouseProject.ListManager;
        _calvaVelManager = _lighthouseProject.CalvaVelManager;
        _preferredQIdx = preferredQIdx;

        // defaultTab is used as given with no range check; callers pass one of the tab index
        // constants, with QuestionTextTab (0) as the default.
        _tabControl.SelectedIndex = defaultTab;

    }

    /// <summary>
    /// Checks the and fixes the generation type.
    /// </summary>
    private void CheckAndFixGenerationType()
    {
        // On-the-fly generation is kept only for lists that are not PredefinedList. For example, a
        // PredefinedList with OnTheFly becomes Pregenerated, while a ConstructedList keeps
        // whatever type it had, and a predefined list already set to Pregenerated is left
        // unchanged.
        if (_itemsQuestionListUserControl.List is PredefinedList && _exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.OnTheFly)
        {
            _exercise.DesignParams.GenerationType = MaxDiffDesignGenerationType.Pregenerated;
        }
    }

    /// <summary>
    /// The best worst pictures
    /// </summary>
    private readonly List<(string label, PictureBox image)> bestWorstPictures = new();

    /// <summary>
    /// The best only pictures
    /// </summary>
    private readonly List<(string label, PictureBox image)> bestOnlyPictures = new();



    /// <summary>
    /// Verifies this instance.
    /// </summary>
    /// <returns>A value indicating whether the data are valid.</returns>
    public bool Verify()
    {
        // Inclusive check that items per set lies between 2 and an upper bound. The bound is
        // NumberOfItems, except for a constructed list using the on-the-fly design, where it is
        // the size of the parent list. For example, with a parent list of 12 items, 12 passes and
        // 13 fails.
        bool VerifyItemsPerSet()
        {
            var maxItemsPerSet = NumberOfItems;
            if (_itemsQuestionListUserControl.List is ConstructedList constructedList && cboConstructedDesignGenerated.SelectedIndex == OnTheFlyDesignIndex)
            {
                //Verify against the min possible number of items in a constructed list.
                maxItemsPerSet = _listManager.GetParentListByNameOrDefault(constructedList.Parent).Count;
            }

            // On failure the design tab is selected before focusing, since Focus cannot reach a
            // control on a hidden tab page.
            if (!ItemsPerSetControl.VerifyBetween(ItemsPerSetLabel.Text, 2, maxItemsPerSet))
            {
                _tabControl.SelectedIndex = DesignTab;
                ItemsPerSetControl.Focus();
                return false;
            }

            return true;
        }

        // Requires at least one set. An empty field gets its own message here with the same
        // wording as the numeric check, so a blank entry is rejected with that text instead of
        // being passed to VerifyGreaterThanOrEqual.
        bool VerifySets()
        {
            if(!string.IsNullOrEmpty(SetsControl.Text))
            {
                if(!SetsControl.VerifyGreaterThanOrEqual(SetsLabel.Text, 1))
                {
                    _tabControl.SelectedIndex = DesignTab;
                    SetsControl.Focus();
                    return false;
                }
            }
            else
            {
                _tabControl.SelectedIndex = DesignTab;
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The value for \"{SetsLabel.Text}\" must be greater than or equal to 1.");
                SetsControl.Focus();
                return false;
            }
            return true;
        }

        // An empty versions field passes; only non-empty, non-numeric text fails. On failure
        // ShowAdvanced is set on the exercise and RefreshDesignTab is called before focusing, so
        // the design tab is redrawn with the advanced settings flag on; this change stays on the
        // exercise even though verification returns false.
        bool VerifyVersions()
        {
            if (VersionsControl.Text != "" && !VersionsControl.VerifyIsNumeric(VersionsLabel.Text))
            {
                _tabControl.SelectedIndex = DesignTab;
                _exercise.DesignParams.ShowAdvanced = true;
                RefreshDesignTab();
                VersionsControl.Focus();
                return false;
            }
            return true;
        }

        // Same rule as the versions check, applied to the iterations field: empty passes,
        // non-numeric text fails and turns ShowAdvanced on.
        bool VerifyIterations()
        {
            if (IterationsControl.Text != "" && !IterationsControl.VerifyIsNumeric(IterationsLabel.Text))
            {
                _tabControl.SelectedIndex = DesignTab;
                _exercise.DesignParams.ShowAdvanced = true;
                RefreshDesignTab();
                IterationsControl.Focus();
                return false;
            }
            return true;
        }

        // Same rule again for the design seed; any numeric value passes, with no range applied
        // here.
        bool VerifySeed()
        {
            if (SeedControl.Text != "" && !SeedControl.VerifyIsNumeric(SeedLabel.Text))
            {
                _tabControl.SelectedIndex = DesignTab;
                _exercise.DesignParams.ShowAdvanced = true;
                RefreshDesignTab();
                SeedControl.Focus();
                return false;
            }
            return true;
        }

        // The items list is checked first, so an invalid list is reported before any format or
        // design field.
        if (!_itemsQuestionListUserControl.Verify())
        {
            _tabControl.SelectedIndex = ItemsTab;
            _itemsQuestionListUserControl.Focus();
            return false;
        }

        // Repeats the item-count rule from VerifyItemsPerSet: with an on-the-fly constructed list,
        // the size of the parent list stands in for the item count.
        var minNumberOfItems = NumberOfItems;
        if (_itemsQuestionListUserControl.List is ConstructedList constructedList && cboConstructedDesignGenerated.SelectedIndex == OnTheFlyDesignIndex)
        {
            //Verify against the min possible number of items in a constructed list.
            minNumberOfItems = _listManager.GetParentListByNameOrDefault(constructedList.Parent).Count;
        }

        // Only an item count of exactly zero is rejected here; smaller non-zero counts are left to
        // the items-per-set bound checked later.
        if (minNumberOfItems == 0)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("Not enough items have been specified.  Please enter a minimum of 3 items.");
            _tabControl.SelectedIndex = ItemsTab;
            _itemsQuestionListUserControl.Focus();

            return false;
        }

        // Format fields are checked in tab order: question width, task border, task width, items
        // column width and cell padding. Each is a numeric check, and a failure selects the format
        // tab.
        if (!_questionWidthNumericTextBox.VerifyIsNumeric(_questionWidthLabel.Text))
        {
            _tabControl.SelectedIndex = FormatTab;
            _questionWidthNumericTextBox.Focus();
            return false;
        }

        if (!_taskBorderNumericTextBox.VerifyIsNumeric(_taskBorderLabel.Text))
        {
            _tabControl.SelectedIndex = FormatTab;
            _taskBorderNumericTextBox.Focus();
            return false;
        }

        if (!_taskWidthNumericTextBox.VerifyIsNumeric(_taskWidthLabel.Text))
        {
            _tabControl.SelectedIndex = FormatTab;
            _taskWidthNumericTextBox.Focus();
            return false;
        }

        // The items column width is the only format field with a range, 0 to 100 inclusive.
        if (!_itemsColWidthNumericTextBox.VerifyBetween(_itemsColWidthLabel.Text, 0, 100))
        {
            _tabControl.SelectedIndex = FormatTab;
            _itemsColWidthNumericTextBox.Focus();
            return false;
        }

        if (!_cellPaddingNumericTextBox.VerifyIsNumeric(_cellPaddingLabel.Text))
        {
            _tabControl.SelectedIndex = FormatTab;
            _cellPaddingNumericTextBox.Focus();
            return false;
        }

        // The predefined branch runs all five design checks, and also allows an empty
        // number-of-items field, which fails only when it holds non-numeric text.
        if (IsPredefined)
        {
            if (NumberOfItemsControl.Text != "" && !NumberOfItemsControl.VerifyIsNumeric(lblPredefinedNumItems.Text))
            {
                _tabControl.SelectedIndex = DesignTab;
                NumberOfItemsControl.Focus();
                return false;
            }

            if (!VerifyItemsPerSet())
            {
                return false;
            }

            if (!VerifySets())
            {
                return false;
            }

            if (!VerifyVersions())
            {
                return false;
            }

            if (!VerifyIterations())
            {
                return false;
            }

            if (!VerifySeed())
            {
                return false;
            }
        }
        else
        {
            // Branches on the generation type stored in the exercise's design parameters rather
            // than on the combo box, so the stored value decides which fields are checked. Any
            // type other than the two cases below skips the design field checks entirely.
            switch (_exercise.DesignParams.GenerationType)
            {
                // Pregenerated runs the same five design checks as the predefined branch.
                case MaxDiffDesignGenerationType.Pregenerated:
                    if (!VerifyItemsPerSet())
                    {
                        return false;
                    }

                    if (!VerifySets())
                    {
                        return false;
                    }

                    if (!VerifyVersions())
                    {
                        return false;
                    }

                    if (!VerifyIterations())
                    {
                        return false;
                    }

                    if (!VerifySeed())
                    {
                        return false;
                    }

                    break;
                // On-the-fly skips the versions, iterations and seed checks and adds a check on
                // the maximum item appearances instead.
                case MaxDiffDesignGenerationType.OnTheFly:
                    if (!VerifyItemsPerSet())
                    {
                        return false;
                    }

                    if (!VerifySets())
                    {
                        return false;
                    }

                    // Requires strictly more than zero appearances: 0 fails and 1 passes.
                    if (!ctlOnTheFlyMaxAppearances.VerifyGreaterThan(lblOnTheFlyMaxAppearances.Text, 0))
                    {
                        _tabControl.SelectedIndex = DesignTab;
                        ctlOnTheFlyMaxAppearances.Focus();
                        return false;
                    }
                    break;
            }
        }

        // Cross-field rule that runs only when items per set has text. With exactly 2 items per
        // set, picking the best item already leaves the other as the worst, so Ask Best and Worst
        // is rejected and the format tab is selected.
        if (ItemsPerSetControl.Text != "" &&
            ItemsPerSet == 2 && _askBestAndWorstRadioButton.Checked)
        {
            _tabControl.SelectedIndex = FormatTab;
            LighthouseApplicationSingleton.Instance.DialogService.Present($"When showing only 2 items per set the \"{_questionStyleGroupBox.Text}\" should be set to Ask Best Only.");
            _askBestAndWorstRadioButton.Focus();
            return false;
        }

        // Runs last, after every field check has passed; on failure it selects the design tab
        // without focusing a control.
        if (!DesignCheck())
        {
            _tabControl.SelectedIndex = DesignTab;
            return false;
        }

        // Reached only when every check above has passed.
        return true;
    }
}
