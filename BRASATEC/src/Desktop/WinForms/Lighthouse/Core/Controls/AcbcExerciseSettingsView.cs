/*
 * Edits the settings of one ACBC exercise across several tabs (attributes, pricing, prohibitions,
 * design, conditional display, merged rows) and writes them back into that exercise. Initialize
 * has to run first: it stores the exercise and project, sets up the controls, caches each
 * attribute's level prices and loads every tab from the exercise. Save reads the controls back
 * into the exercise's design parameters, test-design settings, colors and must-have labels, then
 * rebuilds the exercise's question list. The exercise, its managers and the combo-selection lists
 * are state shared by the loading and saving steps, so Save depends on fields Initialize has set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using DataGridView = BRASATEC.Desktop.WinForms.Core.DataGridView;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcExerciseSettingsView : UserControl, IQuickPrint
    {
        private const string MergedRowsMessage = "Note: Please select an attribute list on the Attributes tab to enable merged rows.";

        private const string SummedPriceCellTip =
            "To change whether the Summed Price Attribute is included in Unacceptables, go to the Pricing Tab and check 'Use Price in Unacceptables'.";

        private ContextMenuLevelListOption _levelListOption;

        private const string ScreenerHelpText =
            "The recommended number of screening tasks and concepts shown per screening task depends on the complexity of your attribute list.  We recommend you select a number of unique concepts shown to respondents (screening tasks x concepts per screening task) such that the minimum number of times levels are shown is about 2x or preferably 3x per respondent.  This can be checked by running Test Design to simulate a few test respondents.";

        private const string MinMaxAttsVaryHelpText =
            "The appropriate number directly depends on the number of attributes shown to respondents in the BYO task.  Please press F1 for guidance regarding this setting.";

        /// <summary>
        /// Format string: {0} takes the number of screener tasks and {1} the recommended count of
        /// Unacceptable questions.
        /// </summary>
        private const string UnacceptablesHelpText =
            "Given that you are asking {0} screener tasks (and assuming you are showing at least 3 or 4 concepts per screener task), we recommend asking {1} Unacceptable questions.";

        /// <summary>
        /// Same pattern as the Unacceptables text, but {1} is the recommended count of Must Have
        /// questions.
        /// </summary>
        private const string MustHavesHelpText =
            "Given that you are asking {0} screener tasks (and assuming you are showing at least 3 or 4 concepts per screener task), we recommend asking {1} Must Have questions.";

        private const string MaxConceptsInTournamentHelpText =
            "This setting determines the maximum number of choice tasks asked in the tournament section for identifying the overall winning concept.  If showing 3 concepts per tournament task, the maximum number of tournament tasks is t/2 (rounded down to the nearest integer), where t is the number of acceptable concepts as marked by the respondent in the screening section (plus the BYO-selected concept if you elect to carry it forward to the choice tournament).  For a typical study, a researcher may wish to limit the number of concepts taken into the choice tournament to a little more than half of the total number of concepts seen in the Screener section.";

        private const string ConceptsPerChoiceTaskHelpText =
            "If using 3 concepts per task in the tournament section, it takes t/2 (rounded up to the nearest integer) choice tasks to identify the overall winner.  If showing 2 concepts per tournament task, it takes t tasks to identify the overall winner.";

        private const string NumberofCalibrationHelpText =
            "The calibration section is optional, only needed if you wish to rescale the None utility threshold to be a specific point along the purchase intent scale (rather than the threshold of acceptability resulting from the screener section).  If you choose to include calibration questions, you probably should ask at least four of them.  Press F1 for more help.";

        /// <summary>
        /// Zero-based tab positions used when comparing against the selected tab index; they only
        /// stay valid while the tab pages keep this order.
        /// </summary>
        private const int AttributesTabIdx = 0;
        private const int PricingTabIdx = 1;
        private const int ProhibitionsTabIdx = 2;
        private const int DesignTabIdx = 3;
        private const int QSettingsTabIdx = 4; // qsettings tab
        private const int CondDisplayTabIdx = 5;
        private const int MergedRowsTabIdx = 6;

        /// <summary>
        /// Zero-based column positions in the attributes grid, in left-to-right order.
        /// </summary>
        private const int AttributesColumn = 0;
        private const int ListLevelsColumn = 1;
        private const int SequenceOrderColumn = 2;
        private const int PreferenceOrderColumn = 3;
        private const int IncludeBYOColumn = 4;
        private const int IncludeRulesColumn = 5;

        /// <summary>
        /// Index layout of the attribute combo: the first two entries are the special choices, so
        /// standard attributes begin at index 2.
        /// </summary>
        private const int NotAnAttributeComboIdx = 0;
        private const int SummedPricingAttComboIdx = 1;
        private const int StartStandardAttComboIdx = 2;

        private const int ComboBoxMaxDrop = 18;
        /// <summary>
        /// Current selection indexes for the BYO, must-have/unacceptables and level combos, one
        /// entry per row; Initialize creates them empty.
        /// </summary>
        private List<int> m_oCurByoComboIdx;
        private List<int> m_oCurMustHaveUnacceptablesComboIdx;
        private List<int> m_oCurLevelComboIdx;
        /// <summary>
        /// Initialize sets this to -1, meaning no tab has been recorded as the previous one yet.
        /// </summary>
        private int m_iLastTabIdx;
        private bool _showTestDesignReport;
        /// <summary>
        /// Defaults to the attributes tab's help context, matching the first tab.
        /// </summary>
        private string _helpContextId = "acbc-attributes-tab";
        private ILighthouseProject _lighthouseProject;
        private int _preferredQIdx;


        /// <summary>
        /// Creates the child controls, then registers MVVM handlers only at run time, because the
        /// Windows Forms designer also constructs this control.
        /// </summary>
        public AcbcExerciseSettingsView()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                RegisterMVVMHandlers.Register();
            }
        }

        private AcbcManager AcbcManager { get; set; }
        private AcbcExercise Exercise { get; set; }
        private IListManager ListManager { get; set; }

        /// <summary>
        /// Every assignment raises the help-changed event, even when the new value equals the old
        /// one.
        /// </summary>
        public string HelpContextId
        {
            get { return _helpContextId; }
            private set
            {
                _helpContextId = value;
                OnHelpChanged(new AcbcHelpChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Must be called once before Save; preferredQIdx is kept and passed to UpdateQuestionList
        /// when saving.
        /// </summary>
        public void Initialize(AcbcExercise exercise, ILighthouseProject lighthouseProject, int preferredQIdx)
        {
            Exercise = exercise;
            _lighthouseProject = lighthouseProject;
            _preferredQIdx = preferredQIdx;
            ListManager = lighthouseProject.ListManager;
            AcbcManager = lighthouseProject.AcbcManager;

            ctlAltColor2.Initialize();
            ctlAltColor1.Initialize();

            // Sorting the attribute-list combo means item positions follow the display text rather
            // than insertion order.
            cboAttributeList.Sorted = true;
            cboAttributeList.ImageList = _iconsImageList;
            // The price threshold only accepts non-negative whole numbers.
            ctlPriceUnacceptableBegin.AllowDecimal = false;
            ctlPriceUnacceptableBegin.AllowNegative = false;

            lvCondDisplay.View = View.Details;
            lvCondDisplay.MultiSelect = true;
            lvCondDisplay.FullRowSelect = true;
            // The conditional-display list has four columns: the row number, the participating
            // attributes and the two locations.
            lvCondDisplay.Columns.Add("#", 30, HorizontalAlignment.Left);
            lvCondDisplay.Columns.Add("Participating Attributes", 240, HorizontalAlignment.Left);
            lvCondDisplay.Columns.Add("Location In BYO", 180, HorizontalAlignment.Left);
            lvCondDisplay.Columns.Add("Location After BYO", 180, HorizontalAlignment.Left);

            // BYO height and width may be left empty; otherwise they take non-negative whole
            // numbers of up to 9 characters.
            ctlCondDisplayByoHeight.AllowDecimal = false;
            ctlCondDisplayByoHeight.AllowNegative = false;
            ctlCondDisplayByoHeight.AllowEmpty = true;
            ctlCondDisplayByoHeight.MaxLength = 9;
            ctlCondDisplayByoWidth.AllowDecimal = false;
            ctlCondDisplayByoWidth.AllowNegative = false;
            ctlCondDisplayByoWidth.AllowEmpty = true;
            ctlCondDisplayByoWidth.MaxLength = 9;

            txtNumResps.Value = 0;
            // Runs the tab-change handler once for the current tab, before the combo lists and
            // level-price cache below are created.
            tabSettings_SelectedIndexChanged(_tabSettings, EventArgs.Empty);
            m_oCurLevelComboIdx = new List<int>();
            m_oCurByoComboIdx = new List<int>();
            m_oCurMustHaveUnacceptablesComboIdx = new List<int>();
            m_lLevelPricesAttIdx = -1;
            m_colLevelPrices = new List<List<string>>();
            // Builds a working copy of the level prices with exactly one entry per attribute, so
            // indexes match the attribute list. For example, a Normal attribute with three levels
            // followed by a non-Normal attribute gives [[p1,p2,p3], []]. The Select/ToList pass
            // creates a new list, so changes in the grid do not touch the attribute's own list
            // until it is saved.
            foreach (IAcbcAttribute att in Exercise.AttributeListManager.Attributes)
            {
                List<string> levelPrices;
                if (att.AttributeType == AcbcAttributeType.Normal)
                {
                    levelPrices = ((AcbcAttribute) att).LevelPrices.Select(x => x).ToList();
                }
                else
                {
                    levelPrices = new List<string>();
                }

                m_colLevelPrices.Add(levelPrices);
            }

            // Order matters: the combo is filled before the grid that uses it, and each tab is set
            // up before its values are loaded.
            LoadAttributeListCombo();
            InitializeAttributesGrid();
            LoadAttributesTab();
            InitializePricingTab();
            LoadPricingTab();

            // The exercise's prohibitions are attached to AttManager before the prohibitions
            // control is initialized with that manager, so the control starts from the exercise's
            // current rules.
            Exercise.AttManager.ProhibitionManager = Exercise.AttributeListManager.Prohibitions;
            ctlProhibitions.Initialize(_lighthouseProject, Exercise.AttManager, 1, "acbc-prohibitions-tab");
            ctlProhibitions.Load();
            LoadValuesDesignTab();
            SetTagsDesignTab();
            ctlAltColor1.Color = Exercise.AltColor1;
            ctlAltColor2.Color = Exercise.AltColor2;
            chkShowAttLabels.Checked = Exercise.ShowAttLabels;
            LoadCondDisplayTab();
            LoadMergedRowsTab();

            // Resets the previous-tab marker after loading, so no tab counts as already visited.
            m_iLastTabIdx = -1;

            InitializeMergedRowsTab();
        }

        /// <summary>
        /// Saves the attribute list first so the prohibitions control receives an AttManager that
        /// reflects the latest attribute edits.
        /// </summary>
        private void UpdateProhibitionsControlAttributeManager()
        {
            SaveAttributeListManager();
            ctlProhibitions.AttributeManager = Exercise.AttManager;
        }

        /// <summary>
        /// Writes the level-price grid, prohibitions and attribute list first, then copies the
        /// scalar control values into the exercise.
        /// </summary>
        public void Save()
        {
            SaveLevelPricesGrid();
            ctlProhibitions.Save();
            SaveAttributeListManager();
            Exercise.DesignParams.NumScreeners = Convert.ToInt32(txtNumScreeners.Value);
            Exercise.DesignParams.NumConceptsPerScreeningTask = Convert.ToInt32(txtNumConceptsPerScreeningTask.Value);
            Exercise.DesignParams.MinAttsToVary = Convert.ToInt32(txtMinAttsToVary.Value);
            Exercise.DesignParams.MaxAttsToVary = Convert.ToInt32(txtMaxAttsToVary.Value);
            // Converts the design-method combo's selected position into the design enum value that
            // is stored.
            Exercise.DesignParams.AcbcDesignMethod = AcbcDesignOptionToAcbcDesign(cboDesignMethod.SelectedIndex);
            Exercise.DesignParams.NumUnacceptables = Convert.ToInt32(txtNumUnacceptables.Value);
            Exercise.DesignParams.NumMustHaves = Convert.ToInt32(txtNumMustHaves.Value);
            Exercise.DesignParams.MaxProdsIntoChoiceSets = Convert.ToInt32(txtMaxProdsIntoChoiceSets.Value);
            Exercise.DesignParams.NumConceptsPerChoiceTask = Convert.ToInt32(txtNumConceptsPerChoiceTask.Value);
            Exercise.DesignParams.NumCalibs = Convert.ToInt32(txtNumCalibs.Value);
            Exercise.DesignParams.AvoidDominatedConcepts = chkAvoidDominated.Checked;
            Exercise.DesignParams.IncludeBYOInTournament = chkIncludeBYOTournament.Checked;
            Exercise.TestDesignSettings.Respondents = Convert.ToInt32(txtNumResps.Value);
            Exercise.AltColor1 = ctlAltColor1.Color;
            Exercise.AltColor2 = ctlAltColor2.Color;
            Exercise.ShowAttLabels = chkShowAttLabels.Checked;

            // Initialize labels the first time
            if (Exercise.MustHaveSettings.AtLeastLabels.Count == 0)
            {
                Exercise.MustHaveSettings.AtLeastLabelsAllAtts = "At least: ";
                Exercise.MustHaveSettings.AtLeastLabels.Clear();
                Exercise.MustHaveSettings.AtLeastLabels.Fill("At least: ", Exercise.AttributeListManager.Attributes.Count);

                Exercise.MustHaveSettings.AtMostLabelsAllAtts = "At most: ";
                Exercise.MustHaveSettings.AtMostLabels.Clear();
                Exercise.MustHaveSettings.AtMostLabels.Fill("At most: ", Exercise.AttributeListManager.Attributes.Count);

                Exercise.MustHaveSettings.LeastMostLabelLocationAllAtts = ElementAlignment.LEFT;

                Exercise.MustHaveSettings.LeastMostLabelLocations.Clear();
                Exercise.MustHaveSettings.LeastMostLabelLocations.Fill(ElementAlignment.LEFT, Exercise.AttributeListManager.Attributes.Count);
            }

            // Runs last so the rebuilt question list reflects every value saved above, using the
            // preferred index given to Initialize.
            Exercise.UpdateQuestionList(_preferredQIdx);
        }

    }
}
