namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    using System.Diagnostics.CodeAnalysis;

    public partial class AcaHbSettingsView
    {
        private System.ComponentModel.IContainer components;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _burnInIterationsTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _numDrawsTextBox;
        private System.Windows.Forms.Label _numDrawsLabel;
        private System.Windows.Forms.Label _burnInIterationsLabel;
        private System.Windows.Forms.CheckBox _calibrateUtilitiesCheckBox;
        private System.Windows.Forms.CheckBox _useImportancesAsConstraintsCheckBox;
        private System.Windows.Forms.RadioButton _fitPairsRadioButton;
        private System.Windows.Forms.RadioButton _fitPairsAndPriorsRadioButton;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _randomStartingSeedTextBox;
        private System.Windows.Forms.Label _randomStartingSeedLabel;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.GroupBox _iterationsGroupBox;
        private System.Windows.Forms.GroupBox _fitModelGroupBox;
        private System.Windows.Forms.GroupBox _calibrationGroupBox;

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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this._burnInIterationsTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._numDrawsTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._numDrawsLabel = new System.Windows.Forms.Label();
            this._burnInIterationsLabel = new System.Windows.Forms.Label();
            this._calibrateUtilitiesCheckBox = new System.Windows.Forms.CheckBox();
            this._useImportancesAsConstraintsCheckBox = new System.Windows.Forms.CheckBox();
            this._fitPairsRadioButton = new System.Windows.Forms.RadioButton();
            this._fitPairsAndPriorsRadioButton = new System.Windows.Forms.RadioButton();
            this._randomStartingSeedTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._randomStartingSeedLabel = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._iterationsGroupBox = new System.Windows.Forms.GroupBox();
            this._fitModelGroupBox = new System.Windows.Forms.GroupBox();
            this._calibrationGroupBox = new System.Windows.Forms.GroupBox();
            this._tableLayoutPanel.SuspendLayout();
            this._iterationsGroupBox.SuspendLayout();
            this._fitModelGroupBox.SuspendLayout();
            this._calibrationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _burnInIterationsTextBox
            // 
            this._burnInIterationsTextBox.Location = new System.Drawing.Point(260, 18);
            this._burnInIterationsTextBox.MaxLength = 7;
            this._burnInIterationsTextBox.Name = "_burnInIterationsTextBox";
            this._burnInIterationsTextBox.Size = new System.Drawing.Size(73, 20);
            this._burnInIterationsTextBox.TabIndex = 1;
            this._burnInIterationsTextBox.Text = "0";
            this._burnInIterationsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _numDrawsTextBox
            // 
            this._numDrawsTextBox.Location = new System.Drawing.Point(260, 44);
            this._numDrawsTextBox.MaxLength = 6;
            this._numDrawsTextBox.Name = "_numDrawsTextBox";
            this._numDrawsTextBox.Size = new System.Drawing.Size(73, 20);
            this._numDrawsTextBox.TabIndex = 3;
            this._numDrawsTextBox.Text = "0";
            this._numDrawsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _numDrawsLabel
            // 
            this._numDrawsLabel.AutoSize = true;
            this._numDrawsLabel.Location = new System.Drawing.Point(6, 47);
            this._numDrawsLabel.Name = "_numDrawsLabel";
            this._numDrawsLabel.Size = new System.Drawing.Size(248, 13);
            this._numDrawsLabel.TabIndex = 2;
            this._numDrawsLabel.Text = "Number of Draws to be Used for Each Respondent";
            // 
            // _burnInIterationsLabel
            // 
            this._burnInIterationsLabel.AutoSize = true;
            this._burnInIterationsLabel.Location = new System.Drawing.Point(6, 21);
            this._burnInIterationsLabel.Name = "_burnInIterationsLabel";
            this._burnInIterationsLabel.Size = new System.Drawing.Size(203, 13);
            this._burnInIterationsLabel.TabIndex = 0;
            this._burnInIterationsLabel.Text = "Number of Iterations before Using Results";
            // 
            // _calibrateUtilitiesCheckBox
            // 
            this._calibrateUtilitiesCheckBox.AutoSize = true;
            this._calibrateUtilitiesCheckBox.Location = new System.Drawing.Point(6, 19);
            this._calibrateUtilitiesCheckBox.Name = "_calibrateUtilitiesCheckBox";
            this._calibrateUtilitiesCheckBox.Size = new System.Drawing.Size(103, 17);
            this._calibrateUtilitiesCheckBox.TabIndex = 0;
            this._calibrateUtilitiesCheckBox.Text = "Calibrate Utilities";
            this._calibrateUtilitiesCheckBox.UseVisualStyleBackColor = true;
            // 
            // _useImportancesAsConstraintsCheckBox
            // 
            this._useImportancesAsConstraintsCheckBox.AutoSize = true;
            this._useImportancesAsConstraintsCheckBox.Location = new System.Drawing.Point(28, 42);
            this._useImportancesAsConstraintsCheckBox.Name = "_useImportancesAsConstraintsCheckBox";
            this._useImportancesAsConstraintsCheckBox.Size = new System.Drawing.Size(236, 17);
            this._useImportancesAsConstraintsCheckBox.TabIndex = 1;
            this._useImportancesAsConstraintsCheckBox.Text = "Use Respondent Importances as Constraints";
            this._useImportancesAsConstraintsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _fitPairsRadioButton
            // 
            this._fitPairsRadioButton.AutoSize = true;
            this._fitPairsRadioButton.Location = new System.Drawing.Point(9, 19);
            this._fitPairsRadioButton.Name = "_fitPairsRadioButton";
            this._fitPairsRadioButton.Size = new System.Drawing.Size(72, 17);
            this._fitPairsRadioButton.TabIndex = 0;
            this._fitPairsRadioButton.TabStop = true;
            this._fitPairsRadioButton.Text = "Pairs Only";
            this._fitPairsRadioButton.UseVisualStyleBackColor = true;
            this._fitPairsRadioButton.CheckedChanged += new System.EventHandler(this.FitPairsRadioButton_CheckedChanged);
            // 
            // _fitPairsAndPriorsRadioButton
            // 
            this._fitPairsAndPriorsRadioButton.AutoSize = true;
            this._fitPairsAndPriorsRadioButton.Location = new System.Drawing.Point(9, 65);
            this._fitPairsAndPriorsRadioButton.Name = "_fitPairsAndPriorsRadioButton";
            this._fitPairsAndPriorsRadioButton.Size = new System.Drawing.Size(98, 17);
            this._fitPairsAndPriorsRadioButton.TabIndex = 2;
            this._fitPairsAndPriorsRadioButton.TabStop = true;
            this._fitPairsAndPriorsRadioButton.Text = "Pairs and Priors";
            this._fitPairsAndPriorsRadioButton.UseVisualStyleBackColor = true;
            this._fitPairsAndPriorsRadioButton.CheckedChanged += new System.EventHandler(this.FitPairsAndPriorsRadioButton_CheckedChanged);
            // 
            // _randomStartingSeedTextBox
            // 
            this._randomStartingSeedTextBox.Location = new System.Drawing.Point(260, 70);
            this._randomStartingSeedTextBox.MaxLength = 5;
            this._randomStartingSeedTextBox.Name = "_randomStartingSeedTextBox";
            this._randomStartingSeedTextBox.Size = new System.Drawing.Size(73, 20);
            this._randomStartingSeedTextBox.TabIndex = 5;
            this._randomStartingSeedTextBox.Text = "0";
            this._randomStartingSeedTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _randomStartingSeedLabel
            // 
            this._randomStartingSeedLabel.AutoSize = true;
            this._randomStartingSeedLabel.Location = new System.Drawing.Point(6, 73);
            this._randomStartingSeedLabel.Name = "_randomStartingSeedLabel";
            this._randomStartingSeedLabel.Size = new System.Drawing.Size(114, 13);
            this._randomStartingSeedLabel.TabIndex = 4;
            this._randomStartingSeedLabel.Text = "Random Starting Seed";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 1;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._iterationsGroupBox, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._fitModelGroupBox, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._calibrationGroupBox, 0, 2);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 300);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _iterationsGroupBox
            // 
            this._iterationsGroupBox.AutoSize = true;
            this._iterationsGroupBox.Controls.Add(this._burnInIterationsLabel);
            this._iterationsGroupBox.Controls.Add(this._burnInIterationsTextBox);
            this._iterationsGroupBox.Controls.Add(this._randomStartingSeedLabel);
            this._iterationsGroupBox.Controls.Add(this._randomStartingSeedTextBox);
            this._iterationsGroupBox.Controls.Add(this._numDrawsLabel);
            this._iterationsGroupBox.Controls.Add(this._numDrawsTextBox);
            this._iterationsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._iterationsGroupBox.Location = new System.Drawing.Point(3, 3);
            this._iterationsGroupBox.Name = "_iterationsGroupBox";
            this._iterationsGroupBox.Size = new System.Drawing.Size(394, 109);
            this._iterationsGroupBox.TabIndex = 0;
            this._iterationsGroupBox.TabStop = false;
            this._iterationsGroupBox.Text = "Iterations";
            // 
            // _fitModelGroupBox
            // 
            this._fitModelGroupBox.AutoSize = true;
            this._fitModelGroupBox.Controls.Add(this._fitPairsRadioButton);
            this._fitModelGroupBox.Controls.Add(this._fitPairsAndPriorsRadioButton);
            this._fitModelGroupBox.Controls.Add(this._useImportancesAsConstraintsCheckBox);
            this._fitModelGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fitModelGroupBox.Location = new System.Drawing.Point(3, 118);
            this._fitModelGroupBox.Name = "_fitModelGroupBox";
            this._fitModelGroupBox.Size = new System.Drawing.Size(394, 101);
            this._fitModelGroupBox.TabIndex = 1;
            this._fitModelGroupBox.TabStop = false;
            this._fitModelGroupBox.Text = "Fit Model";
            // 
            // _calibrationGroupBox
            // 
            this._calibrationGroupBox.AutoSize = true;
            this._calibrationGroupBox.Controls.Add(this._calibrateUtilitiesCheckBox);
            this._calibrationGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._calibrationGroupBox.Location = new System.Drawing.Point(3, 225);
            this._calibrationGroupBox.Name = "_calibrationGroupBox";
            this._calibrationGroupBox.Size = new System.Drawing.Size(394, 55);
            this._calibrationGroupBox.TabIndex = 2;
            this._calibrationGroupBox.TabStop = false;
            this._calibrationGroupBox.Text = "Calibration";
            // 
            // AcaHbSettingsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "AcaHbSettingsView";
            this.Size = new System.Drawing.Size(400, 300);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._iterationsGroupBox.ResumeLayout(false);
            this._iterationsGroupBox.PerformLayout();
            this._fitModelGroupBox.ResumeLayout(false);
            this._fitModelGroupBox.PerformLayout();
            this._calibrationGroupBox.ResumeLayout(false);
            this._calibrationGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
