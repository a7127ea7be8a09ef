namespace BRASATEC.Desktop.WinForms.Application.Controls
{
    partial class ProjectEstimationView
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupEstimation = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.tableLayoutPanelHomeEstimation = new System.Windows.Forms.TableLayoutPanel();
            this.btEstimate = new System.Windows.Forms.Button();
            this.lblEstimationSummary = new System.Windows.Forms.Label();
            this.viewErrors = new ErrorChecklistView();
            this.groupEstimation.SuspendLayout();
            this.tableLayoutPanelHomeEstimation.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupEstimation
            // 
            this.groupEstimation.BackColor = System.Drawing.SystemColors.Window;
            this.groupEstimation.Controls.Add(this.tableLayoutPanelHomeEstimation);
            this.groupEstimation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupEstimation.Location = new System.Drawing.Point(0, 0);
            this.groupEstimation.Margin = new System.Windows.Forms.Padding(5);
            this.groupEstimation.Name = "groupEstimation";
            this.groupEstimation.ShowClose = false;
            this.groupEstimation.Size = new System.Drawing.Size(700, 400);
            this.groupEstimation.TabIndex = 7;
            this.groupEstimation.TabStop = false;
            this.groupEstimation.Text = "Estimation";
            // 
            // tableLayoutPanelHomeEstimation
            // 
            this.tableLayoutPanelHomeEstimation.ColumnCount = 2;
            this.tableLayoutPanelHomeEstimation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHomeEstimation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelHomeEstimation.Controls.Add(this.btEstimate, 1, 0);
            this.tableLayoutPanelHomeEstimation.Controls.Add(this.viewErrors, 0, 1);
            this.tableLayoutPanelHomeEstimation.Controls.Add(this.lblEstimationSummary, 0, 0);
            this.tableLayoutPanelHomeEstimation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHomeEstimation.Location = new System.Drawing.Point(0, 20);
            this.tableLayoutPanelHomeEstimation.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHomeEstimation.Name = "tableLayoutPanelHomeEstimation";
            this.tableLayoutPanelHomeEstimation.RowCount = 2;
            this.tableLayoutPanelHomeEstimation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelHomeEstimation.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHomeEstimation.Size = new System.Drawing.Size(700, 380);
            this.tableLayoutPanelHomeEstimation.TabIndex = 6;
            // 
            // btEstimate
            // 
            this.btEstimate.AutoSize = true;
            this.btEstimate.BackColor = System.Drawing.SystemColors.Window;
            this.btEstimate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btEstimate.Enabled = false;
            this.btEstimate.Location = new System.Drawing.Point(548, 3);
            this.btEstimate.Name = "btEstimate";
            this.btEstimate.Size = new System.Drawing.Size(149, 26);
            this.btEstimate.TabIndex = 2;
            this.btEstimate.Text = "Estimate Parameters Now...";
            this.btEstimate.UseVisualStyleBackColor = true;
            // 
            // lblEstimationSummary
            // 
            this.lblEstimationSummary.AutoSize = true;
            this.lblEstimationSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEstimationSummary.Location = new System.Drawing.Point(3, 3);
            this.lblEstimationSummary.Margin = new System.Windows.Forms.Padding(3);
            this.lblEstimationSummary.Name = "lblEstimationSummary";
            this.lblEstimationSummary.Size = new System.Drawing.Size(539, 26);
            this.lblEstimationSummary.TabIndex = 4;
            this.lblEstimationSummary.Text = "The project is periodically checked for errors.  Any problems are displayed below.  If no problems are found, you may begin estimation.";
            this.lblEstimationSummary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // viewErrors
            // 
            this.tableLayoutPanelHomeEstimation.SetColumnSpan(this.viewErrors, 2);
            this.viewErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewErrors.FullRowSelect = true;
            this.viewErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.viewErrors.HideSelection = false;
            this.viewErrors.Location = new System.Drawing.Point(3, 35);
            this.viewErrors.MultiSelect = false;
            this.viewErrors.Name = "viewErrors";
            this.viewErrors.Size = new System.Drawing.Size(694, 342);
            this.viewErrors.TabIndex = 5;
            this.viewErrors.UseCompatibleStateImageBehavior = false;
            this.viewErrors.View = System.Windows.Forms.View.Details;
            // 
            // ProjectEstimationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupEstimation);
            this.Name = "ProjectEstimationView";
            this.Size = new System.Drawing.Size(700, 400);
            this.groupEstimation.ResumeLayout(false);
            this.tableLayoutPanelHomeEstimation.ResumeLayout(false);
            this.tableLayoutPanelHomeEstimation.PerformLayout();
            this.ResumeLayout(false);
        }

        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupEstimation;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHomeEstimation;
        private System.Windows.Forms.Button btEstimate;
        private ErrorChecklistView viewErrors;
        private System.Windows.Forms.Label lblEstimationSummary;
    }
}
