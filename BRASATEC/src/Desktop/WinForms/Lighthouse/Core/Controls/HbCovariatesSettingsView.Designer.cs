using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class HbCovariatesSettingsView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._covarianceMatrixGroupPanel = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this._customPriorCovariancesCheckBoxPanel = new BRASATEC.Desktop.WinForms.Core.CheckBoxPanel();
            this._priorCovarianceMatrixView = new BRASATEC.Desktop.WinForms.Data.Core.PriorCovarianceMatrixView();
            this._covarianceMatrixPanel = new System.Windows.Forms.Panel();
            this._priorDegreesOfFreedomNumberSetting = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this._priorVarianceNumberSetting = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this._alphaMatrixGroupPanel = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this._alphaMatrixView = new BRASATEC.Desktop.WinForms.Data.Core.AlphaMatrixView();
            this._covarianceMatrixGroupPanel.SuspendLayout();
            this._customPriorCovariancesCheckBoxPanel.SuspendLayout();
            this._covarianceMatrixPanel.SuspendLayout();
            this._alphaMatrixGroupPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _covarianceMatrixGroupPanel
            // 
            this._covarianceMatrixGroupPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._covarianceMatrixGroupPanel.BackColor = System.Drawing.SystemColors.Control;
            this._covarianceMatrixGroupPanel.Controls.Add(this._customPriorCovariancesCheckBoxPanel);
            this._covarianceMatrixGroupPanel.Controls.Add(this._covarianceMatrixPanel);
            this._covarianceMatrixGroupPanel.Location = new System.Drawing.Point(0, 0);
            this._covarianceMatrixGroupPanel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._covarianceMatrixGroupPanel.Name = "_covarianceMatrixGroupPanel";
            this._covarianceMatrixGroupPanel.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this._covarianceMatrixGroupPanel.ShowClose = false;
            this._covarianceMatrixGroupPanel.Size = new System.Drawing.Size(500, 500);
            this._covarianceMatrixGroupPanel.TabIndex = 0;
            this._covarianceMatrixGroupPanel.TabStop = false;
            this._covarianceMatrixGroupPanel.Text = "Covariance Matrix";
            this._covarianceMatrixGroupPanel.SizeChanged += new System.EventHandler(this.CovarianceMatrixGroupPanel_SizeChanged);
            // 
            // _customPriorCovariancesCheckBoxPanel
            // 
            this._customPriorCovariancesCheckBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._customPriorCovariancesCheckBoxPanel.BackColor = System.Drawing.SystemColors.Control;
            this._customPriorCovariancesCheckBoxPanel.Controls.Add(this._priorCovarianceMatrixView);
            this._customPriorCovariancesCheckBoxPanel.IndentedHeader = true;
            this._customPriorCovariancesCheckBoxPanel.Location = new System.Drawing.Point(0, 78);
            this._customPriorCovariancesCheckBoxPanel.Name = "_customPriorCovariancesCheckBoxPanel";
            this._customPriorCovariancesCheckBoxPanel.Size = new System.Drawing.Size(500, 422);
            this._customPriorCovariancesCheckBoxPanel.TabIndex = 1;
            this._customPriorCovariancesCheckBoxPanel.TabStop = false;
            this._customPriorCovariancesCheckBoxPanel.Text = "Use a custom prior covariance matrix";
            this._customPriorCovariancesCheckBoxPanel.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.CustomPriorCovariancesCheckBoxPanel_HeightChanged);
            // 
            // _priorCovarianceMatrixView
            // 
            this._priorCovarianceMatrixView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._priorCovarianceMatrixView.IsSymmetric = true;
            this._priorCovarianceMatrixView.Location = new System.Drawing.Point(0, 19);
            this._priorCovarianceMatrixView.Name = "_priorCovarianceMatrixView";
            this._priorCovarianceMatrixView.Size = new System.Drawing.Size(500, 403);
            this._priorCovarianceMatrixView.TabIndex = 0;
            this._priorCovarianceMatrixView.Text = "Prior Covariance Matrix";
            this._priorCovarianceMatrixView.VariableText = "Parameters";
            // 
            // _covarianceMatrixPanel
            // 
            this._covarianceMatrixPanel.Controls.Add(this._priorDegreesOfFreedomNumberSetting);
            this._covarianceMatrixPanel.Controls.Add(this._priorVarianceNumberSetting);
            this._covarianceMatrixPanel.Location = new System.Drawing.Point(0, 20);
            this._covarianceMatrixPanel.Name = "_covarianceMatrixPanel";
            this._covarianceMatrixPanel.Padding = new System.Windows.Forms.Padding(3);
            this._covarianceMatrixPanel.Size = new System.Drawing.Size(400, 57);
            this._covarianceMatrixPanel.TabIndex = 0;
            // 
            // _priorDegreesOfFreedomNumberSetting
            // 
            this._priorDegreesOfFreedomNumberSetting.AllowDecimal = false;
            this._priorDegreesOfFreedomNumberSetting.AllowNegative = false;
            this._priorDegreesOfFreedomNumberSetting.Default = ((double)(2D));
            this._priorDegreesOfFreedomNumberSetting.ErrorColor = System.Drawing.Color.Red;
            this._priorDegreesOfFreedomNumberSetting.Location = new System.Drawing.Point(6, 6);
            this._priorDegreesOfFreedomNumberSetting.Max = ((double)(0D));
            this._priorDegreesOfFreedomNumberSetting.Min = ((double)(0D));
            this._priorDegreesOfFreedomNumberSetting.Name = "_priorDegreesOfFreedomNumberSetting";
            this._priorDegreesOfFreedomNumberSetting.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this._priorDegreesOfFreedomNumberSetting.NumberFieldWidth = 80;
            this._priorDegreesOfFreedomNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            this._priorDegreesOfFreedomNumberSetting.Size = new System.Drawing.Size(388, 20);
            this._priorDegreesOfFreedomNumberSetting.TabIndex = 0;
            this._priorDegreesOfFreedomNumberSetting.Text = "Prior degrees of freedom";
            this._priorDegreesOfFreedomNumberSetting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._priorDegreesOfFreedomNumberSetting.TextColor = System.Drawing.SystemColors.ControlText;
            this._priorDegreesOfFreedomNumberSetting.Value = ((double)(0D));
            // 
            // _priorVarianceNumberSetting
            // 
            this._priorVarianceNumberSetting.AllowDecimal = true;
            this._priorVarianceNumberSetting.AllowNegative = false;
            this._priorVarianceNumberSetting.Default = ((double)(2D));
            this._priorVarianceNumberSetting.ErrorColor = System.Drawing.Color.Red;
            this._priorVarianceNumberSetting.Location = new System.Drawing.Point(6, 32);
            this._priorVarianceNumberSetting.Max = ((double)(0D));
            this._priorVarianceNumberSetting.Min = ((double)(0D));
            this._priorVarianceNumberSetting.Name = "_priorVarianceNumberSetting";
            this._priorVarianceNumberSetting.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this._priorVarianceNumberSetting.NumberFieldWidth = 80;
            this._priorVarianceNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            this._priorVarianceNumberSetting.Size = new System.Drawing.Size(388, 20);
            this._priorVarianceNumberSetting.TabIndex = 1;
            this._priorVarianceNumberSetting.Text = "Prior variance";
            this._priorVarianceNumberSetting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._priorVarianceNumberSetting.TextColor = System.Drawing.SystemColors.ControlText;
            this._priorVarianceNumberSetting.Value = ((double)(2D));
            // 
            // _alphaMatrixGroupPanel
            // 
            this._alphaMatrixGroupPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._alphaMatrixGroupPanel.BackColor = System.Drawing.SystemColors.Window;
            this._alphaMatrixGroupPanel.Controls.Add(this._alphaMatrixView);
            this._alphaMatrixGroupPanel.Location = new System.Drawing.Point(0, 508);
            this._alphaMatrixGroupPanel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._alphaMatrixGroupPanel.Name = "_alphaMatrixGroupPanel";
            this._alphaMatrixGroupPanel.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this._alphaMatrixGroupPanel.ShowClose = false;
            this._alphaMatrixGroupPanel.Size = new System.Drawing.Size(500, 870);
            this._alphaMatrixGroupPanel.TabIndex = 1;
            this._alphaMatrixGroupPanel.TabStop = false;
            this._alphaMatrixGroupPanel.Text = "Alpha Matrix";
            this._alphaMatrixGroupPanel.SizeChanged += new System.EventHandler(this.AlphaMatrixGroupPanel_SizeChanged);
            // 
            // _alphaMatrixView
            // 
            this._alphaMatrixView.AllowCovariateColumnSorting = false;
            this._alphaMatrixView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this._alphaMatrixView.BackColor = System.Drawing.SystemColors.Control;
            this._alphaMatrixView.CovariatesClosed = false;
            this._alphaMatrixView.EnableCovariatesLabelEditing = false;
            this._alphaMatrixView.EnableCovariatesTypeEditing = false;
            this._alphaMatrixView.Location = new System.Drawing.Point(0, 20);
            this._alphaMatrixView.Margin = new System.Windows.Forms.Padding(0);
            this._alphaMatrixView.Name = "_alphaMatrixView";
            this._alphaMatrixView.PriorAlphaClosed = false;
            this._alphaMatrixView.ShowCovariatesCategoryColumn = false;
            this._alphaMatrixView.ShowCovariatesTypeColumn = false;
            this._alphaMatrixView.Size = new System.Drawing.Size(500, 850);
            this._alphaMatrixView.TabIndex = 0;
            this._alphaMatrixView.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.AlphaMatrixView_HeightChanged);
            // 
            // HbCovariatesSettingsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this._alphaMatrixGroupPanel);
            this.Controls.Add(this._covarianceMatrixGroupPanel);
            this.Name = "HbCovariatesSettingsView";
            this.Size = new System.Drawing.Size(500, 1380);
            this._covarianceMatrixGroupPanel.ResumeLayout(false);
            this._customPriorCovariancesCheckBoxPanel.ResumeLayout(false);
            this._covarianceMatrixPanel.ResumeLayout(false);
            this._alphaMatrixGroupPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private BRASATEC.Desktop.WinForms.Core.GroupPanel _covarianceMatrixGroupPanel;
        private BRASATEC.Desktop.WinForms.Core.CheckBoxPanel _customPriorCovariancesCheckBoxPanel;
        private PriorCovarianceMatrixView _priorCovarianceMatrixView;
        private System.Windows.Forms.Panel _covarianceMatrixPanel;
        private NumberSetting _priorDegreesOfFreedomNumberSetting;
        private NumberSetting _priorVarianceNumberSetting;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel _alphaMatrixGroupPanel;
        private AlphaMatrixView _alphaMatrixView;
    }
}
