/*
 * A Windows Forms control that edits the settings of an ACBC exercise across a tab control:
 * attributes, pricing, alternative-specific rules, prohibitions, design, question settings,
 * conditional display and merged rows. UserControl_Initialize runs first: it stores the dialog,
 * Perl tools and license services and sets input rules on the text boxes. Initialize then copies
 * the values held by Exercise into the controls. It keeps per-attribute level prices in
 * m_colLevelPrices and loads the tabs in a fixed order, because the prohibitions editor is built
 * from the attribute state already loaded. Save writes the control values back into Exercise and
 * finishes with Exercise.UpdateQuestionList. QuickPrint passes the current state to the print
 * routine by adding keys to a shared settings table and removing them afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Prism.Events;
using Prism.Logging;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcSettings : UserControl, IQuickPrint
    {
        /// <summary>
        /// Help context ids; m_strHelpContextId starts with the attributes one, and changing
        /// HelpContextId raises HelpChanged with the new id.
        /// </summary>
        private const string AttributesTabHelpId = "HID_WEB_ACBC_ATTRIBUTES";
        private const string PricingTabHelpId = "HID_WEB_ACBC_PRICING";
        private const string AltSpecHelpId = "Alternative-Specific_Designs";
        private const string ProhibitionsTabHelpId = "HID_WEB_ACBC_PROHIBITIONS";
        private const string DesignTabHelpId = "HID_WEB_DesignTab";
        private const string QSettingsTabHelpId = "HID_WEB_ACBC_DESIGN";
        private const string CondDisplayTabHelpId = "ConditionalGraphics";
        private const string MergedRowsTabHelpId = "Merge_Rows";
        private const string m_strMergedRowsMessage = "Note: Please select an attribute list on the Attributes tab to enable merged rows.";
        /// <summary>
        /// Tab index constants 0 through 7, one per tab, matching the help ids above by name.
        /// </summary>
        private const int AttributesTabIdx = 0;
        private const int PricingTabIdx = 1;
        private const int AltSpecTabIdx = 2;
        private const int ProhibitionsTabIdx = 3;
        private const int DesignTabIdx = 4;
        private const int QSettingsTabIdx = 5;
        private const int CondDisplayTabIdx = 6;
        private const int MergedRowsTabIdx = 7;

        //Attributes Grid Columns
        private const int AttributesColumn = 0;
        private const int ListLevelsColumn = 1;
        private const int SequenceOrderColumn = 2;
        private const int PreferenceOrderColumn = 3;
        private const int IncludeBYOColumn = 4;
        private const int IncludeRulesColumn = 5;

        //Attribute List Combo
        private const int NotAnAttributeComboIdx = 0;
        private const int SummedPricingAttComboIdx = 1;
        private const int StartStandardAttComboIdx = 2;
        /// <summary>
        /// Drop-down item count cap for combo boxes.
        /// </summary>
        private const int ComboBoxMaxDrop = 18;

        private ContextMenuLevelListOption m_enumLevelListOption;

        private bool m_bRefreshingCondDisplay;
        /// <summary>
        /// One List&lt;string&gt; per attribute, in the order of
        /// Exercise.AttributeListManager.Attributes, so an attribute's position is also its index
        /// here. ACBC attributes contribute the result of Clone() on their LevelPrices, and any
        /// other attribute type gets an empty list. Initialize rebuilds it on every call.
        /// </summary>
        private ArrayList m_colLevelPrices;
        /// <summary>
        /// Attribute index whose prices are being edited; Initialize resets it to -1, meaning none.
        /// </summary>
        private int m_lLevelPricesAttIdx;
        private Object m_oCurAttListComboItem;
        /// <summary>
        /// Index lists that Initialize replaces with new empty lists each time it runs.
        /// </summary>
        private List<Int32> m_oCurByoComboIdx;
        private List<Int32> m_oCurMustHaveUnacceptablesComboIdx;
        private List<Int32> m_oCurLevelComboIdx;
        private List<String> m_oListsInComboOrder;
        /// <summary>
        /// Initialize resets this to -1 as its last step, so it never holds a valid tab index
        /// straight after loading.
        /// </summary>
        private Int32 m_iLastTabIdx;

        /// <summary>
        /// Tooltip text for the summed price cell, pointing the user to the Pricing tab checkbox.
        /// </summary>
        private const string SummedPriceCellTip = "To change whether the Summed Price Attribute is included in " +
            "Unacceptables, go to the Pricing Tab and check 'Use Price in Unacceptables'.";

        private string m_strHelpContextId = AttributesTabHelpId;

        private const string ScreenerHelpText = "The recommended number of screening tasks and concepts shown per screening task depends on the complexity of your attribute list.  We recommend you select a number of unique concepts shown to respondents (screening tasks x concepts per screening task) such that the minimum number of times levels are shown is about 2x or preferably 3x per respondent.  This can be checked by running Test Design to simulate a few test respondents.";
        private const string ConceptsPerScreenerHelpText = "The recommended number of screening tasks and concepts shown per screening task depends on the complexity of your attribute list.  We recommend you select a number of unique concepts shown to respondents (screening tasks x concepts per screening task) such that the minimum number of times levels are shown is about 2x or preferably 3x per respondent.  This can be checked by running Test Design to simulate a few test respondents.";
        private const string MinAttsVaryHelpText = "The appropriate number directly depends on the number of attributes shown to respondents in the BYO task.  Please press F1 for guidance regarding this setting.";
        private const string MaxAttsVaryHelpText = "The appropriate number directly depends on the number of attributes shown to respondents in the BYO task.  Please press F1 for guidance regarding this setting.";
        /// <summary>
        /// Format template: {0} takes the screener task count and {1} the recommended number of
        /// Unacceptable questions. Initialize stores it unformatted in the Tag.
        /// </summary>
        private const string UnacceptablesHelpText = "Given that you are asking {0} screener tasks (and assuming you are showing at least 3 or 4 concepts per screener task), we recommend asking {1} Unacceptable questions.";
        /// <summary>
        /// Same template shape as the Unacceptables text, with {1} as the recommended number of
        /// Must Have questions.
        /// </summary>
        private const string MustHavesHelpText = "Given that you are asking {0} screener tasks (and assuming you are showing at least 3 or 4 concepts per screener task), we recommend asking {1} Must Have questions.";
        private const string MaxConceptsInTournamentHelpText = "This setting determines the maximum number of choice tasks asked in the tournament section for identifying the overall winning concept.  If showing 3 concepts per tournament task, the maximum number of tournament tasks is t/2 (rounded down to the nearest integer), where t is the number of acceptable concepts as marked by the respondent in the screening section (plus the BYO-selected concept if you elect to carry it forward to the choice tournament).  For a typical study, a researcher may wish to limit the number of concepts taken into the choice tournament to a little more than half of the total number of concepts seen in the Screener section.";
        private const string ConceptsPerChoiceTaskHelpText = "If using 3 concepts per task in the tournament section, it takes t/2 (rounded up to the nearest integer) choice tasks to identify the overall winner.  If showing 2 concepts per tournament task, it takes t tasks to identify the overall winner.";
        private const string NumberofCalibrationHelpText = "The calibration section is optional, only needed if you wish to rescale the None utility threshold to be a specific point along the purchase intent scale (rather than the threshold of acceptability resulting from the screener section).  If you choose to include calibration questions, you probably should ask at least four of them.  Press F1 for more help.";
        

        private bool showTestDesignReport;
        /// <summary>
        /// The services below are assigned only in UserControl_Initialize and stay null until it
        /// runs.
        /// </summary>
        private IPerlToolsApiProvider _perlToolsApiProvider;

        private IDialogService _dialogService;
        private ZalmeRex.Core.ILicenseManager _licenseManager;

        //Designer controls
        private IContainer components;
        public ToolTip ToolTipMain;
        internal ImageList imgListIcons;
        internal TabPage _tabSettings_Tab6;
        internal GroupBox fraCondDisplaySettings;
        internal Button cmdCondDisplayEditTable;
        internal GroupBox fraCondDisplayAfterByo;
        internal ComboBox cboCondDisplayReplaceAttribute;
        internal CheckBox chkCondDisplayAfterByo;
        internal ComboBox cboCondDisplayAfterByoPosition;
        internal ScriptTextBox ctlCondDisplayAttributeLabel;
        internal Label lblCondDisplayAttributeLabel;
        internal Label lblCondDisplayAfterByoPosition;
        internal Label lblCondDisplayReplaceAttribute;
        internal GroupBox fraCondDisplayByo;
        internal ComboBox cboCondDisplayByoPosition;
        internal CheckBox chkCondDisplayInByo;
        /// <summary>
        /// Width and height boxes accept whole, non-negative numbers and may be empty;
        /// UserControl_Initialize limits each to nine characters.
        /// </summary>
        internal NumericTextBox ctlCondDisplayByoWidth;
        internal NumericTextBox ctlCondDisplayByoHeight;
        internal ScriptTextBox ctlCondDisplayByoDefaultText;
        internal Label lblCondDisplayByoDefaultText;
        internal Label lblCondDisplayByoHeightPixels;
        internal Label lblCondDisplayByoWidthPixels;
        internal Label lblCondDisplayByoHeight;
        internal Label lblCondDisplayByoWidth;
        internal Label lblCondDisplayByoPosition;
        internal GroupBox fraCondDisplay;
        internal Button cmdCondDisplayAttVisibility;
        internal Button cmdCondDisplayMoveDown;
        internal Button cmdCondDisplayMoveUp;
        internal Button cmdCondDisplayDelete;
        internal Button cmdCondDisplayAdd;
        internal Button cmdCondDisplayQuickPrint;
        internal ListView lvCondDisplay;
        internal TabPage _tabSettings_Tab5;
        private GroupBox fraAttributeLabels;
        private CheckBox chkShowAttLabels;
        private GroupBox fraAlternatingColors;
        private ColorPicker ctlAltColor2;
        private ColorPicker ctlAltColor1;
        internal TabPage _tabSettings_Tab4;
        /// <summary>
        /// Design tab inputs; Initialize fills each from Exercise.DesignParams and Save writes each
        /// back to the same property.
        /// </summary>
        private NumericTextBox txtNumUnacceptables;
        private Label lblNumUnacceptables;
        private GroupBox groupTestDesign;
        private Button cmdTestDesign;
        private Button cmdSpecifyEffects;
        private NumericTextBox txtNumResps;
        private Label lblNumTestResps;
        private GroupBox groupDesignSettings;
        private Label lblDesignHelp;
        private CheckBox chkIncludeBYOTournament;
        private CheckBox chkAvoidDominated;
        private NumericTextBox txtNumCalibs;
        private Label lblNumCalibs;
        private NumericTextBox txtNumConceptsPerChoiceTask;
        private NumericTextBox txtNumMustHaves;
        private Label lblNumConceptsPerChoiceTask;
        private Label lblNumMustHaves;
        private NumericTextBox txtMaxProdsIntoChoiceSets;
        private Label lblMaxProdsIntoChoiceSets;
        private ComboBox cboDesignMethod;
        private Label lblDesignMethod;
        private NumericTextBox txtMaxAttsToVary;
        private Label lblMaxAttsToVary;
        private NumericTextBox txtMinAttsToVary;
        private Label lblMinAttsToVary;
        private NumericTextBox txtNumConceptsPerScreeningTask;
        private Label lblNumConceptsPerScreeningTask;
        private NumericTextBox txtNumScreeners;
        private Label lblNumScreeners;
        internal TabPage _tabSettings_Tab3;
        internal AdvancedProhibitions ctlProhibitions;
        internal TabPage _tabSettings_Tab2;
        internal GroupBox fraPrice;
        internal ScriptTextBox ctlBasePrice;
        internal ScriptTextBox ctlPriceVariationAbove;
        internal ScriptTextBox ctlPriceRounding;
        internal ScriptTextBox ctlPriceVariationBelow;
        internal ScriptTextBox ctlAddToRounded;
        internal Label lblBasePrice;
        internal Label lblPriceVariationAbove;
        internal Label lblPriceRounding;
        internal Label lblPriceVariationBelow;
        internal Label lblPercentAbove;
        internal Label lblPercentBelow;
        internal Label lblAdd;
        internal Label lblToRoundedPrice;
        internal GroupBox fraPriceLevelPrices;
        /// <summary>
        /// Grid for the prices of one attribute's levels; SaveLevelPricesGrid flushes it before
        /// anything else is saved.
        /// </summary>
        private DataGridView dgvLevelPrices;
        private ComboBox cboLevelPrices;
        internal Button cmdPriceAdjustments;
        internal Button cmdEditLevelPricesText;
        internal Label lblLevelPricesAtt;
        internal GroupBox fraPriceDisplay;
        internal ComboBox cboCurrencySymbolPosition;
        internal CheckBox chkShowDecimals;
        internal ScriptTextBox ctlCurrencySymbol;
        internal ScriptTextBox ctlThousandsSeparator;
        internal ScriptTextBox ctlDecimalSeparator;
        internal ScriptTextBox ctlNumDecimals;
        internal Label lblCurrencySymbol;
        internal Label lblThousandsSeparator;
        internal Label lblCurrencySymbolPosition;
        internal Label lblDecimalSeparator;
        internal Label lblNumDecimals;
        internal GroupBox fraPriceUnacceptables;
        internal CheckBox chkUsePriceInUnacceptables;
        internal NumericTextBox ctlPriceUnacceptableBegin;
        internal ScriptTextBox ctlPriceUnacceptableLabel;
        internal Label lblPriceUnacceptableBegin;
        internal Label lblPriceUnacceptableLabel;
        internal Label lblPricingNote;
        internal TabPage _tabSettings_Tab1;
        internal Label lblAttributeList;
        private ImageComboBox cboAttributeList;
        private DataGridView dgvAttributes;
        internal TabControl tabSettings;
        private ImageList imgProhibitIcon;
        private ColumnHeader colHeadPrimary;
        private ColumnHeader colHeadConditional;
        private Label lblAlternativeSpecificNote;
        private Button cmdMissingLevelText;
        private ContextMenuStrip mnuAttributes;
        private TabPage tabPage2;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MergedRowsControl mergedRowsControl;
        private TabPage tabPage1;
        private ElementHost elementHost1;
        private AltSpecRulesGrid altSpecRulesGrid;

        /// <summary>
        /// Builds the designer controls first, then registers the MVVM handlers. Data is not loaded
        /// here; UserControl_Initialize and Initialize do that.
        /// </summary>
        public AcbcSettings()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            //Load event handlers and stylers/renderers per MVVM.
            RegisterMVVMHandlers.Register();
        }

        /// <summary>
        /// Adds three entries to dictSettings and prints the conditional relationship manager
        /// through its IPrintStudy interface. It then removes the same three keys, so the caller
        /// gets its table back without them. dictSettings must not already hold any of these keys,
        /// because Hashtable.Add throws ArgumentException on a duplicate key.
        /// </summary>
        public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
        {
            dictSettings.Add(Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE, 1);
            // The attribute manager comes from CreateAttributeManagerFromUI, so it reflects what
            // the controls show rather than what was last saved.
            dictSettings.Add(Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, CreateAttributeManagerFromUI());
            dictSettings.Add("ACBCAttributeListManager", Exercise.AttributeListManager);
            ((IPrintStudy)Exercise.AttributeListManager.CondRelManager).PrintToFile(oFile, dictSettings, true);
            dictSettings.Remove(Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
            dictSettings.Remove(Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_COND_REL_HEADER_SIZE);
            dictSettings.Remove("ACBCAttributeListManager");
        }



        #region Properties

        /// <summary>
        /// Host-supplied references, hidden from the designer. Exercise must be set before
        /// Initialize or Save, since both read it straight away.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AcbcManager AcbcManager { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AcbcExercise Exercise { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IListManager ListManager { get; set; }

        /// <summary>
        /// Question index that Save passes to Exercise.UpdateQuestionList.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int32 PreferredQIdx { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HelpContextId
        {
            get { return m_strHelpContextId; }
            // The setter raises HelpChanged on every assignment, even when the new id equals the
            // old one.
            set
            {
                m_strHelpContextId = value;
                OnHelpChanged(new HelpChangedEventArgs(value));
            }
        }
        #endregion Properties

        #region Virtual Methods
        protected virtual void OnHelpChanged(HelpChangedEventArgs e)
        {
            // With no subscribers, the event is null and nothing happens.
            if (HelpChanged != null)
                HelpChanged(this, e);
        }
        #endregion Virtual Methods

        #region Event Definitions
        public event EventHandler<HelpChangedEventArgs> HelpChanged;
        #endregion Event Definitions

        #region Interface Functions

        /// <summary>
        /// Stores the three services and sets per-control input rules: numeric or text, decimals,
        /// negatives, empty values and HTML toolbar. It must run before Initialize, which passes
        /// _dialogService on to the prohibitions control.
        /// </summary>
        public void UserControl_Initialize(IPerlToolsApiProvider perlToolsApiProvider,IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager)
        {
            _perlToolsApiProvider = perlToolsApiProvider;

            _dialogService = dialogService;

            _licenseManager = licenseManager;

            //UI Stuff.
            ctlProhibitions.Initialize(_dialogService);
            // A sorted ComboBox orders its items by text, so combo indices follow alphabetical
            // order rather than insertion order.
            cboAttributeList.ComboBox.Sorted = true;
            cboAttributeList.ImageList = imgListIcons;

            // The above and below variation percentages accept non-negative decimals and cannot be
            // left empty.
            ctlPriceVariationAbove.Numeric = true;
            ctlPriceVariationAbove.AllowDecimal = true;
            ctlPriceVariationAbove.AllowNegative = false;
            ctlPriceVariationAbove.AllowEmpty = false;

            ctlPriceVariationBelow.Numeric = true;
            ctlPriceVariationBelow.AllowDecimal = true;
            ctlPriceVariationBelow.AllowNegative = false;
            ctlPriceVariationBelow.AllowEmpty = false;

            ctlPriceRounding.Numeric = true;
            ctlPriceRounding.AllowDecimal = true;
            ctlPriceRounding.AllowNegative = false;
            ctlPriceRounding.AllowEmpty = false;

            // The amount added to a rounded price may be negative, unlike the variation and
            // rounding values.
            ctlAddToRounded.Numeric = true;
            ctlAddToRounded.AllowDecimal = true;
            ctlAddToRounded.AllowNegative = true;
            ctlAddToRounded.AllowEmpty = false;

            // Where unacceptable prices begin is a whole, non-negative number.
            ctlPriceUnacceptableBegin.AllowDecimal = false;
            ctlPriceUnacceptableBegin.AllowNegative = false;

            ctlPriceUnacceptableLabel.Numeric = false;
            ctlPriceUnacceptableLabel.AllowEmpty = true;
            ctlPriceUnacceptableLabel.HtmlToolbar = true;

            // The base price may be a negative decimal, but it cannot be empty.
            ctlBasePrice.Numeric = true;
            ctlBasePrice.AllowDecimal = true;
            ctlBasePrice.AllowNegative = true;
            ctlBasePrice.AllowEmpty = false;

            // The currency symbol and thousands separator may be blank, but the decimal separator
            // may not.
            ctlCurrencySymbol.Numeric = false;
            ctlCurrencySymbol.AllowEmpty = true;

            ctlThousandsSeparator.Numeric = false;
            ctlThousandsSeparator.AllowEmpty = true;

            ctlDecimalSeparator.Numeric = false;
            ctlDecimalSeparator.AllowEmpty = false;

            // The number of decimals is a whole, non-negative number and is required.
            ctlNumDecimals.Numeric = true;
            ctlNumDecimals.AllowDecimal = false;
            ctlNumDecimals.AllowNegative = false;
            ctlNumDecimals.AllowEmpty = false;

            // Column headers only appear in Details view, so the view is set before the four
            // columns are added.
            lvCondDisplay.View = System.Windows.Forms.View.Details;
            lvCondDisplay.MultiSelect = true;
            lvCondDisplay.FullRowSelect = true;
            lvCondDisplay.Columns.Add("#", 30);
            lvCondDisplay.Columns.Add("Participating Attributes", 240);
            lvCondDisplay.Columns.Add("Location In BYO", 180);
            lvCondDisplay.Columns.Add("Location After BYO", 180);

            ctlCondDisplayByoHeight.AllowDecimal = false;
            ctlCondDisplayByoHeight.AllowNegative = false;
            ctlCondDisplayByoHeight.AllowEmpty = true;
            // Nine characters allows at most 999,999,999, which is below Int32.MaxValue.
            ctlCondDisplayByoHeight.MaxLength = 9;
            ctlCondDisplayByoDefaultText.HtmlToolbar = true;
            ctlCondDisplayAttributeLabel.HtmlToolbar = true;

            ctlCondDisplayByoWidth.AllowDecimal = false;
            ctlCondDisplayByoWidth.AllowNegative = false;
            ctlCondDisplayByoWidth.AllowEmpty = true;
            ctlCondDisplayByoWidth.MaxLength = 9;

            ctlCondDisplayByoDefaultText.AllowEmpty = true;
            ctlCondDisplayAttributeLabel.AllowEmpty = true;

            // Placeholder until Initialize loads Exercise.TestDesignSettings.Respondents into this
            // box.
            txtNumResps.TextAsLong = 0;

            // Calls the tab-change handler directly with EventArgs.Empty, so its work runs once
            // for the tab already selected, without a user switching tabs.
            tabSettings_SelectedIndexChanged(tabSettings, EventArgs.Empty);
        }

        /// <summary>
        /// Loads all tab contents from Exercise. It needs Exercise set and UserControl_Initialize
        /// already run.
        /// </summary>
        public void Initialize()
        {
            AttributeManager oAm;


            //Setup default variables...
            m_oCurLevelComboIdx = new List<Int32>();
            m_oCurByoComboIdx = new List<Int32>();
            m_oCurMustHaveUnacceptablesComboIdx = new List<Int32>();

            m_lLevelPricesAttIdx = -1;
            m_colLevelPrices = new ArrayList();

            // Example: with attributes [ACBC, other, ACBC], the list gets [prices0, empty,
            // prices2], keeping index i tied to attribute i.
            foreach (IAttribute att in Exercise.AttributeListManager.Attributes)
            {

                List<string> levelPrices;
                if (att.AttributeType == Modules.EAttributeType.Enum.ACBC)
                {
                    levelPrices = ((AcbcAttribute)att).LevelPrices.Clone();
                }
                else
                {
                    levelPrices = new List<string>();
                }
                m_colLevelPrices.Add(levelPrices);
            }

            //Because there is a link between grid, attribute lists & prohibitions we NEED to
            //Load each tab in order.
            LoadAttributeListCombo();     //Attribute List
            InitializeAttributesGrid();
            LoadAttributesTab();

            InitializePricingTab();
            LoadPricingTab();

            //ProhibsGrid...
            ctlProhibitions.MaxConcepts = 1;
            // Runs a second time here, after UserControl_Initialize, with the same dialog service.
            ctlProhibitions.Initialize(_dialogService);
            // Built from the attribute state the earlier loads put into the controls, then given
            // the exercise's stored prohibitions, so the editor pairs saved rules with the current
            // attributes.
            oAm = CreateAttributeManagerFromUI();
            oAm.ProhibitionManager = Exercise.AttributeListManager.Prohibitions;

            ctlProhibitions.AttributeManager = oAm;
            ctlProhibitions.HelpContextId = ProhibitionsTabHelpId;
            ctlProhibitions.Load_Renamed();

            txtNumScreeners.TextAsLong = Exercise.DesignParams.NumScreeners;
            txtNumConceptsPerScreeningTask.TextAsLong = Exercise.DesignParams.NumConceptsPerScreeningTask;
            txtMinAttsToVary.TextAsLong = Exercise.DesignParams.MinAttsToVary;
            txtMaxAttsToVary.TextAsLong = Exercise.DesignParams.MaxAttsToVary;
            // AcbcDesignToAcbcDesignOption picks the index here and Save maps it back with
            // AcbcDesignOptionToAcbcDesign. The order of GetAcbcDesignOptions must therefore match
            // both mappings.
            cboDesignMethod.Items.AddRange(GetAcbcDesignOptions());
            cboDesignMethod.SelectedIndex = AcbcDesignToAcbcDesignOption(Exercise.DesignParams.AcbcDesignMethod);
            // Tag holds the guidance text for the control.
            cboDesignMethod.Tag =
                "With Attribute Balance, each attribute is varied from the respondent’s BYO selection about an equal number of times, no matter how many levels there are per attribute.  If an attribute has more levels than another, Mixed Approach varies that attribute from the respondent’s BYO selection relatively more than for other attributes (since there are more levels to investigate).";
            txtNumUnacceptables.TextAsLong = Exercise.DesignParams.NumUnacceptables;
            txtNumMustHaves.TextAsLong = Exercise.DesignParams.NumMustHaves;
            txtMaxProdsIntoChoiceSets.TextAsLong = Exercise.DesignParams.MaxProdsIntoChoiceSets;
            txtNumConceptsPerChoiceTask.TextAsLong = Exercise.DesignParams.NumConceptsPerChoiceTask;
            txtNumCalibs.TextAsLong = Exercise.DesignParams.NumCalibs;
            chkAvoidDominated.Checked = Exercise.DesignParams.AvoidDominatedConcepts;
            chkAvoidDominated.Tag =
                "Avoid Dominated Concepts attempts to avoid creating a product concept that is logically inferior to another product concept for an individual respondent.  In some cases, Avoid Dominated Concepts can lead to big losses in level balance and design efficiency.";
            chkIncludeBYOTournament.Checked = Exercise.DesignParams.IncludeBYOInTournament;
            chkIncludeBYOTournament.Tag =
                "Include BYO in Tournament takes the respondent’s BYO-selected product into the choice tournament.  Otherwise, the BYO concept is omitted from the tournament.";
            txtNumResps.TextAsLong = Exercise.TestDesignSettings.Respondents;
            txtNumResps.Tag =
                "Controls how many robotic (synthetic) respondents are generated for the purposes of testing your design.  Use 5 or fewer to check level frequency and balance.  Use 500 or more to assess part-worth utility precision in terms of standard errors.";
            txtNumScreeners.Tag =
                "The recommended number of screening tasks and concepts shown per screening task depends on the complexity of your attribute list.  We recommend you select a number of unique concepts shown to respondents (screening tasks x concepts per screening task) such that the minimum number of times levels are shown is about 2x or preferably 3x per respondent.  This can be checked by running Test Design to simulate a few test respondents.";
            txtNumConceptsPerScreeningTask.Tag =
                "The recommended number of screening tasks and concepts shown per screening task depends on the complexity of your attribute list.  We recommend you select a number of unique concepts shown to respondents (screening tasks x concepts per screening task) such that the minimum number of times levels are shown is about 2x or preferably 3x per respondent.  This can be checked by running Test Design to simulate a few test respondents.";
            txtMinAttsToVary.Tag =
                "The appropriate number directly depends on the number of attributes shown to respondents in the BYO task.  Please press F1 for guidance regarding this setting.";
            txtMaxAttsToVary.Tag =
                "The appropriate number directly depends on the number of attributes shown to respondents in the BYO task.  Please press F1 for guidance regarding this setting.";
            // These Tags receive the format templates with {0} and {1} still unfilled.
            txtNumUnacceptables.Tag = UnacceptablesHelpText;
            txtNumMustHaves.Tag = MustHavesHelpText;
            txtMaxProdsIntoChoiceSets.Tag = MaxConceptsInTournamentHelpText;
            txtNumConceptsPerChoiceTask.Tag = ConceptsPerChoiceTaskHelpText;
            txtNumCalibs.Tag = NumberofCalibrationHelpText;

            ctlAltColor1.Color = Exercise.AltColor1;
            ctlAltColor2.Color = Exercise.AltColor2;

            chkShowAttLabels.Checked = Exercise.ShowAttLabels;

            LoadCondDisplayTab();
            LoadMergedRowsTab();

            // No tab index is recorded yet after a load.
            m_iLastTabIdx = -1;
        }




        /// <summary>
        /// Flushes the editors first, then writes back the attribute list and alternative-specific
        /// rules, then the design and display settings, and rebuilds the question list last.
        /// </summary>
        public void Save()
        {
            //Save Pending prices before continuing...
            SaveLevelPricesGrid();
            ctlProhibitions.Save();

            SaveAttributeListManager();  //Attributes, Pricing, LevelLabels & Images...
            SaveAltSpecTab();

            //Design Settings...
            Exercise.DesignParams.NumScreeners = txtNumScreeners.TextAsLong;
            Exercise.DesignParams.NumConceptsPerScreeningTask = txtNumConceptsPerScreeningTask.TextAsLong;
            Exercise.DesignParams.MinAttsToVary = txtMinAttsToVary.TextAsLong;
            Exercise.DesignParams.MaxAttsToVary = txtMaxAttsToVary.TextAsLong;
            // Converts the combo index back to a design method with the inverse of the mapping
            // used in Initialize.
            Exercise.DesignParams.AcbcDesignMethod = AcbcDesignOptionToAcbcDesign(cboDesignMethod.SelectedIndex);
            Exercise.DesignParams.NumUnacceptables = txtNumUnacceptables.TextAsLong;
            Exercise.DesignParams.NumMustHaves = txtNumMustHaves.TextAsLong;
            Exercise.DesignParams.MaxProdsIntoChoiceSets = txtMaxProdsIntoChoiceSets.TextAsLong;
            Exercise.DesignParams.NumConceptsPerChoiceTask = txtNumConceptsPerChoiceTask.TextAsLong;
            Exercise.DesignParams.NumCalibs = txtNumCalibs.TextAsLong;
            Exercise.DesignParams.AvoidDominatedConcepts = chkAvoidDominated.Checked;
            Exercise.DesignParams.IncludeBYOInTournament = chkIncludeBYOTournament.Checked;

            //Test Design Settings...
            Exercise.TestDesignSettings.Respondents = txtNumResps.TextAsLong;
            Exercise.AltColor1 = ctlAltColor1.Color;
            Exercise.AltColor2 = ctlAltColor2.Color;
            Exercise.ShowAttLabels = chkShowAttLabels.Checked;

            //Save Must Haves/Unacceptables...
            if (Exercise.MustHaveSettings.AtLeastLabels.Count == 0)
            {
                //defaults for New Exercises or converted .exr files...
                Exercise.MustHaveSettings.AtLeastLabelsAllAtts = "At least: ";
                Exercise.MustHaveSettings.AtLeastLabels.Clear();
                // Fill receives the attribute count; with 5 attributes this is Fill("At least: ",
                // 5).
                Exercise.MustHaveSettings.AtLeastLabels.Fill("At least: ", Exercise.AttributeListManager.Attributes.Count);

                Exercise.MustHaveSettings.AtMostLabelsAllAtts = "At most: ";
                // Cleared before filling because this list, unlike AtLeastLabels, may hold entries
                // even when AtLeastLabels is empty.
                Exercise.MustHaveSettings.AtMostLabels.Clear();
                Exercise.MustHaveSettings.AtMostLabels.Fill("At most: ", Exercise.AttributeListManager.Attributes.Count);

                Exercise.MustHaveSettings.LeastMostLabelLocationAllAtts = ElementAlignment.LEFT;
                // Locations default to LEFT for the combined setting and for each attribute.
                Exercise.MustHaveSettings.LeastMostLabelLocations.Clear();
                Exercise.MustHaveSettings.LeastMostLabelLocations.Fill(ElementAlignment.LEFT, Exercise.AttributeListManager.Attributes.Count);
            }

            // Runs after all the writes above, so the question list is rebuilt from the saved
            // settings, using PreferredQIdx.
            Exercise.UpdateQuestionList(PreferredQIdx);
        }
        #endregion Interface Functions
    }
}
