namespace BRASATEC.ZaldeVia.Forms
{
  partial class DataGeneratorAdvancedForm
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
      this.lblAnswerRate = new System.Windows.Forms.Label();
      this.nudAnswerRate = new System.Windows.Forms.NumericUpDown();
      this.lblAnswerRatePercent = new System.Windows.Forms.Label();
      this.lblCompletionRate = new System.Windows.Forms.Label();
      this.nudCompletionRate = new System.Windows.Forms.NumericUpDown();
      this.lblCompletionRatePercent = new System.Windows.Forms.Label();
      this.lblSimultRespondents = new System.Windows.Forms.Label();
      this.cboSimultRespondents = new System.Windows.Forms.ComboBox();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.cmdOk = new System.Windows.Forms.Button();
      this.lblNote = new System.Windows.Forms.Label();
      this.lblPageDelay = new System.Windows.Forms.Label();
      this.lblShort = new System.Windows.Forms.Label();
      this.lblLong = new System.Windows.Forms.Label();
      this.tbDelay = new System.Windows.Forms.TrackBar();
      ((System.ComponentModel.ISupportInitialize)(this.nudAnswerRate)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudCompletionRate)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbDelay)).BeginInit();
      this.SuspendLayout();
      // 
      // lblAnswerRate
      // 
      this.lblAnswerRate.Location = new System.Drawing.Point(1, 14);
      this.lblAnswerRate.Name = "lblAnswerRate";
      this.lblAnswerRate.Size = new System.Drawing.Size(235, 20);
      this.lblAnswerRate.TabIndex = 0;
      this.lblAnswerRate.Text = "Answer rate for non-required questions";
      this.lblAnswerRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // nudAnswerRate
      // 
      this.nudAnswerRate.Location = new System.Drawing.Point(242, 14);
      this.nudAnswerRate.Name = "nudAnswerRate";
      this.nudAnswerRate.Size = new System.Drawing.Size(69, 20);
      this.nudAnswerRate.TabIndex = 1;
      this.nudAnswerRate.Value = new decimal(new int[] {
            70,
            0,
            0,
            0});
      // 
      // lblAnswerRatePercent
      // 
      this.lblAnswerRatePercent.AutoSize = true;
      this.lblAnswerRatePercent.Location = new System.Drawing.Point(321, 18);
      this.lblAnswerRatePercent.Name = "lblAnswerRatePercent";
      this.lblAnswerRatePercent.Size = new System.Drawing.Size(15, 13);
      this.lblAnswerRatePercent.TabIndex = 2;
      this.lblAnswerRatePercent.Text = "%";
      // 
      // lblCompletionRate
      // 
      this.lblCompletionRate.Location = new System.Drawing.Point(1, 47);
      this.lblCompletionRate.Name = "lblCompletionRate";
      this.lblCompletionRate.Size = new System.Drawing.Size(235, 20);
      this.lblCompletionRate.TabIndex = 3;
      this.lblCompletionRate.Text = "Completion Rate";
      this.lblCompletionRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // nudCompletionRate
      // 
      this.nudCompletionRate.Location = new System.Drawing.Point(242, 47);
      this.nudCompletionRate.Name = "nudCompletionRate";
      this.nudCompletionRate.Size = new System.Drawing.Size(69, 20);
      this.nudCompletionRate.TabIndex = 4;
      this.nudCompletionRate.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
      // 
      // lblCompletionRatePercent
      // 
      this.lblCompletionRatePercent.AutoSize = true;
      this.lblCompletionRatePercent.Location = new System.Drawing.Point(321, 51);
      this.lblCompletionRatePercent.Name = "lblCompletionRatePercent";
      this.lblCompletionRatePercent.Size = new System.Drawing.Size(15, 13);
      this.lblCompletionRatePercent.TabIndex = 5;
      this.lblCompletionRatePercent.Text = "%";
      // 
      // lblSimultRespondents
      // 
      this.lblSimultRespondents.Location = new System.Drawing.Point(1, 78);
      this.lblSimultRespondents.Name = "lblSimultRespondents";
      this.lblSimultRespondents.Size = new System.Drawing.Size(235, 24);
      this.lblSimultRespondents.TabIndex = 6;
      this.lblSimultRespondents.Text = "Simultaneous Respondents";
      this.lblSimultRespondents.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cboSimultRespondents
      // 
      this.cboSimultRespondents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboSimultRespondents.FormattingEnabled = true;
      this.cboSimultRespondents.Location = new System.Drawing.Point(242, 80);
      this.cboSimultRespondents.Name = "cboSimultRespondents";
      this.cboSimultRespondents.Size = new System.Drawing.Size(69, 21);
      this.cboSimultRespondents.TabIndex = 7;
      // 
      // cmdCancel
      // 
      this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancel.Location = new System.Drawing.Point(475, 199);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Size = new System.Drawing.Size(75, 25);
      this.cmdCancel.TabIndex = 14;
      this.cmdCancel.Text = "Cancel";
      this.cmdCancel.UseVisualStyleBackColor = true;
      // 
      // cmdOk
      // 
      this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdOk.Location = new System.Drawing.Point(394, 199);
      this.cmdOk.Name = "cmdOk";
      this.cmdOk.Size = new System.Drawing.Size(75, 25);
      this.cmdOk.TabIndex = 13;
      this.cmdOk.Text = "OK";
      this.cmdOk.UseVisualStyleBackColor = true;
      this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
      // 
      // lblNote
      // 
      this.lblNote.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.lblNote.Location = new System.Drawing.Point(317, 83);
      this.lblNote.Name = "lblNote";
      this.lblNote.Size = new System.Drawing.Size(233, 40);
      this.lblNote.TabIndex = 8;
      this.lblNote.Text = "(NOTE: Not used for browser data generation)";
      // 
      // lblPageDelay
      // 
      this.lblPageDelay.Location = new System.Drawing.Point(1, 130);
      this.lblPageDelay.Name = "lblPageDelay";
      this.lblPageDelay.Size = new System.Drawing.Size(235, 45);
      this.lblPageDelay.TabIndex = 9;
      this.lblPageDelay.Text = "Browser page load wait";
      this.lblPageDelay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblShort
      // 
      this.lblShort.AutoSize = true;
      this.lblShort.Location = new System.Drawing.Point(246, 165);
      this.lblShort.Name = "lblShort";
      this.lblShort.Size = new System.Drawing.Size(32, 13);
      this.lblShort.TabIndex = 11;
      this.lblShort.Text = "Short";
      // 
      // lblLong
      // 
      this.lblLong.AutoSize = true;
      this.lblLong.Location = new System.Drawing.Point(320, 165);
      this.lblLong.Name = "lblLong";
      this.lblLong.Size = new System.Drawing.Size(31, 13);
      this.lblLong.TabIndex = 12;
      this.lblLong.Text = "Long";
      // 
      // tbDelay
      // 
      this.tbDelay.Location = new System.Drawing.Point(243, 130);
      this.tbDelay.Maximum = 8;
      this.tbDelay.Name = "tbDelay";
      this.tbDelay.Size = new System.Drawing.Size(104, 45);
      this.tbDelay.TabIndex = 10;
      this.tbDelay.TickFrequency = 0;
      this.tbDelay.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
      // 
      // DataGeneratorAdvancedForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.AutoSize = true;
      this.CancelButton = this.cmdCancel;
      this.ClientSize = new System.Drawing.Size(562, 236);
      this.ControlBox = false;
      this.Controls.Add(this.lblShort);
      this.Controls.Add(this.lblLong);
      this.Controls.Add(this.tbDelay);
      this.Controls.Add(this.lblPageDelay);
      this.Controls.Add(this.lblNote);
      this.Controls.Add(this.cmdOk);
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.cboSimultRespondents);
      this.Controls.Add(this.lblSimultRespondents);
      this.Controls.Add(this.lblCompletionRatePercent);
      this.Controls.Add(this.nudCompletionRate);
      this.Controls.Add(this.lblCompletionRate);
      this.Controls.Add(this.lblAnswerRatePercent);
      this.Controls.Add(this.nudAnswerRate);
      this.Controls.Add(this.lblAnswerRate);
      this.Name = "DataGeneratorAdvancedForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Generate Data Advanced Settings";
      this.Load += new System.EventHandler(this.DataGeneratorAdvancedForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.nudAnswerRate)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudCompletionRate)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbDelay)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label lblAnswerRate;
    private System.Windows.Forms.NumericUpDown nudAnswerRate;
    private System.Windows.Forms.Label lblAnswerRatePercent;
    private System.Windows.Forms.Label lblCompletionRate;
    private System.Windows.Forms.NumericUpDown nudCompletionRate;
    private System.Windows.Forms.Label lblCompletionRatePercent;
    private System.Windows.Forms.Label lblSimultRespondents;
    private System.Windows.Forms.ComboBox cboSimultRespondents;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.Button cmdOk;
    private System.Windows.Forms.Label lblNote;
    private System.Windows.Forms.Label lblPageDelay;
    private System.Windows.Forms.Label lblShort;
    private System.Windows.Forms.Label lblLong;
    private System.Windows.Forms.TrackBar tbDelay;
  }
}
