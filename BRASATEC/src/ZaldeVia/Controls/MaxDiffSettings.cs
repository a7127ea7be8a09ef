/*
 * Provides a settings panel for MaxDiff scoring: iteration and draw counts, prior degrees of
 * freedom, prior variance, random seed and which answers (best, worst or both) to use. Initialize
 * copies a CMaxDiffScoresSettings and HBSettings into the boxes and combo, Verify checks each box
 * against fixed ranges, and Save writes them back and stores the two groups' open or closed state
 * in the global form settings. The expected order is: assign HBSettings, call Initialize, then
 * call Verify before Save. While the user types, each box's Change handler turns its text red when
 * out of range, and resizing the general group moves the advanced group to sit under it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BRASATEC.Analysis.CBC;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Controls
{
    public class MaxDiffSettings : UserControl
    {
        /// <summary>
        /// Nothing in this class assigns components, so it stays null and Dispose only reaches the
        /// base call.
        /// </summary>
        private IContainer components;

        public MaxDiffSettings()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initialize reads and Save writes BestWorstTaskType through this property, so it must be
        /// non-null before either is called.
        /// </summary>
        public CHbSettings HBSettings { get; set; }

        private void MaxDiffSettings_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The five values overwrite the text the designer put in the boxes, such as 20000
        /// iterations and a seed of 1.
        /// </summary>
        internal void Initialize(CMaxDiffScoresSettings settings, MaxDiffExercise oEx)
        {
            this.numIters.TextAsLong = settings.NumBurnInIters;
            this.numDraws.TextAsLong = settings.NumDraws;
            this.numPriorDoF.TextAsLong = settings.PriorDegreesOfFreedom;
            this.numPriorVar.TextAsDouble = settings.PriorVariance;
            this.numRandSeed.TextAsLong = settings.RandomStartingSeed;

            // HBSettings must be assigned before Initialize is called. The combo index is cast
            // straight to and from BestWorstBuildOptions, so the order of the combo items must
            // match the enum's values.
            this.cboResponsesToInclude.SelectedIndex = (int)HBSettings.BestWorstTaskType;

            // Best-only exercises have no worst answers to choose from, so the choice is locked on
            // best only, and Save writes that back.
            if (oEx.MaxDiffResponseType == BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestOnly)
            {
                this.cboResponsesToInclude.SelectedIndex = (int)BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions.BestOnly;
                this.lblResponsesToInclude.Enabled = this.cboResponsesToInclude.Enabled = false;
            }

            //if in defaults, set values and open/close panels
            this.groupAdvancedSettings.Closed = GlobalVariablesSingleton.FormSettings.GetSetting<bool>(this.Name + ".showadvanced", true);
            // The open or closed state of each group is stored under keys built from the control's
            // Name, so every instance with the same Name shares it. The defaults leave the
            // advanced group closed and the general group open.
            this.groupGeneralSettings.Closed = GlobalVariablesSingleton.FormSettings.GetSetting<bool>(this.Name + ".showgeneral", false);
        }

        /// <summary>
        /// Writes the boxes back as they stand. Call Verify first, because Save does not check the
        /// ranges.
        /// </summary>
        internal void Save(CMaxDiffScoresSettings settings)
        {
            settings.NumBurnInIters = this.numIters.TextAsLong;
            settings.NumDraws = this.numDraws.TextAsLong;
            settings.PriorDegreesOfFreedom = this.numPriorDoF.TextAsLong;
            settings.PriorVariance = this.numPriorVar.TextAsDouble;
            settings.RandomStartingSeed = this.numRandSeed.TextAsLong;

            // Casting an int to an enum never throws, so whatever index the combo holds is stored
            // as it is.
            HBSettings.BestWorstTaskType = (BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions)this.cboResponsesToInclude.SelectedIndex;

            //save current settings as defaults
            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting<bool>(this.Name + ".showadvanced", this.groupAdvancedSettings.Closed);
            GlobalVariablesSingleton.FormSettings.SetSetting<bool>(this.Name + ".showgeneral", this.groupGeneralSettings.Closed);
            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// The first field out of range sets the message and returns false. strResults is left
        /// untouched when everything passes. These limits must stay equal to those in the _Change
        /// handlers below.
        /// </summary>
        internal bool Verify(ref string strResults)
        {
            // The fields are checked in display order. With 20000 iterations and 0 draws, the
            // iterations pass, and the draws check sets the draws message and returns false
            // without looking at the later fields.
            if ((this.numIters.TextAsLong < 0) || (this.numIters.TextAsLong > 1000000))
            {
                strResults = "Number of Iterations must be between 0 and 1000000";
                return false;
            }
            if ((this.numDraws.TextAsLong < 1) || (this.numDraws.TextAsLong > 1000000))
            {
                strResults = "Number of Draws must be between 1 and 1000000";
                return false;
            }
            if ((this.numPriorDoF.TextAsLong < 2) || (this.numPriorDoF.TextAsLong > 1000000))
            {
                strResults = "Number of Prior Degrees of Freedom must be between 2 and 1000000";
                return false;
            }
            // Prior variance is the only value read as a double, so a fraction such as 0.005 fails
            // here while 0.01 passes.
            if ((this.numPriorVar.TextAsDouble < 0.01) || (this.numPriorVar.TextAsDouble > 100))
            {
                strResults = "Prior Variance must be between 0.01 and 100";
                return false;
            }
            if ((this.numRandSeed.TextAsLong < 0) || (this.numRandSeed.TextAsLong > 10000))
            {
                strResults = "Random Seed  must be between 0 and 10000";
                return false;
            }
            return true;
        }

        /// <summary>
        /// This keeps the advanced group 5 pixels below the general group whenever the general
        /// group expands or collapses, and matches their widths.
        /// </summary>
        private void groupGeneralSettings_SizeChanged(object sender, EventArgs e)
        {
            // With the designer's layout, the general group starts at Y 3 and is 109 high, so its
            // Bottom is 112 and the advanced group is moved to Top 117.
            this.groupAdvancedSettings.Top = this.groupGeneralSettings.Bottom + 5;
            this.groupAdvancedSettings.Width = this.groupGeneralSettings.Width;
        }

        /// <summary>
        /// Red text is only a hint while typing. It does not block input, and Verify is what
        /// rejects the value.
        /// </summary>
        private void numIters_Change(object sender, EventArgs e)
        {
            bool bgood = this.numIters.TextAsLong >= 0 && this.numIters.TextAsLong <= 1000000;

            numIters.ForeColor = bgood ? System.Drawing.Color.Black : System.Drawing.Color.Red;
        }

        /// <summary>
        /// Draws must be at least 1, while iterations may be 0.
        /// </summary>
        private void numDraws_Change(object sender, EventArgs e)
        {
            bool bgood = this.numDraws.TextAsLong >= 1 && this.numDraws.TextAsLong <= 1000000;

            this.numDraws.ForeColor = bgood ? System.Drawing.Color.Black : System.Drawing.Color.Red;
        }

        /// <summary>
        /// Prior degrees of freedom start at 2, matching the check in Verify.
        /// </summary>
        private void numPriorDoF_Change(object sender, EventArgs e)
        {
            bool bgood = this.numPriorDoF.TextAsLong >= 2 && this.numPriorDoF.TextAsLong <= 1000000;

            this.numPriorDoF.ForeColor = bgood ? System.Drawing.Color.Black : System.Drawing.Color.Red;
        }

        /// <summary>
        /// The box reads its text as a double here because numPriorVar is the only box created with
        /// AllowDecimal.
        /// </summary>
        private void numPriorVar_Change(object sender, EventArgs e)
        {
            bool bgood = this.numPriorVar.TextAsDouble >= 0.01 && this.numPriorVar.TextAsDouble <= 100;

            this.numPriorVar.ForeColor = bgood ? System.Drawing.Color.Black : System.Drawing.Color.Red;
        }

        /// <summary>
        /// The seed allows the narrowest range, 0 to 10000.
        /// </summary>
        private void numRandSeed_Change(object sender, EventArgs e)
        {
            bool bgood = this.numRandSeed.TextAsLong >= 0 && this.numRandSeed.TextAsLong <= 10000;

            this.numRandSeed.ForeColor = bgood ? System.Drawing.Color.Black : System.Drawing.Color.Red;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on both groups and the control while children are added and sized,
        /// then resumed in reverse order. Each handler is wired after the box's starting text is
        /// set. The three combo items are at indexes 0, 1 and 2, which is what the casts in
        /// Initialize and Save use.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupGeneralSettings = new BRASATEC.Forms.Controls.GroupPanel();
            this.lblNumIters = new System.Windows.Forms.Label();
            this.numIters = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.numDraws = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblNumDraws = new System.Windows.Forms.Label();
            this.groupAdvancedSettings = new BRASATEC.Forms.Controls.GroupPanel();
            this.cboResponsesToInclude = new System.Windows.Forms.ComboBox();
            this.lblResponsesToInclude = new System.Windows.Forms.Label();
            this.lblRandomStartingSeed = new System.Windows.Forms.Label();
            this.numRandSeed = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblPriorVar = new System.Windows.Forms.Label();
            this.numPriorVar = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.lblPriorDoF = new System.Windows.Forms.Label();
            this.numPriorDoF = new BRASATEC.ZaldeVia.Components.NumericTextBox();
            this.groupGeneralSettings.SuspendLayout();
            this.groupAdvancedSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupGeneralSettings
            // 
            this.groupGeneralSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupGeneralSettings.BackColor = System.Drawing.SystemColors.Control;
            this.groupGeneralSettings.Controls.Add(this.lblNumIters);
            this.groupGeneralSettings.Controls.Add(this.numIters);
            this.groupGeneralSettings.Controls.Add(this.numDraws);
            this.groupGeneralSettings.Controls.Add(this.lblNumDraws);
            this.groupGeneralSettings.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupGeneralSettings.Location = new System.Drawing.Point(3, 3);
            this.groupGeneralSettings.Name = "groupGeneralSettings";
            this.groupGeneralSettings.Size = new System.Drawing.Size(520, 109);
            this.groupGeneralSettings.StartColor = System.Drawing.SystemColors.Control;
            this.groupGeneralSettings.TabIndex = 13;
            this.groupGeneralSettings.TabStop = false;
            this.groupGeneralSettings.Text = "General Settings";
            this.groupGeneralSettings.SizeChanged += new System.EventHandler(this.groupGeneralSettings_SizeChanged);
            // 
            // lblNumIters
            // 
            this.lblNumIters.Location = new System.Drawing.Point(52, 26);
            this.lblNumIters.Name = "lblNumIters";
            this.lblNumIters.Size = new System.Drawing.Size(273, 23);
            this.lblNumIters.TabIndex = 1;
            this.lblNumIters.Text = "Number of iterations before using results";
            this.lblNumIters.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numIters
            // 
            this.numIters.Location = new System.Drawing.Point(331, 23);
            this.numIters.Name = "numIters";
            this.numIters.Size = new System.Drawing.Size(100, 20);
            this.numIters.TabIndex = 0;
            this.numIters.Text = "20000";
            this.numIters.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(this.numIters_Change);
            // 
            // numDraws
            // 
            this.numDraws.Location = new System.Drawing.Point(331, 49);
            this.numDraws.Name = "numDraws";
            this.numDraws.Size = new System.Drawing.Size(100, 20);
            this.numDraws.TabIndex = 2;
            this.numDraws.Text = "10000";
            this.numDraws.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(this.numDraws_Change);
            // 
            // lblNumDraws
            // 
            this.lblNumDraws.Location = new System.Drawing.Point(3, 52);
            this.lblNumDraws.Name = "lblNumDraws";
            this.lblNumDraws.Size = new System.Drawing.Size(322, 40);
            this.lblNumDraws.TabIndex = 3;
            this.lblNumDraws.Text = "Number of draws to be used for each respondent";
            this.lblNumDraws.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupAdvancedSettings
            // 
            this.groupAdvancedSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAdvancedSettings.BackColor = System.Drawing.SystemColors.Control;
            this.groupAdvancedSettings.Controls.Add(this.cboResponsesToInclude);
            this.groupAdvancedSettings.Controls.Add(this.lblResponsesToInclude);
            this.groupAdvancedSettings.Controls.Add(this.lblRandomStartingSeed);
            this.groupAdvancedSettings.Controls.Add(this.numRandSeed);
            this.groupAdvancedSettings.Controls.Add(this.lblPriorVar);
            this.groupAdvancedSettings.Controls.Add(this.numPriorVar);
            this.groupAdvancedSettings.Controls.Add(this.lblPriorDoF);
            this.groupAdvancedSettings.Controls.Add(this.numPriorDoF);
            this.groupAdvancedSettings.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupAdvancedSettings.Location = new System.Drawing.Point(3, 111);
            this.groupAdvancedSettings.Name = "groupAdvancedSettings";
            this.groupAdvancedSettings.Size = new System.Drawing.Size(523, 144);
            this.groupAdvancedSettings.StartColor = System.Drawing.SystemColors.Control;
            this.groupAdvancedSettings.TabIndex = 18;
            this.groupAdvancedSettings.TabStop = false;
            this.groupAdvancedSettings.Text = "Advanced Settings";
            // 
            // cboResponsesToInclude
            // 
            this.cboResponsesToInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResponsesToInclude.FormattingEnabled = true;
            this.cboResponsesToInclude.Items.AddRange(new object[] {
            "Best and Worst (recommended)",
            "Best Only",
            "Worst Only"});
            this.cboResponsesToInclude.Location = new System.Drawing.Point(330, 101);
            this.cboResponsesToInclude.Name = "cboResponsesToInclude";
            this.cboResponsesToInclude.Size = new System.Drawing.Size(147, 21);
            this.cboResponsesToInclude.TabIndex = 14;
            // 
            // lblResponsesToInclude
            // 
            this.lblResponsesToInclude.Location = new System.Drawing.Point(122, 101);
            this.lblResponsesToInclude.Name = "lblResponsesToInclude";
            this.lblResponsesToInclude.Size = new System.Drawing.Size(202, 21);
            this.lblResponsesToInclude.TabIndex = 13;
            this.lblResponsesToInclude.Text = "Responses to include";
            this.lblResponsesToInclude.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRandomStartingSeed
            // 
            this.lblRandomStartingSeed.Location = new System.Drawing.Point(119, 78);
            this.lblRandomStartingSeed.Name = "lblRandomStartingSeed";
            this.lblRandomStartingSeed.Size = new System.Drawing.Size(205, 23);
            this.lblRandomStartingSeed.TabIndex = 9;
            this.lblRandomStartingSeed.Text = "Random starting seed";
            this.lblRandomStartingSeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numRandSeed
            // 
            this.numRandSeed.Location = new System.Drawing.Point(330, 75);
            this.numRandSeed.Name = "numRandSeed";
            this.numRandSeed.Size = new System.Drawing.Size(100, 20);
            this.numRandSeed.TabIndex = 8;
            this.numRandSeed.Text = "1";
            this.numRandSeed.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(this.numRandSeed_Change);
            // 
            // lblPriorVar
            // 
            this.lblPriorVar.Location = new System.Drawing.Point(119, 52);
            this.lblPriorVar.Name = "lblPriorVar";
            this.lblPriorVar.Size = new System.Drawing.Size(205, 23);
            this.lblPriorVar.TabIndex = 7;
            this.lblPriorVar.Text = "Prior variance";
            this.lblPriorVar.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numPriorVar
            // 
            this.numPriorVar.AllowDecimal = true;
            this.numPriorVar.Location = new System.Drawing.Point(330, 49);
            this.numPriorVar.Name = "numPriorVar";
            this.numPriorVar.Size = new System.Drawing.Size(100, 20);
            this.numPriorVar.TabIndex = 6;
            this.numPriorVar.Text = "1";
            this.numPriorVar.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(this.numPriorVar_Change);
            // 
            // lblPriorDoF
            // 
            this.lblPriorDoF.Location = new System.Drawing.Point(119, 26);
            this.lblPriorDoF.Name = "lblPriorDoF";
            this.lblPriorDoF.Size = new System.Drawing.Size(205, 23);
            this.lblPriorDoF.TabIndex = 5;
            this.lblPriorDoF.Text = "Prior degrees of freedom";
            this.lblPriorDoF.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numPriorDoF
            // 
            this.numPriorDoF.Location = new System.Drawing.Point(330, 23);
            this.numPriorDoF.Name = "numPriorDoF";
            this.numPriorDoF.Size = new System.Drawing.Size(100, 20);
            this.numPriorDoF.TabIndex = 4;
            this.numPriorDoF.Text = "5";
            this.numPriorDoF.Change += new BRASATEC.ZaldeVia.Components.NumericTextBox.ChangeHandler(this.numPriorDoF_Change);
            // 
            // MaxDiffSettings
            // 
            this.Controls.Add(this.groupAdvancedSettings);
            this.Controls.Add(this.groupGeneralSettings);
            this.Name = "MaxDiffSettings";
            this.Size = new System.Drawing.Size(526, 275);
            this.Load += new System.EventHandler(this.MaxDiffSettings_Load);
            this.groupGeneralSettings.ResumeLayout(false);
            this.groupGeneralSettings.PerformLayout();
            this.groupAdvancedSettings.ResumeLayout(false);
            this.groupAdvancedSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The two groups hold the controls: the general group holds the iteration and draw boxes,
        /// and the advanced group holds the prior, seed and responses controls.
        /// </summary>
        private BRASATEC.Forms.Controls.GroupPanel groupGeneralSettings;
        private BRASATEC.Forms.Controls.GroupPanel groupAdvancedSettings;
        private System.Windows.Forms.Label lblNumIters;
        private BRASATEC.ZaldeVia.Components.NumericTextBox numIters;
        private System.Windows.Forms.Label lblRandomStartingSeed;
        private BRASATEC.ZaldeVia.Components.NumericTextBox numRandSeed;
        private System.Windows.Forms.Label lblPriorVar;
        private BRASATEC.ZaldeVia.Components.NumericTextBox numPriorVar;
        private System.Windows.Forms.Label lblPriorDoF;
        private BRASATEC.ZaldeVia.Components.NumericTextBox numPriorDoF;
        private System.Windows.Forms.Label lblNumDraws;
        private BRASATEC.ZaldeVia.Components.NumericTextBox numDraws;
        private System.Windows.Forms.Label lblResponsesToInclude;
        private System.Windows.Forms.ComboBox cboResponsesToInclude;
    }
}
