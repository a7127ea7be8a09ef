/*
 * Edits one ZaldeVia.Classes.CbcHbSettings object through three collapsible groups: iterations,
 * data coding and miscellaneous. Initialize copies each setting's value and limits into the
 * controls and then attaches the handlers. From then on, every edit writes straight back into that
 * shared object, with no separate apply step. The burn-in, draws, save-draws and skip-draws
 * controls also rebuild a summary label showing the total iteration count. SizeChanged handlers
 * keep each inner panel centred and restack the groups when one opens, closes or resizes. Until
 * Initialize runs, no value handlers are attached, so edits change only the controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    // ncrunch: no coverage start
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class CbcHbSettingsView : UserControl
    {
        #region Fields

        /// <summary>
        /// Arguments are burn-in, draws and their sum, filled in by UpdateIterationSummary when
        /// draws are not saved.
        /// </summary>
        private const string IterationSummary = "Estimation will run {0} iterations before assuming convergence, and then {1} iterations for a total of {2} iterations.";
        /// <summary>
        /// Arguments are burn-in, draws times skip, skip, and the overall total. The second
        /// argument is the number of iterations run, not the number of draws kept.
        /// </summary>
        private const string SaveDrawsIterationSummary = "Estimation will run {0} iterations before assuming convergence, and then {1} iterations while saving each {2} iteration(s), for a total of {3} iterations.";
        /// <summary>
        /// Shown in place of either summary whenever any of the three inputs it depends on fails
        /// IsValid.
        /// </summary>
        private const string SummaryError = "The summary cannot be shown while some settings are invalid.";

        /// <summary>
        /// The object every value handler writes into. It is null until Initialize, but those
        /// handlers are attached only there, so they never run against null.
        /// </summary>
        private ZaldeVia.Classes.CbcHbSettings m_oSettings;

        private IContainer components;
        private GroupPanel groupIterations;
        private Panel panelIterations;
        private NumberSetting ctlSkipGraph;
        private NumberSetting ctlSkipLog;
        private NumberSetting ctlBurnInIterations;
        private NumberSetting ctlSkipDraws;
        private CheckBox chkSaveRandomDraws;
        private NumberSetting ctlSavedDraws;
        private Label lblIterSummary;
        private GroupPanel groupDataCoding;
        private Panel panelDataCoding;
        private Label lblBestWorst;
        private ComboBox cboBestWorst;
        private NumberSetting ctlTaskWeight;
        private CheckBox chkEstimateNone;
        private RadioButton optDummyCoding;
        private RadioButton optEffectsCoding;
        private GroupPanel groupMiscellaneous;
        private Panel panelMiscellaneous;
        private NumberSetting ctlTargetAcceptance;
        private NumberSetting ctlRandomSeed;

        #endregion

        #region Properties

        /// <summary>
        /// The default values let the designer skip serializing a group's expanded state.
        /// </summary>
        [DefaultValue(false)]
        public bool IterationSettingsCollapsed
        {
            get { return groupIterations.Closed; }
            set { groupIterations.Closed = value; }
        }

        [DefaultValue(false)]
        public bool DataCodingSettingsCollapsed
        {
            get { return groupDataCoding.Closed; }
            set { groupDataCoding.Closed = value; }
        }

        [DefaultValue(false)]
        public bool OtherSettingsCollapsed
        {
            get { return groupMiscellaneous.Closed; }
            set { groupMiscellaneous.Closed = value; }
        }

        /// <summary>
        /// Toggles the label and the combo together. Disabling them leaves BestWorstTaskType as it
        /// was.
        /// </summary>
        [DefaultValue(true)]
        public bool BestWorstEnabled
        {
            get { return lblBestWorst.Enabled; }
            set
            {
                lblBestWorst.Enabled = value;
                cboBestWorst.Enabled = value;
            }
        }

        /// <summary>
        /// Only the task weight control is toggled. Its value stays in the settings while it is
        /// disabled.
        /// </summary>
        [DefaultValue(true)]
        public bool TaskWeightEnabled
        {
            get { return ctlTaskWeight.Enabled; }
            set { ctlTaskWeight.Enabled = value; }
        }

        /// <summary>
        /// Returns 0 while no vertical scroll bar shows, so centring uses the full width.
        /// </summary>
        private int ScrollBarWidth
        {
            get { return VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Builds and lays out the controls only, with placeholder values of 0. Real values and
        /// limits arrive through Initialize.
        /// </summary>
        public CbcHbSettingsView()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Binds the view to one settings object. Each control gets its value and limits before its
        /// handlers are attached, so loading values never writes back to the settings or refreshes
        /// the summary halfway through. Call this once: calling it again attaches every handler a
        /// second time.
        /// </summary>
        public void Initialize(ZaldeVia.Classes.CbcHbSettings oSettings)
        {
            // Stored before any handler is attached, since each value handler writes through this
            // field.
            m_oSettings = oSettings;

            // Iterations
            SetNumberSettingValues(ctlBurnInIterations, oSettings.BurnInIterations);
            // Handler order matters. The settings value is stored first, then the summary is
            // rebuilt from the controls.
            ctlBurnInIterations.ValueChanged += ctlBurnInIterations_ValueChanged;
            ctlBurnInIterations.ValueChanged += UpdateIterationSummary;
            // Saved draws follows the same order: the setting is stored first, then the summary is
            // rebuilt.
            SetNumberSettingValues(ctlSavedDraws, oSettings.SavedDraws);
            ctlSavedDraws.ValueChanged += ctlSavedDraws_ValueChanged;
            ctlSavedDraws.ValueChanged += UpdateIterationSummary;
            // The casts and .Value reads expect these settings to hold a value. An empty one
            // throws here.
            chkSaveRandomDraws.Checked = (bool)oSettings.SaveDraws;
            // For the checkbox, the setting is stored and skip draws is enabled or disabled before
            // the summary is rebuilt.
            chkSaveRandomDraws.CheckedChanged += chkSaveRandomDraws_CheckedChanged;
            chkSaveRandomDraws.CheckedChanged += UpdateIterationSummary;
            // Skip draws is only editable while random draws are saved, matching the checkbox
            // handler.
            ctlSkipDraws.Enabled = (bool)oSettings.SaveDraws;
            SetNumberSettingValues(ctlSkipDraws, oSettings.SkipDraws);
            ctlSkipDraws.ValueChanged += ctlSkipDraws_ValueChanged;
            ctlSkipDraws.ValueChanged += UpdateIterationSummary;
            // The graph and log skip factors only write back. They take no part in the summary, so
            // they get no summary handler.
            SetNumberSettingValues(ctlSkipGraph, oSettings.SkipGraph);
            ctlSkipGraph.ValueChanged += ctlSkipGraph_ValueChanged;
            SetNumberSettingValues(ctlSkipLog, oSettings.SkipLog);
            ctlSkipLog.ValueChanged += ctlSkipLog_ValueChanged;
            // The summary handlers were attached after the values were loaded, so this draws the
            // first summary.
            UpdateIterationSummary(this, EventArgs.Empty);

            // Data Coding
            SetNumberSettingValues(ctlTaskWeight, oSettings.TaskWeight);
            // The task weight control allows decimals, so its handler assigns the value without
            // integer conversion.
            ctlTaskWeight.ValueChanged += ctlTaskWeight_ValueChanged;
            chkEstimateNone.Checked = oSettings.EstimateNoneIfPresent.Value;
            chkEstimateNone.CheckedChanged += chkEstimateNone_CheckedChanged;
            // The combo shows descriptions, so each BestWorstTaskType description must equal an
            // item string. If no item matches, IndexOf returns -1 and nothing is selected.
            cboBestWorst.SelectedIndex = cboBestWorst.Items.IndexOf(oSettings.BestWorstTaskType.ToDescription());
            // Attached after the index is set, so the initial selection does not write a value
            // back into the settings.
            cboBestWorst.SelectedIndexChanged += cboBestWorst_SelectedIndexChanged;
            optEffectsCoding.Checked = (oSettings.VariableCoding == BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.CategoricalEffects);
            // Exactly one coding option starts checked. Any coding other than Effects shows as
            // Dummy.
            optDummyCoding.Checked = !optEffectsCoding.Checked;
            // Both radio handlers are attached only after both buttons have their starting state,
            // so loading never changes VariableCoding.
            optEffectsCoding.CheckedChanged += optEffectsCoding_CheckedChanged;
            optDummyCoding.CheckedChanged += optDummyCoding_CheckedChanged;

            // Miscellaneous
            SetNumberSettingValues(ctlTargetAcceptance, oSettings.TargetAcceptance);
            // The designer limits of 0.01 to 0.99 with default 0.3 are replaced here by the
            // settings' own Default, Min and Max.
            ctlTargetAcceptance.ValueChanged += ctlTargetAcceptance_ValueChanged;
            SetNumberSettingValues(ctlRandomSeed, oSettings.RandomSeed);
            ctlRandomSeed.ValueChanged += ctlRandomSeed_ValueChanged;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Centres the panel, counting the scroll bar width so the centring holds when the bar
        /// appears. The result is clamped at 0 so a narrow group never pushes the panel off the
        /// left edge.
        /// </summary>
        private void groupIterations_SizeChanged(object sender, EventArgs e)
        {
            // Example: a 500-pixel group and panel with a 17-pixel scroll bar showing give (500 -
            // 500 + 17) / 2 = 8. A 400-pixel group with the same panel and no bar gives -50, which
            // is clamped to 0.
            panelIterations.Left = Math.Max((groupIterations.Width - panelIterations.Width + ScrollBarWidth) / 2, 0);
            // Moving a group's Top does not raise SizeChanged. This handler therefore restacks
            // both lower groups, 5 pixels apart, when the first group opens, closes or resizes.
            groupDataCoding.Top = groupIterations.Bottom + 5;
            groupMiscellaneous.Top = groupDataCoding.Bottom + 5;
        }

        private void ctlBurnInIterations_ValueChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 on the control's double rounds to the nearest integer, with halves
            // going to even. The control disallows decimals, so whole numbers pass through
            // unchanged.
            m_oSettings.BurnInIterations.Value = Convert.ToInt32(ctlBurnInIterations.Value);
        }

        private void ctlSavedDraws_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.SavedDraws.Value = Convert.ToInt32(ctlSavedDraws.Value);
        }

        private void chkSaveRandomDraws_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling skip draws keeps its last value in the settings; only editing it is
            // blocked.
            m_oSettings.SaveDraws.Value = chkSaveRandomDraws.Checked;
            ctlSkipDraws.Enabled = chkSaveRandomDraws.Checked;
        }

        private void ctlSkipDraws_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.SkipDraws.Value = Convert.ToInt32(ctlSkipDraws.Value);
        }

        private void ctlSkipGraph_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.SkipGraph.Value = Convert.ToInt32(ctlSkipGraph.Value);
        }

        private void ctlSkipLog_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.SkipLog.Value = Convert.ToInt32(ctlSkipLog.Value);
        }

        /// <summary>
        /// Same centring rule as the iterations group.
        /// </summary>
        private void groupDataCoding_SizeChanged(object sender, EventArgs e)
        {
            panelDataCoding.Left = Math.Max((groupDataCoding.Width - panelDataCoding.Width + ScrollBarWidth) / 2, 0);
            // Only the group below needs restacking, for the same reason.
            groupMiscellaneous.Top = groupDataCoding.Bottom + 5;
        }

        private void ctlTaskWeight_ValueChanged(object sender, EventArgs e)
        {
            // Passed as is, because this setting accepts fractional weights.
            m_oSettings.TaskWeight.Value = ctlTaskWeight.Value;
        }

        private void chkEstimateNone_CheckedChanged(object sender, EventArgs e)
        {
            m_oSettings.EstimateNoneIfPresent.Value = chkEstimateNone.Checked;
        }

        /// <summary>
        /// Indexes must follow the item order built in InitializeComponent: both, best, worst. Any
        /// other index leaves the setting as it was.
        /// </summary>
        private void cboBestWorst_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Example: selecting "Best tasks only", the second item, gives index 1 and BestOnly.
            // An index of -1, meaning no selection, matches no case.
            switch (cboBestWorst.SelectedIndex)
            {
                case 0:
                    m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
                    break;
                case 1:
                    m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestOnly;
                    break;
                case 2:
                    m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.WorstOnly;
                    break;
            }
        }

        private void optEffectsCoding_CheckedChanged(object sender, EventArgs e)
        {
            m_oSettings.VariableCoding = BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.CategoricalEffects;
        }

        private void optDummyCoding_CheckedChanged(object sender, EventArgs e)
        {
            // Dummy coding is stored as the last-omitted variant. Initialize also shows any stored
            // coding other than Effects as this option.
            m_oSettings.VariableCoding = BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.CategoricalDummyLastOmitted;
        }

        /// <summary>
        /// This is the last group, so there is nothing below it to restack.
        /// </summary>
        private void groupMiscellaneous_SizeChanged(object sender, EventArgs e)
        {
            panelMiscellaneous.Left = Math.Max((groupMiscellaneous.Width - panelMiscellaneous.Width + ScrollBarWidth) / 2, 0);
        }

        private void ctlTargetAcceptance_ValueChanged(object sender, EventArgs e)
        {
            // Target acceptance allows decimals, so no integer conversion is applied.
            m_oSettings.TargetAcceptance.Value = ctlTargetAcceptance.Value;
        }

        private void ctlRandomSeed_ValueChanged(object sender, EventArgs e)
        {
            // The control's label says 0 means a random start. The value is stored as entered, and
            // 0 is kept as 0.
            m_oSettings.RandomSeed.Value = Convert.ToInt32(ctlRandomSeed.Value);
        }

        /// <summary>
        /// Builds the iteration summary. Only burn-in, draws and skip feed it; the graph and log
        /// skip factors do not.
        /// </summary>
        private void UpdateIterationSummary(object sender, EventArgs e)
        {
            // If any of the three inputs fails validation, the summary shows an error instead of a
            // total built from bad numbers.
            if (ctlBurnInIterations.IsValid() && ctlSavedDraws.IsValid() && ctlSkipDraws.IsValid())
            {
                // When draws are not saved, the skip factor is ignored even though it was
                // validated above.
                if (!chkSaveRandomDraws.Checked)
                {
                    var iBurnin = Convert.ToInt32(ctlBurnInIterations.Value);
                    var iDraws = Convert.ToInt32(ctlSavedDraws.Value);
                    // Without saving, draws count as plain iterations. For example, burn-in 10000
                    // and draws 1000 give a total of 11000.
                    lblIterSummary.Text = string.Format(IterationSummary, iBurnin, iDraws, iDraws + iBurnin);
                }
                else
                {
                    var iBurnin = Convert.ToInt32(ctlBurnInIterations.Value);
                    var iDraws = Convert.ToInt32(ctlSavedDraws.Value);
                    // The skip factor is read only in this branch, where each saved draw costs
                    // that many iterations.
                    var iSkip = Convert.ToInt32(ctlSkipDraws.Value);
                    // With saving, only every skip-th iteration is kept, so draws * skip
                    // iterations run after burn-in. For example, burn-in 10000, draws 1000 and
                    // skip 10 give 10000 + 10000 = 20000.
                    lblIterSummary.Text = string.Format(SaveDrawsIterationSummary, iBurnin, iDraws * iSkip, iSkip, iDraws * iSkip + iBurnin);
                }
            }
            else
            {
                // Fixed text replaces the summary, so no partial numbers are shown.
                lblIterSummary.Text = SummaryError;
            }
        }

        /// <summary>
        /// The settings are dynamic so that integer and decimal settings can share one loader. The
        /// Value, Default, Min and Max members are resolved at run time, so a settings type without
        /// them fails only when this runs.
        /// </summary>
        private static void SetNumberSettingValues(NumberSetting ctl, dynamic oSettings)
        {
            // Assigns the value before Default, Min and Max, in the same order for every numeric
            // control.
            ctl.Value = oSettings.Value;
            ctl.Default = oSettings.Default;
            ctl.Min = oSettings.Min;
            ctl.Max = oSettings.Max;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the components container when disposing. Child controls in Controls are
        /// released by the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three GroupPanels, each with an inner Panel at y = 20. The groups are stacked
        /// at y = 0, 235 and 405: 0 + 230 + 5 = 235 and 235 + 165 + 5 = 405, which matches the
        /// 5-pixel gaps the SizeChanged handlers restore. The combo items are added in the order
        /// both, best, worst, which the selection switch relies on. The numeric values and limits
        /// set here are overwritten by Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupIterations = new GroupPanel();
            this.panelIterations = new Panel();
            this.ctlSkipGraph = new NumberSetting();
            this.ctlSkipLog = new NumberSetting();
            this.ctlBurnInIterations = new NumberSetting();
            this.ctlSkipDraws = new NumberSetting();
            this.chkSaveRandomDraws = new CheckBox();
            this.ctlSavedDraws = new NumberSetting();
            this.lblIterSummary = new Label();
            this.groupDataCoding = new GroupPanel();
            this.panelDataCoding = new Panel();
            this.lblBestWorst = new Label();
            this.cboBestWorst = new ComboBox();
            this.ctlTaskWeight = new NumberSetting();
            this.chkEstimateNone = new CheckBox();
            this.optDummyCoding = new RadioButton();
            this.optEffectsCoding = new RadioButton();
            this.groupMiscellaneous = new GroupPanel();
            this.panelMiscellaneous = new Panel();
            this.ctlTargetAcceptance = new NumberSetting();
            this.ctlRandomSeed = new NumberSetting();
            this.groupIterations.SuspendLayout();
            this.panelIterations.SuspendLayout();
            this.groupDataCoding.SuspendLayout();
            this.panelDataCoding.SuspendLayout();
            this.groupMiscellaneous.SuspendLayout();
            this.panelMiscellaneous.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupIterations
            // 
            this.groupIterations.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupIterations.BackColor = SystemColors.Control;
            this.groupIterations.Controls.Add(this.panelIterations);
            this.groupIterations.Location = new Point(0, 0);
            this.groupIterations.Margin = new Padding(0, 5, 0, 0);
            this.groupIterations.Name = "groupIterations";
            this.groupIterations.ShowClose = false;
            this.groupIterations.Size = new Size(500, 230);
            this.groupIterations.TabIndex = 1;
            this.groupIterations.TabStop = false;
            this.groupIterations.Text = "Iterations";
            this.groupIterations.SizeChanged += new EventHandler(this.groupIterations_SizeChanged);
            // 
            // panelIterations
            // 
            this.panelIterations.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelIterations.BackColor = SystemColors.Control;
            this.panelIterations.Controls.Add(this.ctlSkipGraph);
            this.panelIterations.Controls.Add(this.ctlSkipLog);
            this.panelIterations.Controls.Add(this.ctlBurnInIterations);
            this.panelIterations.Controls.Add(this.ctlSkipDraws);
            this.panelIterations.Controls.Add(this.chkSaveRandomDraws);
            this.panelIterations.Controls.Add(this.ctlSavedDraws);
            this.panelIterations.Controls.Add(this.lblIterSummary);
            this.panelIterations.Location = new Point(0, 20);
            this.panelIterations.Margin = new Padding(0);
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new Padding(3);
            this.panelIterations.Size = new Size(500, 210);
            this.panelIterations.TabIndex = 0;
            // 
            // ctlSkipGraph
            // 
            this.ctlSkipGraph.AllowDecimal = false;
            this.ctlSkipGraph.AllowNegative = false;
            this.ctlSkipGraph.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlSkipGraph.Default = 0d;
            this.ctlSkipGraph.ErrorColor = Color.Red;
            this.ctlSkipGraph.Location = new Point(6, 110);
            this.ctlSkipGraph.Max = 0d;
            this.ctlSkipGraph.Min = 0d;
            this.ctlSkipGraph.Name = "ctlSkipGraph";
            this.ctlSkipGraph.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlSkipGraph.NumberFieldWidth = 75;
            this.ctlSkipGraph.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipGraph.Size = new Size(372, 20);
            this.ctlSkipGraph.TabIndex = 4;
            this.ctlSkipGraph.Text = "Skip factor for displaying in graph";
            this.ctlSkipGraph.TextAlign = ContentAlignment.MiddleRight;
            this.ctlSkipGraph.TextColor = SystemColors.ControlText;
            this.ctlSkipGraph.Value = 0d;
            // 
            // ctlSkipLog
            // 
            this.ctlSkipLog.AllowDecimal = false;
            this.ctlSkipLog.AllowNegative = false;
            this.ctlSkipLog.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlSkipLog.Default = 0d;
            this.ctlSkipLog.ErrorColor = Color.Red;
            this.ctlSkipLog.Location = new Point(6, 136);
            this.ctlSkipLog.Max = 0d;
            this.ctlSkipLog.Min = 0d;
            this.ctlSkipLog.Name = "ctlSkipLog";
            this.ctlSkipLog.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlSkipLog.NumberFieldWidth = 75;
            this.ctlSkipLog.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipLog.Size = new Size(372, 20);
            this.ctlSkipLog.TabIndex = 5;
            this.ctlSkipLog.Text = "Skip factor for printing in log file";
            this.ctlSkipLog.TextAlign = ContentAlignment.MiddleRight;
            this.ctlSkipLog.TextColor = SystemColors.ControlText;
            this.ctlSkipLog.Value = 0d;
            // 
            // ctlBurnInIterations
            // 
            this.ctlBurnInIterations.AllowDecimal = false;
            this.ctlBurnInIterations.AllowNegative = false;
            this.ctlBurnInIterations.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlBurnInIterations.Default = 0d;
            this.ctlBurnInIterations.ErrorColor = Color.Red;
            this.ctlBurnInIterations.Location = new Point(6, 6);
            this.ctlBurnInIterations.Max = 0d;
            this.ctlBurnInIterations.Min = 0d;
            this.ctlBurnInIterations.Name = "ctlBurnInIterations";
            this.ctlBurnInIterations.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlBurnInIterations.NumberFieldWidth = 75;
            this.ctlBurnInIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlBurnInIterations.Size = new Size(372, 20);
            this.ctlBurnInIterations.TabIndex = 0;
            this.ctlBurnInIterations.Text = "Number of iterations before using results";
            this.ctlBurnInIterations.TextAlign = ContentAlignment.MiddleRight;
            this.ctlBurnInIterations.TextColor = SystemColors.ControlText;
            this.ctlBurnInIterations.Value = 0d;
            // 
            // ctlSkipDraws
            // 
            this.ctlSkipDraws.AllowDecimal = false;
            this.ctlSkipDraws.AllowNegative = false;
            this.ctlSkipDraws.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlSkipDraws.Default = 0d;
            this.ctlSkipDraws.ErrorColor = Color.Red;
            this.ctlSkipDraws.Location = new Point(6, 84);
            this.ctlSkipDraws.Max = 0d;
            this.ctlSkipDraws.Min = 0d;
            this.ctlSkipDraws.Name = "ctlSkipDraws";
            this.ctlSkipDraws.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlSkipDraws.NumberFieldWidth = 75;
            this.ctlSkipDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipDraws.Size = new Size(372, 20);
            this.ctlSkipDraws.TabIndex = 3;
            this.ctlSkipDraws.Text = "Skip factor for saving random draws";
            this.ctlSkipDraws.TextAlign = ContentAlignment.MiddleRight;
            this.ctlSkipDraws.TextColor = SystemColors.ControlText;
            this.ctlSkipDraws.Value = 0d;
            // 
            // chkSaveRandomDraws
            // 
            this.chkSaveRandomDraws.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkSaveRandomDraws.CheckAlign = ContentAlignment.MiddleRight;
            this.chkSaveRandomDraws.Location = new Point(71, 58);
            this.chkSaveRandomDraws.Name = "chkSaveRandomDraws";
            this.chkSaveRandomDraws.Size = new Size(247, 20);
            this.chkSaveRandomDraws.TabIndex = 2;
            this.chkSaveRandomDraws.Text = "Save random draws";
            this.chkSaveRandomDraws.TextAlign = ContentAlignment.MiddleRight;
            // 
            // ctlSavedDraws
            // 
            this.ctlSavedDraws.AllowDecimal = false;
            this.ctlSavedDraws.AllowNegative = false;
            this.ctlSavedDraws.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlSavedDraws.Default = 0d;
            this.ctlSavedDraws.ErrorColor = Color.Red;
            this.ctlSavedDraws.Location = new Point(6, 32);
            this.ctlSavedDraws.Max = 0d;
            this.ctlSavedDraws.Min = 0d;
            this.ctlSavedDraws.Name = "ctlSavedDraws";
            this.ctlSavedDraws.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlSavedDraws.NumberFieldWidth = 75;
            this.ctlSavedDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSavedDraws.Size = new Size(372, 20);
            this.ctlSavedDraws.TabIndex = 1;
            this.ctlSavedDraws.Text = "Number of draws to be used for each respondent";
            this.ctlSavedDraws.TextAlign = ContentAlignment.MiddleRight;
            this.ctlSavedDraws.TextColor = SystemColors.ControlText;
            this.ctlSavedDraws.Value = 0d;
            // 
            // lblIterSummary
            // 
            this.lblIterSummary.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblIterSummary.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblIterSummary.ForeColor = Color.Blue;
            this.lblIterSummary.Location = new Point(6, 159);
            this.lblIterSummary.Name = "lblIterSummary";
            this.lblIterSummary.Size = new Size(488, 48);
            this.lblIterSummary.TabIndex = 6;
            this.lblIterSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxxxx iterations while saving each xth iteration, for a total of xxxxxx iterations.";
            // 
            // groupDataCoding
            // 
            this.groupDataCoding.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupDataCoding.BackColor = SystemColors.Control;
            this.groupDataCoding.Controls.Add(this.panelDataCoding);
            this.groupDataCoding.Location = new Point(0, 235);
            this.groupDataCoding.Margin = new Padding(0, 5, 0, 0);
            this.groupDataCoding.Name = "groupDataCoding";
            this.groupDataCoding.ShowClose = false;
            this.groupDataCoding.Size = new Size(500, 165);
            this.groupDataCoding.TabIndex = 2;
            this.groupDataCoding.TabStop = false;
            this.groupDataCoding.Text = "Data Coding";
            this.groupDataCoding.SizeChanged += new EventHandler(this.groupDataCoding_SizeChanged);
            // 
            // panelDataCoding
            // 
            this.panelDataCoding.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelDataCoding.BackColor = SystemColors.Control;
            this.panelDataCoding.Controls.Add(this.lblBestWorst);
            this.panelDataCoding.Controls.Add(this.cboBestWorst);
            this.panelDataCoding.Controls.Add(this.ctlTaskWeight);
            this.panelDataCoding.Controls.Add(this.chkEstimateNone);
            this.panelDataCoding.Controls.Add(this.optDummyCoding);
            this.panelDataCoding.Controls.Add(this.optEffectsCoding);
            this.panelDataCoding.Location = new Point(0, 20);
            this.panelDataCoding.Margin = new Padding(0);
            this.panelDataCoding.Name = "panelDataCoding";
            this.panelDataCoding.Padding = new Padding(3);
            this.panelDataCoding.Size = new Size(500, 145);
            this.panelDataCoding.TabIndex = 0;
            // 
            // lblBestWorst
            // 
            this.lblBestWorst.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblBestWorst.Location = new Point(3, 59);
            this.lblBestWorst.Name = "lblBestWorst";
            this.lblBestWorst.Size = new Size(296, 23);
            this.lblBestWorst.TabIndex = 2;
            this.lblBestWorst.Text = "Tasks to include for best/worst data";
            this.lblBestWorst.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboBestWorst
            // 
            this.cboBestWorst.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cboBestWorst.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboBestWorst.FormattingEnabled = true;
            this.cboBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
            this.cboBestWorst.Location = new Point(303, 61);
            this.cboBestWorst.Name = "cboBestWorst";
            this.cboBestWorst.Size = new Size(161, 21);
            this.cboBestWorst.TabIndex = 3;
            // 
            // ctlTaskWeight
            // 
            this.ctlTaskWeight.AllowDecimal = true;
            this.ctlTaskWeight.AllowNegative = false;
            this.ctlTaskWeight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlTaskWeight.Default = 0d;
            this.ctlTaskWeight.ErrorColor = Color.Red;
            this.ctlTaskWeight.Location = new Point(6, 6);
            this.ctlTaskWeight.Max = 0d;
            this.ctlTaskWeight.Min = 0d;
            this.ctlTaskWeight.Name = "ctlTaskWeight";
            this.ctlTaskWeight.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlTaskWeight.NumberFieldWidth = 75;
            this.ctlTaskWeight.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlTaskWeight.Size = new Size(372, 20);
            this.ctlTaskWeight.TabIndex = 0;
            this.ctlTaskWeight.Text = "Total task weight for constant sum data";
            this.ctlTaskWeight.TextAlign = ContentAlignment.MiddleRight;
            this.ctlTaskWeight.TextColor = SystemColors.ControlText;
            this.ctlTaskWeight.Value = 0d;
            // 
            // chkEstimateNone
            // 
            this.chkEstimateNone.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkEstimateNone.CheckAlign = ContentAlignment.MiddleRight;
            this.chkEstimateNone.Location = new Point(71, 35);
            this.chkEstimateNone.Name = "chkEstimateNone";
            this.chkEstimateNone.Size = new Size(247, 20);
            this.chkEstimateNone.TabIndex = 1;
            this.chkEstimateNone.Text = "Include 'none' parameter if available";
            this.chkEstimateNone.TextAlign = ContentAlignment.MiddleRight;
            // 
            // optDummyCoding
            // 
            this.optDummyCoding.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.optDummyCoding.CheckAlign = ContentAlignment.MiddleRight;
            this.optDummyCoding.Location = new Point(69, 118);
            this.optDummyCoding.Name = "optDummyCoding";
            this.optDummyCoding.Size = new Size(246, 20);
            this.optDummyCoding.TabIndex = 5;
            this.optDummyCoding.Text = "Code variables using dummy coding";
            this.optDummyCoding.TextAlign = ContentAlignment.MiddleRight;
            // 
            // optEffectsCoding
            // 
            this.optEffectsCoding.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.optEffectsCoding.CheckAlign = ContentAlignment.MiddleRight;
            this.optEffectsCoding.Location = new Point(69, 92);
            this.optEffectsCoding.Name = "optEffectsCoding";
            this.optEffectsCoding.Size = new Size(246, 20);
            this.optEffectsCoding.TabIndex = 4;
            this.optEffectsCoding.Text = "Code variables using effects coding (recommended)";
            this.optEffectsCoding.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupMiscellaneous
            // 
            this.groupMiscellaneous.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupMiscellaneous.BackColor = SystemColors.Control;
            this.groupMiscellaneous.Controls.Add(this.panelMiscellaneous);
            this.groupMiscellaneous.Location = new Point(0, 405);
            this.groupMiscellaneous.Margin = new Padding(0, 5, 0, 0);
            this.groupMiscellaneous.Name = "groupMiscellaneous";
            this.groupMiscellaneous.ShowClose = false;
            this.groupMiscellaneous.Size = new Size(500, 88);
            this.groupMiscellaneous.TabIndex = 5;
            this.groupMiscellaneous.TabStop = false;
            this.groupMiscellaneous.Text = "Miscellaneous";
            this.groupMiscellaneous.SizeChanged += new EventHandler(this.groupMiscellaneous_SizeChanged);
            // 
            // panelMiscellaneous
            // 
            this.panelMiscellaneous.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMiscellaneous.BackColor = SystemColors.Control;
            this.panelMiscellaneous.Controls.Add(this.ctlTargetAcceptance);
            this.panelMiscellaneous.Controls.Add(this.ctlRandomSeed);
            this.panelMiscellaneous.Location = new Point(0, 20);
            this.panelMiscellaneous.Margin = new Padding(0);
            this.panelMiscellaneous.Name = "panelMiscellaneous";
            this.panelMiscellaneous.Padding = new Padding(3);
            this.panelMiscellaneous.Size = new Size(500, 68);
            this.panelMiscellaneous.TabIndex = 0;
            // 
            // ctlTargetAcceptance
            // 
            this.ctlTargetAcceptance.AllowDecimal = true;
            this.ctlTargetAcceptance.AllowNegative = false;
            this.ctlTargetAcceptance.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlTargetAcceptance.Default = 0.3d;
            this.ctlTargetAcceptance.ErrorColor = Color.Red;
            this.ctlTargetAcceptance.Location = new Point(6, 8);
            this.ctlTargetAcceptance.Max = 0.99d;
            this.ctlTargetAcceptance.Min = 0.01d;
            this.ctlTargetAcceptance.Name = "ctlTargetAcceptance";
            this.ctlTargetAcceptance.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlTargetAcceptance.NumberFieldWidth = 75;
            this.ctlTargetAcceptance.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlTargetAcceptance.Size = new Size(372, 20);
            this.ctlTargetAcceptance.TabIndex = 0;
            this.ctlTargetAcceptance.Text = "Target acceptance";
            this.ctlTargetAcceptance.TextAlign = ContentAlignment.MiddleRight;
            this.ctlTargetAcceptance.TextColor = SystemColors.ControlText;
            this.ctlTargetAcceptance.Value = 0.3d;
            // 
            // ctlRandomSeed
            // 
            this.ctlRandomSeed.AllowDecimal = false;
            this.ctlRandomSeed.AllowNegative = false;
            this.ctlRandomSeed.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlRandomSeed.Default = 0d;
            this.ctlRandomSeed.ErrorColor = Color.Red;
            this.ctlRandomSeed.Location = new Point(6, 34);
            this.ctlRandomSeed.Max = 0d;
            this.ctlRandomSeed.Min = 0d;
            this.ctlRandomSeed.Name = "ctlRandomSeed";
            this.ctlRandomSeed.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlRandomSeed.NumberFieldWidth = 75;
            this.ctlRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlRandomSeed.Size = new Size(372, 20);
            this.ctlRandomSeed.TabIndex = 1;
            this.ctlRandomSeed.Text = "Starting seed (0 = use random)";
            this.ctlRandomSeed.TextAlign = ContentAlignment.MiddleRight;
            this.ctlRandomSeed.TextColor = SystemColors.ControlText;
            this.ctlRandomSeed.Value = 0d;
            // 
            // CbcHbSettingsView
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.groupMiscellaneous);
            this.Controls.Add(this.groupDataCoding);
            this.Controls.Add(this.groupIterations);
            this.Name = "HbEstimationSettingsControl";
            this.Size = new Size(500, 496);
            this.groupIterations.ResumeLayout(false);
            this.panelIterations.ResumeLayout(false);
            this.groupDataCoding.ResumeLayout(false);
            this.panelDataCoding.ResumeLayout(false);
            this.groupMiscellaneous.ResumeLayout(false);
            this.panelMiscellaneous.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
    // ncrunch: no coverage end
}
