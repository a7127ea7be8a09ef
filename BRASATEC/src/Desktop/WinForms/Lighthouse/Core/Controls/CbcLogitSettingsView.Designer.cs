using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
internal class CbcLogitSettingsView : UserControl
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private BRASATEC.ZaldeVia.Classes.CbcLatentClassSettings _settings = null;

    /// <summary>
    ///  Clean up any resources being used.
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        _convergenceNumberSetting = new NumberSetting();
        _maxIterationsNumberSetting = new NumberSetting();
        _estimateNoneCheckBox = new CheckBox();
        _bestWorstComboBox = new ComboBox();
        _bestWorstLabel = new Label();
        _mainTableLayoutPanel = new TableLayoutPanel();
        _mainTableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _convergenceNumberSetting
        // 
        _convergenceNumberSetting.AllowDecimal = true;
        _convergenceNumberSetting.AllowNegative = false;
        _mainTableLayoutPanel.SetColumnSpan(_convergenceNumberSetting, 2);
        _convergenceNumberSetting.Default = 1E-05D;
        _convergenceNumberSetting.Dock = DockStyle.Fill;
        _convergenceNumberSetting.ErrorColor = Color.Red;
        _convergenceNumberSetting.Location = new Point(3, 29);
        _convergenceNumberSetting.Margin = new Padding(3, 3, 63, 3);
        _convergenceNumberSetting.Max = 10D;
        _convergenceNumberSetting.Min = 1E-05D;
        _convergenceNumberSetting.Name = "_convergenceNumberSetting";
        _convergenceNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
        _convergenceNumberSetting.NumberFieldWidth = 75;
        _convergenceNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
        _convergenceNumberSetting.Size = new Size(434, 20);
        _convergenceNumberSetting.TabIndex = 1;
        _convergenceNumberSetting.Text = "Convergence limit";
        _convergenceNumberSetting.TextAlign = ContentAlignment.MiddleRight;
        _convergenceNumberSetting.TextColor = SystemColors.ControlText;
        _convergenceNumberSetting.Value = 1E-05D;
        _convergenceNumberSetting.ValueChanged += Convergence_ValueChanged;
        // 
        // _maxIterationsNumberSetting
        // 
        _maxIterationsNumberSetting.AllowDecimal = false;
        _maxIterationsNumberSetting.AllowNegative = false;
        _mainTableLayoutPanel.SetColumnSpan(_maxIterationsNumberSetting, 2);
        _maxIterationsNumberSetting.Default = 100D;
        _maxIterationsNumberSetting.Dock = DockStyle.Fill;
        _maxIterationsNumberSetting.ErrorColor = Color.Red;
        _maxIterationsNumberSetting.Location = new Point(3, 3);
        _maxIterationsNumberSetting.Margin = new Padding(3, 3, 63, 3);
        _maxIterationsNumberSetting.Max = 1000D;
        _maxIterationsNumberSetting.Min = 1D;
        _maxIterationsNumberSetting.Name = "_maxIterationsNumberSetting";
        _maxIterationsNumberSetting.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
        _maxIterationsNumberSetting.NumberFieldWidth = 75;
        _maxIterationsNumberSetting.OutOfRangeText = "This value must be between {0} and {1}.";
        _maxIterationsNumberSetting.Size = new Size(434, 20);
        _maxIterationsNumberSetting.TabIndex = 0;
        _maxIterationsNumberSetting.Text = "Maximum number of iterations";
        _maxIterationsNumberSetting.TextAlign = ContentAlignment.MiddleRight;
        _maxIterationsNumberSetting.TextColor = SystemColors.ControlText;
        _maxIterationsNumberSetting.Value = 100D;
        _maxIterationsNumberSetting.ValueChanged += MaxIterations_ValueChanged;
        // 
        // _estimateNoneCheckBox
        // 
        _estimateNoneCheckBox.AutoSize = true;
        _estimateNoneCheckBox.CheckAlign = ContentAlignment.MiddleRight;
        _mainTableLayoutPanel.SetColumnSpan(_estimateNoneCheckBox, 2);
        _estimateNoneCheckBox.Dock = DockStyle.Fill;
        _estimateNoneCheckBox.Location = new Point(3, 55);
        _estimateNoneCheckBox.Margin = new Padding(3, 3, 123, 3);
        _estimateNoneCheckBox.Name = "_estimateNoneCheckBox";
        _estimateNoneCheckBox.Size = new Size(374, 17);
        _estimateNoneCheckBox.TabIndex = 2;
        _estimateNoneCheckBox.Text = "Estimate none option if available";
        _estimateNoneCheckBox.TextAlign = ContentAlignment.MiddleRight;
        _estimateNoneCheckBox.UseVisualStyleBackColor = true;
        _estimateNoneCheckBox.CheckedChanged += EstimateNone_CheckedChanged;
        // 
        // _bestWorstComboBox
        // 
        _bestWorstComboBox.Dock = DockStyle.Fill;
        _bestWorstComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        _bestWorstComboBox.FormattingEnabled = true;
        _bestWorstComboBox.Items.AddRange(new object[]
        {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"
        });
        _bestWorstComboBox.Location = new Point(363, 78);
        _bestWorstComboBox.Name = "_bestWorstComboBox";
        _bestWorstComboBox.Size = new Size(134, 21);
        _bestWorstComboBox.TabIndex = 4;
        _bestWorstComboBox.SelectedIndexChanged += BestWorst_SelectedIndexChanged;
        // 
        // _bestWorstLabel
        // 
        _bestWorstLabel.AutoSize = true;
        _bestWorstLabel.Dock = DockStyle.Fill;
        _bestWorstLabel.Location = new Point(3, 82);
        _bestWorstLabel.Margin = new Padding(3, 7, 3, 0);
        _bestWorstLabel.Name = "_bestWorstLabel";
        _bestWorstLabel.Size = new Size(354, 38);
        _bestWorstLabel.TabIndex = 3;
        _bestWorstLabel.Text = "Tasks to include for best/worst data";
        _bestWorstLabel.TextAlign = ContentAlignment.TopRight;
        // 
        // _mainTableLayoutPanel
        // 
        _mainTableLayoutPanel.ColumnCount = 2;
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _mainTableLayoutPanel.Controls.Add(_bestWorstComboBox, 1, 3);
        _mainTableLayoutPanel.Controls.Add(_estimateNoneCheckBox, 0, 2);
        _mainTableLayoutPanel.Controls.Add(_maxIterationsNumberSetting, 0, 0);
        _mainTableLayoutPanel.Controls.Add(_convergenceNumberSetting, 0, 1);
        _mainTableLayoutPanel.Controls.Add(_bestWorstLabel, 0, 3);
        _mainTableLayoutPanel.Dock = DockStyle.Fill;
        _mainTableLayoutPanel.Location = new Point(0, 0);
        _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        _mainTableLayoutPanel.RowCount = 4;
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _mainTableLayoutPanel.Size = new Size(500, 120);
        _mainTableLayoutPanel.TabIndex = 0;
        // 
        // CbcLogitSettingsView
        // 
        AutoScaleMode = AutoScaleMode.Inherit;
        AutoScroll = true;
        Controls.Add(_mainTableLayoutPanel);
        Margin = new Padding(0);
        Name = "CbcLogitSettingsView";
        Size = new Size(500, 120);
        _mainTableLayoutPanel.ResumeLayout(false);
        _mainTableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }

    #endregion

    private NumberSetting _maxIterationsNumberSetting;
    private NumberSetting _convergenceNumberSetting;
    private CheckBox _estimateNoneCheckBox;
    private ComboBox _bestWorstComboBox;
    private Label _bestWorstLabel;
    private TableLayoutPanel _mainTableLayoutPanel;

    public CbcLogitSettingsView()
    {
        InitializeComponent();
        ComboBoxHelper<CbcBestWorstBuildOptions>.CreateHelpers(ref _bestWorstComboBox, BRASATEC.Extensions.Core.EnumerationExtensions.GetValues<CbcBestWorstBuildOptions>());
    }

    public void Initialize(BRASATEC.ZaldeVia.Classes.CbcLatentClassSettings settings, bool enableBestWorst)
    {
        _settings = settings;
        _maxIterationsNumberSetting.Value = _settings.MaxIterations;
        _maxIterationsNumberSetting.Default = _settings.MaxIterations.Default;
        _maxIterationsNumberSetting.Min = _settings.MaxIterations.Min;
        _maxIterationsNumberSetting.Max = _settings.MaxIterations.Max;
        _convergenceNumberSetting.Value = _settings.ConvergenceLimit;
        _convergenceNumberSetting.Default = _settings.ConvergenceLimit.Default;
        _convergenceNumberSetting.Min = _settings.ConvergenceLimit.Min;
        _convergenceNumberSetting.Max = _settings.ConvergenceLimit.Max;
        _estimateNoneCheckBox.Checked = _settings.EstimateNoneIfPresent;
        _bestWorstComboBox.SelectedValue = _settings.BestWorstTaskType;
        _bestWorstComboBox.Enabled = enableBestWorst;
        _bestWorstLabel.Enabled = enableBestWorst;
    }

    private void MaxIterations_ValueChanged(object sender, EventArgs e)
    {
        if (_settings != null)
        {
            _settings.MaxIterations.Value = _maxIterationsNumberSetting.Value.ToInt32OrDefault();
        }
    }

    private void Convergence_ValueChanged(object sender, EventArgs e)
    {
        if (_settings != null)
        {
            _settings.ConvergenceLimit.Value = _convergenceNumberSetting.Value;
        }
    }

    private void EstimateNone_CheckedChanged(object sender, EventArgs e)
    {
        if (_settings != null)
        {
            _settings.EstimateNoneIfPresent.Value = _estimateNoneCheckBox.Checked;
        }
    }

    private void BestWorst_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (_settings != null)
        {
            _settings.BestWorstTaskType = (CbcBestWorstBuildOptions)_bestWorstComboBox.SelectedValue;
        }
    }
}
