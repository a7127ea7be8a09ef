namespace BRASATEC.Desktop.WinForms.Application
{
    partial class ProjectNotesView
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
            this.groupNotes = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.richTextBoxNotes = new System.Windows.Forms.RichTextBox();
            this.groupNotes.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupNotes
            // 
            this.groupNotes.BackColor = System.Drawing.SystemColors.Window;
            this.groupNotes.Controls.Add(this.richTextBoxNotes);
            this.groupNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupNotes.Location = new System.Drawing.Point(0, 0);
            this.groupNotes.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.groupNotes.Name = "groupNotes";
            this.groupNotes.Padding = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.groupNotes.ShowClose = false;
            this.groupNotes.Size = new System.Drawing.Size(700, 300);
            this.groupNotes.TabIndex = 6;
            this.groupNotes.TabStop = false;
            this.groupNotes.Text = "Project Notes";
            // 
            // richTextBoxNotes
            // 
            this.richTextBoxNotes.AcceptsTab = true;
            this.richTextBoxNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxNotes.Location = new System.Drawing.Point(3, 20);
            this.richTextBoxNotes.Margin = new System.Windows.Forms.Padding(5);
            this.richTextBoxNotes.Name = "richTextBoxNotes";
            this.richTextBoxNotes.Size = new System.Drawing.Size(694, 280);
            this.richTextBoxNotes.TabIndex = 0;
            this.richTextBoxNotes.Text = "";
            this.richTextBoxNotes.TextChanged += new System.EventHandler(this.RichTextBoxNotes_TextChanged);
            // 
            // ProjectNotesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupNotes);
            this.Name = "ProjectNotesView";
            this.Size = new System.Drawing.Size(700, 300);
            this.groupNotes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupNotes;
        private System.Windows.Forms.RichTextBox richTextBoxNotes;
    }
}
