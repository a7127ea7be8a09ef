namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AcbcTaskFilterControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.ctlTaskFilter = new brasatecCheckTreeView();
            this.SuspendLayout();
            // 
            // ctlTaskFilter
            // 
            this.ctlTaskFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTaskFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlTaskFilter.HelpContextId = null;
            this.ctlTaskFilter.Location = new System.Drawing.Point(3, 3);
            this.ctlTaskFilter.Margin = new System.Windows.Forms.Padding(0);
            this.ctlTaskFilter.Name = "ctlTaskFilter";
            this.ctlTaskFilter.Size = new System.Drawing.Size(325, 288);
            this.ctlTaskFilter.TabIndex = 1;
            // 
            // AcbcTaskFilterControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.ctlTaskFilter);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AcbcTaskFilterControl";
            this.Size = new System.Drawing.Size(331, 296);
            this.ResumeLayout(false);
        }

        #endregion

        private brasatecCheckTreeView ctlTaskFilter;
    }
}
