namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AcbcNoneThresholdSettingsView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox _selectedUtilitiesComboBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _thresholdNumericTextBox;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.Label _selectedUtilitiesWarningLabel;
        private System.Windows.Forms.Label _thresholdLabel;
        private System.Windows.Forms.Label _selectedUtilitiesLabel;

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
            this._selectedUtilitiesComboBox = new System.Windows.Forms.ComboBox();
            this._thresholdNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._thresholdLabel = new System.Windows.Forms.Label();
            this._selectedUtilitiesLabel = new System.Windows.Forms.Label();
            this._selectedUtilitiesWarningLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _selectedUtilitiesComboBox
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._selectedUtilitiesComboBox, 2);
            this._selectedUtilitiesComboBox.FormattingEnabled = true;
            this._selectedUtilitiesComboBox.Location = new System.Drawing.Point(156, 54);
            this._selectedUtilitiesComboBox.Name = "_selectedUtilitiesComboBox";
            this._selectedUtilitiesComboBox.Size = new System.Drawing.Size(233, 21);
            this._selectedUtilitiesComboBox.TabIndex = 19;
            // 
            // _thresholdNumericTextBox
            // 
            this._thresholdNumericTextBox.AllowDecimal = true;
            this._thresholdNumericTextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this._thresholdNumericTextBox.Location = new System.Drawing.Point(348, 3);
            this._thresholdNumericTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 15);
            this._thresholdNumericTextBox.MaxLength = 5;
            this._thresholdNumericTextBox.Name = "_thresholdNumericTextBox";
            this._thresholdNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._thresholdNumericTextBox.TabIndex = 17;
            this._thresholdNumericTextBox.Text = "0";
            this._thresholdNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTableLayoutPanel.Controls.Add(this._thresholdLabel, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._thresholdNumericTextBox, 2, 0);
            this._mainTableLayoutPanel.Controls.Add(this._selectedUtilitiesLabel, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._selectedUtilitiesComboBox, 1, 2);
            this._mainTableLayoutPanel.Controls.Add(this._selectedUtilitiesWarningLabel, 0, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 4;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(500, 100);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _thresholdLabel
            // 
            this._thresholdLabel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._thresholdLabel, 2);
            this._thresholdLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._thresholdLabel.Location = new System.Drawing.Point(3, 3);
            this._thresholdLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 15);
            this._thresholdLabel.Name = "_thresholdLabel";
            this._thresholdLabel.Size = new System.Drawing.Size(339, 20);
            this._thresholdLabel.TabIndex = 16;
            this._thresholdLabel.Text = "Point on the Purchase Intent Scale for the Buy/No Buy Threshold";
            this._thresholdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _selectedUtilitiesLabel
            // 
            this._selectedUtilitiesLabel.AutoSize = true;
            this._selectedUtilitiesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selectedUtilitiesLabel.Location = new System.Drawing.Point(3, 51);
            this._selectedUtilitiesLabel.Name = "_selectedUtilitiesLabel";
            this._selectedUtilitiesLabel.Size = new System.Drawing.Size(147, 27);
            this._selectedUtilitiesLabel.TabIndex = 18;
            this._selectedUtilitiesLabel.Text = "Use utilities from selected run:";
            this._selectedUtilitiesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _selectedUtilitiesWarningLabel
            // 
            this._selectedUtilitiesWarningLabel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._selectedUtilitiesWarningLabel, 2);
            this._selectedUtilitiesWarningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selectedUtilitiesWarningLabel.Location = new System.Drawing.Point(3, 38);
            this._selectedUtilitiesWarningLabel.Name = "_selectedUtilitiesWarningLabel";
            this._selectedUtilitiesWarningLabel.Size = new System.Drawing.Size(339, 13);
            this._selectedUtilitiesWarningLabel.TabIndex = 21;
            this._selectedUtilitiesWarningLabel.Text = "*No compatible HB or Monotone Regression utility runs found.";
            this._selectedUtilitiesWarningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AcbcNoneThresholdSettingsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Name = "AcbcNoneThresholdSettingsView";
            this.Size = new System.Drawing.Size(500, 100);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
