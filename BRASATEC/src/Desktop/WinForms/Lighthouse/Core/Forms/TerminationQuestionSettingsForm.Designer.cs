namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class TerminationQuestionSettingsForm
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
            _advancedButton = new System.Windows.Forms.Button();
            _tabControl = new System.Windows.Forms.TabControl();
            _questionTextTabPage = new System.Windows.Forms.TabPage();
            _questionTextLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _header1Text = new Controls.FormattedTextEditorControl();
            _footerText = new Controls.FormattedTextEditorControl();
            _header2Text = new Controls.FormattedTextEditorControl();
            _bodyText = new Controls.FormattedTextEditorControl();
            _settingsTabPage = new System.Windows.Forms.TabPage();
            fraQuestWidth = new System.Windows.Forms.GroupBox();
            ctlQuestWidth = new Desktop.WinForms.Core.NumericTextBox();
            lblQuestWidth = new System.Windows.Forms.Label();
            _redirectGroupBox = new System.Windows.Forms.GroupBox();
            _redirectSettingsTableLayout = new System.Windows.Forms.TableLayoutPanel();
            _buttonTextLabel = new System.Windows.Forms.Label();
            _redirectButtonTextBox = new System.Windows.Forms.TextBox();
            _redirectDelayLabel = new System.Windows.Forms.Label();
            _redirectDelayUpDown = new System.Windows.Forms.NumericUpDown();
            _redirectUrlPanel = new System.Windows.Forms.Panel();
            _infoIconPictureBox = new System.Windows.Forms.PictureBox();
            lblLinkUrl = new System.Windows.Forms.Label();
            txtLinkUrl = new Controls.ScriptTextBox();
            lblLinkUrlNote = new System.Windows.Forms.Label();
            _redirectTypeComboBox = new System.Windows.Forms.ComboBox();
            fraTerminate = new System.Windows.Forms.GroupBox();
            txtDispositionCode = new Desktop.WinForms.Core.NumericTextBox();
            cboTerminationStatus = new System.Windows.Forms.ComboBox();
            chkTerminate = new System.Windows.Forms.CheckBox();
            lblDispositionCodeOptional = new System.Windows.Forms.Label();
            lblDispositionCode = new System.Windows.Forms.Label();
            lblTerminationStatus = new System.Windows.Forms.Label();
            _cancelButton = new System.Windows.Forms.Button();
            _okButton = new System.Windows.Forms.Button();
            _previewButton = new System.Windows.Forms.Button();
            _renameButton = new System.Windows.Forms.Button();
            _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _tabControl.SuspendLayout();
            _questionTextTabPage.SuspendLayout();
            _questionTextLayoutPanel.SuspendLayout();
            _settingsTabPage.SuspendLayout();
            fraQuestWidth.SuspendLayout();
            _redirectGroupBox.SuspendLayout();
            _redirectSettingsTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_redirectDelayUpDown).BeginInit();
            _redirectUrlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_infoIconPictureBox).BeginInit();
            fraTerminate.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _advancedButton
            // 
            _advancedButton.Location = new System.Drawing.Point(98, 523);
            _advancedButton.Name = "_advancedButton";
            _advancedButton.Size = new System.Drawing.Size(89, 25);
            _advancedButton.TabIndex = 2;
            _advancedButton.Text = "&Advanced...";
            _advancedButton.UseVisualStyleBackColor = true;
            _advancedButton.Click += AdvancedButton_Click;
            // 
            // _tabControl
            // 
            _mainTableLayoutPanel.SetColumnSpan(_tabControl, 6);
            _tabControl.Controls.Add(_questionTextTabPage);
            _tabControl.Controls.Add(_settingsTabPage);
            _tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _tabControl.Location = new System.Drawing.Point(3, 3);
            _tabControl.Name = "_tabControl";
            _tabControl.SelectedIndex = 0;
            _tabControl.Size = new System.Drawing.Size(768, 514);
            _tabControl.TabIndex = 0;
            // 
            // _questionTextTabPage
            // 
            _questionTextTabPage.Controls.Add(_questionTextLayoutPanel);
            _questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            _questionTextTabPage.Name = "_questionTextTabPage";
            _questionTextTabPage.Size = new System.Drawing.Size(1612, 502);
            _questionTextTabPage.TabIndex = 0;
            _questionTextTabPage.Text = "Question Text";
            // 
            // _questionTextLayoutPanel
            // 
            _questionTextLayoutPanel.ColumnCount = 1;
            _questionTextLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _questionTextLayoutPanel.Controls.Add(_header1Text, 0, 0);
            _questionTextLayoutPanel.Controls.Add(_footerText, 0, 3);
            _questionTextLayoutPanel.Controls.Add(_header2Text, 0, 1);
            _questionTextLayoutPanel.Controls.Add(_bodyText, 0, 2);
            _questionTextLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _questionTextLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _questionTextLayoutPanel.Name = "_questionTextLayoutPanel";
            _questionTextLayoutPanel.RowCount = 4;
            _questionTextLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            _questionTextLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            _questionTextLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            _questionTextLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            _questionTextLayoutPanel.Size = new System.Drawing.Size(1612, 502);
            _questionTextLayoutPanel.TabIndex = 4;
            // 
            // _header1Text
            // 
            _header1Text.Dock = System.Windows.Forms.DockStyle.Fill;
            _header1Text.Label = "Header 1";
            _header1Text.Location = new System.Drawing.Point(3, 3);
            _header1Text.Name = "_header1Text";
            _header1Text.Size = new System.Drawing.Size(1606, 119);
            _header1Text.TabIndex = 0;
            // 
            // _footerText
            // 
            _footerText.Dock = System.Windows.Forms.DockStyle.Fill;
            _footerText.Label = "Footer";
            _footerText.Location = new System.Drawing.Point(3, 378);
            _footerText.Name = "_footerText";
            _footerText.Size = new System.Drawing.Size(1606, 121);
            _footerText.TabIndex = 3;
            // 
            // _header2Text
            // 
            _header2Text.Dock = System.Windows.Forms.DockStyle.Fill;
            _header2Text.Label = "Header 2";
            _header2Text.Location = new System.Drawing.Point(3, 128);
            _header2Text.Name = "_header2Text";
            _header2Text.Size = new System.Drawing.Size(1606, 119);
            _header2Text.TabIndex = 1;
            // 
            // _bodyText
            // 
            _bodyText.Dock = System.Windows.Forms.DockStyle.Fill;
            _bodyText.Label = "Body";
            _bodyText.Location = new System.Drawing.Point(3, 253);
            _bodyText.Name = "_bodyText";
            _bodyText.Size = new System.Drawing.Size(1606, 119);
            _bodyText.TabIndex = 2;
            // 
            // _settingsTabPage
            // 
            _settingsTabPage.Controls.Add(fraQuestWidth);
            _settingsTabPage.Controls.Add(_redirectGroupBox);
            _settingsTabPage.Controls.Add(fraTerminate);
            _settingsTabPage.Location = new System.Drawing.Point(4, 22);
            _settingsTabPage.Name = "_settingsTabPage";
            _settingsTabPage.Size = new System.Drawing.Size(760, 488);
            _settingsTabPage.TabIndex = 1;
            _settingsTabPage.Text = "Settings";
            // 
            // fraQuestWidth
            // 
            fraQuestWidth.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            fraQuestWidth.Controls.Add(ctlQuestWidth);
            fraQuestWidth.Controls.Add(lblQuestWidth);
            fraQuestWidth.Location = new System.Drawing.Point(3, 365);
            fraQuestWidth.Name = "fraQuestWidth";
            fraQuestWidth.Size = new System.Drawing.Size(754, 65);
            fraQuestWidth.TabIndex = 2;
            fraQuestWidth.TabStop = false;
            fraQuestWidth.Text = "Question Width";
            // 
            // ctlQuestWidth
            // 
            ctlQuestWidth.Location = new System.Drawing.Point(149, 26);
            ctlQuestWidth.MaxLength = 4;
            ctlQuestWidth.Name = "ctlQuestWidth";
            ctlQuestWidth.Size = new System.Drawing.Size(41, 20);
            ctlQuestWidth.TabIndex = 1;
            ctlQuestWidth.Text = "0";
            ctlQuestWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblQuestWidth
            // 
            lblQuestWidth.Location = new System.Drawing.Point(24, 28);
            lblQuestWidth.Name = "lblQuestWidth";
            lblQuestWidth.Size = new System.Drawing.Size(121, 17);
            lblQuestWidth.TabIndex = 0;
            lblQuestWidth.Text = "Question Width (pixels)";
            lblQuestWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _redirectGroupBox
            // 
            _redirectGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _redirectGroupBox.Controls.Add(_redirectSettingsTableLayout);
            _redirectGroupBox.Controls.Add(_redirectTypeComboBox);
            _redirectGroupBox.Location = new System.Drawing.Point(3, 119);
            _redirectGroupBox.Name = "_redirectGroupBox";
            _redirectGroupBox.Padding = new System.Windows.Forms.Padding(10, 3, 10, 3);
            _redirectGroupBox.Size = new System.Drawing.Size(754, 240);
            _redirectGroupBox.TabIndex = 1;
            _redirectGroupBox.TabStop = false;
            _redirectGroupBox.Text = "Redirect Behavior";
            // 
            // _redirectSettingsTableLayout
            // 
            _redirectSettingsTableLayout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _redirectSettingsTableLayout.ColumnCount = 2;
            _redirectSettingsTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _redirectSettingsTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _redirectSettingsTableLayout.Controls.Add(_buttonTextLabel, 0, 0);
            _redirectSettingsTableLayout.Controls.Add(_redirectButtonTextBox, 1, 0);
            _redirectSettingsTableLayout.Controls.Add(_redirectDelayLabel, 0, 1);
            _redirectSettingsTableLayout.Controls.Add(_redirectDelayUpDown, 1, 1);
            _redirectSettingsTableLayout.Controls.Add(_redirectUrlPanel, 0, 2);
            _redirectSettingsTableLayout.Location = new System.Drawing.Point(13, 46);
            _redirectSettingsTableLayout.Name = "_redirectSettingsTableLayout";
            _redirectSettingsTableLayout.RowCount = 3;
            _redirectSettingsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _redirectSettingsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _redirectSettingsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _redirectSettingsTableLayout.Size = new System.Drawing.Size(728, 188);
            _redirectSettingsTableLayout.TabIndex = 6;
            // 
            // _buttonTextLabel
            // 
            _buttonTextLabel.AutoSize = true;
            _buttonTextLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _buttonTextLabel.Location = new System.Drawing.Point(31, 0);
            _buttonTextLabel.Name = "_buttonTextLabel";
            _buttonTextLabel.Size = new System.Drawing.Size(62, 26);
            _buttonTextLabel.TabIndex = 0;
            _buttonTextLabel.Text = "Button Text";
            _buttonTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _redirectButtonTextBox
            // 
            _redirectButtonTextBox.Location = new System.Drawing.Point(99, 3);
            _redirectButtonTextBox.Name = "_redirectButtonTextBox";
            _redirectButtonTextBox.Size = new System.Drawing.Size(200, 20);
            _redirectButtonTextBox.TabIndex = 1;
            // 
            // _redirectDelayLabel
            // 
            _redirectDelayLabel.AutoSize = true;
            _redirectDelayLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _redirectDelayLabel.Location = new System.Drawing.Point(10, 26);
            _redirectDelayLabel.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            _redirectDelayLabel.Name = "_redirectDelayLabel";
            _redirectDelayLabel.Size = new System.Drawing.Size(83, 26);
            _redirectDelayLabel.TabIndex = 2;
            _redirectDelayLabel.Text = "Delay (seconds)";
            _redirectDelayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _redirectDelayUpDown
            // 
            _redirectDelayUpDown.Location = new System.Drawing.Point(99, 29);
            _redirectDelayUpDown.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            _redirectDelayUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            _redirectDelayUpDown.Name = "_redirectDelayUpDown";
            _redirectDelayUpDown.Size = new System.Drawing.Size(50, 20);
            _redirectDelayUpDown.TabIndex = 3;
            _redirectDelayUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            _redirectDelayUpDown.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // _redirectUrlPanel
            // 
            _redirectSettingsTableLayout.SetColumnSpan(_redirectUrlPanel, 2);
            _redirectUrlPanel.Controls.Add(_infoIconPictureBox);
            _redirectUrlPanel.Controls.Add(lblLinkUrl);
            _redirectUrlPanel.Controls.Add(txtLinkUrl);
            _redirectUrlPanel.Controls.Add(lblLinkUrlNote);
            _redirectUrlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _redirectUrlPanel.Location = new System.Drawing.Point(3, 55);
            _redirectUrlPanel.Name = "_redirectUrlPanel";
            _redirectUrlPanel.Padding = new System.Windows.Forms.Padding(5);
            _redirectUrlPanel.Size = new System.Drawing.Size(722, 130);
            _redirectUrlPanel.TabIndex = 4;
            // 
            // _infoIconPictureBox
            // 
            _infoIconPictureBox.Image = global::LighthouseStudio.Core.Properties.Resources.info_16;
            _infoIconPictureBox.Location = new System.Drawing.Point(8, 49);
            _infoIconPictureBox.Name = "_infoIconPictureBox";
            _infoIconPictureBox.Size = new System.Drawing.Size(16, 16);
            _infoIconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            _infoIconPictureBox.TabIndex = 5;
            _infoIconPictureBox.TabStop = false;
            // 
            // lblLinkUrl
            // 
            lblLinkUrl.AutoSize = true;
            lblLinkUrl.Location = new System.Drawing.Point(8, 5);
            lblLinkUrl.Name = "lblLinkUrl";
            lblLinkUrl.Size = new System.Drawing.Size(102, 13);
            lblLinkUrl.TabIndex = 1;
            lblLinkUrl.Text = "Web Address (URL)";
            // 
            // txtLinkUrl
            // 
            txtLinkUrl.AllowDecimal = false;
            txtLinkUrl.AllowEmpty = false;
            txtLinkUrl.AllowNegative = false;
            txtLinkUrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtLinkUrl.HtmlToolbar = false;
            txtLinkUrl.Location = new System.Drawing.Point(8, 21);
            txtLinkUrl.Name = "txtLinkUrl";
            txtLinkUrl.Numeric = false;
            txtLinkUrl.Size = new System.Drawing.Size(706, 22);
            txtLinkUrl.TabIndex = 4;
            // 
            // lblLinkUrlNote
            // 
            lblLinkUrlNote.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblLinkUrlNote.Location = new System.Drawing.Point(30, 49);
            lblLinkUrlNote.Name = "lblLinkUrlNote";
            lblLinkUrlNote.Size = new System.Drawing.Size(684, 16);
            lblLinkUrlNote.TabIndex = 3;
            lblLinkUrlNote.Text = "Add variables to the URL by using script tags: https://example.com?theirID=[%myID%]. Press F1 for more information.";
            lblLinkUrlNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _redirectTypeComboBox
            // 
            _redirectTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _redirectTypeComboBox.FormattingEnabled = true;
            _redirectTypeComboBox.Items.AddRange(new object[] { "Do not redirect", "Redirect immediately", "After button click", "After timed delay" });
            _redirectTypeComboBox.Location = new System.Drawing.Point(13, 19);
            _redirectTypeComboBox.Name = "_redirectTypeComboBox";
            _redirectTypeComboBox.Size = new System.Drawing.Size(200, 21);
            _redirectTypeComboBox.TabIndex = 5;
            _redirectTypeComboBox.SelectedIndexChanged += RedirectTypeComboBox_SelectedIndexChanged;
            // 
            // fraTerminate
            // 
            fraTerminate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            fraTerminate.Controls.Add(txtDispositionCode);
            fraTerminate.Controls.Add(cboTerminationStatus);
            fraTerminate.Controls.Add(chkTerminate);
            fraTerminate.Controls.Add(lblDispositionCodeOptional);
            fraTerminate.Controls.Add(lblDispositionCode);
            fraTerminate.Controls.Add(lblTerminationStatus);
            fraTerminate.Location = new System.Drawing.Point(3, 3);
            fraTerminate.Name = "fraTerminate";
            fraTerminate.Padding = new System.Windows.Forms.Padding(10, 3, 10, 3);
            fraTerminate.Size = new System.Drawing.Size(754, 110);
            fraTerminate.TabIndex = 0;
            fraTerminate.TabStop = false;
            fraTerminate.Text = "Terminate Settings";
            // 
            // txtDispositionCode
            // 
            txtDispositionCode.Location = new System.Drawing.Point(129, 73);
            txtDispositionCode.MaxLength = 3;
            txtDispositionCode.Name = "txtDispositionCode";
            txtDispositionCode.Size = new System.Drawing.Size(33, 20);
            txtDispositionCode.TabIndex = 4;
            txtDispositionCode.Text = "0";
            txtDispositionCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cboTerminationStatus
            // 
            cboTerminationStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboTerminationStatus.Items.AddRange(new object[] { "Qualified / Complete (5)", "Disqualified (4)" });
            cboTerminationStatus.Location = new System.Drawing.Point(129, 46);
            cboTerminationStatus.Name = "cboTerminationStatus";
            cboTerminationStatus.Size = new System.Drawing.Size(137, 21);
            cboTerminationStatus.TabIndex = 2;
            // 
            // chkTerminate
            // 
            chkTerminate.Location = new System.Drawing.Point(13, 19);
            chkTerminate.Name = "chkTerminate";
            chkTerminate.Size = new System.Drawing.Size(139, 17);
            chkTerminate.TabIndex = 0;
            chkTerminate.Text = "Terminate Respondent";
            chkTerminate.UseVisualStyleBackColor = true;
            chkTerminate.CheckedChanged += TerminateRespondent_CheckedChanged;
            // 
            // lblDispositionCodeOptional
            // 
            lblDispositionCodeOptional.Location = new System.Drawing.Point(168, 73);
            lblDispositionCodeOptional.Name = "lblDispositionCodeOptional";
            lblDispositionCodeOptional.Size = new System.Drawing.Size(73, 20);
            lblDispositionCodeOptional.TabIndex = 5;
            lblDispositionCodeOptional.Text = "(optional)";
            lblDispositionCodeOptional.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDispositionCode
            // 
            lblDispositionCode.Location = new System.Drawing.Point(24, 73);
            lblDispositionCode.Name = "lblDispositionCode";
            lblDispositionCode.Size = new System.Drawing.Size(99, 20);
            lblDispositionCode.TabIndex = 3;
            lblDispositionCode.Text = "Disposition Code";
            lblDispositionCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTerminationStatus
            // 
            lblTerminationStatus.Location = new System.Drawing.Point(21, 46);
            lblTerminationStatus.Name = "lblTerminationStatus";
            lblTerminationStatus.Size = new System.Drawing.Size(102, 21);
            lblTerminationStatus.TabIndex = 1;
            lblTerminationStatus.Text = "Termination Status";
            lblTerminationStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cancelButton
            // 
            _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(675, 523);
            _cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 5;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += CancelButton_Click;
            // 
            // _okButton
            // 
            _okButton.Location = new System.Drawing.Point(580, 523);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 4;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;
            // 
            // _previewButton
            // 
            _previewButton.Location = new System.Drawing.Point(478, 523);
            _previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            _previewButton.Name = "_previewButton";
            _previewButton.Size = new System.Drawing.Size(89, 25);
            _previewButton.TabIndex = 3;
            _previewButton.Text = "&Preview...";
            _previewButton.UseVisualStyleBackColor = true;
            _previewButton.Click += PreviewButton_Click;
            // 
            // _renameButton
            // 
            _renameButton.Location = new System.Drawing.Point(3, 523);
            _renameButton.Name = "_renameButton";
            _renameButton.Size = new System.Drawing.Size(89, 25);
            _renameButton.TabIndex = 1;
            _renameButton.Text = "&Rename...";
            _renameButton.UseVisualStyleBackColor = true;
            _renameButton.Click += RenameButton_Click;
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _mainTableLayoutPanel.ColumnCount = 6;
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_renameButton, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_tabControl, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 5, 1);
            _mainTableLayoutPanel.Controls.Add(_previewButton, 3, 1);
            _mainTableLayoutPanel.Controls.Add(_okButton, 4, 1);
            _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // TerminationQuestionSettingsForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(784, 561);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            MinimumSize = new System.Drawing.Size(800, 600);
            Name = "TerminationQuestionSettingsForm";
            Padding = new System.Windows.Forms.Padding(5);
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Terminate";
            HelpRequested += TerminationQuestionSettingsForm_HelpRequested;
            _tabControl.ResumeLayout(false);
            _questionTextTabPage.ResumeLayout(false);
            _questionTextLayoutPanel.ResumeLayout(false);
            _settingsTabPage.ResumeLayout(false);
            fraQuestWidth.ResumeLayout(false);
            fraQuestWidth.PerformLayout();
            _redirectGroupBox.ResumeLayout(false);
            _redirectSettingsTableLayout.ResumeLayout(false);
            _redirectSettingsTableLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_redirectDelayUpDown).EndInit();
            _redirectUrlPanel.ResumeLayout(false);
            _redirectUrlPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_infoIconPictureBox).EndInit();
            fraTerminate.ResumeLayout(false);
            fraTerminate.PerformLayout();
            _mainTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.TabPage _questionTextTabPage;
        private System.Windows.Forms.TabPage _settingsTabPage;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.Button _advancedButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _renameButton;
        private Controls.FormattedTextEditorControl _footerText;
        private Controls.FormattedTextEditorControl _bodyText;
        private Controls.FormattedTextEditorControl _header2Text;
        private Controls.FormattedTextEditorControl _header1Text;
        private System.Windows.Forms.GroupBox fraQuestWidth;
        private Desktop.WinForms.Core.NumericTextBox ctlQuestWidth;
        private System.Windows.Forms.Label lblQuestWidth;
        private System.Windows.Forms.GroupBox _redirectGroupBox;
        private System.Windows.Forms.Label lblLinkUrlNote;
        private System.Windows.Forms.Label lblLinkUrl;
        private System.Windows.Forms.GroupBox fraTerminate;
        private Desktop.WinForms.Core.NumericTextBox txtDispositionCode;
        private System.Windows.Forms.ComboBox cboTerminationStatus;
        private System.Windows.Forms.CheckBox chkTerminate;
        private System.Windows.Forms.Label lblDispositionCodeOptional;
        private System.Windows.Forms.Label lblDispositionCode;
        private System.Windows.Forms.Label lblTerminationStatus;
        private Controls.ScriptTextBox txtLinkUrl;
        private System.Windows.Forms.ComboBox _redirectTypeComboBox;
        private System.Windows.Forms.TableLayoutPanel _redirectSettingsTableLayout;
        private System.Windows.Forms.Label _buttonTextLabel;
        private System.Windows.Forms.TextBox _redirectButtonTextBox;
        private System.Windows.Forms.Label _redirectDelayLabel;
        private System.Windows.Forms.NumericUpDown _redirectDelayUpDown;
        private System.Windows.Forms.Panel _redirectUrlPanel;
        private System.Windows.Forms.TableLayoutPanel _questionTextLayoutPanel;
        private System.Windows.Forms.PictureBox _infoIconPictureBox;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    }
}
