/*
 * Edits the covariates part of an ISupportHbCovariatesSettings object. Initialize loads values and
 * ranges into the two number fields, the custom-covariance checkbox panel and both matrix views,
 * then hooks handlers that write every later edit straight back into that shared settings object.
 * Because of this, Initialize must run before IsModified or any edit. Size handlers keep the alpha
 * group 5 px below the covariance group and equally wide. Child panels report height changes as
 * pixel deltas. IsModified, Reset and Verify let a host check, restore and validate the state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Data.HB;
using BRASATEC.Forms.Controls;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class HbCovariatesSettingsControl : UserControl
    {
        /// <summary>
        /// Zero when no vertical scrollbar is shown. This keeps the centering in
        /// groupCovMatrix_SizeChanged from shifting without one.
        /// </summary>
        private int ScrollBarWidth
        {
            get
            {
                return (VerticalScroll.Visible)
                    ? SystemInformation.VerticalScrollBarWidth
                    : 0;
            }
        }

        public HbCovariatesSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays null until Initialize, and IsModified dereferences it without a check.
        /// </summary>
        private ISupportHbCovariatesSettings m_oSettings;

        public void Initialize(ISupportHbCovariatesSettings oSettings, AnalysisSettingsEnum mEnumSettings)
        {
            m_oSettings = oSettings;

            // covariates settings: degrees of freedom
            SetNumberSettingValues(ctlPriorDegreesOfFreedom,
                oSettings.CovariatesSettings.PriorDegreesOfFreedom);
            // Subscribed only after the value is loaded, so loading it does not trigger a write
            // back to the settings.
            ctlPriorDegreesOfFreedom.ValueChanged
                += new EventHandler(ctlPriorDegreesOfFreedom_ValueChanged);

            // covariates settings: prior variance
            SetNumberSettingValues(ctlPriorVariance,
                oSettings.CovariatesSettings.PriorVariance);
            ctlPriorVariance.ValueChanged
                += new EventHandler(ctlPriorVariance_ValueChanged);

            // prior covariance matrix
            chkpCustomPriorCov.CheckedChanged
                += new EventHandler(chkpCustomPriorCov_CheckedChanged);
            // The handler is attached first so that a real change of Checked runs it.
            chkpCustomPriorCov.Checked = oSettings.UseCustomPriorCovarianceMatrix.Value;
            // Called directly so the enable and closed states are applied even when the assignment
            // above raised no event.
            chkpCustomPriorCov_CheckedChanged(this, EventArgs.Empty);

            viewPriorCovMatrix.Initialize(oSettings.PriorCovarianceMatrixInfo);

            // covariates settings: alpha matrix
            viewAlphaMatrix.Initialize(oSettings.CovariatesSettings.AlphaMatrixInfo);
            // The handler does not run here, so the closed states keep their designer values (both
            // open) until the alpha type changes.
            viewAlphaMatrix.AlphaMatrixTypeChanged += viewAlphaMatrix_AlphaMatrixTypeChanged;
        }

        public void RefreshDisplay()
        {
            viewAlphaMatrix.RefreshDisplay();
        }

        private void groupCovMatrix_SizeChanged(object sender, EventArgs e)
        {
            // Example: group 500, panel 400, scrollbar 17 gives (500-400+17)/2 = 58. A group
            // narrower than the panel clamps the result to 0.
            panelCovMatrix.Left = Math.Max((groupCovMatrix.Width - panelCovMatrix.Width + ScrollBarWidth) / 2, 0);
            groupAlpha.Top = groupCovMatrix.Bottom + 5;
            groupAlpha.Width = groupCovMatrix.Width;
            Invalidate();
        }

        private void ctlPriorDegreesOfFreedom_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.CovariatesSettings.PriorDegreesOfFreedom.Value
                = Convert.ToInt32(ctlPriorDegreesOfFreedom.Value);
        }

        private void ctlPriorVariance_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.CovariatesSettings.PriorVariance.Value = ctlPriorVariance.Value;
        }

        public bool PriorCovMatrixClosed
        {
            get { return chkpCustomPriorCov.Closed; }
            set { chkpCustomPriorCov.Closed = value; }
        }

        public bool PriorAlphaClosed
        {
            get { return viewAlphaMatrix.PriorAlphaClosed; }
            set { viewAlphaMatrix.PriorAlphaClosed = value; }
        }

        public bool CovariatesClosed
        {
            get { return viewAlphaMatrix.CovariatesClosed; }
            set { viewAlphaMatrix.CovariatesClosed = value; }
        }

        /// <summary>
        /// Forwards the subscription, so handlers attach to the alpha view's own event.
        /// </summary>
        public event EventHandler RefreshCovariates
        {
            add { viewAlphaMatrix.RefreshCovariates += value; }
            remove { viewAlphaMatrix.RefreshCovariates -= value; }
        }

        private void chkpCustomPriorCov_CheckedChanged(object sender, EventArgs e)
        {
            m_oSettings.UseCustomPriorCovarianceMatrix.Value = chkpCustomPriorCov.Checked;
            viewPriorCovMatrix.Enabled = chkpCustomPriorCov.Checked;
            // The custom matrix and the prior variance exclude each other: checking enables the
            // matrix and disables the variance.
            ctlPriorVariance.Enabled = !chkpCustomPriorCov.Checked;

            PriorCovMatrixClosed = !chkpCustomPriorCov.Checked;
        }

        private void chkpCustomPriorCov_HeightChanged(object sender, int iNumPixels)
        {
            // Adjusting the group height raises groupCovMatrix_SizeChanged, which moves the alpha
            // group down or up.
            groupCovMatrix.Height += iNumPixels;
        }

        private void groupAlpha_SizeChanged(object sender, EventArgs e)
        {
            groupAlpha.Width = groupCovMatrix.Width;
        }

        private void viewAlphaMatrix_HeightChanged(object sender, int iNumPixels)
        {
            groupAlpha.Height += iNumPixels;
        }

        private void viewAlphaMatrix_AlphaMatrixTypeChanged(object sender, EventArgs eventArgs)
        {
            // Any other type value leaves both closed states as they are.
            switch (m_oSettings.CovariatesSettings.AlphaMatrixInfo.XmlType)
            {
                case AlphaMatrixType.NoCovariates:
                    PriorAlphaClosed = true;
                    CovariatesClosed = true;
                    break;
                case AlphaMatrixType.UseDefaultPrior:
                    PriorAlphaClosed = false;
                    CovariatesClosed = true;
                    break;
                case AlphaMatrixType.CovariatesOnly:
                    PriorAlphaClosed = true;
                    CovariatesClosed = false;
                    break;
            }
        }

        /// <summary>
        /// Takes a dynamic parameter, so any setting object with Value, Default, Min and Max
        /// members binds at run time. A missing member fails only when the call runs.
        /// </summary>
        private static void SetNumberSettingValues(NumberSetting ctl, dynamic oSettings)
        {
            ctl.Value = oSettings.Value;
            ctl.Default = oSettings.Default;
            ctl.Min = oSettings.Min;
            ctl.Max = oSettings.Max;
        }

        /// <summary>
        /// Also counts as modified whenever the custom matrix flag is on, whatever the matrix
        /// contains.
        /// </summary>
        internal bool IsModified()
        {
            return !m_oSettings.CovariatesSettings.IsDefault()
                || m_oSettings.UseCustomPriorCovarianceMatrix.Value;
        }

        /// <summary>
        /// Each assignment passes through the ValueChanged or CheckedChanged handlers, which push
        /// the defaults into m_oSettings and re-enable the prior variance. The alpha matrix is left
        /// untouched.
        /// </summary>
        internal void Reset()
        {
            ctlPriorDegreesOfFreedom.Value = ctlPriorDegreesOfFreedom.Default;
            ctlPriorVariance.Value = ctlPriorVariance.Default;
            chkpCustomPriorCov.Checked = false;
        }

        /// <summary>
        /// Only the two number fields are validated; the matrix views are not checked.
        /// </summary>
        internal bool Verify()
        {
            return ctlPriorDegreesOfFreedom.IsValid()
                && ctlPriorVariance.IsValid();
        }

        private IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.groupCovMatrix = new BRASATEC.Forms.Controls.GroupPanel();
            this.chkpCustomPriorCov = new BRASATEC.Forms.Controls.CheckBoxPanel();
            this.viewPriorCovMatrix = new BRASATEC.Forms.Controls.PriorCovarianceMatrixView();
            this.panelCovMatrix = new System.Windows.Forms.Panel();
            this.ctlPriorDegreesOfFreedom = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlPriorVariance = new BRASATEC.Forms.Controls.NumberSetting();
            this.groupAlpha = new BRASATEC.Forms.Controls.GroupPanel();
            this.viewAlphaMatrix = new BRASATEC.Forms.Controls.SimpleAlphaMatrixView();
            this.groupCovMatrix.SuspendLayout();
            this.chkpCustomPriorCov.SuspendLayout();
            this.panelCovMatrix.SuspendLayout();
            this.groupAlpha.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupCovMatrix
            // 
            this.groupCovMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupCovMatrix.BackColor = System.Drawing.SystemColors.Control;
            this.groupCovMatrix.Controls.Add(this.chkpCustomPriorCov);
            this.groupCovMatrix.Controls.Add(this.panelCovMatrix);
            this.groupCovMatrix.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupCovMatrix.Location = new System.Drawing.Point(0, 0);
            this.groupCovMatrix.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupCovMatrix.Name = "groupCovMatrix";
            this.groupCovMatrix.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.groupCovMatrix.Size = new System.Drawing.Size(500, 500);
            this.groupCovMatrix.StartColor = System.Drawing.SystemColors.Control;
            this.groupCovMatrix.TabIndex = 0;
            this.groupCovMatrix.TabStop = false;
            this.groupCovMatrix.Text = "Covariance Matrix";
            this.groupCovMatrix.SizeChanged += new System.EventHandler(this.groupCovMatrix_SizeChanged);
            // 
            // chkpCustomPriorCov
            // 
            this.chkpCustomPriorCov.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkpCustomPriorCov.BackColor = System.Drawing.SystemColors.Control;
            this.chkpCustomPriorCov.ButtonAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.chkpCustomPriorCov.CloseGlyphAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.chkpCustomPriorCov.Controls.Add(this.viewPriorCovMatrix);
            this.chkpCustomPriorCov.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.chkpCustomPriorCov.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.chkpCustomPriorCov.HeaderTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Left;
            this.chkpCustomPriorCov.Location = new System.Drawing.Point(0, 78);
            this.chkpCustomPriorCov.Name = "chkpCustomPriorCov";
            this.chkpCustomPriorCov.Size = new System.Drawing.Size(500, 422);
            this.chkpCustomPriorCov.TabIndex = 1;
            this.chkpCustomPriorCov.TabStop = false;
            this.chkpCustomPriorCov.Text = "Use a custom prior covariance matrix";
            this.chkpCustomPriorCov.HeightChanged += new BRASATEC.Forms.HeightChangedHandler(this.chkpCustomPriorCov_HeightChanged);
            // 
            // viewPriorCovMatrix
            // 
            this.viewPriorCovMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewPriorCovMatrix.IsSymmetric = true;
            this.viewPriorCovMatrix.Location = new System.Drawing.Point(0, 19);
            this.viewPriorCovMatrix.Name = "viewPriorCovMatrix";
            this.viewPriorCovMatrix.Size = new System.Drawing.Size(500, 403);
            this.viewPriorCovMatrix.TabIndex = 0;
            this.viewPriorCovMatrix.Text = "Prior Covariance Matrix";
            this.viewPriorCovMatrix.VariableText = "Parameters";
            // 
            // panelCovMatrix
            // 
            this.panelCovMatrix.Controls.Add(this.ctlPriorDegreesOfFreedom);
            this.panelCovMatrix.Controls.Add(this.ctlPriorVariance);
            this.panelCovMatrix.Location = new System.Drawing.Point(0, 20);
            this.panelCovMatrix.Name = "panelCovMatrix";
            this.panelCovMatrix.Padding = new System.Windows.Forms.Padding(3);
            this.panelCovMatrix.Size = new System.Drawing.Size(400, 57);
            this.panelCovMatrix.TabIndex = 0;
            // 
            // ctlPriorDegreesOfFreedom
            // 
            this.ctlPriorDegreesOfFreedom.AllowDecimal = false;
            this.ctlPriorDegreesOfFreedom.AllowNegative = false;
            this.ctlPriorDegreesOfFreedom.Default = 2;
            this.ctlPriorDegreesOfFreedom.ErrorColor = System.Drawing.Color.Red;
            this.ctlPriorDegreesOfFreedom.Location = new System.Drawing.Point(6, 6);
            this.ctlPriorDegreesOfFreedom.Max = 0;
            this.ctlPriorDegreesOfFreedom.Min = 0;
            this.ctlPriorDegreesOfFreedom.Name = "ctlPriorDegreesOfFreedom";
            this.ctlPriorDegreesOfFreedom.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlPriorDegreesOfFreedom.NumberFieldWidth = 80;
            this.ctlPriorDegreesOfFreedom.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlPriorDegreesOfFreedom.Size = new System.Drawing.Size(388, 20);
            this.ctlPriorDegreesOfFreedom.TabIndex = 0;
            this.ctlPriorDegreesOfFreedom.Text = "Prior degrees of freedom";
            this.ctlPriorDegreesOfFreedom.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlPriorDegreesOfFreedom.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlPriorDegreesOfFreedom.Value = 0;
            // 
            // ctlPriorVariance
            // 
            this.ctlPriorVariance.AllowDecimal = true;
            this.ctlPriorVariance.AllowNegative = false;
            this.ctlPriorVariance.Default = 2;
            this.ctlPriorVariance.ErrorColor = System.Drawing.Color.Red;
            this.ctlPriorVariance.Location = new System.Drawing.Point(6, 32);
            this.ctlPriorVariance.Max = 0;
            this.ctlPriorVariance.Min = 0;
            this.ctlPriorVariance.Name = "ctlPriorVariance";
            this.ctlPriorVariance.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Left;
            this.ctlPriorVariance.NumberFieldWidth = 80;
            this.ctlPriorVariance.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlPriorVariance.Size = new System.Drawing.Size(388, 20);
            this.ctlPriorVariance.TabIndex = 1;
            this.ctlPriorVariance.Text = "Prior variance";
            this.ctlPriorVariance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlPriorVariance.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlPriorVariance.Value = 2;
            // 
            // groupAlpha
            // 
            this.groupAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.groupAlpha.Controls.Add(this.viewAlphaMatrix);
            this.groupAlpha.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupAlpha.Location = new System.Drawing.Point(0, 508);
            this.groupAlpha.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupAlpha.Name = "groupAlpha";
            this.groupAlpha.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.groupAlpha.Size = new System.Drawing.Size(500, 870);
            this.groupAlpha.StartColor = System.Drawing.SystemColors.Control;
            this.groupAlpha.TabIndex = 1;
            this.groupAlpha.TabStop = false;
            this.groupAlpha.Text = "Alpha Matrix";
            this.groupAlpha.SizeChanged += new System.EventHandler(this.groupAlpha_SizeChanged);
            // 
            // viewAlphaMatrix
            // 
            this.viewAlphaMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewAlphaMatrix.CovariatesClosed = false;
            this.viewAlphaMatrix.Location = new System.Drawing.Point(0, 20);
            this.viewAlphaMatrix.Margin = new System.Windows.Forms.Padding(0);
            this.viewAlphaMatrix.Name = "viewAlphaMatrix";
            this.viewAlphaMatrix.PriorAlphaClosed = false;
            this.viewAlphaMatrix.Size = new System.Drawing.Size(500, 850);
            this.viewAlphaMatrix.TabIndex = 0;
            this.viewAlphaMatrix.HeightChanged += new BRASATEC.Forms.HeightChangedHandler(this.viewAlphaMatrix_HeightChanged);
            // 
            // HbCovariatesSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.groupAlpha);
            this.Controls.Add(this.groupCovMatrix);
            this.Name = "HbCovariatesSettingsControl";
            this.Size = new System.Drawing.Size(500, 1380);
            this.groupCovMatrix.ResumeLayout(false);
            this.chkpCustomPriorCov.ResumeLayout(false);
            this.panelCovMatrix.ResumeLayout(false);
            this.groupAlpha.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GroupPanel groupCovMatrix;
        private CheckBoxPanel chkpCustomPriorCov;
        private PriorCovarianceMatrixView viewPriorCovMatrix;
        private System.Windows.Forms.Panel panelCovMatrix;
        private NumberSetting ctlPriorDegreesOfFreedom;
        private NumberSetting ctlPriorVariance;
        private GroupPanel groupAlpha;
        private SimpleAlphaMatrixView viewAlphaMatrix;
    }
}
