using System.Windows.Forms;

using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class MaxDiffLogitSettingsView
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



        #region Windows Forms Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _recreateOnTheFlyCheckBox = new System.Windows.Forms.CheckBox();
            _showCovarianceMatrixCheckBox = new System.Windows.Forms.CheckBox();
            _bestWorstComboBox = new System.Windows.Forms.ComboBox();
            _bestWorstLabel = new System.Windows.Forms.Label();
            _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _convergenceNumberSetting = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            _maxIterationsNumberSetting = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            _mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _recreateOnTheFlyCheckBox
            // 
            _recreateOnTheFlyCheckBox.CheckAlign = System.Drawing.ContentAlignment.TopRight;
            _mainTableLayoutPanel.SetColumnSpan(_recreateOnTheFlyCheckBox, 2);
            _recreateOnTheFlyCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _recreateOnTheFlyCheckBox.Location = new System.Drawing.Point(3, 122);
            _recreateOnTheFlyCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 123, 3);
            _recreateOnTheFlyCheckBox.Name = "_recreateOnTheFlyCheckBox";
            _recreateOnTheFlyCheckBox.Size = new System.Drawing.Size(374, 25);
            _recreateOnTheFlyCheckBox.TabIndex = 5;
            _recreateOnTheFlyCheckBox.Text = "Recreate on-the-fly scores and rankings";
            _recreateOnTheFlyCheckBox.TextAlign = System.Drawing.ContentAlignment.TopRight;
            _recreateOnTheFlyCheckBox.UseVisualStyleBackColor = true;
            // 
            // _showCovarianceMatrixCheckBox
            // 
            _showCovarianceMatrixCheckBox.AutoSize = true;
            _showCovarianceMatrixCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            _mainTableLayoutPanel.SetColumnSpan(_showCovarianceMatrixCheckBox, 2);
            _showCovarianceMatrixCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _showCovarianceMatrixCheckBox.Location = new System.Drawing.Point(3, 99);
            _showCovarianceMatrixCheckBox.Margin = new System.Windows.Forms.Padding(3, 20, 123, 3);
            _showCovarianceMatrixCheckBox.Name = "_showCovarianceMatrixCheckBox";
            _showCovarianceMatrixCheckBox.Size = new System.Drawing.Size(374, 17);
            _showCovarianceMatrixCheckBox.TabIndex = 4;
            _showCovarianceMatrixCheckBox.Text = "Display covariance matrix";
            _showCovarianceMatrixCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _showCovarianceMatrixCheckBox.UseVisualStyleBackColor = true;
            // 
            // _bestWorstComboBox
            // 
            _bestWorstComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _bestWorstComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _bestWorstComboBox.FormattingEnabled = true;
            _bestWorstComboBox.Items.AddRange(new object[] { "Best and Worst (recommended)", "Best Only", "Worst Only" });
            _bestWorstComboBox.Location = new System.Drawing.Point(363, 55);
            _bestWorstComboBox.Name = "_bestWorstComboBox";
            _bestWorstComboBox.Size = new System.Drawing.Size(134, 21);
            _bestWorstComboBox.TabIndex = 3;
            // 
            // _bestWorstLabel
            // 
            _bestWorstLabel.AutoSize = true;
            _bestWorstLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _bestWorstLabel.Location = new System.Drawing.Point(3, 59);
            _bestWorstLabel.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            _bestWorstLabel.Name = "_bestWorstLabel";
            _bestWorstLabel.Size = new System.Drawing.Size(354, 20);
            _bestWorstLabel.TabIndex = 2;
            _bestWorstLabel.Text = "Tasks to include for best/worst data";
            _bestWorstLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _mainTableLayoutPanel
            // 
            _mainTableLayoutPanel.ColumnCount = 2;
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_recreateOnTheFlyCheckBox, 0, 4);
            _mainTableLayoutPanel.Controls.Add(_convergenceNumberSetting, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_showCovarianceMatrixCheckBox, 0, 3);
            _mainTableLayoutPanel.Controls.Add(_maxIterationsNumberSetting, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_bestWorstComboBox, 1, 2);
            _mainTableLayoutPanel.Controls.Add(_bestWorstLabel, 0, 2);
            _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 5;
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTableLayoutPanel.Size = new System.Drawing.Size(500, 150);
            _mainTableLayoutPanel.TabIndex = 0;
            // 
            // _convergenceNumberSetting
            // 
            _convergenceNumberSetting.AllowDecimal = true;
            _convergenceNumberSetting.AllowNegative = false;
            _mainTableLayoutPanel.SetColumnSpan(_convergenceNumberSetting, 2);
            _convergenceNumberSetting.Default = 1E-05D;
            _convergenceNumberSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            _convergenceNumberSetting.ErrorColor = System.Drawing.Color.Red;
            _convergenceNumberSetting.Location = new System.Drawing.Point(3, 29);
            _convergenceNumberSetting.Margin = new System.Windows.Forms.Padding(3, 3, 63, 3);
            _convergenceNumberSetting.Max = 10D;
            _convergenceNumberSetting.Min = 1E-05D;
            _convergenceNumberSetting.Name = "_convergenceNumberSetting";
            _convergenceNumberSetting.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            _convergenceNumberSetting.NumberFieldWidth = 75;
            _convergenceNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _convergenceNumberSetting.Size = new System.Drawing.Size(434, 20);
            _convergenceNumberSetting.TabIndex = 1;
            _convergenceNumberSetting.Text = "Convergence limit";
            _convergenceNumberSetting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _convergenceNumberSetting.TextColor = System.Drawing.SystemColors.ControlText;
            _convergenceNumberSetting.Value = 1E-05D;
            // 
            // _maxIterationsNumberSetting
            // 
            _maxIterationsNumberSetting.AllowDecimal = false;
            _maxIterationsNumberSetting.AllowNegative = false;
            _mainTableLayoutPanel.SetColumnSpan(_maxIterationsNumberSetting, 2);
            _maxIterationsNumberSetting.Default = 100D;
            _maxIterationsNumberSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            _maxIterationsNumberSetting.ErrorColor = System.Drawing.Color.Red;
            _maxIterationsNumberSetting.Location = new System.Drawing.Point(3, 3);
            _maxIterationsNumberSetting.Margin = new System.Windows.Forms.Padding(3, 3, 63, 3);
            _maxIterationsNumberSetting.Max = 1000D;
            _maxIterationsNumberSetting.Min = 1D;
            _maxIterationsNumberSetting.Name = "_maxIterationsNumberSetting";
            _maxIterationsNumberSetting.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            _maxIterationsNumberSetting.NumberFieldWidth = 75;
            _maxIterationsNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
            _maxIterationsNumberSetting.Size = new System.Drawing.Size(434, 20);
            _maxIterationsNumberSetting.TabIndex = 0;
            _maxIterationsNumberSetting.Text = "Maximum number of iterations";
            _maxIterationsNumberSetting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _maxIterationsNumberSetting.TextColor = System.Drawing.SystemColors.ControlText;
            _maxIterationsNumberSetting.Value = 100D;
            // 
            // MaxDiffLogitSettingsView
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(_mainTableLayoutPanel);
            Name = "MaxDiffLogitSettingsView";
            Size = new System.Drawing.Size(500, 150);
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox _bestWorstComboBox;
        private System.Windows.Forms.Label _bestWorstLabel;
        private System.Windows.Forms.CheckBox _showCovarianceMatrixCheckBox;
        private System.Windows.Forms.CheckBox _recreateOnTheFlyCheckBox;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private NumberSetting _maxIterationsNumberSetting;
        private NumberSetting _convergenceNumberSetting;
    }
}
