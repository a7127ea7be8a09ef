namespace BRASATEC.ZaldeVia.Controls
{
    partial class TextFormatEditor
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLabel;
        internal System.Windows.Forms.Button cmdFormat;
        public System.Windows.Forms.ToolTip tipMain;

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
            components = new System.ComponentModel.Container();
            lblLabel = new System.Windows.Forms.Label();
            cmdFormat = new System.Windows.Forms.Button();
            tipMain = new System.Windows.Forms.ToolTip(components);
            SuspendLayout();
            //
            // lblLabel
            //
            lblLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblLabel.Location = new System.Drawing.Point(0, 1);
            lblLabel.Name = "lblLabel";
            lblLabel.Size = new System.Drawing.Size(311, 33);
            lblLabel.TabIndex = 5;
            lblLabel.Text = "Label";
            lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // cmdFormat
            //
            cmdFormat.Anchor = System.Windows.Forms.AnchorStyles.None;
            cmdFormat.Image = global::LighthouseStudio.Core.Properties.Resources.tool_brush_24;
            cmdFormat.Location = new System.Drawing.Point(317, 1);
            cmdFormat.Name = "cmdFormat";
            cmdFormat.Size = new System.Drawing.Size(33, 33);
            cmdFormat.TabIndex = 4;
            cmdFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            cmdFormat.UseVisualStyleBackColor = true;
            cmdFormat.Click += new System.EventHandler(cmdFormat_Click);
            cmdFormat.MouseHover += new System.EventHandler(cmdFormat_MouseHover);
            //
            // TextFormatEditor
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(lblLabel);
            Controls.Add(cmdFormat);
            Name = "TextFormatEditor";
            Size = new System.Drawing.Size(350, 34);
            ResumeLayout(false);
        }
    }
}
