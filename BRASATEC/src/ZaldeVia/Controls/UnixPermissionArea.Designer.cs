namespace BRASATEC.ZaldeVia.Controls
{
    partial class UnixPermissionArea
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.GroupBox fraArea;
        private System.Windows.Forms.CheckBox chkRead;
        private System.Windows.Forms.CheckBox chkWrite;
        private System.Windows.Forms.CheckBox chkExecute;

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
            tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            chkRead = new System.Windows.Forms.CheckBox();
            chkWrite = new System.Windows.Forms.CheckBox();
            chkExecute = new System.Windows.Forms.CheckBox();
            fraArea = new System.Windows.Forms.GroupBox();
            tableLayoutPanel.SuspendLayout();
            fraArea.SuspendLayout();
            SuspendLayout();
            //
            // tableLayoutPanel
            //
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.ColumnCount = 3;
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel.Controls.Add(chkRead, 0, 0);
            tableLayoutPanel.Controls.Add(chkWrite, 1, 0);
            tableLayoutPanel.Controls.Add(chkExecute, 2, 0);
            tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.RowCount = 1;
            tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel.Size = new System.Drawing.Size(213, 31);
            tableLayoutPanel.TabIndex = 0;
            //
            // chkRead
            //
            chkRead.AutoSize = true;
            chkRead.Dock = System.Windows.Forms.DockStyle.Fill;
            chkRead.Location = new System.Drawing.Point(3, 3);
            chkRead.Name = "chkRead";
            chkRead.Size = new System.Drawing.Size(65, 25);
            chkRead.TabIndex = 0;
            chkRead.Text = "Read";
            chkRead.UseVisualStyleBackColor = true;
            chkRead.CheckedChanged += new System.EventHandler(chkRead_CheckedChanged);
            //
            // chkWrite
            //
            chkWrite.AutoSize = true;
            chkWrite.Dock = System.Windows.Forms.DockStyle.Fill;
            chkWrite.Location = new System.Drawing.Point(74, 3);
            chkWrite.Name = "chkWrite";
            chkWrite.Size = new System.Drawing.Size(65, 25);
            chkWrite.TabIndex = 1;
            chkWrite.Text = "Write";
            chkWrite.UseVisualStyleBackColor = true;
            chkWrite.CheckedChanged += new System.EventHandler(chkWrite_CheckedChanged);
            //
            // chkExecute
            //
            chkExecute.AutoSize = true;
            chkExecute.Dock = System.Windows.Forms.DockStyle.Fill;
            chkExecute.Location = new System.Drawing.Point(145, 3);
            chkExecute.Name = "chkExecute";
            chkExecute.Size = new System.Drawing.Size(65, 25);
            chkExecute.TabIndex = 2;
            chkExecute.Text = "Execute";
            chkExecute.UseVisualStyleBackColor = true;
            chkExecute.CheckedChanged += new System.EventHandler(chkExecute_CheckedChanged);
            //
            // fraArea
            //
            fraArea.AutoSize = true;
            fraArea.Controls.Add(tableLayoutPanel);
            fraArea.Dock = System.Windows.Forms.DockStyle.Fill;
            fraArea.Location = new System.Drawing.Point(0, 0);
            fraArea.Name = "fraArea";
            fraArea.Size = new System.Drawing.Size(219, 50);
            fraArea.TabIndex = 1;
            fraArea.TabStop = false;
            fraArea.Text = "permissions";
            //
            // UnixPermissionArea
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            AutoSize = true;
            Controls.Add(fraArea);
            MinimumSize = new System.Drawing.Size(219, 50);
            Name = "UnixPermissionArea";
            Size = new System.Drawing.Size(219, 50);
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            fraArea.ResumeLayout(false);
            fraArea.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
