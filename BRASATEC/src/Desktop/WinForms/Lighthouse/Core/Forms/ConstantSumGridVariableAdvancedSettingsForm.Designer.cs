namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class ConstantSumGridVariableAdvancedSettingsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantSumGridVariableAdvancedSettingsForm));
            this._inputBoxWidthGroupBox = new System.Windows.Forms.GroupBox();
            this._inputBoxWidthScriptTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this._inputBoxWidthLabel = new System.Windows.Forms.Label();
            this._inputBoxWidthInstructionsLabel = new System.Windows.Forms.Label();
            this._inputBoxWidthUnitsLabel = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._inputRangeGroupBox = new System.Windows.Forms.GroupBox();
            this._upperLimitScriptTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this._lowerLimitScriptTextBox = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox();
            this._upperLimitLabel = new System.Windows.Forms.Label();
            this._lowerLimitLabel = new System.Windows.Forms.Label();
            this._inputRangeInstructionsLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._inputRangeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._inputBoxWidthTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._inputBoxWidthGroupBox.SuspendLayout();
            this._inputRangeGroupBox.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._inputRangeTableLayoutPanel.SuspendLayout();
            this._inputBoxWidthTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _inputBoxWidthGroupBox
            // 
            this._inputBoxWidthGroupBox.AutoSize = true;
            this._inputBoxWidthGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mainTableLayoutPanel.SetColumnSpan(this._inputBoxWidthGroupBox, 3);
            this._inputBoxWidthGroupBox.Controls.Add(this._inputBoxWidthTableLayoutPanel);
            this._inputBoxWidthGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputBoxWidthGroupBox.Location = new System.Drawing.Point(3, 206);
            this._inputBoxWidthGroupBox.Name = "_inputBoxWidthGroupBox";
            this._inputBoxWidthGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this._inputBoxWidthGroupBox.Size = new System.Drawing.Size(468, 111);
            this._inputBoxWidthGroupBox.TabIndex = 1;
            this._inputBoxWidthGroupBox.TabStop = false;
            this._inputBoxWidthGroupBox.Text = "Input Box Width (optional)";
            // 
            // _inputBoxWidthScriptTextBox
            // 
            this._inputBoxWidthScriptTextBox.AllowDecimal = false;
            this._inputBoxWidthScriptTextBox.AllowEmpty = false;
            this._inputBoxWidthScriptTextBox.AllowNegative = true;
            this._inputBoxWidthScriptTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputBoxWidthScriptTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._inputBoxWidthScriptTextBox.HtmlToolbar = false;
            this._inputBoxWidthScriptTextBox.Location = new System.Drawing.Point(238, 67);
            this._inputBoxWidthScriptTextBox.Name = "_inputBoxWidthScriptTextBox";
            this._inputBoxWidthScriptTextBox.Numeric = false;
            this._inputBoxWidthScriptTextBox.Size = new System.Drawing.Size(150, 22);
            this._inputBoxWidthScriptTextBox.TabIndex = 2;
            this._inputBoxWidthScriptTextBox.Change += new System.EventHandler(this.InputBoxWidthScriptTextBox_Change);
            // 
            // _inputBoxWidthLabel
            // 
            this._inputBoxWidthLabel.AutoSize = true;
            this._inputBoxWidthLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputBoxWidthLabel.Location = new System.Drawing.Point(149, 64);
            this._inputBoxWidthLabel.Name = "_inputBoxWidthLabel";
            this._inputBoxWidthLabel.Size = new System.Drawing.Size(83, 28);
            this._inputBoxWidthLabel.TabIndex = 1;
            this._inputBoxWidthLabel.Text = "Input Box Width";
            this._inputBoxWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _inputBoxWidthInstructionsLabel
            // 
            this._inputBoxWidthTableLayoutPanel.SetColumnSpan(this._inputBoxWidthInstructionsLabel, 4);
            this._inputBoxWidthInstructionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputBoxWidthInstructionsLabel.Location = new System.Drawing.Point(3, 0);
            this._inputBoxWidthInstructionsLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this._inputBoxWidthInstructionsLabel.Name = "_inputBoxWidthInstructionsLabel";
            this._inputBoxWidthInstructionsLabel.Size = new System.Drawing.Size(454, 54);
            this._inputBoxWidthInstructionsLabel.TabIndex = 0;
            this._inputBoxWidthInstructionsLabel.Text = resources.GetString("_inputBoxWidthInstructionsLabel.Text");
            // 
            // _inputBoxWidthUnitsLabel
            // 
            this._inputBoxWidthUnitsLabel.AutoSize = true;
            this._inputBoxWidthUnitsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputBoxWidthUnitsLabel.Location = new System.Drawing.Point(394, 64);
            this._inputBoxWidthUnitsLabel.Name = "_inputBoxWidthUnitsLabel";
            this._inputBoxWidthUnitsLabel.Size = new System.Drawing.Size(63, 28);
            this._inputBoxWidthUnitsLabel.TabIndex = 3;
            this._inputBoxWidthUnitsLabel.Text = "(characters)";
            this._inputBoxWidthUnitsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(375, 323);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(280, 323);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _inputRangeGroupBox
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._inputRangeGroupBox, 3);
            this._inputRangeGroupBox.Controls.Add(this._inputRangeTableLayoutPanel);
            this._inputRangeGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputRangeGroupBox.Location = new System.Drawing.Point(3, 3);
            this._inputRangeGroupBox.Name = "_inputRangeGroupBox";
            this._inputRangeGroupBox.Padding = new System.Windows.Forms.Padding(5, 3, 3, 3);
            this._inputRangeGroupBox.Size = new System.Drawing.Size(468, 197);
            this._inputRangeGroupBox.TabIndex = 0;
            this._inputRangeGroupBox.TabStop = false;
            this._inputRangeGroupBox.Text = "Allowable Input Range";
            // 
            // _upperLimitScriptTextBox
            // 
            this._upperLimitScriptTextBox.AllowDecimal = false;
            this._upperLimitScriptTextBox.AllowEmpty = false;
            this._upperLimitScriptTextBox.AllowNegative = true;
            this._upperLimitScriptTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._upperLimitScriptTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._upperLimitScriptTextBox.HtmlToolbar = false;
            this._upperLimitScriptTextBox.Location = new System.Drawing.Point(307, 153);
            this._upperLimitScriptTextBox.Name = "_upperLimitScriptTextBox";
            this._upperLimitScriptTextBox.Numeric = false;
            this._upperLimitScriptTextBox.Size = new System.Drawing.Size(150, 22);
            this._upperLimitScriptTextBox.TabIndex = 5;
            this._upperLimitScriptTextBox.Change += new System.EventHandler(this.UpperLimitScriptTextBox_Change);
            // 
            // _lowerLimitScriptTextBox
            // 
            this._lowerLimitScriptTextBox.AllowDecimal = false;
            this._lowerLimitScriptTextBox.AllowEmpty = false;
            this._lowerLimitScriptTextBox.AllowNegative = true;
            this._lowerLimitScriptTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lowerLimitScriptTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lowerLimitScriptTextBox.HtmlToolbar = false;
            this._lowerLimitScriptTextBox.Location = new System.Drawing.Point(307, 125);
            this._lowerLimitScriptTextBox.Name = "_lowerLimitScriptTextBox";
            this._lowerLimitScriptTextBox.Numeric = false;
            this._lowerLimitScriptTextBox.Size = new System.Drawing.Size(150, 22);
            this._lowerLimitScriptTextBox.TabIndex = 3;
            this._lowerLimitScriptTextBox.Change += new System.EventHandler(this.LowerLimitScriptTextBox_Change);
            // 
            // _upperLimitLabel
            // 
            this._upperLimitLabel.AutoSize = true;
            this._upperLimitLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._upperLimitLabel.Location = new System.Drawing.Point(3, 150);
            this._upperLimitLabel.Name = "_upperLimitLabel";
            this._upperLimitLabel.Size = new System.Drawing.Size(298, 28);
            this._upperLimitLabel.TabIndex = 4;
            this._upperLimitLabel.Text = "Amount above the Total value allowable";
            this._upperLimitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lowerLimitLabel
            // 
            this._lowerLimitLabel.AutoSize = true;
            this._lowerLimitLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lowerLimitLabel.Location = new System.Drawing.Point(3, 122);
            this._lowerLimitLabel.Name = "_lowerLimitLabel";
            this._lowerLimitLabel.Size = new System.Drawing.Size(298, 28);
            this._lowerLimitLabel.TabIndex = 2;
            this._lowerLimitLabel.Text = "Amount below the Total value allowable";
            this._lowerLimitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _inputRangeInstructionsLabel
            // 
            this._inputRangeTableLayoutPanel.SetColumnSpan(this._inputRangeInstructionsLabel, 2);
            this._inputRangeInstructionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputRangeInstructionsLabel.Location = new System.Drawing.Point(3, 0);
            this._inputRangeInstructionsLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this._inputRangeInstructionsLabel.Name = "_inputRangeInstructionsLabel";
            this._inputRangeInstructionsLabel.Size = new System.Drawing.Size(454, 112);
            this._inputRangeInstructionsLabel.TabIndex = 0;
            this._inputRangeInstructionsLabel.Text = resources.GetString("_inputRangeInstructionsLabel.Text");
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 2, 2);
            this._mainTableLayoutPanel.Controls.Add(this._inputRangeGroupBox, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._inputBoxWidthGroupBox, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 1, 2);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 3;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(474, 351);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _inputRangeTableLayoutPanel
            // 
            this._inputRangeTableLayoutPanel.ColumnCount = 2;
            this._inputRangeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._inputRangeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._inputRangeTableLayoutPanel.Controls.Add(this._inputRangeInstructionsLabel, 0, 0);
            this._inputRangeTableLayoutPanel.Controls.Add(this._upperLimitLabel, 0, 2);
            this._inputRangeTableLayoutPanel.Controls.Add(this._upperLimitScriptTextBox, 1, 2);
            this._inputRangeTableLayoutPanel.Controls.Add(this._lowerLimitLabel, 0, 1);
            this._inputRangeTableLayoutPanel.Controls.Add(this._lowerLimitScriptTextBox, 1, 1);
            this._inputRangeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputRangeTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
            this._inputRangeTableLayoutPanel.Name = "_inputRangeTableLayoutPanel";
            this._inputRangeTableLayoutPanel.RowCount = 3;
            this._inputRangeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._inputRangeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._inputRangeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._inputRangeTableLayoutPanel.Size = new System.Drawing.Size(460, 178);
            this._inputRangeTableLayoutPanel.TabIndex = 0;
            // 
            // _inputBoxWidthTableLayoutPanel
            // 
            this._inputBoxWidthTableLayoutPanel.AutoSize = true;
            this._inputBoxWidthTableLayoutPanel.ColumnCount = 4;
            this._inputBoxWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._inputBoxWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._inputBoxWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._inputBoxWidthTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._inputBoxWidthTableLayoutPanel.Controls.Add(this._inputBoxWidthInstructionsLabel, 0, 0);
            this._inputBoxWidthTableLayoutPanel.Controls.Add(this._inputBoxWidthLabel, 1, 1);
            this._inputBoxWidthTableLayoutPanel.Controls.Add(this._inputBoxWidthScriptTextBox, 2, 1);
            this._inputBoxWidthTableLayoutPanel.Controls.Add(this._inputBoxWidthUnitsLabel, 3, 1);
            this._inputBoxWidthTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._inputBoxWidthTableLayoutPanel.Location = new System.Drawing.Point(5, 16);
            this._inputBoxWidthTableLayoutPanel.Name = "_inputBoxWidthTableLayoutPanel";
            this._inputBoxWidthTableLayoutPanel.RowCount = 2;
            this._inputBoxWidthTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._inputBoxWidthTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._inputBoxWidthTableLayoutPanel.Size = new System.Drawing.Size(460, 92);
            this._inputBoxWidthTableLayoutPanel.TabIndex = 4;
            // 
            // ConstantSumGridVariableAdvancedSettingsForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ConstantSumGridVariableAdvancedSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Constant Sum Advanced Settings";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConstantSumGridVariableAdvancedSettingsForm_HelpRequested);
            this._inputBoxWidthGroupBox.ResumeLayout(false);
            this._inputBoxWidthGroupBox.PerformLayout();
            this._inputRangeGroupBox.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this._inputRangeTableLayoutPanel.ResumeLayout(false);
            this._inputRangeTableLayoutPanel.PerformLayout();
            this._inputBoxWidthTableLayoutPanel.ResumeLayout(false);
            this._inputBoxWidthTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox _inputBoxWidthScriptTextBox;
        private System.Windows.Forms.Label _inputBoxWidthLabel;
        private System.Windows.Forms.Label _inputBoxWidthInstructionsLabel;
        private System.Windows.Forms.Label _inputBoxWidthUnitsLabel;
        private System.Windows.Forms.GroupBox _inputBoxWidthGroupBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox _upperLimitScriptTextBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ScriptTextBox _lowerLimitScriptTextBox;
        private System.Windows.Forms.Label _lowerLimitLabel;
        private System.Windows.Forms.Label _inputRangeInstructionsLabel;
        private System.Windows.Forms.GroupBox _inputRangeGroupBox;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _inputRangeTableLayoutPanel;
        private System.Windows.Forms.Label _upperLimitLabel;
        private System.Windows.Forms.TableLayoutPanel _inputBoxWidthTableLayoutPanel;
    }
}
