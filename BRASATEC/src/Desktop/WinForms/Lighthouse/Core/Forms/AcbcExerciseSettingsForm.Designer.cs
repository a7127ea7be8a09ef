using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class AcbcExerciseSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="Disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ToolTipMain = new ToolTip(this.components);
            this.cmdRename = new Button();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.ctlAcbcSettings = new Controls.AcbcExerciseSettingsView();
            SuspendLayout();
            // 
            // cmdRename
            // 
            this.cmdRename.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cmdRename.Location = new System.Drawing.Point(12, 563);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = @"&Rename";
            this.cmdRename.Click += new System.EventHandler(this.Rename_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(676, 563);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = @"&OK";
            this.cmdOK.Click += new System.EventHandler(this.OK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cmdCancel.Location = new System.Drawing.Point(771, 563);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = @"&Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // ctlAcbcSettings
            // 
            this.ctlAcbcSettings.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.ctlAcbcSettings.Location = new System.Drawing.Point(12, 12);
            this.ctlAcbcSettings.Name = "ctlAcbcSettings";
            this.ctlAcbcSettings.Size = new System.Drawing.Size(848, 545);
            this.ctlAcbcSettings.TabIndex = 0;
            // 
            // AcbcExerciseSettingsForm
            // 
            this.ClientSize = new System.Drawing.Size(872, 600);
            this.ControlBox = false;
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.ctlAcbcSettings);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "AcbcExerciseSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = @"ACBC Exercise Settings";
            this.HelpRequested += new HelpEventHandler(this.AcbcExerciseSettingsForm_HelpRequested);
            ResumeLayout(false);

        }

        #endregion

        private Button cmdRename;
        private Button cmdOK;
        private Button cmdCancel;
        private ToolTip ToolTipMain;
        private Controls.AcbcExerciseSettingsView ctlAcbcSettings;
    }
}
