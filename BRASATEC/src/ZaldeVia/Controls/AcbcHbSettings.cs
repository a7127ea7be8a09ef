/*
 * Shows the settings of an HB estimation run and lets the user edit them: iteration and draw
 * counts, skip factors, the random seed, whether draws are saved, Otter's method, and the graph
 * option. The constructor builds the child controls and keeps the analysis object. Initialize must
 * be called next. It copies each setting's value, default and limits into its control and attaches
 * handlers that write every edit back into the settings. Reset puts every control back to its
 * default, and IsModified reports whether any control differs from its default.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Forms.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Controls
{
  public class AcbcHbSettings : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// InitializeComponent already wires the checkbox and radio-button handlers, but m_oSettings
    /// stays null until Initialize runs.
    /// </summary>
    public AcbcHbSettings(CAcbcExerciseAna oAna)
    {
      InitializeComponent();
      m_oExerciseAna = oAna;
    }

    /// <summary>
    /// The numeric and Otter's method handlers write through this object's AcbcHbSettings, while
    /// the save-draws and graph handlers write to m_oSettings. Edits stay in one place only when
    /// Initialize receives this same AcbcHbSettings instance.
    /// </summary>
    private readonly CAcbcExerciseAna m_oExerciseAna;
    private CAcbcHbSettings m_oSettings;

    public void Initialize(CAcbcHbSettings oSettings)
    {
      // This must come before the Checked assignments below. Those assignments fire designer-wired
      // handlers that write to m_oSettings.
      m_oSettings = oSettings;
      SetNumberSettingValues(ctlBurnInIterations, oSettings.NumBurnInIters);
      // The ValueChanged handlers are attached only after the control is filled, so the initial
      // fill does not write back into the settings.
      ctlBurnInIterations.ValueChanged += delegate (object sender, EventArgs args)
      {
        // Convert.ToInt32 on a double rounds to the nearest integer, with halves going to the even
        // number. For example, 2.5 becomes 2 and 3.5 becomes 4.
        m_oExerciseAna.AcbcHbSettings.NumBurnInIters.Value = System.Convert.ToInt32(ctlBurnInIterations.Value);
      };

      SetNumberSettingValues(ctlSavedDraws, oSettings.NumDraws);
      ctlSavedDraws.ValueChanged += delegate (object sender, EventArgs args)
      {
        m_oExerciseAna.AcbcHbSettings.NumDraws.Value = System.Convert.ToInt32(ctlSavedDraws.Value);
      };

      chkSaveRandomDraws.Checked = oSettings.SaveRandomDraws;
      chkSaveRandomDraws.CheckedChanged += chkSaveRandomDraws_CheckStateChanged;

      // The skip factor for draws only matters when draws are saved, so its control is enabled
      // only while the checkbox is ticked.
      ctlSkipDraws.Enabled = oSettings.SaveRandomDraws;
      SetNumberSettingValues(ctlSkipDraws, oSettings.SkipFactorDraws);
      ctlSkipDraws.ValueChanged += delegate (object sender, EventArgs args)
      {
        m_oExerciseAna.AcbcHbSettings.SkipFactorDraws.Value = System.Convert.ToInt32(ctlSkipDraws.Value);
      };

      SetNumberSettingValues(ctlSkipGraph, oSettings.SkipGraph);
      ctlSkipGraph.ValueChanged += delegate (object sender, EventArgs args)
      {
        m_oExerciseAna.AcbcHbSettings.SkipGraph.Value = System.Convert.ToInt32(ctlSkipGraph.Value);
      };

      SetNumberSettingValues(ctlSkipLog, oSettings.SkipFactorLogFile);
      ctlSkipLog.ValueChanged += delegate (object sender, EventArgs args)
      {
        m_oExerciseAna.AcbcHbSettings.SkipFactorLogFile.Value = System.Convert.ToInt32(ctlSkipLog.Value);
      };

      SetNumberSettingValues(ctlRandomSeed, oSettings.RandomStartingSeed);
      ctlRandomSeed.ValueChanged += delegate (object sender, EventArgs args)
      {
        m_oExerciseAna.AcbcHbSettings.RandomStartingSeed.Value = System.Convert.ToInt32(ctlRandomSeed.Value);
      };

      // Any graph option other than POP_AVG selects the exponential moving average button.
      if (oSettings.GraphOption == BRASATEC.ZaldeVia.Modules.EHbGraphOption.Enum.POP_AVG)
      {
        optGraphPopAvg.Checked = true;
      }
      else
      {
        optGraphPopExpMovingAvg.Checked = true;
      }

      chkOttersMethod.Checked = oSettings.OttersMethod;
      chkOttersMethod.CheckedChanged += chkOttersMethod_CheckedChanged;
    }

    private void chkSaveRandomDraws_CheckStateChanged(object sender, EventArgs e)
    {
      ctlSkipDraws.Enabled = chkSaveRandomDraws.Checked;
      m_oSettings.SaveRandomDraws.Value = chkSaveRandomDraws.Checked;
    }

    /// <summary>
    /// This runs on every CheckedChanged, including when the button is being unchecked. It sets
    /// POP_AVG regardless of the button's state.
    /// </summary>
    private void optGraphPopAvg_CheckedChanged(System.Object sender, System.EventArgs e)
    {
      m_oSettings.GraphOption = BRASATEC.ZaldeVia.Modules.EHbGraphOption.Enum.POP_AVG;
    }

    private void optGraphPopExpMovingAvg_CheckedChanged(System.Object sender, System.EventArgs e)
    {
      m_oSettings.GraphOption = BRASATEC.ZaldeVia.Modules.EHbGraphOption.Enum.POP_EXP_MOVING_AVG;
    }

    /// <summary>
    /// Compares the controls with the defaults rather than the stored values, so true means "not at
    /// defaults." The graph check treats the exponential moving average as the default, matching
    /// Reset.
    /// </summary>
    internal bool IsModified()
    {
      return
          ctlBurnInIterations.Value != m_oSettings.NumBurnInIters.Default ||
          ctlSavedDraws.Value != m_oSettings.NumDraws.Default ||
          chkSaveRandomDraws.Checked != m_oSettings.SaveRandomDraws.Default ||
          ctlSkipDraws.Value != m_oSettings.SkipFactorDraws.Default ||
          ctlSkipLog.Value != m_oSettings.SkipFactorLogFile.Default ||
          chkOttersMethod.Checked != m_oSettings.OttersMethod.Default ||
          ctlSkipGraph.Value != m_oSettings.SkipGraph.Default ||
          ctlRandomSeed.Value != m_oSettings.RandomStartingSeed.Default ||
          optGraphPopExpMovingAvg.Checked != true;
    }

    /// <summary>
    /// Assigns defaults to the controls only. The settings follow through the change handlers
    /// attached in Initialize.
    /// </summary>
    public void Reset()
    {
      // This order sets the settings to defaults
      ctlSkipGraph.Value = m_oExerciseAna.AcbcHbSettings.SkipGraph.Default;
      ctlBurnInIterations.Value = m_oExerciseAna.AcbcHbSettings.NumBurnInIters.Default;
      ctlSavedDraws.Value = m_oExerciseAna.AcbcHbSettings.NumDraws.Default;
      chkSaveRandomDraws.Checked = m_oExerciseAna.AcbcHbSettings.SaveRandomDraws.Default;
      ctlSkipDraws.Value = m_oExerciseAna.AcbcHbSettings.SkipFactorDraws.Default;
      ctlSkipLog.Value = m_oExerciseAna.AcbcHbSettings.SkipFactorLogFile.Default;
      chkOttersMethod.Checked = m_oExerciseAna.AcbcHbSettings.OttersMethod.Default;
      ctlSkipGraph.Value = m_oExerciseAna.AcbcHbSettings.SkipGraph.Default;
      ctlRandomSeed.Value = m_oExerciseAna.AcbcHbSettings.RandomStartingSeed.Default;
      optGraphPopExpMovingAvg.Checked = true;
    }

    /// <summary>
    /// The dynamic parameter resolves Value, Default, Min and Max at runtime. A settings object
    /// missing any of them fails when this runs, not when it compiles.
    /// </summary>
    private static void SetNumberSettingValues(NumberSetting ctl, dynamic oSettings)
    {
      ctl.Value = oSettings.Value;
      ctl.Default = oSettings.Default;
      ctl.Min = oSettings.Min;
      ctl.Max = oSettings.Max;
    }

    private void chkOttersMethod_CheckedChanged(object sender, EventArgs e)
    {
      m_oExerciseAna.AcbcHbSettings.OttersMethod.Value = chkOttersMethod.Checked;
    }

    #region Designer Code
    //UserControl overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
      // The components container is only created when the designer adds components, so it can be
      // null here.
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private System.Windows.Forms.GroupBox fraOttersMethod;
    private System.Windows.Forms.CheckBox chkOttersMethod;
    private System.Windows.Forms.GroupBox fraIterations;
    private System.Windows.Forms.CheckBox chkSaveRandomDraws;
    private System.Windows.Forms.GroupBox fraGraph;
    private System.Windows.Forms.RadioButton optGraphPopExpMovingAvg;
    private System.Windows.Forms.RadioButton optGraphPopAvg;
    private BRASATEC.Forms.Controls.NumberSetting ctlSkipGraph;
    private BRASATEC.Forms.Controls.NumberSetting ctlBurnInIterations;
    private BRASATEC.Forms.Controls.NumberSetting ctlSavedDraws;
    private BRASATEC.Forms.Controls.NumberSetting ctlSkipDraws;
    private BRASATEC.Forms.Controls.NumberSetting ctlRandomSeed;
    private BRASATEC.Forms.Controls.NumberSetting ctlSkipLog;

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.fraOttersMethod = new System.Windows.Forms.GroupBox();
      this.chkOttersMethod = new System.Windows.Forms.CheckBox();
      this.fraIterations = new System.Windows.Forms.GroupBox();
      this.ctlSkipLog = new BRASATEC.Forms.Controls.NumberSetting();
      this.ctlRandomSeed = new BRASATEC.Forms.Controls.NumberSetting();
      this.ctlSkipDraws = new BRASATEC.Forms.Controls.NumberSetting();
      this.ctlSavedDraws = new BRASATEC.Forms.Controls.NumberSetting();
      this.ctlBurnInIterations = new BRASATEC.Forms.Controls.NumberSetting();
      this.ctlSkipGraph = new BRASATEC.Forms.Controls.NumberSetting();
      this.chkSaveRandomDraws = new System.Windows.Forms.CheckBox();
      this.fraGraph = new System.Windows.Forms.GroupBox();
      this.optGraphPopExpMovingAvg = new System.Windows.Forms.RadioButton();
      this.optGraphPopAvg = new System.Windows.Forms.RadioButton();
      this.fraOttersMethod.SuspendLayout();
      this.fraIterations.SuspendLayout();
      this.fraGraph.SuspendLayout();
      this.SuspendLayout();
      // 
      // fraOttersMethod
      // 
      this.fraOttersMethod.Controls.Add(this.chkOttersMethod);
      this.fraOttersMethod.Location = new System.Drawing.Point(0, 257);
      this.fraOttersMethod.Name = "fraOttersMethod";
      this.fraOttersMethod.Size = new System.Drawing.Size(425, 49);
      this.fraOttersMethod.TabIndex = 1;
      this.fraOttersMethod.TabStop = false;
      this.fraOttersMethod.Text = "Otter\'s Method";
      // 
      // chkOttersMethod
      // 
      this.chkOttersMethod.BackColor = System.Drawing.SystemColors.Control;
      this.chkOttersMethod.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkOttersMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkOttersMethod.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkOttersMethod.Location = new System.Drawing.Point(7, 16);
      this.chkOttersMethod.Name = "chkOttersMethod";
      this.chkOttersMethod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.chkOttersMethod.Size = new System.Drawing.Size(310, 25);
      this.chkOttersMethod.TabIndex = 1;
      this.chkOttersMethod.Text = "Estimate Task-Specific Scale Factors";
      this.chkOttersMethod.UseVisualStyleBackColor = false;
      this.chkOttersMethod.CheckedChanged += new System.EventHandler(this.chkOttersMethod_CheckedChanged);
      // 
      // fraIterations
      // 
      this.fraIterations.Controls.Add(this.ctlSkipLog);
      this.fraIterations.Controls.Add(this.ctlRandomSeed);
      this.fraIterations.Controls.Add(this.ctlSkipDraws);
      this.fraIterations.Controls.Add(this.ctlSavedDraws);
      this.fraIterations.Controls.Add(this.ctlBurnInIterations);
      this.fraIterations.Controls.Add(this.ctlSkipGraph);
      this.fraIterations.Controls.Add(this.chkSaveRandomDraws);
      this.fraIterations.Location = new System.Drawing.Point(0, 0);
      this.fraIterations.Name = "fraIterations";
      this.fraIterations.Size = new System.Drawing.Size(425, 251);
      this.fraIterations.TabIndex = 0;
      this.fraIterations.TabStop = false;
      this.fraIterations.Text = "Iterations";
      // 
      // ctlSkipLog
      // 
      this.ctlSkipLog.AllowDecimal = false;
      this.ctlSkipLog.AllowNegative = false;
      this.ctlSkipLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ctlSkipLog.Default = 0D;
      this.ctlSkipLog.ErrorColor = System.Drawing.Color.Red;
      this.ctlSkipLog.Location = new System.Drawing.Point(6, 171);
      this.ctlSkipLog.Max = 0D;
      this.ctlSkipLog.Min = 0D;
      this.ctlSkipLog.Name = "ctlSkipLog";
      this.ctlSkipLog.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
      this.ctlSkipLog.NumberFieldWidth = 75;
      this.ctlSkipLog.OutOfRangeText = "This value must be between {0} and {1}.";
      this.ctlSkipLog.Size = new System.Drawing.Size(372, 20);
      this.ctlSkipLog.TabIndex = 6;
      this.ctlSkipLog.Text = "Skip factor for printing in log file";
      this.ctlSkipLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.ctlSkipLog.TextColor = System.Drawing.SystemColors.ControlText;
      this.ctlSkipLog.Value = 0D;
      // 
      // ctlRandomSeed
      // 
      this.ctlRandomSeed.AllowDecimal = false;
      this.ctlRandomSeed.AllowNegative = false;
      this.ctlRandomSeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ctlRandomSeed.Default = 0D;
      this.ctlRandomSeed.ErrorColor = System.Drawing.Color.Red;
      this.ctlRandomSeed.Location = new System.Drawing.Point(6, 201);
      this.ctlRandomSeed.Max = 0D;
      this.ctlRandomSeed.Min = 0D;
      this.ctlRandomSeed.Name = "ctlRandomSeed";
      this.ctlRandomSeed.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
      this.ctlRandomSeed.NumberFieldWidth = 75;
      this.ctlRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
      this.ctlRandomSeed.Size = new System.Drawing.Size(372, 20);
      this.ctlRandomSeed.TabIndex = 7;
      this.ctlRandomSeed.Text = "Starting seed (0 = use random)";
      this.ctlRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.ctlRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
      this.ctlRandomSeed.Value = 0D;
      // 
      // ctlSkipDraws
      // 
      this.ctlSkipDraws.AllowDecimal = false;
      this.ctlSkipDraws.AllowNegative = false;
      this.ctlSkipDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ctlSkipDraws.Default = 0D;
      this.ctlSkipDraws.ErrorColor = System.Drawing.Color.Red;
      this.ctlSkipDraws.Location = new System.Drawing.Point(6, 111);
      this.ctlSkipDraws.Max = 0D;
      this.ctlSkipDraws.Min = 0D;
      this.ctlSkipDraws.Name = "ctlSkipDraws";
      this.ctlSkipDraws.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
      this.ctlSkipDraws.NumberFieldWidth = 75;
      this.ctlSkipDraws.OutOfRangeText = "This value must be between {0} and {1}.";
      this.ctlSkipDraws.Size = new System.Drawing.Size(372, 20);
      this.ctlSkipDraws.TabIndex = 4;
      this.ctlSkipDraws.Text = "Skip factor for saving random draws";
      this.ctlSkipDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.ctlSkipDraws.TextColor = System.Drawing.SystemColors.ControlText;
      this.ctlSkipDraws.Value = 0D;
      // 
      // ctlSavedDraws
      // 
      this.ctlSavedDraws.AllowDecimal = false;
      this.ctlSavedDraws.AllowNegative = false;
      this.ctlSavedDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ctlSavedDraws.Default = 0D;
      this.ctlSavedDraws.ErrorColor = System.Drawing.Color.Red;
      this.ctlSavedDraws.Location = new System.Drawing.Point(6, 45);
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
      // ctlBurnInIterations
      // 
      this.ctlBurnInIterations.AllowDecimal = false;
      this.ctlBurnInIterations.AllowNegative = false;
      this.ctlBurnInIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ctlBurnInIterations.Default = 0D;
      this.ctlBurnInIterations.ErrorColor = System.Drawing.Color.Red;
      this.ctlBurnInIterations.Location = new System.Drawing.Point(6, 19);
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
      // ctlSkipGraph
      // 
      this.ctlSkipGraph.AllowDecimal = false;
      this.ctlSkipGraph.AllowNegative = false;
      this.ctlSkipGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.ctlSkipGraph.Default = 0D;
      this.ctlSkipGraph.ErrorColor = System.Drawing.Color.Red;
      this.ctlSkipGraph.Location = new System.Drawing.Point(6, 143);
      this.ctlSkipGraph.Max = 0D;
      this.ctlSkipGraph.Min = 0D;
      this.ctlSkipGraph.Name = "ctlSkipGraph";
      this.ctlSkipGraph.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
      this.ctlSkipGraph.NumberFieldWidth = 75;
      this.ctlSkipGraph.OutOfRangeText = "This value must be between {0} and {1}.";
      this.ctlSkipGraph.Size = new System.Drawing.Size(372, 20);
      this.ctlSkipGraph.TabIndex = 5;
      this.ctlSkipGraph.Text = "Skip factor for displaying in graph";
      this.ctlSkipGraph.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.ctlSkipGraph.TextColor = System.Drawing.SystemColors.ControlText;
      this.ctlSkipGraph.Value = 0D;
      // 
      // chkSaveRandomDraws
      // 
      this.chkSaveRandomDraws.BackColor = System.Drawing.SystemColors.Control;
      this.chkSaveRandomDraws.Cursor = System.Windows.Forms.Cursors.Default;
      this.chkSaveRandomDraws.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chkSaveRandomDraws.ForeColor = System.Drawing.SystemColors.ControlText;
      this.chkSaveRandomDraws.Location = new System.Drawing.Point(7, 80);
      this.chkSaveRandomDraws.Name = "chkSaveRandomDraws";
      this.chkSaveRandomDraws.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.chkSaveRandomDraws.Size = new System.Drawing.Size(310, 25);
      this.chkSaveRandomDraws.TabIndex = 3;
      this.chkSaveRandomDraws.Text = "Save Random Draws";
      this.chkSaveRandomDraws.UseVisualStyleBackColor = false;
      this.chkSaveRandomDraws.CheckedChanged += new System.EventHandler(this.chkSaveRandomDraws_CheckStateChanged);
      // 
      // fraGraph
      // 
      this.fraGraph.Controls.Add(this.optGraphPopExpMovingAvg);
      this.fraGraph.Controls.Add(this.optGraphPopAvg);
      this.fraGraph.Location = new System.Drawing.Point(0, 312);
      this.fraGraph.Name = "fraGraph";
      this.fraGraph.Size = new System.Drawing.Size(425, 81);
      this.fraGraph.TabIndex = 2;
      this.fraGraph.TabStop = false;
      this.fraGraph.Text = "Graph";
      // 
      // optGraphPopExpMovingAvg
      // 
      this.optGraphPopExpMovingAvg.BackColor = System.Drawing.SystemColors.Control;
      this.optGraphPopExpMovingAvg.Cursor = System.Windows.Forms.Cursors.Default;
      this.optGraphPopExpMovingAvg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.optGraphPopExpMovingAvg.ForeColor = System.Drawing.SystemColors.ControlText;
      this.optGraphPopExpMovingAvg.Location = new System.Drawing.Point(16, 48);
      this.optGraphPopExpMovingAvg.Name = "optGraphPopExpMovingAvg";
      this.optGraphPopExpMovingAvg.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.optGraphPopExpMovingAvg.Size = new System.Drawing.Size(389, 17);
      this.optGraphPopExpMovingAvg.TabIndex = 1;
      this.optGraphPopExpMovingAvg.TabStop = true;
      this.optGraphPopExpMovingAvg.Text = "Graph Population Exponential Moving Averages";
      this.optGraphPopExpMovingAvg.UseVisualStyleBackColor = false;
      this.optGraphPopExpMovingAvg.CheckedChanged += new System.EventHandler(this.optGraphPopExpMovingAvg_CheckedChanged);
      // 
      // optGraphPopAvg
      // 
      this.optGraphPopAvg.BackColor = System.Drawing.SystemColors.Control;
      this.optGraphPopAvg.Cursor = System.Windows.Forms.Cursors.Default;
      this.optGraphPopAvg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.optGraphPopAvg.ForeColor = System.Drawing.SystemColors.ControlText;
      this.optGraphPopAvg.Location = new System.Drawing.Point(16, 24);
      this.optGraphPopAvg.Name = "optGraphPopAvg";
      this.optGraphPopAvg.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.optGraphPopAvg.Size = new System.Drawing.Size(389, 17);
      this.optGraphPopAvg.TabIndex = 0;
      this.optGraphPopAvg.TabStop = true;
      this.optGraphPopAvg.Text = "Graph Population Averages";
      this.optGraphPopAvg.UseVisualStyleBackColor = false;
      this.optGraphPopAvg.CheckedChanged += new System.EventHandler(this.optGraphPopAvg_CheckedChanged);
      // 
      // AcbcHbSettings
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.fraGraph);
      this.Controls.Add(this.fraOttersMethod);
      this.Controls.Add(this.fraIterations);
      this.Name = "AcbcHbSettings";
      this.Size = new System.Drawing.Size(429, 425);
      this.fraOttersMethod.ResumeLayout(false);
      this.fraIterations.ResumeLayout(false);
      this.fraGraph.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
