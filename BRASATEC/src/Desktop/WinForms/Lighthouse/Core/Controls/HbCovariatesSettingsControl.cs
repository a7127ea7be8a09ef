/*
 * Edits a settings object's covariate priors: an integer degrees-of-freedom field, a decimal
 * variance field, an optional custom prior covariance matrix and an alpha matrix view. Initialize
 * has to run first, because it stores the settings object, copies its values into the controls and
 * attaches the handlers. After that, each edit is written straight back into the settings object,
 * so the form holds no pending copy. For layout, the covariance group's size sets the alpha
 * group's position and width. Each group also grows or shrinks by the height deltas its inner
 * panel reports.
 */
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class HbCovariatesSettingsControl : UserControl
    {
        /// <summary>
        /// Null until Initialize runs, and shared by every handler below. Edits go into this object
        /// directly; no separate apply step exists.
        /// </summary>
        private ISupportHbCovariatesSettings m_oSettings;
        private System.ComponentModel.IContainer components;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupCovMatrix;
        private BRASATEC.Desktop.WinForms.Core.CheckBoxPanel chkpCustomPriorCov;
        private Data.Core.PriorCovarianceMatrixView viewPriorCovMatrix;
        private Panel panelCovMatrix;
        private Data.Core.NumberSetting ctlPriorDegreesOfFreedom;
        private Data.Core.NumberSetting ctlPriorVariance;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupAlpha;
        private Data.Core.AlphaMatrixView viewAlphaMatrix;

        /// <summary>
        /// Controls whether the "Prior Covariance Matrix" GroupBox is displayed as Closed or not.
        /// </summary>
        public bool PriorCovMatrixClosed
        {
            get
            {
                // Open or closed is kept in step with the checkbox by
                // chkpCustomPriorCov_CheckedChanged, so assigning this on its own changes only the
                // view, not the settings flag.
                return this.chkpCustomPriorCov.Closed;
            }
            set
            {
                this.chkpCustomPriorCov.Closed = value;
            }
        }

        /// <summary>
        /// Controls whether the Prior Alpha GroupBox is displayed as closed or not
        /// </summary>
        public bool PriorAlphaClosed
        {
            get
            {
                return this.viewAlphaMatrix.PriorAlphaClosed;
            }
            set
            {
                this.viewAlphaMatrix.PriorAlphaClosed = value;
            }
        }

        /// <summary>
        /// Controls whether the Alpha Covariates GroupBox is displayed as closed or not.
        /// </summary>
        public bool CovariatesClosed
        {
            get
            {
                return this.viewAlphaMatrix.CovariatesClosed;
            }
            set
            {
                this.viewAlphaMatrix.CovariatesClosed = value;
            }
        }

        /// <summary>
        /// Lets the centering math account for a visible vertical scroll bar; it yields 0 whenever
        /// the scroll bar is hidden.
        /// </summary>
        private int ScrollBarWidth
        {
            get
            {
                if (this.VerticalScroll.Visible)
                {
                    return SystemInformation.VerticalScrollBarWidth;
                }
                return 0;
            }
        }

        public HbCovariatesSettingsControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must be called once before use, because every handler dereferences m_oSettings.
        /// </summary>
        public void Initialize(ISupportHbCovariatesSettings oSettings, AnalysisSettingsEnum mEnumSettings, Action refreshCovariatesAction)
        {
            this.m_oSettings = oSettings;

            // Reset relies on Value assignments raising ValueChanged, so filling each control
            // before attaching its handler keeps this initial load from writing back into the
            // settings.
            SetNumberSettingValues(this.ctlPriorDegreesOfFreedom, oSettings.CovariatesSettings.PriorDegreesOfFreedom);
            this.ctlPriorDegreesOfFreedom.ValueChanged += new EventHandler(this.ctlPriorDegreesOfFreedom_ValueChanged);

            SetNumberSettingValues(this.ctlPriorVariance, oSettings.CovariatesSettings.PriorVariance);
            this.ctlPriorVariance.ValueChanged += new EventHandler(this.ctlPriorVariance_ValueChanged);
            
            // The handler is attached before Checked is assigned so that a change from the
            // designer value also writes back to m_oSettings.
            this.chkpCustomPriorCov.CheckedChanged += new EventHandler(this.chkpCustomPriorCov_CheckedChanged);
            this.chkpCustomPriorCov.Checked = oSettings.UseCustomPriorCovarianceMatrix.Value;
            // Setting Checked before the handler is wired would skip it, so the handler is called
            // directly to sync the settings flag, the enabled states and the closed state even
            // when Checked did not change.
            this.chkpCustomPriorCov_CheckedChanged(this, EventArgs.Empty);

            // The two matrix views are initialized after the checkbox has been synced, so the
            // covariance view's Enabled state is already set when it receives its data.
            this.viewPriorCovMatrix.Initialize(oSettings.PriorCovarianceMatrixInfo);
            this.viewAlphaMatrix.Initialize(oSettings.CovariatesSettings.AlphaMatrixInfo, refreshCovariatesAction);
            // Attached after the alpha view's Initialize, so a type change raised during that call
            // does not reach the handler. The sections keep their designer states (both open)
            // until the user changes the type.
            this.viewAlphaMatrix.AlphaMatrixTypeChanged += viewAlphaMatrix_AlphaMatrixTypeChanged;
        }

        /// <summary>
        /// Only the alpha view is refreshed; the covariance matrix view and the number fields are
        /// not redrawn here.
        /// </summary>
        public void RefreshDisplay()
        {
            this.viewAlphaMatrix.RefreshDisplay();
        }

        private void groupCovMatrix_SizeChanged(object sender, EventArgs e)
        {
            // Centers the number panel inside the group, clamped at 0 so it never moves off the
            // left edge. Example: group 500 wide, panel 400, no scroll bar gives (500 - 400 + 0) /
            // 2 = 50.
            this.panelCovMatrix.Left = Math.Max((this.groupCovMatrix.Width - this.panelCovMatrix.Width + ScrollBarWidth) / 2, 0);
            // Keeps the alpha group stacked 5 pixels below the covariance group whenever that
            // group resizes.
            this.groupAlpha.Top = this.groupCovMatrix.Bottom + 5;
            // groupAlpha_SizeChanged enforces the same width, so the alpha group's width always
            // tracks this group.
            this.groupAlpha.Width = this.groupCovMatrix.Width;
            
            this.Invalidate();
        }

        private void ctlPriorDegreesOfFreedom_ValueChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 rounds the double to the nearest integer, with halves going to the
            // even number: 2.5 gives 2 and 3.5 gives 4. A value outside the int range throws
            // OverflowException.
            m_oSettings.CovariatesSettings.PriorDegreesOfFreedom.Value = Convert.ToInt32(this.ctlPriorDegreesOfFreedom.Value);
        }

        private void ctlPriorVariance_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.CovariatesSettings.PriorVariance.Value = Convert.ToDouble(this.ctlPriorVariance.Value);
        }

        private void chkpCustomPriorCov_CheckedChanged(object sender, EventArgs e)
        {
            // The settings flag is written first, and the enabled states and panel state follow
            // from the same Checked value, so all four stay consistent.
            m_oSettings.UseCustomPriorCovarianceMatrix.Value = this.chkpCustomPriorCov.Checked;
            this.viewPriorCovMatrix.Enabled = this.chkpCustomPriorCov.Checked;
            this.ctlPriorVariance.Enabled = !this.chkpCustomPriorCov.Checked;
            // The custom covariance panel is open only while the checkbox is checked, and prior
            // variance is editable only while it is unchecked.
            this.PriorCovMatrixClosed = !this.chkpCustomPriorCov.Checked;
        }

        private void chkpCustomPriorCov_HeightChanged(object sender, int iNumPixels)
        {
            // The panel reports a height delta rather than a new height, so the group grows or
            // shrinks by the same number of pixels.
            this.groupCovMatrix.Height += iNumPixels;
        }

        private void groupAlpha_SizeChanged(object sender, EventArgs e)
        {
            // Setting a width equal to the current one raises no further SizeChanged, so this
            // handler does not loop.
            this.groupAlpha.Width = this.groupCovMatrix.Width;
        }

        private void viewAlphaMatrix_HeightChanged(object sender, int iNumPixels)
        {
            // Same delta rule as the covariance panel: the alpha group follows the view's height
            // change pixel for pixel.
            this.groupAlpha.Height += iNumPixels;
        }

        /// <summary>
        /// Each matrix type opens at most one section: Default closes both, CustomPrior opens only the
        /// prior alpha, Covariates opens only the covariates. Other types leave the sections as
        /// they are.
        /// </summary>
        private void viewAlphaMatrix_AlphaMatrixTypeChanged(object sender, EventArgs eventArgs)
        {
            // The type is read from the settings object rather than from the sender, so the event
            // only signals that it should be checked again.
            switch (this.m_oSettings.CovariatesSettings.AlphaMatrixInfo.XmlType)
            {
                case BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Default:
                    this.PriorAlphaClosed = true;
                    this.CovariatesClosed = true;
                    break;
                case BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.CustomPrior:
                    this.PriorAlphaClosed = false;
                    this.CovariatesClosed = true;
                    break;
                case BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates:
                    this.PriorAlphaClosed = true;
                    this.CovariatesClosed = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The settings object is typed dynamic so one helper serves both the integer and the
        /// double setting. Member names are resolved at run time.
        /// </summary>
        private static void SetNumberSettingValues(BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctl, dynamic oSettings)
        {
            // Each assignment is bound at run time; a settings object lacking Value, Default, Min
            // or Max throws a RuntimeBinderException here rather than failing at compile time.
            ctl.Value = oSettings.Value;
            ctl.Default = oSettings.Default;
            ctl.Min = oSettings.Min;
            ctl.Max = oSettings.Max;
        }

        /// <summary>
        /// Turning on the custom prior matrix counts as a modification even when the covariate
        /// settings are still at their defaults.
        /// </summary>
        internal bool IsModified()
        {
            // For example, with every covariate setting at its default and the checkbox checked,
            // this still returns true.
            return m_oSettings.CovariatesSettings.IsDefault() == false || m_oSettings.UseCustomPriorCovarianceMatrix.Value;
        }

        internal void Reset()
        {
            // Assigning Value raises ValueChanged, which writes the default back into m_oSettings,
            // and clearing Checked does the same for the custom matrix flag.
            ctlPriorDegreesOfFreedom.Value = ctlPriorDegreesOfFreedom.Default;
            ctlPriorVariance.Value = ctlPriorVariance.Default;
            chkpCustomPriorCov.Checked = false;
        }

        /// <summary>
        /// Only the two number fields are checked here; the matrix views are not validated by this
        /// method.
        /// </summary>
        internal bool Verify()
        {
            // Because of the short-circuit, ctlPriorVariance.IsValid is not called at all when the
            // degrees-of-freedom field is invalid.
            return ctlPriorDegreesOfFreedom.IsValid() && ctlPriorVariance.IsValid();
        }

        protected override void Dispose(bool disposing)
        {
            // Child controls are disposed by base.Dispose through the Controls collection, and the
            // components container is disposed only when it exists.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout with layout suspended, so the property assignments do not
        /// trigger intermediate layout passes. The SizeChanged and HeightChanged handlers wired
        /// here take over positioning once the sizes begin to change.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupCovMatrix = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.chkpCustomPriorCov = new BRASATEC.Desktop.WinForms.Core.CheckBoxPanel();
            this.panelCovMatrix = new System.Windows.Forms.Panel();
            this.groupAlpha = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.viewAlphaMatrix = new BRASATEC.Desktop.WinForms.Data.Core.AlphaMatrixView();
            this.viewPriorCovMatrix = new BRASATEC.Desktop.WinForms.Data.Core.PriorCovarianceMatrixView();
            this.ctlPriorDegreesOfFreedom = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.ctlPriorVariance = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.groupCovMatrix.SuspendLayout();
            this.chkpCustomPriorCov.SuspendLayout();
            this.panelCovMatrix.SuspendLayout();
            this.groupAlpha.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupCovMatrix
            //
            this.groupCovMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupCovMatrix.BackColor = System.Drawing.SystemColors.Control;
            this.groupCovMatrix.Controls.Add(this.chkpCustomPriorCov);
            this.groupCovMatrix.Controls.Add(this.panelCovMatrix);
            this.groupCovMatrix.Location = new System.Drawing.Point(0, 0);
            this.groupCovMatrix.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupCovMatrix.Name = "groupCovMatrix";
            this.groupCovMatrix.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.groupCovMatrix.ShowClose = false;
            this.groupCovMatrix.Size = new System.Drawing.Size(500, 500);
            this.groupCovMatrix.TabIndex = 0;
            this.groupCovMatrix.TabStop = false;
            this.groupCovMatrix.Text = "Covariance Matrix";
            this.groupCovMatrix.SizeChanged += new System.EventHandler(this.groupCovMatrix_SizeChanged);
            // 
            // chkpCustomPriorCov
            // 
            this.chkpCustomPriorCov.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.chkpCustomPriorCov.BackColor = System.Drawing.SystemColors.Control;
            this.chkpCustomPriorCov.Controls.Add(this.viewPriorCovMatrix);
            this.chkpCustomPriorCov.IndentedHeader = true;
            this.chkpCustomPriorCov.Location = new System.Drawing.Point(0, 78);
            this.chkpCustomPriorCov.Name = "chkpCustomPriorCov";
            this.chkpCustomPriorCov.Size = new System.Drawing.Size(500, 422);
            this.chkpCustomPriorCov.TabIndex = 1;
            this.chkpCustomPriorCov.TabStop = false;
            this.chkpCustomPriorCov.Text = "Use a custom prior covariance matrix";
            this.chkpCustomPriorCov.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.chkpCustomPriorCov_HeightChanged);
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
            // groupAlpha
            //
            this.groupAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.groupAlpha.Controls.Add(this.viewAlphaMatrix);
            this.groupAlpha.Location = new System.Drawing.Point(0, 508);
            this.groupAlpha.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupAlpha.Name = "groupAlpha";
            this.groupAlpha.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.groupAlpha.ShowClose = false;
            this.groupAlpha.Size = new System.Drawing.Size(500, 870);
            this.groupAlpha.TabIndex = 1;
            this.groupAlpha.TabStop = false;
            this.groupAlpha.Text = "Alpha Matrix";
            this.groupAlpha.SizeChanged += new System.EventHandler(this.groupAlpha_SizeChanged);
            // 
            // viewAlphaMatrix
            // 
            this.viewAlphaMatrix.AllowCovariateColumnSorting = false;
            this.viewAlphaMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.viewAlphaMatrix.BackColor = System.Drawing.SystemColors.Control;
            this.viewAlphaMatrix.CovariatesClosed = false;
            this.viewAlphaMatrix.EnableCovariatesLabelEditing = false;
            this.viewAlphaMatrix.EnableCovariatesTypeEditing = false;
            this.viewAlphaMatrix.Location = new System.Drawing.Point(0, 20);
            this.viewAlphaMatrix.Margin = new System.Windows.Forms.Padding(0);
            this.viewAlphaMatrix.Name = "viewAlphaMatrix";
            this.viewAlphaMatrix.PriorAlphaClosed = false;
            this.viewAlphaMatrix.ShowCovariatesCategoryColumn = false;
            this.viewAlphaMatrix.ShowCovariatesTypeColumn = false;
            this.viewAlphaMatrix.Size = new System.Drawing.Size(500, 850);
            this.viewAlphaMatrix.TabIndex = 0;
            this.viewAlphaMatrix.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.viewAlphaMatrix_HeightChanged);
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
            // ctlPriorDegreesOfFreedom
            // 
            this.ctlPriorDegreesOfFreedom.AllowDecimal = false;
            this.ctlPriorDegreesOfFreedom.AllowNegative = false;
            this.ctlPriorDegreesOfFreedom.Default = 2D;
            this.ctlPriorDegreesOfFreedom.ErrorColor = System.Drawing.Color.Red;
            this.ctlPriorDegreesOfFreedom.Location = new System.Drawing.Point(6, 6);
            this.ctlPriorDegreesOfFreedom.Max = 0D;
            this.ctlPriorDegreesOfFreedom.Min = 0D;
            this.ctlPriorDegreesOfFreedom.Name = "ctlPriorDegreesOfFreedom";
            this.ctlPriorDegreesOfFreedom.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlPriorDegreesOfFreedom.NumberFieldWidth = 80;
            this.ctlPriorDegreesOfFreedom.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlPriorDegreesOfFreedom.Size = new System.Drawing.Size(388, 20);
            this.ctlPriorDegreesOfFreedom.TabIndex = 0;
            this.ctlPriorDegreesOfFreedom.Text = "Prior degrees of freedom";
            this.ctlPriorDegreesOfFreedom.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlPriorDegreesOfFreedom.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlPriorDegreesOfFreedom.Value = 0D;
            // 
            // ctlPriorVariance
            // 
            this.ctlPriorVariance.AllowDecimal = true;
            this.ctlPriorVariance.AllowNegative = false;
            this.ctlPriorVariance.Default = 2D;
            this.ctlPriorVariance.ErrorColor = System.Drawing.Color.Red;
            this.ctlPriorVariance.Location = new System.Drawing.Point(6, 32);
            this.ctlPriorVariance.Max = 0D;
            this.ctlPriorVariance.Min = 0D;
            this.ctlPriorVariance.Name = "ctlPriorVariance";
            this.ctlPriorVariance.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlPriorVariance.NumberFieldWidth = 80;
            this.ctlPriorVariance.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlPriorVariance.Size = new System.Drawing.Size(388, 20);
            this.ctlPriorVariance.TabIndex = 1;
            this.ctlPriorVariance.Text = "Prior variance";
            this.ctlPriorVariance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlPriorVariance.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlPriorVariance.Value = 2D;
            // 
            // HbCovariatesSettingsControl
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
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
    }
}
