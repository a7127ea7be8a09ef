using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class TextForm 
    {
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.Button cmdRename;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdPreview;
        private System.Windows.Forms.TabPage _tabSettings_Tab1;
        private System.Windows.Forms.TabPage _tabSettings_Tab2;
        private System.Windows.Forms.TabPage _tabSettings_Tab3;
        private System.Windows.Forms.TabControl tabSettings;
        private System.Windows.Forms.PictureBox picSettings;
        private System.Windows.Forms.GroupBox _fraQuestWidth_1;
        private System.Windows.Forms.Label lblQuestWidth;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView ctrlSkipLogic;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctlFooterText;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctlBodyText;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctlHeader2Text;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor ctlHeader1Text;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox ctlQuestWidth;

        private System.Windows.Forms.GroupBox[] fraQuestWidth = new System.Windows.Forms.GroupBox[2];

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdPreview = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.picSettings = new System.Windows.Forms.PictureBox();
            this._fraQuestWidth_1 = new System.Windows.Forms.GroupBox();
            this.lblQuestWidth = new System.Windows.Forms.Label();
            this._tabSettings_Tab3 = new System.Windows.Forms.TabPage();
            this.ctlFooterText = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlBodyText = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlHeader2Text = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlHeader1Text = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditor();
            this.ctlQuestWidth = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.ctrlSkipLogic = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SkipEditorView();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSettings)).BeginInit();
            this.picSettings.SuspendLayout();
            this._fraQuestWidth_1.SuspendLayout();
            this._tabSettings_Tab3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvanced.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvanced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvanced.Location = new System.Drawing.Point(112, 544);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvanced.Size = new System.Drawing.Size(89, 25);
            this.cmdAdvanced.TabIndex = 2;
            this.cmdAdvanced.Text = "&Advanced...";
            this.cmdAdvanced.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdPreview
            // 
            this.cmdPreview.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPreview.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPreview.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPreview.Location = new System.Drawing.Point(488, 544);
            this.cmdPreview.Name = "cmdPreview";
            this.cmdPreview.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPreview.Size = new System.Drawing.Size(89, 25);
            this.cmdPreview.TabIndex = 3;
            this.cmdPreview.Text = "&Preview";
            this.cmdPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPreview.UseVisualStyleBackColor = true;
            this.cmdPreview.Click += new System.EventHandler(this.cmdPreview_Click);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Controls.Add(this._tabSettings_Tab3);
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Question Text";
            this._tabSettings_Tab1.Controls.Add(this.ctlFooterText);
            this._tabSettings_Tab1.Controls.Add(this.ctlBodyText);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader2Text);
            this._tabSettings_Tab1.Controls.Add(this.ctlHeader1Text);
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.picSettings);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Settings";
            // 
            // picSettings
            // 
            this.picSettings.BackColor = System.Drawing.SystemColors.Control;
            this.picSettings.Controls.Add(this._fraQuestWidth_1);
            this.picSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.picSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picSettings.Location = new System.Drawing.Point(4, 3);
            this.picSettings.Name = "picSettings";
            this.picSettings.Size = new System.Drawing.Size(761, 497);
            this.picSettings.TabIndex = 6;
            this.picSettings.TabStop = false;
            // 
            // _fraQuestWidth_1
            // 
            this._fraQuestWidth_1.Controls.Add(this.ctlQuestWidth);
            this._fraQuestWidth_1.Controls.Add(this.lblQuestWidth);
            this._fraQuestWidth_1.Location = new System.Drawing.Point(8, 8);
            this._fraQuestWidth_1.Name = "_fraQuestWidth_1";
            this._fraQuestWidth_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._fraQuestWidth_1.Size = new System.Drawing.Size(321, 65);
            this._fraQuestWidth_1.TabIndex = 0;
            this._fraQuestWidth_1.TabStop = false;
            this._fraQuestWidth_1.Text = "Question Width";
            // 
            // lblQuestWidth
            // 
            this.lblQuestWidth.BackColor = System.Drawing.SystemColors.Control;
            this.lblQuestWidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblQuestWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuestWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblQuestWidth.Location = new System.Drawing.Point(8, 27);
            this.lblQuestWidth.Name = "lblQuestWidth";
            this.lblQuestWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblQuestWidth.Size = new System.Drawing.Size(121, 17);
            this.lblQuestWidth.TabIndex = 0;
            this.lblQuestWidth.Text = "Question Width (pixels)";
            this.lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _tabSettings_Tab3
            // 
            this._tabSettings_Tab3.Controls.Add(this.ctrlSkipLogic);
            this._tabSettings_Tab3.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab3.Name = "_tabSettings_Tab3";
            this._tabSettings_Tab3.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab3.TabIndex = 2;
            this._tabSettings_Tab3.Text = "Skip Logic";
            // 
            // ctlFooterText
            // 
            this.ctlFooterText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlFooterText.Label = "Footer";
            this.ctlFooterText.Location = new System.Drawing.Point(1, 376);
            this.ctlFooterText.Name = "ctlFooterText";
            this.ctlFooterText.Size = new System.Drawing.Size(759, 105);
            this.ctlFooterText.TabIndex = 3;
            // 
            // ctlBodyText
            // 
            this.ctlBodyText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlBodyText.Label = "Body";
            this.ctlBodyText.Location = new System.Drawing.Point(1, 256);
            this.ctlBodyText.Name = "ctlBodyText";
            this.ctlBodyText.Size = new System.Drawing.Size(759, 105);
            this.ctlBodyText.TabIndex = 2;
            // 
            // ctlHeader2Text
            // 
            this.ctlHeader2Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader2Text.Label = "Header 2";
            this.ctlHeader2Text.Location = new System.Drawing.Point(1, 136);
            this.ctlHeader2Text.Name = "ctlHeader2Text";
            this.ctlHeader2Text.Size = new System.Drawing.Size(759, 105);
            this.ctlHeader2Text.TabIndex = 1;
            // 
            // ctlHeader1Text
            // 
            this.ctlHeader1Text.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlHeader1Text.Label = "Header 1";
            this.ctlHeader1Text.Location = new System.Drawing.Point(1, 16);
            this.ctlHeader1Text.Name = "ctlHeader1Text";
            this.ctlHeader1Text.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.ctlHeader1Text.Size = new System.Drawing.Size(759, 105);
            this.ctlHeader1Text.TabIndex = 0;
            // 
            // ctlQuestWidth
            // 
            this.ctlQuestWidth.Location = new System.Drawing.Point(136, 26);
            this.ctlQuestWidth.MaxLength = 4;
            this.ctlQuestWidth.Name = "ctlQuestWidth";
            this.ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            this.ctlQuestWidth.TabIndex = 1;
            this.ctlQuestWidth.Text = "0";
            // 
            // ctrlSkipLogic
            // 
            this.ctrlSkipLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctrlSkipLogic.Location = new System.Drawing.Point(0, 0);
            this.ctrlSkipLogic.Name = "ctrlSkipLogic";
            this.ctrlSkipLogic.Size = new System.Drawing.Size(769, 503);
            this.ctrlSkipLogic.TabIndex = 0;
            // 
            // TextForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdAdvanced);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdPreview);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TextForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text";
            this.Load += new System.EventHandler(this.frmTEXTForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmTEXTForm_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSettings)).EndInit();
            this.picSettings.ResumeLayout(false);
            this._fraQuestWidth_1.ResumeLayout(false);
            this._fraQuestWidth_1.PerformLayout();
            this._tabSettings_Tab3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Required by the Windows Form Designer
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        private void InitializefraQuestWidth()
        {
            this.fraQuestWidth[1] = this._fraQuestWidth_1;
        }
    }
}
