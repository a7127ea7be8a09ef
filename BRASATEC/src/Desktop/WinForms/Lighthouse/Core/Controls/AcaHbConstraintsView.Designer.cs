using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

partial class AcaHbConstraintsView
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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        _noteLabel = new Label();
        _introLabel = new Label();
        _tableLayoutPanel = new TableLayoutPanel();
        _attributesCheckedListBox = new BRASATEC.Desktop.WinForms.Core.CheckedListBox();
        _tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _noteLabel
        // 
        _noteLabel.AutoSize = true;
        _noteLabel.Dock = DockStyle.Fill;
        _noteLabel.Location = new System.Drawing.Point(3, 274);
        _noteLabel.Name = "_noteLabel";
        _noteLabel.Size = new System.Drawing.Size(394, 26);
        _noteLabel.TabIndex = 2;
        _noteLabel.Text = "Note:  If you want constraints between attributes, check \"Use Respondent Importances as Constraints\" in the \"Pairs Only\" fit model.";
        // 
        // _introLabel
        // 
        _introLabel.AutoSize = true;
        _introLabel.Dock = DockStyle.Fill;
        _introLabel.Location = new System.Drawing.Point(3, 0);
        _introLabel.Name = "_introLabel";
        _introLabel.Size = new System.Drawing.Size(394, 26);
        _introLabel.TabIndex = 0;
        _introLabel.Text = "Attributes with a check next to them will be constrained according to each respondent's prior responses.";
        // 
        // _tableLayoutPanel
        // 
        _tableLayoutPanel.ColumnCount = 1;
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.Controls.Add(_introLabel, 0, 0);
        _tableLayoutPanel.Controls.Add(_noteLabel, 0, 2);
        _tableLayoutPanel.Controls.Add(_attributesCheckedListBox, 0, 1);
        _tableLayoutPanel.Dock = DockStyle.Fill;
        _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        _tableLayoutPanel.Name = "_tableLayoutPanel";
        _tableLayoutPanel.RowCount = 3;
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.RowStyles.Add(new RowStyle());
        _tableLayoutPanel.Size = new System.Drawing.Size(400, 300);
        _tableLayoutPanel.TabIndex = 0;
        // 
        // _attributesCheckedListBox
        // 
        _attributesCheckedListBox.CheckOnClick = true;
        _attributesCheckedListBox.Dock = DockStyle.Fill;
        _attributesCheckedListBox.FormattingEnabled = true;
        _attributesCheckedListBox.Location = new System.Drawing.Point(3, 36);
        _attributesCheckedListBox.Margin = new Padding(3, 10, 3, 10);
        _attributesCheckedListBox.Name = "_attributesCheckedListBox";
        _attributesCheckedListBox.Size = new System.Drawing.Size(394, 228);
        _attributesCheckedListBox.TabIndex = 1;
        // 
        // AcaHbConstraintsView
        // 
        AutoScaleMode = AutoScaleMode.Inherit;
        Controls.Add(_tableLayoutPanel);
        Name = "AcaHbConstraintsView";
        Size = new System.Drawing.Size(400, 300);
        _tableLayoutPanel.ResumeLayout(false);
        _tableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }

    #endregion
    private Label _noteLabel;
    private Label _introLabel;
    private TableLayoutPanel _tableLayoutPanel;
    private BRASATEC.Desktop.WinForms.Core.CheckedListBox _attributesCheckedListBox;
}
