namespace BRASATEC.Forms.Controls
{
    partial class SimpleAlphaMatrixView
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
            if (disposing && (components != null))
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
            this.rdpCovariates = new BRASATEC.Forms.Controls.RadioPanel();
            this.viewCovariates = new BRASATEC.Forms.Controls.SimpleCovariateInfoView();
            this.rdpDefaultAlpha = new BRASATEC.Forms.Controls.RadioPanel();
            this.rdpCustomPriorAlpha = new BRASATEC.Forms.Controls.RadioPanel();
            this.viewPriorAlphaVariances = new BRASATEC.Forms.Controls.SquareMatrixView();
            this.viewPriorAlphaMeans = new BRASATEC.Forms.Controls.MatrixView();
            this.rdpCovariates.SuspendLayout();
            this.rdpCustomPriorAlpha.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdpCovariates
            // 
            this.rdpCovariates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rdpCovariates.BackColor = System.Drawing.SystemColors.Window;
            this.rdpCovariates.ButtonAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.rdpCovariates.CloseGlyphAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.rdpCovariates.Controls.Add(this.viewCovariates);
            this.rdpCovariates.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.rdpCovariates.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.rdpCovariates.HeaderTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Left;
            this.rdpCovariates.Location = new System.Drawing.Point(0, 450);
            this.rdpCovariates.Margin = new System.Windows.Forms.Padding(0);
            this.rdpCovariates.Name = "rdpCovariates";
            this.rdpCovariates.Size = new System.Drawing.Size(580, 400);
            this.rdpCovariates.TabIndex = 2;
            this.rdpCovariates.TabStop = false;
            this.rdpCovariates.Text = "Use covariates";
            this.rdpCovariates.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.rdpCovariates_HeightChanged);
            this.rdpCovariates.CheckedChanged += new System.EventHandler(this.rdpCovariates_CheckedChanged);
            // 
            // viewCovariates
            // 
            this.viewCovariates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewCovariates.Location = new System.Drawing.Point(0, 20);
            this.viewCovariates.Name = "viewCovariates";
            this.viewCovariates.Size = new System.Drawing.Size(580, 380);
            this.viewCovariates.TabIndex = 0;
            // 
            // rdpDefaultAlpha
            // 
            this.rdpDefaultAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rdpDefaultAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.rdpDefaultAlpha.ButtonAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.rdpDefaultAlpha.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.rdpDefaultAlpha.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.rdpDefaultAlpha.HeaderTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Left;
            this.rdpDefaultAlpha.Location = new System.Drawing.Point(0, 0);
            this.rdpDefaultAlpha.Margin = new System.Windows.Forms.Padding(0);
            this.rdpDefaultAlpha.Name = "rdpDefaultAlpha";
            this.rdpDefaultAlpha.ShowClose = false;
            this.rdpDefaultAlpha.Size = new System.Drawing.Size(580, 20);
            this.rdpDefaultAlpha.TabIndex = 0;
            this.rdpDefaultAlpha.TabStop = false;
            this.rdpDefaultAlpha.Text = "Use default prior alpha";
            this.rdpDefaultAlpha.CheckedChanged += new System.EventHandler(this.rdpDefaultAlpha_CheckedChanged);
            // 
            // rdpCustomPriorAlpha
            // 
            this.rdpCustomPriorAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rdpCustomPriorAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.rdpCustomPriorAlpha.ButtonAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.rdpCustomPriorAlpha.CloseGlyphAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Center;
            this.rdpCustomPriorAlpha.Controls.Add(this.viewPriorAlphaVariances);
            this.rdpCustomPriorAlpha.Controls.Add(this.viewPriorAlphaMeans);
            this.rdpCustomPriorAlpha.HeaderEndColor = System.Drawing.SystemColors.ControlLightLight;
            this.rdpCustomPriorAlpha.HeaderStartColor = System.Drawing.SystemColors.Control;
            this.rdpCustomPriorAlpha.HeaderTextAlignment = System.Windows.Forms.VisualStyles.ContentAlignment.Left;
            this.rdpCustomPriorAlpha.Location = new System.Drawing.Point(0, 20);
            this.rdpCustomPriorAlpha.Margin = new System.Windows.Forms.Padding(0);
            this.rdpCustomPriorAlpha.Name = "rdpCustomPriorAlpha";
            this.rdpCustomPriorAlpha.Size = new System.Drawing.Size(580, 430);
            this.rdpCustomPriorAlpha.TabIndex = 1;
            this.rdpCustomPriorAlpha.TabStop = false;
            this.rdpCustomPriorAlpha.Text = "Use a custom prior alpha";
            this.rdpCustomPriorAlpha.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.rdpCustomPriorAlpha_HeightChanged);
            this.rdpCustomPriorAlpha.CheckedChanged += new System.EventHandler(this.rdpCustomPriorAlpha_CheckedChanged);
            // 
            // viewPriorAlphaVariances
            // 
            this.viewPriorAlphaVariances.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewPriorAlphaVariances.IsSymmetric = true;
            this.viewPriorAlphaVariances.Location = new System.Drawing.Point(0, 125);
            this.viewPriorAlphaVariances.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.viewPriorAlphaVariances.Name = "viewPriorAlphaVariances";
            this.viewPriorAlphaVariances.Size = new System.Drawing.Size(580, 305);
            this.viewPriorAlphaVariances.TabIndex = 1;
            this.viewPriorAlphaVariances.Text = "Prior Variances";
            this.viewPriorAlphaVariances.VariableText = "Parameters";
            // 
            // viewPriorAlphaMeans
            // 
            this.viewPriorAlphaMeans.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewPriorAlphaMeans.ColumnText = "Parameters";
            this.viewPriorAlphaMeans.Location = new System.Drawing.Point(0, 20);
            this.viewPriorAlphaMeans.Margin = new System.Windows.Forms.Padding(0);
            this.viewPriorAlphaMeans.Name = "viewPriorAlphaMeans";
            this.viewPriorAlphaMeans.ShowRows = false;
            this.viewPriorAlphaMeans.Size = new System.Drawing.Size(580, 100);
            this.viewPriorAlphaMeans.TabIndex = 0;
            this.viewPriorAlphaMeans.Text = "Prior Means";
            // 
            // SimpleAlphaMatrixView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.rdpCovariates);
            this.Controls.Add(this.rdpDefaultAlpha);
            this.Controls.Add(this.rdpCustomPriorAlpha);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SimpleAlphaMatrixView";
            this.Size = new System.Drawing.Size(580, 850);
            this.rdpCovariates.ResumeLayout(false);
            this.rdpCustomPriorAlpha.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private RadioPanel rdpCovariates;
        private RadioPanel rdpDefaultAlpha;
        private RadioPanel rdpCustomPriorAlpha;
        private SquareMatrixView viewPriorAlphaVariances;
        private MatrixView viewPriorAlphaMeans;
        private SimpleCovariateInfoView viewCovariates;
    }
}
