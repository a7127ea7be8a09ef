/*
 * Shows a fixed explanatory dialog about preview mode. Its only exit is the OK button, because the
 * control box is turned off. If the "do not show" box is checked when OK is clicked, it reloads
 * the application settings, stores false under "Last_Settings.ShowPreviewMsg" and saves before
 * closing.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public class PreviewInfoForm : System.Windows.Forms.Form
    {

        #region " Windows Form Designer generated code "

        public PreviewInfoForm() : base()
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

        }
        //Form overrides dispose to clean up the component list.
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

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;

        private System.Windows.Forms.CheckBox chkHide;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label txtInfo;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            chkHide = new System.Windows.Forms.CheckBox();
            cmdOK = new System.Windows.Forms.Button();
            txtInfo = new System.Windows.Forms.Label();
            SuspendLayout();
            chkHide.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            chkHide.BackColor = System.Drawing.SystemColors.Control;
            chkHide.Cursor = System.Windows.Forms.Cursors.Default;
            chkHide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            chkHide.ForeColor = System.Drawing.SystemColors.ControlText;
            chkHide.Location = new System.Drawing.Point(19, 69);
            chkHide.Name = "chkHide";
            chkHide.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkHide.Size = new System.Drawing.Size(360, 27);
            chkHide.TabIndex = 3;
            chkHide.Text = "Do not show this message in the future.";
            chkHide.UseVisualStyleBackColor = true;
            cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(143, 102);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(105, 25);
            cmdOK.TabIndex = 4;
            cmdOK.Text = "&OK";
            cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            txtInfo.BackColor = System.Drawing.SystemColors.Control;
            txtInfo.Cursor = System.Windows.Forms.Cursors.Default;
            txtInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            txtInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            txtInfo.Location = new System.Drawing.Point(16, 8);
            txtInfo.Name = "txtInfo";
            txtInfo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            txtInfo.Size = new System.Drawing.Size(326, 52);
            txtInfo.TabIndex = 0;
            txtInfo.Text = "Preview Mode allows you to see how the survey will look.  To test full survey func" + "tionality, such as skip logic and saving data, go to “Test | Test Survey.”";
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(391, 135);
            ControlBox = false;
            Controls.Add(chkHide);
            Controls.Add(cmdOK);
            Controls.Add(txtInfo);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "PreviewInfoForm";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Preview Mode Information";
            ResumeLayout(false);
        }

        #endregion

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Only a checked box touches stored settings; an unchecked box just closes the dialog.
            if (chkHide.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                // The settings are loaded, changed and saved in that order, so the single flag is
                // written on top of whatever Load brings back.
                LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
                LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting<bool>("Last_Settings.ShowPreviewMsg", false);
                LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
            }
            // Close runs on both branches, so OK always dismisses the dialog after any settings
            // write.
            Close();
        }
    }
}
