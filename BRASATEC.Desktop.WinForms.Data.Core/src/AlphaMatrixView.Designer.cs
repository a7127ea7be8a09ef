namespace BRASATEC.Desktop.WinForms.Data.Core
{
    partial class AlphaMatrixView
    {
        private System.ComponentModel.IContainer components;
        private BRASATEC.Forms.Controls.RadioPanel rdpCovariates;
        private BRASATEC.Forms.Controls.RadioPanel rdpDefaultAlpha;
        private BRASATEC.Forms.Controls.RadioPanel rdpCustomPriorAlpha;
        private SquareMatrixView viewPriorAlphaVariances;
        private MatrixView viewPriorAlphaMeans;
        private CovariateInfoView viewCovariates;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rdpCovariates = new BRASATEC.Forms.Controls.RadioPanel();
            this.viewCovariates = new CovariateInfoView();
            this.rdpDefaultAlpha = new BRASATEC.Forms.Controls.RadioPanel();
            this.rdpCustomPriorAlpha = new BRASATEC.Forms.Controls.RadioPanel();
            this.viewPriorAlphaVariances = new SquareMatrixView();
            this.viewPriorAlphaMeans = new MatrixView();
            this.rdpCovariates.SuspendLayout();
            this.rdpCustomPriorAlpha.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdpCovariates
            // 
            this.rdpCovariates.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rdpCovariates.BackColor = System.Drawing.SystemColors.Window;
            this.rdpCovariates.IndentedHeader = true;
            this.rdpCovariates.Controls.Add(this.viewCovariates);
            this.rdpCovariates.Location = new System.Drawing.Point(0, 450);
            this.rdpCovariates.Margin = new System.Windows.Forms.Padding(0);
            this.rdpCovariates.Name = "rdpCovariates";
            this.rdpCovariates.Size = new System.Drawing.Size(580, 400);
            this.rdpCovariates.TabIndex = 2;
            this.rdpCovariates.TabStop = false;
            this.rdpCovariates.Text = "Use covariates";
            this.rdpCovariates.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.Covariates_HeightChanged);
            this.rdpCovariates.CheckedChanged += new System.EventHandler(this.Covariates_CheckedChanged);
            // 
            // viewCovariates
            // 
            this.viewCovariates.AllowColumnSorting = false;
            this.viewCovariates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewCovariates.Location = new System.Drawing.Point(0, 20);
            this.viewCovariates.Name = "viewCovariates";
            this.viewCovariates.Size = new System.Drawing.Size(580, 380);
            this.viewCovariates.TabIndex = 0;
            // 
            // rdpDefaultAlpha
            // 
            this.rdpDefaultAlpha.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rdpDefaultAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.rdpDefaultAlpha.IndentedHeader = true;
            this.rdpDefaultAlpha.Location = new System.Drawing.Point(0, 0);
            this.rdpDefaultAlpha.Margin = new System.Windows.Forms.Padding(0);
            this.rdpDefaultAlpha.Name = "rdpDefaultAlpha";
            this.rdpDefaultAlpha.ShowClose = false;
            this.rdpDefaultAlpha.Size = new System.Drawing.Size(580, 20);
            this.rdpDefaultAlpha.TabIndex = 0;
            this.rdpDefaultAlpha.TabStop = false;
            this.rdpDefaultAlpha.Text = "Use default prior alpha";
            this.rdpDefaultAlpha.CheckedChanged += new System.EventHandler(this.DefaultAlpha_CheckedChanged);
            // 
            // rdpCustomPriorAlpha
            // 
            this.rdpCustomPriorAlpha.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rdpCustomPriorAlpha.BackColor = System.Drawing.SystemColors.Window;
            this.rdpCustomPriorAlpha.IndentedHeader = true;
            this.rdpCustomPriorAlpha.Controls.Add(this.viewPriorAlphaVariances);
            this.rdpCustomPriorAlpha.Controls.Add(this.viewPriorAlphaMeans);
            this.rdpCustomPriorAlpha.Location = new System.Drawing.Point(0, 20);
            this.rdpCustomPriorAlpha.Margin = new System.Windows.Forms.Padding(0);
            this.rdpCustomPriorAlpha.Name = "rdpCustomPriorAlpha";
            this.rdpCustomPriorAlpha.Size = new System.Drawing.Size(580, 430);
            this.rdpCustomPriorAlpha.TabIndex = 1;
            this.rdpCustomPriorAlpha.TabStop = false;
            this.rdpCustomPriorAlpha.Text = "Use a custom prior alpha";
            this.rdpCustomPriorAlpha.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.CustomPriorAlpha_HeightChanged);
            this.rdpCustomPriorAlpha.CheckedChanged += new System.EventHandler(this.CustomPriorAlpha_CheckedChanged);
            // 
            // viewPriorAlphaVariances
            // 
            this.viewPriorAlphaVariances.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            this.viewPriorAlphaMeans.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.viewPriorAlphaMeans.ColumnText = "Parameters";
            this.viewPriorAlphaMeans.Location = new System.Drawing.Point(0, 20);
            this.viewPriorAlphaMeans.Margin = new System.Windows.Forms.Padding(0);
            this.viewPriorAlphaMeans.Name = "viewPriorAlphaMeans";
            this.viewPriorAlphaMeans.ShowRows = false;
            this.viewPriorAlphaMeans.Size = new System.Drawing.Size(580, 100);
            this.viewPriorAlphaMeans.TabIndex = 0;
            this.viewPriorAlphaMeans.Text = "Prior Means";
            // 
            // AlphaMatrixView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.rdpCovariates);
            this.Controls.Add(this.rdpDefaultAlpha);
            this.Controls.Add(this.rdpCustomPriorAlpha);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AlphaMatrixView";
            this.Size = new System.Drawing.Size(580, 850);
            this.rdpCovariates.ResumeLayout(false);
            this.rdpCustomPriorAlpha.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
