/*
 * Puts the settings of a hierarchical Bayes estimation on screen and writes each edit straight
 * back into one shared CHbSettings object. Initialize must run once, after construction. It loads
 * each control's value, default and range from the matching setting and only then attaches
 * handlers, so loading writes nothing back. Later edits flow one way, from a control through its
 * handler into the setting. The burn-in, draw-count, save-draws and skip-draws controls also
 * redraw a text summary of the total iteration count. Three collapsible groups are stacked
 * vertically, and their SizeChanged handlers recentre each inner panel and move the groups below
 * it.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Analysis.CBC;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data;
using BRASATEC.Extensions.Core;
using BRASATEC.Forms;
using BRASATEC.ZaldeVia.Classes;

#endregion

namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// A control hosted on a form, split into three groups: iteration counts, data coding and other
	/// options.
	/// </summary>
	public class HbEstimationSettingsControl : UserControl
	{
		#region Private Members

		/// <summary>
		/// Takes burn-in, post-burn-in iterations and their sum, in that order.
		/// </summary>
		private const string IterationSummary =
			"Estimation will run {0} iterations before assuming convergence, " +
			"and then {1} iterations for a total of {2} iterations.";

		/// <summary>
		/// Takes burn-in, post-burn-in iterations (draws times skip), the skip factor and the sum,
		/// in that order.
		/// </summary>
		private const string SaveDrawsIterationSummary =
			"Estimation will run {0} iterations before assuming convergence, " +
			"and then {1} iterations while saving each {2} iteration(s), for a total of {3} iterations.";

		/// <summary>
		/// Replaces the summary whenever any of its three numeric inputs fails validation.
		/// </summary>
		private const string SummaryError =
			"The summary cannot be shown while some settings are invalid.";

		/// <summary>
		/// Shared with the caller and null until Initialize runs, so any handler that fires before
		/// then would have nothing to write to. Every handler writes into this one object.
		/// </summary>
		private CHbSettings m_oSettings;
		private System.ComponentModel.IContainer components;
		private BRASATEC.Forms.Controls.GroupPanel groupIterations;
		private System.Windows.Forms.Panel panelIterations;
		private BRASATEC.Forms.Controls.NumberSetting ctlSkipGraph;
		private BRASATEC.Forms.Controls.NumberSetting ctlSkipLog;
		private BRASATEC.Forms.Controls.NumberSetting ctlBurnInIterations;
		private BRASATEC.Forms.Controls.NumberSetting ctlSkipDraws;
		private System.Windows.Forms.CheckBox chkSaveRandomDraws;
		private BRASATEC.Forms.Controls.NumberSetting ctlSavedDraws;
		private System.Windows.Forms.Label lblIterSummary;
		private BRASATEC.Forms.Controls.GroupPanel groupDataCoding;
		private System.Windows.Forms.Panel panelDataCoding;
		private System.Windows.Forms.Label lblBestWorst;
		private System.Windows.Forms.ComboBox cboBestWorst;
		private BRASATEC.Forms.Controls.NumberSetting ctlTaskWeight;
		private System.Windows.Forms.CheckBox chkEstimateNone;
		private System.Windows.Forms.RadioButton optDummyCoding;
		private System.Windows.Forms.RadioButton optEffectsCoding;
		private BRASATEC.Forms.Controls.GroupPanel groupMiscellaneous;
		private System.Windows.Forms.Panel panelMiscellaneous;
		private BRASATEC.Forms.Controls.NumberSetting ctlTargetAcceptance;
		private BRASATEC.Forms.Controls.NumberSetting ctlRandomSeed;

		#endregion

		#region Public Properties

		/// <summary>
		/// The collapsed state lives in the group panel. DefaultValue keeps the designer from
		/// serialising false.
		/// </summary>
		[DefaultValue(false)]
		public bool IterationSettingsCollapsed
		{
			get
			{
				return groupIterations.Closed;
			}

			set
			{
				groupIterations.Closed = value;
			}
		}

		/// <summary>
		/// Stored in the Data Coding group panel, the same way as IterationSettingsCollapsed.
		/// </summary>
		[DefaultValue(false)]
		public bool DataCodingSettingsCollapsed
		{
			get
			{
				return groupDataCoding.Closed;
			}

			set
			{
				groupDataCoding.Closed = value;
			}
		}

		[DefaultValue(false)]
		public bool OtherSettingsCollapsed
		{
			get
			{
				return groupMiscellaneous.Closed;
			}

			set
			{
				groupMiscellaneous.Closed = value;
			}
		}

		[DefaultValue(true)]
		public bool BestWorstEnabled
		{
			// Reads only the label, since the setter keeps the label and the combo in step.
			get
			{
				return lblBestWorst.Enabled;
			}

			set
			{
				lblBestWorst.Enabled = value;
				cboBestWorst.Enabled = value;
			}
		}

		[DefaultValue(true)]
		public bool TaskWeightEnabled
		{
			get
			{
				return ctlTaskWeight.Enabled;
			}

			set
			{
				ctlTaskWeight.Enabled = value;
			}
		}

		/// <summary>
		/// The width is counted only while the bar is visible, so centring shifts only when
		/// scrolling appears.
		/// </summary>
		private int ScrollBarWidth
		{
			get
			{
				return this.VerticalScroll.Visible ?
					SystemInformation.VerticalScrollBarWidth : 0;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The designer builds every NumberSetting with zeros as its value, default and range, and
		/// Initialize later replaces all of them.
		/// </summary>
		public HbEstimationSettingsControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		public void Initialize( CHbSettings oSettings )
		{
			m_oSettings = oSettings;

			// Initialize the iteration controls.
			SetNumberSettingValues( ctlBurnInIterations, oSettings.NumBurnInIterations );
			// Each value is loaded before its handlers are attached, so loading never writes back
			// to the settings or redraws the summary. Each call attaches handlers again, so call
			// this once per control.
			ctlBurnInIterations.ValueChanged += ctlBurnInIterations_ValueChanged;
			ctlBurnInIterations.ValueChanged += UpdateIterationSummary;

			SetNumberSettingValues( ctlSavedDraws, oSettings.NumSavedDraws );
			ctlSavedDraws.ValueChanged += ctlSavedDraws_ValueChanged;
			ctlSavedDraws.ValueChanged += UpdateIterationSummary;

			chkSaveRandomDraws.Checked = (bool)oSettings.SaveDraws;
			chkSaveRandomDraws.CheckedChanged += chkSaveRandomDraws_CheckedChanged;
			chkSaveRandomDraws.CheckedChanged += UpdateIterationSummary;

			// The check box handler is not attached yet, so the enabled state is set here to match
			// the loaded check.
			ctlSkipDraws.Enabled = (bool)oSettings.SaveDraws;
			SetNumberSettingValues( ctlSkipDraws, oSettings.SkipDraw );
			ctlSkipDraws.ValueChanged += ctlSkipDraws_ValueChanged;
			ctlSkipDraws.ValueChanged += UpdateIterationSummary;

			// The graph and log skip factors do not affect the summary, so each gets only the
			// handler that writes back.
			SetNumberSettingValues( ctlSkipGraph, oSettings.SkipGraph );
			ctlSkipGraph.ValueChanged += ctlSkipGraph_ValueChanged;

			SetNumberSettingValues( ctlSkipLog, oSettings.SkipLog );
			ctlSkipLog.ValueChanged += ctlSkipLog_ValueChanged;

			// Handlers were not attached while loading, so the summary is drawn once here by hand.
			UpdateIterationSummary( this, EventArgs.Empty );

			// Initialize data coding options.
			SetNumberSettingValues( ctlTaskWeight, oSettings.TaskWeight );
			ctlTaskWeight.ValueChanged += ctlTaskWeight_ValueChanged;

			chkEstimateNone.Checked = oSettings.EstimateNoneIfPresent.Value;
			chkEstimateNone.CheckedChanged += chkEstimateNone_CheckedChanged;

			// The combo is matched by the enum's description text, which must equal an item's text
			// exactly. With no match, IndexOf returns -1 and nothing is selected.
			cboBestWorst.SelectedIndex = cboBestWorst.Items.IndexOf(
				oSettings.BestWorstTaskType.ToDescription()
			);
			cboBestWorst.SelectedIndexChanged += cboBestWorst_SelectedIndexChanged;

			optEffectsCoding.Checked = oSettings.VariableCoding == VariableCodingMethod.CategoricalEffects;
			// Set explicitly so that exactly one option shows as checked before the handlers
			// exist.
			optDummyCoding.Checked = !optEffectsCoding.Checked;

			optEffectsCoding.CheckedChanged += optEffectsCoding_CheckedChanged;
			optDummyCoding.CheckedChanged += optDummyCoding_CheckedChanged;

			// Miscellaneous options
			SetNumberSettingValues( ctlTargetAcceptance, oSettings.TargetAcceptance );
			ctlTargetAcceptance.ValueChanged += ctlTargetAcceptance_ValueChanged;

			SetNumberSettingValues( ctlRandomSeed, oSettings.RandomSeed );
			ctlRandomSeed.ValueChanged += ctlRandomSeed_ValueChanged;
		}

		#endregion

		#region Private Methods

		private void groupIterations_SizeChanged( object sender, EventArgs e )
		{
			// Centres the panel, adding the scroll bar width when the bar is visible. A 500 wide
			// group and a 380 wide panel give 60. The value is clamped at 0 when the panel is
			// wider. Then the lower groups are restacked with the same 5 px gap as the designer
			// margins, so collapsing a group moves the ones below it.
			panelIterations.Left = Math.Max( (groupIterations.Width - panelIterations.Width + ScrollBarWidth) / 2, 0 );
			groupDataCoding.Top = groupIterations.Bottom + 5;
			groupMiscellaneous.Top = groupDataCoding.Bottom + 5;
		}

		private void ctlBurnInIterations_ValueChanged( object sender, EventArgs e )
		{
			// Convert.ToInt32 rounds a double to the nearest integer, with halves going to the
			// even one. Integer-only fields are expected here.
			m_oSettings.NumBurnInIterations.Value = Convert.ToInt32( ctlBurnInIterations.Value );
		}

		private void ctlSavedDraws_ValueChanged( object sender, EventArgs e )
		{
			m_oSettings.NumSavedDraws.Value = Convert.ToInt32( ctlSavedDraws.Value );
		}

		/// <summary>
		/// Handlers run in the order they were attached, so this one runs before
		/// UpdateIterationSummary. The summary reads the check box directly, not the setting.
		/// </summary>
		private void chkSaveRandomDraws_CheckedChanged( object sender, EventArgs e )
		{
			m_oSettings.SaveDraws.Value = chkSaveRandomDraws.Checked;
			// The skip factor only matters while draws are saved, so its field follows the check
			// box.
			ctlSkipDraws.Enabled = chkSaveRandomDraws.Checked;
		}

		private void ctlSkipDraws_ValueChanged( object sender, EventArgs e )
		{
			m_oSettings.SkipDraw.Value = Convert.ToInt32( ctlSkipDraws.Value );
		}

		private void ctlSkipGraph_ValueChanged( object sender, EventArgs e )
		{
			m_oSettings.SkipGraph.Value = Convert.ToInt32( ctlSkipGraph.Value );
		}

		private void ctlSkipLog_ValueChanged( object sender, EventArgs e )
		{
			m_oSettings.SkipLog.Value = Convert.ToInt32( ctlSkipLog.Value );
		}

		/// <summary>
		/// Runs when Data Coding is collapsed or expanded. Only the group below it moves;
		/// Iterations above it stays where it is.
		/// </summary>
		private void groupDataCoding_SizeChanged( object sender, EventArgs e )
		{
			// Only the group below this one needs moving.
			panelDataCoding.Left = Math.Max( (groupDataCoding.Width - panelDataCoding.Width + ScrollBarWidth) / 2, 0 );
			groupMiscellaneous.Top = groupDataCoding.Bottom + 5;
		}

		private void ctlTaskWeight_ValueChanged( object sender, EventArgs e )
		{
			// Decimals are allowed for this field, so the value is stored without integer
			// conversion.
			m_oSettings.TaskWeight.Value = ctlTaskWeight.Value;
		}

		/// <summary>
		/// The check box is not three-state, so only true or false is stored.
		/// </summary>
		private void chkEstimateNone_CheckedChanged( object sender, EventArgs e )
		{
			m_oSettings.EstimateNoneIfPresent.Value = chkEstimateNone.Checked;
		}

		private void cboBestWorst_SelectedIndexChanged( object sender, EventArgs e )
		{
			// The cases follow the order of the items added in InitializeComponent, so reordering
			// the items means reordering these cases. Index -1 leaves the setting unchanged.
			switch( cboBestWorst.SelectedIndex )
			{
				case 0:
					{
						m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
						break;
					}

				case 1:
					{
						m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.BestOnly;
						break;
					}

				case 2:
					{
						m_oSettings.BestWorstTaskType = CbcBestWorstBuildOptions.WorstOnly;
						break;
					}
			}
		}

		/// <summary>
		/// Assigns its method on every CheckedChanged and does not read the Checked state.
		/// </summary>
		private void optEffectsCoding_CheckedChanged( object sender, EventArgs e )
		{
			m_oSettings.VariableCoding = VariableCodingMethod.CategoricalEffects;
		}

		/// <summary>
		/// Like the effects handler, it ignores Checked and always assigns its own method.
		/// </summary>
		private void optDummyCoding_CheckedChanged( object sender, EventArgs e )
		{
			m_oSettings.VariableCoding = VariableCodingMethod.CategoricalDummyLastOmitted;
		}

		/// <summary>
		/// This is the last group, so nothing below it needs restacking.
		/// </summary>
		private void groupMiscellaneous_SizeChanged( object sender, EventArgs e )
		{
			panelMiscellaneous.Left =
				Math.Max( (groupMiscellaneous.Width - panelMiscellaneous.Width + ScrollBarWidth) / 2, 0 );
		}

		/// <summary>
		/// Like task weight, this allows decimals, so the double goes in unconverted.
		/// </summary>
		private void ctlTargetAcceptance_ValueChanged( object sender, EventArgs e )
		{
			m_oSettings.TargetAcceptance.Value = ctlTargetAcceptance.Value;
		}

		/// <summary>
		/// The control does not allow decimals, so rounding in Convert leaves whole values as they
		/// are.
		/// </summary>
		private void ctlRandomSeed_ValueChanged( object sender, EventArgs e )
		{
			m_oSettings.RandomSeed.Value = Convert.ToInt32( ctlRandomSeed.Value );
		}

		/// <summary>
		/// Refreshes the summary label. Without saving, the total is burn-in plus draws: 10000
		/// burn-in and 1000 draws give 11000. With saving, the post-burn-in run is draws times
		/// skip: 10000, 1000 and 10 give 10000 more, 20000 in all.
		/// </summary>
		private void UpdateIterationSummary( object sender, EventArgs e )
		{
			// All three inputs are checked first so that unparsable or out-of-range numbers never
			// reach Convert or the text. This check holds even when skip is disabled.
			if( !ctlBurnInIterations.IsValid() ||
				!ctlSavedDraws.IsValid() ||
				!ctlSkipDraws.IsValid() )
			{
				lblIterSummary.Text = SummaryError;
				return;
			}

			// Without saving, the skip value has no effect on the text, though it is still
			// validated above.
			if( !chkSaveRandomDraws.Checked )
			{
				int iBurn = Convert.ToInt32( ctlBurnInIterations.Value );
				int iSave = Convert.ToInt32( ctlSavedDraws.Value );

				lblIterSummary.Text = string.Format( IterationSummary, iBurn, iSave, iSave + iBurn );
			}
			else
			{
				int iBurn = Convert.ToInt32( ctlBurnInIterations.Value );
				int iSave = Convert.ToInt32( ctlSavedDraws.Value );
				int iSkip = Convert.ToInt32( ctlSkipDraws.Value );

				// Draws 1000 and skip 10 give 10000 post-burn-in iterations. With 10000 burn-in
				// the total is 20000, and skip 10 fills the middle slot.
				lblIterSummary.Text = string.Format(
					SaveDrawsIterationSummary, iBurn, iSave * iSkip, iSkip, iSave * iSkip + iBurn
				);
			}
		}

		/// <summary>
		/// Takes any settings object exposing Value, Default, Min and Max. The members are bound at
		/// run time, so a missing member throws only when this runs.
		/// </summary>
		private static void SetNumberSettingValues( BRASATEC.Forms.Controls.NumberSetting ctl, dynamic oSettings )
		{
			// Value is assigned before Default, Min and Max. A range narrower than the designer's
			// zeros is applied only after the value lands.
			ctl.Value = oSettings.Value;
			ctl.Default = oSettings.Default;
			ctl.Min = oSettings.Min;
			ctl.Max = oSettings.Max;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Nothing in InitializeComponent creates the components container, so the null check stops
		/// Dispose from throwing. The child controls are freed by base.Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Layout is suspended on every container while children are added and sized, then resumed
		/// without an immediate pass. The groups sit at tops 0, 235 and 405. These are the same
		/// offsets the SizeChanged handlers reproduce: 0 plus 230 plus 5 gives 235, and 235 plus
		/// 165 plus 5 gives 405. The summary label's placeholder text is overwritten when
		/// Initialize draws the summary. The best/worst combo items must stay in the order its
		/// index switch expects, and must match the description text used by Initialize.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupIterations = new BRASATEC.Forms.Controls.GroupPanel();
            this.panelIterations = new System.Windows.Forms.Panel();
            this.ctlSkipGraph = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlSkipLog = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlBurnInIterations = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlSkipDraws = new BRASATEC.Forms.Controls.NumberSetting();
            this.chkSaveRandomDraws = new System.Windows.Forms.CheckBox();
            this.ctlSavedDraws = new BRASATEC.Forms.Controls.NumberSetting();
            this.lblIterSummary = new System.Windows.Forms.Label();
            this.groupDataCoding = new BRASATEC.Forms.Controls.GroupPanel();
            this.panelDataCoding = new System.Windows.Forms.Panel();
            this.lblBestWorst = new System.Windows.Forms.Label();
            this.cboBestWorst = new System.Windows.Forms.ComboBox();
            this.ctlTaskWeight = new BRASATEC.Forms.Controls.NumberSetting();
            this.chkEstimateNone = new System.Windows.Forms.CheckBox();
            this.optDummyCoding = new System.Windows.Forms.RadioButton();
            this.optEffectsCoding = new System.Windows.Forms.RadioButton();
            this.groupMiscellaneous = new BRASATEC.Forms.Controls.GroupPanel();
            this.panelMiscellaneous = new System.Windows.Forms.Panel();
            this.ctlTargetAcceptance = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlRandomSeed = new BRASATEC.Forms.Controls.NumberSetting();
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
            this.groupIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupIterations.BackColor = System.Drawing.SystemColors.Control;
            this.groupIterations.Controls.Add(this.panelIterations);
            this.groupIterations.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupIterations.Location = new System.Drawing.Point(0, 0);
            this.groupIterations.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupIterations.Name = "groupIterations";
            this.groupIterations.Size = new System.Drawing.Size(500, 230);
            this.groupIterations.StartColor = System.Drawing.SystemColors.Control;
            this.groupIterations.TabIndex = 1;
            this.groupIterations.TabStop = false;
            this.groupIterations.Text = "Iterations";
            this.groupIterations.SizeChanged += new System.EventHandler(this.groupIterations_SizeChanged);
            // 
            // panelIterations
            // 
            this.panelIterations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelIterations.BackColor = System.Drawing.SystemColors.Control;
            this.panelIterations.Controls.Add(this.ctlSkipGraph);
            this.panelIterations.Controls.Add(this.ctlSkipLog);
            this.panelIterations.Controls.Add(this.ctlBurnInIterations);
            this.panelIterations.Controls.Add(this.ctlSkipDraws);
            this.panelIterations.Controls.Add(this.chkSaveRandomDraws);
            this.panelIterations.Controls.Add(this.ctlSavedDraws);
            this.panelIterations.Controls.Add(this.lblIterSummary);
            this.panelIterations.Location = new System.Drawing.Point(0, 20);
            this.panelIterations.Margin = new System.Windows.Forms.Padding(0);
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new System.Windows.Forms.Padding(3);
            this.panelIterations.Size = new System.Drawing.Size(500, 210);
            this.panelIterations.TabIndex = 0;
            // 
            // ctlSkipGraph
            // 
            this.ctlSkipGraph.AllowDecimal = false;
            this.ctlSkipGraph.AllowNegative = false;
            this.ctlSkipGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSkipGraph.Default = 0D;
            this.ctlSkipGraph.ErrorColor = System.Drawing.Color.Red;
            this.ctlSkipGraph.Location = new System.Drawing.Point(6, 110);
            this.ctlSkipGraph.Max = 0D;
            this.ctlSkipGraph.Min = 0D;
            this.ctlSkipGraph.Name = "ctlSkipGraph";
            this.ctlSkipGraph.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSkipGraph.NumberFieldWidth = 75;
            this.ctlSkipGraph.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipGraph.Size = new System.Drawing.Size(372, 20);
            this.ctlSkipGraph.TabIndex = 4;
            this.ctlSkipGraph.Text = "Skip factor for displaying in graph";
            this.ctlSkipGraph.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSkipGraph.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSkipGraph.Value = 0D;
            // 
            // ctlSkipLog
            // 
            this.ctlSkipLog.AllowDecimal = false;
            this.ctlSkipLog.AllowNegative = false;
            this.ctlSkipLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSkipLog.Default = 0D;
            this.ctlSkipLog.ErrorColor = System.Drawing.Color.Red;
            this.ctlSkipLog.Location = new System.Drawing.Point(6, 136);
            this.ctlSkipLog.Max = 0D;
            this.ctlSkipLog.Min = 0D;
            this.ctlSkipLog.Name = "ctlSkipLog";
            this.ctlSkipLog.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSkipLog.NumberFieldWidth = 75;
            this.ctlSkipLog.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipLog.Size = new System.Drawing.Size(372, 20);
            this.ctlSkipLog.TabIndex = 5;
            this.ctlSkipLog.Text = "Skip factor for printing in log file";
            this.ctlSkipLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSkipLog.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSkipLog.Value = 0D;
            // 
            // ctlBurnInIterations
            // 
            this.ctlBurnInIterations.AllowDecimal = false;
            this.ctlBurnInIterations.AllowNegative = false;
            this.ctlBurnInIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBurnInIterations.Default = 0D;
            this.ctlBurnInIterations.ErrorColor = System.Drawing.Color.Red;
            this.ctlBurnInIterations.Location = new System.Drawing.Point(6, 6);
            this.ctlBurnInIterations.Max = 0D;
            this.ctlBurnInIterations.Min = 0D;
            this.ctlBurnInIterations.Name = "ctlBurnInIterations";
            this.ctlBurnInIterations.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlBurnInIterations.NumberFieldWidth = 75;
            this.ctlBurnInIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlBurnInIterations.Size = new System.Drawing.Size(372, 20);
            this.ctlBurnInIterations.TabIndex = 0;
            this.ctlBurnInIterations.Text = "Number of iterations before using results";
            this.ctlBurnInIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlBurnInIterations.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlBurnInIterations.Value = 0D;
            // 
            // ctlSkipDraws
            // 
            this.ctlSkipDraws.AllowDecimal = false;
            this.ctlSkipDraws.AllowNegative = false;
            this.ctlSkipDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSkipDraws.Default = 0D;
            this.ctlSkipDraws.ErrorColor = System.Drawing.Color.Red;
            this.ctlSkipDraws.Location = new System.Drawing.Point(6, 84);
            this.ctlSkipDraws.Max = 0D;
            this.ctlSkipDraws.Min = 0D;
            this.ctlSkipDraws.Name = "ctlSkipDraws";
            this.ctlSkipDraws.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSkipDraws.NumberFieldWidth = 75;
            this.ctlSkipDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipDraws.Size = new System.Drawing.Size(372, 20);
            this.ctlSkipDraws.TabIndex = 3;
            this.ctlSkipDraws.Text = "Skip factor for saving random draws";
            this.ctlSkipDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSkipDraws.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSkipDraws.Value = 0D;
            // 
            // chkSaveRandomDraws
            // 
            this.chkSaveRandomDraws.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkSaveRandomDraws.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSaveRandomDraws.Location = new System.Drawing.Point(71, 58);
            this.chkSaveRandomDraws.Name = "chkSaveRandomDraws";
            this.chkSaveRandomDraws.Size = new System.Drawing.Size(247, 20);
            this.chkSaveRandomDraws.TabIndex = 2;
            this.chkSaveRandomDraws.Text = "Save random draws";
            this.chkSaveRandomDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ctlSavedDraws
            // 
            this.ctlSavedDraws.AllowDecimal = false;
            this.ctlSavedDraws.AllowNegative = false;
            this.ctlSavedDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSavedDraws.Default = 0D;
            this.ctlSavedDraws.ErrorColor = System.Drawing.Color.Red;
            this.ctlSavedDraws.Location = new System.Drawing.Point(6, 32);
            this.ctlSavedDraws.Max = 0D;
            this.ctlSavedDraws.Min = 0D;
            this.ctlSavedDraws.Name = "ctlSavedDraws";
            this.ctlSavedDraws.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSavedDraws.NumberFieldWidth = 75;
            this.ctlSavedDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSavedDraws.Size = new System.Drawing.Size(372, 20);
            this.ctlSavedDraws.TabIndex = 1;
            this.ctlSavedDraws.Text = "Number of draws to be used for each respondent";
            this.ctlSavedDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSavedDraws.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSavedDraws.Value = 0D;
            // 
            // lblIterSummary
            // 
            this.lblIterSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIterSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIterSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblIterSummary.Location = new System.Drawing.Point(6, 159);
            this.lblIterSummary.Name = "lblIterSummary";
            this.lblIterSummary.Size = new System.Drawing.Size(488, 48);
            this.lblIterSummary.TabIndex = 6;
            this.lblIterSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxx" +
                "xxx iterations while saving each xth iteration, for a total of xxxxxx iteration" +
                "s.";
            // 
            // groupDataCoding
            // 
            this.groupDataCoding.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDataCoding.BackColor = System.Drawing.SystemColors.Control;
            this.groupDataCoding.Controls.Add(this.panelDataCoding);
            this.groupDataCoding.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupDataCoding.Location = new System.Drawing.Point(0, 235);
            this.groupDataCoding.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupDataCoding.Name = "groupDataCoding";
            this.groupDataCoding.Size = new System.Drawing.Size(500, 165);
            this.groupDataCoding.StartColor = System.Drawing.SystemColors.Control;
            this.groupDataCoding.TabIndex = 2;
            this.groupDataCoding.TabStop = false;
            this.groupDataCoding.Text = "Data Coding";
            this.groupDataCoding.SizeChanged += new System.EventHandler(this.groupDataCoding_SizeChanged);
            // 
            // panelDataCoding
            // 
            this.panelDataCoding.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDataCoding.BackColor = System.Drawing.SystemColors.Control;
            this.panelDataCoding.Controls.Add(this.lblBestWorst);
            this.panelDataCoding.Controls.Add(this.cboBestWorst);
            this.panelDataCoding.Controls.Add(this.ctlTaskWeight);
            this.panelDataCoding.Controls.Add(this.chkEstimateNone);
            this.panelDataCoding.Controls.Add(this.optDummyCoding);
            this.panelDataCoding.Controls.Add(this.optEffectsCoding);
            this.panelDataCoding.Location = new System.Drawing.Point(0, 20);
            this.panelDataCoding.Margin = new System.Windows.Forms.Padding(0);
            this.panelDataCoding.Name = "panelDataCoding";
            this.panelDataCoding.Padding = new System.Windows.Forms.Padding(3);
            this.panelDataCoding.Size = new System.Drawing.Size(500, 145);
            this.panelDataCoding.TabIndex = 0;
            // 
            // lblBestWorst
            // 
            this.lblBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBestWorst.Location = new System.Drawing.Point(3, 59);
            this.lblBestWorst.Name = "lblBestWorst";
            this.lblBestWorst.Size = new System.Drawing.Size(296, 23);
            this.lblBestWorst.TabIndex = 2;
            this.lblBestWorst.Text = "Tasks to include for best/worst data";
            this.lblBestWorst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboBestWorst
            // 
            this.cboBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBestWorst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBestWorst.FormattingEnabled = true;
            this.cboBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
            this.cboBestWorst.Location = new System.Drawing.Point(303, 61);
            this.cboBestWorst.Name = "cboBestWorst";
            this.cboBestWorst.Size = new System.Drawing.Size(161, 21);
            this.cboBestWorst.TabIndex = 3;
            // 
            // ctlTaskWeight
            // 
            this.ctlTaskWeight.AllowDecimal = true;
            this.ctlTaskWeight.AllowNegative = false;
            this.ctlTaskWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTaskWeight.Default = 0D;
            this.ctlTaskWeight.ErrorColor = System.Drawing.Color.Red;
            this.ctlTaskWeight.Location = new System.Drawing.Point(6, 6);
            this.ctlTaskWeight.Max = 0D;
            this.ctlTaskWeight.Min = 0D;
            this.ctlTaskWeight.Name = "ctlTaskWeight";
            this.ctlTaskWeight.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlTaskWeight.NumberFieldWidth = 75;
            this.ctlTaskWeight.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlTaskWeight.Size = new System.Drawing.Size(372, 20);
            this.ctlTaskWeight.TabIndex = 0;
            this.ctlTaskWeight.Text = "Total task weight for constant sum data";
            this.ctlTaskWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlTaskWeight.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlTaskWeight.Value = 0D;
            // 
            // chkEstimateNone
            // 
            this.chkEstimateNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkEstimateNone.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEstimateNone.Location = new System.Drawing.Point(71, 35);
            this.chkEstimateNone.Name = "chkEstimateNone";
            this.chkEstimateNone.Size = new System.Drawing.Size(247, 20);
            this.chkEstimateNone.TabIndex = 1;
            this.chkEstimateNone.Text = "Include \'none\' parameter if available";
            this.chkEstimateNone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // optDummyCoding
            // 
            this.optDummyCoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.optDummyCoding.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.optDummyCoding.Location = new System.Drawing.Point(69, 118);
            this.optDummyCoding.Name = "optDummyCoding";
            this.optDummyCoding.Size = new System.Drawing.Size(246, 20);
            this.optDummyCoding.TabIndex = 5;
            this.optDummyCoding.Text = "Code variables using dummy coding";
            this.optDummyCoding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // optEffectsCoding
            // 
            this.optEffectsCoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.optEffectsCoding.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.optEffectsCoding.Location = new System.Drawing.Point(69, 92);
            this.optEffectsCoding.Name = "optEffectsCoding";
            this.optEffectsCoding.Size = new System.Drawing.Size(246, 20);
            this.optEffectsCoding.TabIndex = 4;
            this.optEffectsCoding.Text = "Code variables using effects coding (recommended)";
            this.optEffectsCoding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupMiscellaneous
            // 
            this.groupMiscellaneous.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupMiscellaneous.BackColor = System.Drawing.SystemColors.Control;
            this.groupMiscellaneous.Controls.Add(this.panelMiscellaneous);
            this.groupMiscellaneous.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupMiscellaneous.Location = new System.Drawing.Point(0, 405);
            this.groupMiscellaneous.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupMiscellaneous.Name = "groupMiscellaneous";
            this.groupMiscellaneous.Size = new System.Drawing.Size(500, 88);
            this.groupMiscellaneous.StartColor = System.Drawing.SystemColors.Control;
            this.groupMiscellaneous.TabIndex = 5;
            this.groupMiscellaneous.TabStop = false;
            this.groupMiscellaneous.Text = "Miscellaneous";
            this.groupMiscellaneous.SizeChanged += new System.EventHandler(this.groupMiscellaneous_SizeChanged);
            // 
            // panelMiscellaneous
            // 
            this.panelMiscellaneous.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMiscellaneous.BackColor = System.Drawing.SystemColors.Control;
            this.panelMiscellaneous.Controls.Add(this.ctlTargetAcceptance);
            this.panelMiscellaneous.Controls.Add(this.ctlRandomSeed);
            this.panelMiscellaneous.Location = new System.Drawing.Point(0, 20);
            this.panelMiscellaneous.Margin = new System.Windows.Forms.Padding(0);
            this.panelMiscellaneous.Name = "panelMiscellaneous";
            this.panelMiscellaneous.Padding = new System.Windows.Forms.Padding(3);
            this.panelMiscellaneous.Size = new System.Drawing.Size(500, 68);
            this.panelMiscellaneous.TabIndex = 0;
            // 
            // ctlTargetAcceptance
            // 
            this.ctlTargetAcceptance.AllowDecimal = true;
            this.ctlTargetAcceptance.AllowNegative = false;
            this.ctlTargetAcceptance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTargetAcceptance.Default = 0.3D;
            this.ctlTargetAcceptance.ErrorColor = System.Drawing.Color.Red;
            this.ctlTargetAcceptance.Location = new System.Drawing.Point(6, 8);
            this.ctlTargetAcceptance.Max = 0.99D;
            this.ctlTargetAcceptance.Min = 0.01D;
            this.ctlTargetAcceptance.Name = "ctlTargetAcceptance";
            this.ctlTargetAcceptance.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlTargetAcceptance.NumberFieldWidth = 75;
            this.ctlTargetAcceptance.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlTargetAcceptance.Size = new System.Drawing.Size(372, 20);
            this.ctlTargetAcceptance.TabIndex = 0;
            this.ctlTargetAcceptance.Text = "Target acceptance";
            this.ctlTargetAcceptance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlTargetAcceptance.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlTargetAcceptance.Value = 0.3D;
            // 
            // ctlRandomSeed
            // 
            this.ctlRandomSeed.AllowDecimal = false;
            this.ctlRandomSeed.AllowNegative = false;
            this.ctlRandomSeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRandomSeed.Default = 0D;
            this.ctlRandomSeed.ErrorColor = System.Drawing.Color.Red;
            this.ctlRandomSeed.Location = new System.Drawing.Point(6, 34);
            this.ctlRandomSeed.Max = 0D;
            this.ctlRandomSeed.Min = 0D;
            this.ctlRandomSeed.Name = "ctlRandomSeed";
            this.ctlRandomSeed.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlRandomSeed.NumberFieldWidth = 75;
            this.ctlRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlRandomSeed.Size = new System.Drawing.Size(372, 20);
            this.ctlRandomSeed.TabIndex = 1;
            this.ctlRandomSeed.Text = "Starting seed (0 = use random)";
            this.ctlRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlRandomSeed.Value = 0D;
            // 
            // HbEstimationSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupMiscellaneous);
            this.Controls.Add(this.groupDataCoding);
            this.Controls.Add(this.groupIterations);
            this.Name = "HbEstimationSettingsControl";
            this.Size = new System.Drawing.Size(500, 496);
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
}
