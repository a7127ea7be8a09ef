using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public class CbcLatentClassSettingsView : UserControl
    {
        #region Fields
        const string strSolutionsSummary = "Estimation will run solutions between {0} and {1} groups, replicating each solution {2} times, for a total of {3} estimation runs.";
        const string strSummaryError = "The summary cannot be shown while some settings are invalid.";

        ZaldeVia.Classes.CbcLatentClassSettings m_oSettings;

        private System.ComponentModel.IContainer components;
        private GroupPanel groupSolutions;
        private Panel panelIterations;
        private Data.Core.NumberSetting ctlMaxIterations;
        private Data.Core.NumberSetting ctlConvergenceLimit;
        private Data.Core.NumberSetting ctlMinGroups;
        private Data.Core.NumberSetting ctlNumReplications;
        private Data.Core.NumberSetting ctlMaxGroups;
        private System.Windows.Forms.Label lblSummary;
        #endregion

        #region Properties and Indexers
        /// <summary>
        /// Gets or sets whether the solution settings group box is
        /// closed or open.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool SolutionSettingsCollapsed
        {
            get { return groupSolutions.Closed; }
            set { groupSolutions.Closed = value; }
        }

        int ScrollBarWidth
        {
            get { return VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0; }
        }
        #endregion

        #region Initialization
        public CbcLatentClassSettingsView()
        {
            InitializeComponent();
        }

        public void Initialize( ZaldeVia.Classes.CbcLatentClassSettings oSettings )
        {
            m_oSettings = oSettings;
            this.ctlMinGroups.Value = oSettings.MinGroups;
            this.ctlMinGroups.Default = oSettings.MinGroups.Default;
            this.ctlMinGroups.Min = oSettings.MinGroups.Min;
            this.ctlMinGroups.Max = oSettings.MinGroups.Max;
            this.ctlMinGroups.ValueChanged += new EventHandler( ctlMinGroups_ValueChanged );
            this.ctlMinGroups.ValueChanged += new EventHandler( UpdateSummary );

            this.ctlMaxGroups.Value = oSettings.MaxGroups;
            this.ctlMaxGroups.Default = oSettings.MaxGroups.Default;
            this.ctlMaxGroups.Min = oSettings.MaxGroups.Min;
            this.ctlMaxGroups.Max = oSettings.MaxGroups.Max;
            this.ctlMaxGroups.ValueChanged += new EventHandler( ctlMaxGroups_ValueChanged );
            this.ctlMaxGroups.ValueChanged += new EventHandler( UpdateSummary );

            this.ctlNumReplications.Value = oSettings.ReplicationCount;
            this.ctlNumReplications.Default = oSettings.ReplicationCount.Default;
            this.ctlNumReplications.Min = oSettings.ReplicationCount.Min;
            this.ctlNumReplications.Max = oSettings.ReplicationCount.Max;
            this.ctlNumReplications.ValueChanged += new EventHandler( ctlNumReplications_ValueChanged );
            this.ctlNumReplications.ValueChanged += new EventHandler( UpdateSummary );

            this.ctlMaxIterations.Value = oSettings.MaxIterations;
            this.ctlMaxIterations.Default = oSettings.MaxIterations.Default;
            this.ctlMaxIterations.Min = oSettings.MaxIterations.Min;
            this.ctlMaxIterations.Max = oSettings.MaxIterations.Max;
            this.ctlMaxIterations.ValueChanged += new EventHandler( ctlMaxIterations_ValueChanged );

            this.ctlConvergenceLimit.Value = oSettings.ConvergenceLimit;
            this.ctlConvergenceLimit.Default = oSettings.ConvergenceLimit.Default;
            this.ctlConvergenceLimit.Min = oSettings.ConvergenceLimit.Min;
            this.ctlConvergenceLimit.Max = oSettings.ConvergenceLimit.Max;
            this.ctlConvergenceLimit.ValueChanged += new EventHandler( ctlConvergenceLimit_ValueChanged );

            UpdateSummary( this, EventArgs.Empty );
        }
        #endregion

        #region Event Processing
        private void groupSolutions_SizeChanged( object sender, EventArgs e )
        {
            this.panelIterations.Left = Math.Max( ( this.groupSolutions.Width - this.panelIterations.Width + ScrollBarWidth ) / 2, 0 );
        }

        private void ctlMinGroups_ValueChanged( object sender, EventArgs e )
        {
            m_oSettings.MinGroups.Value = Convert.ToInt32( this.ctlMinGroups.Value );
        }

        private void ctlMaxGroups_ValueChanged( object sender, EventArgs e )
        {
            m_oSettings.MaxGroups.Value = Convert.ToInt32( this.ctlMaxGroups.Value );
        }

        private void ctlNumReplications_ValueChanged( object sender, EventArgs e )
        {
            m_oSettings.ReplicationCount.Value = Convert.ToInt32( this.ctlNumReplications.Value );
        }

        private void ctlMaxIterations_ValueChanged( object sender, EventArgs e )
        {
            m_oSettings.MaxIterations.Value = Convert.ToInt32( this.ctlMaxIterations.Value );
        }

        private void ctlConvergenceLimit_ValueChanged( object sender, EventArgs e )
        {
            m_oSettings.ConvergenceLimit.Value = this.ctlConvergenceLimit.Value;
        }

        private void UpdateSummary( object sender, EventArgs e )
        {
            if ( this.ctlMinGroups.IsValid() && this.ctlMaxGroups.IsValid() && this.ctlNumReplications.IsValid() )
            {
                // get the values off of the controls
                int iMinGroups = Convert.ToInt32( this.ctlMinGroups.Value );
                int iMaxGroups = Convert.ToInt32( this.ctlMaxGroups.Value );
                int iNumReplications = Convert.ToInt32( this.ctlNumReplications.Value );
                // compute the number of runs the solver will run
                int iNumPasses = ( iMaxGroups - iMinGroups + 1 ) * iNumReplications;
                // update the summary string
                this.lblSummary.Text = string.Format( strSolutionsSummary, iMinGroups, iMaxGroups, iNumReplications, iNumPasses );
            }
            else
            {
                // not valid - show an error message in the summary label
                this.lblSummary.Text = strSummaryError;
            }
        }
        #endregion

        #region Public Methods
        #endregion

        #region Other
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupSolutions = new GroupPanel();
            this.panelIterations = new System.Windows.Forms.Panel();
            this.ctlMaxIterations = new Data.Core.NumberSetting();
            this.ctlConvergenceLimit = new Data.Core.NumberSetting();
            this.ctlMinGroups = new Data.Core.NumberSetting();
            this.ctlNumReplications = new Data.Core.NumberSetting();
            this.ctlMaxGroups = new Data.Core.NumberSetting();
            this.lblSummary = new System.Windows.Forms.Label();
            this.groupSolutions.SuspendLayout();
            this.panelIterations.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupSolutions
            // 
            this.groupSolutions.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSolutions.BackColor = System.Drawing.SystemColors.Control;
            this.groupSolutions.Controls.Add( this.panelIterations );
            this.groupSolutions.Location = new System.Drawing.Point( 0, 0 );
            this.groupSolutions.Margin = new System.Windows.Forms.Padding( 0, 5, 0, 0 );
            this.groupSolutions.Name = "groupSolutions";
            this.groupSolutions.Size = new System.Drawing.Size( 500, 200 );
            this.groupSolutions.TabIndex = 6;
            this.groupSolutions.TabStop = false;
            this.groupSolutions.Text = "Solutions";
            this.groupSolutions.SizeChanged += new System.EventHandler( this.groupSolutions_SizeChanged );
            // 
            // panelIterations
            // 
            this.panelIterations.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelIterations.Controls.Add( this.ctlMaxIterations );
            this.panelIterations.Controls.Add( this.ctlConvergenceLimit );
            this.panelIterations.Controls.Add( this.ctlMinGroups );
            this.panelIterations.Controls.Add( this.ctlNumReplications );
            this.panelIterations.Controls.Add( this.ctlMaxGroups );
            this.panelIterations.Controls.Add( this.lblSummary );
            this.panelIterations.Location = new System.Drawing.Point( 0, 20 );
            this.panelIterations.Margin = new System.Windows.Forms.Padding( 0 );
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new System.Windows.Forms.Padding( 3 );
            this.panelIterations.Size = new System.Drawing.Size( 500, 180 );
            this.panelIterations.TabIndex = 0;
            // 
            // ctlMaxIterations
            // 
            this.ctlMaxIterations.AllowDecimal = false;
            this.ctlMaxIterations.AllowNegative = false;
            this.ctlMaxIterations.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlMaxIterations.Default = 0D;
            this.ctlMaxIterations.ErrorColor = System.Drawing.Color.Red;
            this.ctlMaxIterations.Location = new System.Drawing.Point( 6, 84 );
            this.ctlMaxIterations.Max = 0D;
            this.ctlMaxIterations.Min = 0D;
            this.ctlMaxIterations.Name = "ctlMaxIterations";
            this.ctlMaxIterations.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlMaxIterations.NumberFieldWidth = 75;
            this.ctlMaxIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMaxIterations.Size = new System.Drawing.Size( 379, 20 );
            this.ctlMaxIterations.TabIndex = 3;
            this.ctlMaxIterations.Text = "Maximum number of iterations";
            this.ctlMaxIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlMaxIterations.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlMaxIterations.Value = 0D;
            // 
            // ctlConvergenceLimit
            // 
            this.ctlConvergenceLimit.AllowDecimal = true;
            this.ctlConvergenceLimit.AllowNegative = false;
            this.ctlConvergenceLimit.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlConvergenceLimit.Default = 0D;
            this.ctlConvergenceLimit.ErrorColor = System.Drawing.Color.Red;
            this.ctlConvergenceLimit.Location = new System.Drawing.Point( 6, 110 );
            this.ctlConvergenceLimit.Max = 0D;
            this.ctlConvergenceLimit.Min = 0D;
            this.ctlConvergenceLimit.Name = "ctlConvergenceLimit";
            this.ctlConvergenceLimit.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlConvergenceLimit.NumberFieldWidth = 75;
            this.ctlConvergenceLimit.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlConvergenceLimit.Size = new System.Drawing.Size( 379, 20 );
            this.ctlConvergenceLimit.TabIndex = 4;
            this.ctlConvergenceLimit.Text = "Convergence limit for log likelihood";
            this.ctlConvergenceLimit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlConvergenceLimit.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlConvergenceLimit.Value = 0D;
            // 
            // ctlMinGroups
            // 
            this.ctlMinGroups.AllowDecimal = false;
            this.ctlMinGroups.AllowNegative = false;
            this.ctlMinGroups.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlMinGroups.Default = 0D;
            this.ctlMinGroups.ErrorColor = System.Drawing.Color.Red;
            this.ctlMinGroups.Location = new System.Drawing.Point( 6, 6 );
            this.ctlMinGroups.Max = 0D;
            this.ctlMinGroups.Min = 0D;
            this.ctlMinGroups.Name = "ctlMinGroups";
            this.ctlMinGroups.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlMinGroups.NumberFieldWidth = 75;
            this.ctlMinGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMinGroups.Size = new System.Drawing.Size( 379, 20 );
            this.ctlMinGroups.TabIndex = 0;
            this.ctlMinGroups.Text = "Minimum number of groups";
            this.ctlMinGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlMinGroups.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlMinGroups.Value = 0D;
            // 
            // ctlNumReplications
            // 
            this.ctlNumReplications.AllowDecimal = false;
            this.ctlNumReplications.AllowNegative = false;
            this.ctlNumReplications.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlNumReplications.Default = 0D;
            this.ctlNumReplications.ErrorColor = System.Drawing.Color.Red;
            this.ctlNumReplications.Location = new System.Drawing.Point( 6, 58 );
            this.ctlNumReplications.Max = 0D;
            this.ctlNumReplications.Min = 0D;
            this.ctlNumReplications.Name = "ctlNumReplications";
            this.ctlNumReplications.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlNumReplications.NumberFieldWidth = 75;
            this.ctlNumReplications.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlNumReplications.Size = new System.Drawing.Size( 379, 20 );
            this.ctlNumReplications.TabIndex = 2;
            this.ctlNumReplications.Text = "Number of replications for each solution";
            this.ctlNumReplications.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlNumReplications.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlNumReplications.Value = 0D;
            // 
            // ctlMaxGroups
            // 
            this.ctlMaxGroups.AllowDecimal = false;
            this.ctlMaxGroups.AllowNegative = false;
            this.ctlMaxGroups.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlMaxGroups.Default = 0D;
            this.ctlMaxGroups.ErrorColor = System.Drawing.Color.Red;
            this.ctlMaxGroups.Location = new System.Drawing.Point( 6, 32 );
            this.ctlMaxGroups.Max = 0D;
            this.ctlMaxGroups.Min = 0D;
            this.ctlMaxGroups.Name = "ctlMaxGroups";
            this.ctlMaxGroups.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlMaxGroups.NumberFieldWidth = 75;
            this.ctlMaxGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMaxGroups.Size = new System.Drawing.Size( 379, 20 );
            this.ctlMaxGroups.TabIndex = 1;
            this.ctlMaxGroups.Text = "Maximum number of groups";
            this.ctlMaxGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlMaxGroups.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlMaxGroups.Value = 0D;
            // 
            // lblSummary
            // 
            this.lblSummary.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSummary.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ( ( byte ) ( 0 ) ) );
            this.lblSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblSummary.Location = new System.Drawing.Point( 6, 133 );
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size( 488, 44 );
            this.lblSummary.TabIndex = 5;
            this.lblSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxxx" +
    "x iterations while saving each xth iteration, for a total of xxxxxx iterations.";
            // 
            // LatentClassSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add( this.groupSolutions );
            this.Name = "LatentClassSettings";
            this.Size = new System.Drawing.Size( 500, 200 );
            this.groupSolutions.ResumeLayout( false );
            this.panelIterations.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion
        #endregion
    }
}
