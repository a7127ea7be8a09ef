using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Core;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

public partial class ExplanatoryTextQuestionSettingsForm
{
    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// <see langword="true"/> if managed resources should be disposed; otherwise, <see langword="false"/>.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion

    #region Private Methods

    private void InitializeComponent()
    {
        _advancedButton = new System.Windows.Forms.Button();
        _renameButton = new System.Windows.Forms.Button();
        _okButton = new System.Windows.Forms.Button();
        _cancelButton = new System.Windows.Forms.Button();
        _previewButton = new System.Windows.Forms.Button();
        _tabControl = new System.Windows.Forms.TabControl();
        _questionTextTabPage = new System.Windows.Forms.TabPage();
        _questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        _header1FormattedTextEditorControl = new FormattedTextEditorControl();
        _footerFormattedTextEditorControl = new FormattedTextEditorControl();
        _header2FormattedTextEditorControl = new FormattedTextEditorControl();
        _bodyFormattedTextEditorControl = new FormattedTextEditorControl();
        _settingsTab = new System.Windows.Forms.TabPage();
        _questionWidthGroupBox = new System.Windows.Forms.GroupBox();
        _questionWidthNumericTextBox = new NumericTextBox();
        _questionWidthLabel = new System.Windows.Forms.Label();
        _skipLogicTabPage = new System.Windows.Forms.TabPage();
        _skipEditorView = new SkipEditorView();
        _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();

        _tabControl.SuspendLayout();
        _questionTextTabPage.SuspendLayout();
        _questionTextTableLayoutPanel.SuspendLayout();
        _settingsTab.SuspendLayout();
        _questionWidthGroupBox.SuspendLayout();
        _skipLogicTabPage.SuspendLayout();
        _mainTableLayoutPanel.SuspendLayout();
        this.SuspendLayout();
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
        // _tabControl
        // 
        _mainTableLayoutPanel.SetColumnSpan(_tabControl, 6);
        _tabControl.Controls.Add(_questionTextTabPage);
        _tabControl.Controls.Add(_settingsTab);
        _tabControl.Controls.Add(_skipLogicTabPage);
        _tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        _tabControl.Location = new System.Drawing.Point(3, 3);
        _tabControl.Name = "_tabControl";
        _tabControl.SelectedIndex = 0;
        _tabControl.Size = new System.Drawing.Size(768, 514);
        _tabControl.TabIndex = 0;
        // 
        // _questionTextTabPage
        // 
        _questionTextTabPage.Controls.Add(_questionTextTableLayoutPanel);
        _questionTextTabPage.Location = new System.Drawing.Point(4, 22);
        _questionTextTabPage.Name = "_questionTextTabPage";
        _questionTextTabPage.Size = new System.Drawing.Size(760, 488);
        _questionTextTabPage.TabIndex = 0;
        _questionTextTabPage.Text = "Question Text";
        // 
        // _questionTextTableLayoutPanel
        // 
        _questionTextTableLayoutPanel.ColumnCount = 1;
        _questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _questionTextTableLayoutPanel.Controls.Add(_header1FormattedTextEditorControl, 0, 0);
        _questionTextTableLayoutPanel.Controls.Add(_footerFormattedTextEditorControl, 0, 3);
        _questionTextTableLayoutPanel.Controls.Add(_header2FormattedTextEditorControl, 0, 1);
        _questionTextTableLayoutPanel.Controls.Add(_bodyFormattedTextEditorControl, 0, 2);
        _questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        _questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
        _questionTextTableLayoutPanel.RowCount = 4;
        _questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
        _questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
        _questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
        _questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
        _questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
        _questionTextTableLayoutPanel.TabIndex = 0;
        // 
        // _header1FormattedTextEditorControl
        // 
        _header1FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
        _header1FormattedTextEditorControl.Label = "Header 1";
        _header1FormattedTextEditorControl.Location = new System.Drawing.Point(3, 3);
        _header1FormattedTextEditorControl.Name = "_header1FormattedTextEditorControl";
        _header1FormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
        _header1FormattedTextEditorControl.TabIndex = 0;
        // 
        // _footerFormattedTextEditorControl
        // 
        _footerFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
        _footerFormattedTextEditorControl.Label = "Footer";
        _footerFormattedTextEditorControl.Location = new System.Drawing.Point(3, 369);
        _footerFormattedTextEditorControl.Name = "_footerFormattedTextEditorControl";
        _footerFormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
        _footerFormattedTextEditorControl.TabIndex = 3;
        // 
        // _header2FormattedTextEditorControl
        // 
        _header2FormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
        _header2FormattedTextEditorControl.Label = "Header 2";
        _header2FormattedTextEditorControl.Location = new System.Drawing.Point(3, 125);
        _header2FormattedTextEditorControl.Name = "_header2FormattedTextEditorControl";
        _header2FormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
        _header2FormattedTextEditorControl.TabIndex = 1;
        // 
        // _bodyFormattedTextEditorControl
        // 
        _bodyFormattedTextEditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
        _bodyFormattedTextEditorControl.Label = "Body";
        _bodyFormattedTextEditorControl.Location = new System.Drawing.Point(3, 247);
        _bodyFormattedTextEditorControl.Name = "_bodyFormattedTextEditorControl";
        _bodyFormattedTextEditorControl.Size = new System.Drawing.Size(754, 116);
        _bodyFormattedTextEditorControl.TabIndex = 2;
        // 
        // _settingsTab
        // 
        _settingsTab.Controls.Add(_questionWidthGroupBox);
        _settingsTab.Location = new System.Drawing.Point(4, 22);
        _settingsTab.Name = "_settingsTab";
        _settingsTab.Size = new System.Drawing.Size(760, 488);
        _settingsTab.TabIndex = 1;
        _settingsTab.Text = "Settings";
        // 
        // _questionWidthGroupBox
        // 
        _questionWidthGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right));
        _questionWidthGroupBox.Controls.Add(_questionWidthNumericTextBox);
        _questionWidthGroupBox.Controls.Add(_questionWidthLabel);
        _questionWidthGroupBox.Location = new System.Drawing.Point(3, 3);
        _questionWidthGroupBox.Name = "_questionWidthGroupBox";
        _questionWidthGroupBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
        _questionWidthGroupBox.Size = new System.Drawing.Size(1877, 65);
        _questionWidthGroupBox.TabIndex = 0;
        _questionWidthGroupBox.TabStop = false;
        _questionWidthGroupBox.Text = "Question Width";
        // 
        // _questionWidthNumericTextBox
        // 
        _questionWidthNumericTextBox.Location = new System.Drawing.Point(136, 26);
        _questionWidthNumericTextBox.MaxLength = 4;
        _questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
        _questionWidthNumericTextBox.Size = new System.Drawing.Size(41, 20);
        _questionWidthNumericTextBox.TabIndex = 1;
        _questionWidthNumericTextBox.Text = "0";
        _questionWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // _questionWidthLabel
        // 
        _questionWidthLabel.Location = new System.Drawing.Point(8, 27);
        _questionWidthLabel.Name = "_questionWidthLabel";
        _questionWidthLabel.Size = new System.Drawing.Size(121, 17);
        _questionWidthLabel.TabIndex = 0;
        _questionWidthLabel.Text = "Question Width (pixels)";
        _questionWidthLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // _skipLogicTabPage
        // 
        _skipLogicTabPage.Controls.Add(_skipEditorView);
        _skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
        _skipLogicTabPage.Name = "_skipLogicTabPage";
        _skipLogicTabPage.Size = new System.Drawing.Size(760, 488);
        _skipLogicTabPage.TabIndex = 2;
        _skipLogicTabPage.Text = "Skip Logic";
        // 
        // _skipEditorView
        // 
        _skipEditorView.Dock = System.Windows.Forms.DockStyle.Fill;
        _skipEditorView.Location = new System.Drawing.Point(0, 0);
        _skipEditorView.Name = "_skipEditorView";
        _skipEditorView.Size = new System.Drawing.Size(760, 488);
        _skipEditorView.TabIndex = 0;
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
        _mainTableLayoutPanel.Controls.Add(_tabControl, 0, 0);
        _mainTableLayoutPanel.Controls.Add(_cancelButton, 5, 1);
        _mainTableLayoutPanel.Controls.Add(_okButton, 4, 1);
        _mainTableLayoutPanel.Controls.Add(_advancedButton, 1, 1);
        _mainTableLayoutPanel.Controls.Add(_renameButton, 0, 1);
        _mainTableLayoutPanel.Controls.Add(_previewButton, 3, 1);
        _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
        _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        _mainTableLayoutPanel.RowCount = 2;
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
        _mainTableLayoutPanel.TabIndex = 0;
        // 
        // ExplanatoryTextQuestionSettingsForm
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size(784, 561);
        this.ControlBox = false;
        this.Controls.Add(_mainTableLayoutPanel);
        this.MinimumSize = new System.Drawing.Size(800, 600);
        this.Name = "ExplanatoryTextQuestionSettingsForm";
        this.Padding = new System.Windows.Forms.Padding(5);
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Text";
        this.HelpRequested += ExplanatoryTextQuestionSettingsForm_HelpRequested;
        _tabControl.ResumeLayout(false);
        _questionTextTabPage.ResumeLayout(false);
        _questionTextTableLayoutPanel.ResumeLayout(false);
        _settingsTab.ResumeLayout(false);
        _questionWidthGroupBox.ResumeLayout(false);
        _questionWidthGroupBox.PerformLayout();
        _skipLogicTabPage.ResumeLayout(false);
        _mainTableLayoutPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion

    #region Private Fields

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button _advancedButton;
    private System.Windows.Forms.Button _renameButton;
    private System.Windows.Forms.Button _okButton;
    private System.Windows.Forms.Button _cancelButton;
    private System.Windows.Forms.Button _previewButton;
    private System.Windows.Forms.TabPage _questionTextTabPage;
    private System.Windows.Forms.TabPage _settingsTab;
    private System.Windows.Forms.TabPage _skipLogicTabPage;
    private System.Windows.Forms.TabControl _tabControl;
    private System.Windows.Forms.GroupBox _questionWidthGroupBox;
    private System.Windows.Forms.Label _questionWidthLabel;
    private SkipEditorView _skipEditorView;
    private FormattedTextEditorControl _footerFormattedTextEditorControl;
    private FormattedTextEditorControl _bodyFormattedTextEditorControl;
    private FormattedTextEditorControl _header2FormattedTextEditorControl;
    private FormattedTextEditorControl _header1FormattedTextEditorControl;
    private NumericTextBox _questionWidthNumericTextBox;
    private ILighthouseProject _lighthouseProject;
    private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _questionTextTableLayoutPanel;

    #endregion
}
