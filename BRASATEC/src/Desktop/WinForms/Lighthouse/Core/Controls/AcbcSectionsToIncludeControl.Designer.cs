namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AcbcSectionsToIncludeControl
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
            this.ckIncludeTournament = new System.Windows.Forms.CheckBox();
            this.ckIncludeScreeners = new System.Windows.Forms.CheckBox();
            this.ckIncludeMustHave = new System.Windows.Forms.CheckBox();
            this.ckIncludeBYO = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // ckIncludeTournament
            // 
            this.ckIncludeTournament.AutoSize = true;
            this.ckIncludeTournament.Location = new System.Drawing.Point(12, 85);
            this.ckIncludeTournament.Name = "ckIncludeTournament";
            this.ckIncludeTournament.Size = new System.Drawing.Size(163, 17);
            this.ckIncludeTournament.TabIndex = 7;
            this.ckIncludeTournament.Text = "Include Tournament Winners";
            this.ckIncludeTournament.UseVisualStyleBackColor = true;
            // 
            // ckIncludeScreeners
            // 
            this.ckIncludeScreeners.AutoSize = true;
            this.ckIncludeScreeners.Location = new System.Drawing.Point(12, 62);
            this.ckIncludeScreeners.Name = "ckIncludeScreeners";
            this.ckIncludeScreeners.Size = new System.Drawing.Size(112, 17);
            this.ckIncludeScreeners.TabIndex = 6;
            this.ckIncludeScreeners.Text = "Include Screeners";
            this.ckIncludeScreeners.UseVisualStyleBackColor = true;
            // 
            // ckIncludeMustHave
            // 
            this.ckIncludeMustHave.AutoSize = true;
            this.ckIncludeMustHave.Location = new System.Drawing.Point(12, 39);
            this.ckIncludeMustHave.Name = "ckIncludeMustHave";
            this.ckIncludeMustHave.Size = new System.Drawing.Size(217, 17);
            this.ckIncludeMustHave.TabIndex = 5;
            this.ckIncludeMustHave.Text = "Include Must Haves and Unacceptables";
            this.ckIncludeMustHave.UseVisualStyleBackColor = true;
            // 
            // ckIncludeBYO
            // 
            this.ckIncludeBYO.AutoSize = true;
            this.ckIncludeBYO.Location = new System.Drawing.Point(12, 16);
            this.ckIncludeBYO.Name = "ckIncludeBYO";
            this.ckIncludeBYO.Size = new System.Drawing.Size(86, 17);
            this.ckIncludeBYO.TabIndex = 4;
            this.ckIncludeBYO.Text = "Include BYO";
            this.ckIncludeBYO.UseVisualStyleBackColor = true;
            // 
            // AcbcSectionsToIncludeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.ckIncludeTournament);
            this.Controls.Add(this.ckIncludeScreeners);
            this.Controls.Add(this.ckIncludeMustHave);
            this.Controls.Add(this.ckIncludeBYO);
            this.Name = "AcbcSectionsToIncludeControl";
            this.Size = new System.Drawing.Size(426, 416);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox ckIncludeTournament;
        private System.Windows.Forms.CheckBox ckIncludeScreeners;
        private System.Windows.Forms.CheckBox ckIncludeMustHave;
        private System.Windows.Forms.CheckBox ckIncludeBYO;
    }
}
