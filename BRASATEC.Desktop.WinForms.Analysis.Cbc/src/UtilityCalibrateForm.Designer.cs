namespace BRASATEC.Desktop.WinForms.Analysis.Cbc
{
    partial class UtilityCalibrateForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDesc1 = new System.Windows.Forms.Label();
            this.groupUtilities = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.browserHbu = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.lblDesc2 = new System.Windows.Forms.Label();
            this.groupCalibrations = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.numMax = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.numMin = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.browserCal = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.status = new System.Windows.Forms.StatusStrip();
            this.toolStripStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripLabelCancel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripLabelBegin = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupUtilities.SuspendLayout();
            this.groupCalibrations.SuspendLayout();
            this.status.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDesc1
            // 
            this.lblDesc1.Location = new System.Drawing.Point(12, 9);
            this.lblDesc1.Name = "lblDesc1";
            this.lblDesc1.Size = new System.Drawing.Size(570, 31);
            this.lblDesc1.TabIndex = 1;
            this.lblDesc1.Text = "Calibration concepts (in a .cal file) can be used to scale each respondent\'s part" +
    "-worths for use with the Purchase Likelihood option of Northbridge Research conjoin" +
    "t simulators.";
            // 
            // groupUtilities
            // 
            this.groupUtilities.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupUtilities.BackColor = System.Drawing.SystemColors.Window;
            this.groupUtilities.Controls.Add(this.browserHbu);
            this.groupUtilities.Location = new System.Drawing.Point(12, 74);
            this.groupUtilities.Name = "groupUtilities";
            this.groupUtilities.ShowClose = false;
            this.groupUtilities.Size = new System.Drawing.Size(570, 50);
            this.groupUtilities.TabIndex = 2;
            this.groupUtilities.TabStop = false;
            this.groupUtilities.Text = "Part Worth File";
            // 
            // browserHbu
            // 
            this.browserHbu.BrowseButtonText = "Browse...";
            this.browserHbu.BrowseDialogTitle = "Select the part worth file";
            this.browserHbu.DefaultFolder = "";
            this.browserHbu.ErrorColor = System.Drawing.Color.Red;
            this.browserHbu.FileFilter = "HBU Files (*.hbu)|*.hbu";
            this.browserHbu.FileMustExist = true;
            this.browserHbu.FileName = "";
            this.browserHbu.FileNotFoundText = "The file does not exist.";
            this.browserHbu.InvalidCharactersText = "The filename has invalid characters.";
            this.browserHbu.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserHbu.Location = new System.Drawing.Point(3, 23);
            this.browserHbu.Name = "browserHbu";
            this.browserHbu.Size = new System.Drawing.Size(564, 24);
            this.browserHbu.TabIndex = 0;
            this.browserHbu.TextColor = System.Drawing.SystemColors.WindowText;
            this.browserHbu.FileNameChanged += new System.Action<string>(this.BrowserHbu_FileNameChanged);
            // 
            // lblDesc2
            // 
            this.lblDesc2.Location = new System.Drawing.Point(12, 40);
            this.lblDesc2.Name = "lblDesc2";
            this.lblDesc2.Size = new System.Drawing.Size(570, 31);
            this.lblDesc2.TabIndex = 1;
            this.lblDesc2.Text = "The output file will be appended with \'_calib\'.  For example, if the part worths" +
    " file were named \'project.hbu\', the output file would be named \'project_calib.h" +
    "bu\'.";
            // 
            // groupCalibrations
            // 
            this.groupCalibrations.BackColor = System.Drawing.SystemColors.Window;
            this.groupCalibrations.Controls.Add(this.numMax);
            this.groupCalibrations.Controls.Add(this.numMin);
            this.groupCalibrations.Controls.Add(this.browserCal);
            this.groupCalibrations.Location = new System.Drawing.Point(12, 130);
            this.groupCalibrations.Name = "groupCalibrations";
            this.groupCalibrations.ShowClose = false;
            this.groupCalibrations.Size = new System.Drawing.Size(570, 81);
            this.groupCalibrations.TabIndex = 3;
            this.groupCalibrations.TabStop = false;
            this.groupCalibrations.Text = "Calibration File";
            // 
            // numMax
            // 
            this.numMax.AllowDecimal = true;
            this.numMax.AllowNegative = true;
            this.numMax.Default = 100D;
            this.numMax.ErrorColor = System.Drawing.Color.Red;
            this.numMax.Location = new System.Drawing.Point(181, 49);
            this.numMax.Max = 10000D;
            this.numMax.Min = -10000D;
            this.numMax.Name = "numMax";
            this.numMax.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.numMax.NumberFieldWidth = 50;
            this.numMax.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMax.Size = new System.Drawing.Size(94, 20);
            this.numMax.TabIndex = 2;
            this.numMax.Text = "Max";
            this.numMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numMax.TextColor = System.Drawing.SystemColors.ControlText;
            this.numMax.Value = 100D;
            // 
            // numMin
            // 
            this.numMin.AllowDecimal = true;
            this.numMin.AllowNegative = true;
            this.numMin.Default = 0D;
            this.numMin.ErrorColor = System.Drawing.Color.Red;
            this.numMin.Location = new System.Drawing.Point(3, 49);
            this.numMin.Max = 10000D;
            this.numMin.Min = -10000D;
            this.numMin.Name = "numMin";
            this.numMin.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.numMin.NumberFieldWidth = 50;
            this.numMin.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMin.Size = new System.Drawing.Size(172, 20);
            this.numMin.TabIndex = 1;
            this.numMin.Text = "Response scale: Min";
            this.numMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numMin.TextColor = System.Drawing.SystemColors.ControlText;
            this.numMin.Value = 0D;
            // 
            // browserCal
            // 
            this.browserCal.BrowseButtonText = "Browse...";
            this.browserCal.BrowseDialogTitle = "Select the calibration file";
            this.browserCal.DefaultFolder = "";
            this.browserCal.ErrorColor = System.Drawing.Color.Red;
            this.browserCal.FileFilter = "CAL Files (*.cal)|*.cal";
            this.browserCal.FileMustExist = true;
            this.browserCal.FileName = "";
            this.browserCal.FileNotFoundText = "The file does not exist.";
            this.browserCal.InvalidCharactersText = "The filename has invalid characters.";
            this.browserCal.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserCal.Location = new System.Drawing.Point(3, 23);
            this.browserCal.Name = "browserCal";
            this.browserCal.Size = new System.Drawing.Size(564, 24);
            this.browserCal.TabIndex = 0;
            this.browserCal.TextColor = System.Drawing.SystemColors.WindowText;
            this.browserCal.FileNameChanged += new System.Action<string>(this.BrowserCal_FileNameChanged);
            // 
            // status
            // 
            this.status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatus,
            this.toolStripProgress,
            this.toolStripLabelCancel,
            this.toolStripLabelBegin});
            this.status.Location = new System.Drawing.Point(0, 224);
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(594, 22);
            this.status.SizingGrip = false;
            this.status.TabIndex = 12;
            this.status.Text = "statusStrip1";
            // 
            // toolStripStatus
            // 
            this.toolStripStatus.BackColor = System.Drawing.Color.Transparent;
            this.toolStripStatus.Name = "toolStripStatus";
            this.toolStripStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripProgress
            // 
            this.toolStripProgress.AutoSize = false;
            this.toolStripProgress.Name = "toolStripProgress";
            this.toolStripProgress.Size = new System.Drawing.Size(250, 16);
            this.toolStripProgress.Step = 1;
            this.toolStripProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgress.Visible = false;
            // 
            // toolStripLabelCancel
            // 
            this.toolStripLabelCancel.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLabelCancel.IsLink = true;
            this.toolStripLabelCancel.Name = "toolStripLabelCancel";
            this.toolStripLabelCancel.Size = new System.Drawing.Size(148, 17);
            this.toolStripLabelCancel.Spring = true;
            this.toolStripLabelCancel.Text = "Cancel";
            this.toolStripLabelCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripLabelCancel.Visible = false;
            this.toolStripLabelCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // toolStripLabelBegin
            // 
            this.toolStripLabelBegin.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLabelBegin.Enabled = false;
            this.toolStripLabelBegin.IsLink = true;
            this.toolStripLabelBegin.Name = "toolStripLabelBegin";
            this.toolStripLabelBegin.Size = new System.Drawing.Size(148, 17);
            this.toolStripLabelBegin.Spring = true;
            this.toolStripLabelBegin.Text = "Begin";
            this.toolStripLabelBegin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripLabelBegin.Click += new System.EventHandler(this.Begin_ClickAsync);
            // 
            // UtilityCalibrateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(594, 246);
            this.Controls.Add(this.status);
            this.Controls.Add(this.lblDesc2);
            this.Controls.Add(this.groupCalibrations);
            this.Controls.Add(this.groupUtilities);
            this.Controls.Add(this.lblDesc1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UtilityCalibrateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Calibrate Part Worths";
            this.groupUtilities.ResumeLayout(false);
            this.groupCalibrations.ResumeLayout(false);
            this.status.ResumeLayout(false);
            this.status.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDesc1;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupUtilities;
        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserHbu;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupCalibrations;
        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserCal;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numMax;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numMin;
        private System.Windows.Forms.Label lblDesc2;
        private System.Windows.Forms.StatusStrip status;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatus;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgress;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLabelCancel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLabelBegin;
    }
}
