#if Wpf

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    partial class AcaPairsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcaPairsForm));
            this._header1FormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._header2FormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._orTextFormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._footerFormattedTextEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl();
            this._attributesView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AttributesView();
            this._formatGroupBox = new System.Windows.Forms.GroupBox();
            this._anchorTextFormatEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            this._anchorTextButton = new System.Windows.Forms.Button();
            this._levelTextFormatEditor = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl();
            this._questionFormatGroupBox = new System.Windows.Forms.GroupBox();
            this._questionWidthNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._borderNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._paddingNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._alternatingColor1ColorPickerView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this._alternatingColor2ColorPickerView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView();
            this._paddingLabel = new System.Windows.Forms.Label();
            this._borderLabel = new System.Windows.Forms.Label();
            this._questionWidthLabel = new System.Windows.Forms.Label();
            this._acaExerciseSettingsView = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AcaExerciseSettingsView();
            this._renameButton = new System.Windows.Forms.Button();
            this._advancedButton = new System.Windows.Forms.Button();
            this._previewButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._skipLogicLabel = new System.Windows.Forms.Label();
            this._tabs = new System.Windows.Forms.TabControl();
            this._questionTextTabPage = new System.Windows.Forms.TabPage();
            this._attributesTabPage = new System.Windows.Forms.TabPage();
            this._formatTabPage = new System.Windows.Forms.TabPage();
            this._designTabPage = new System.Windows.Forms.TabPage();
            this._skipLogicTabPage = new System.Windows.Forms.TabPage();
            this._noteLabel = new System.Windows.Forms.Label();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._questionTextTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._formatTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._levelTextLabel = new System.Windows.Forms.Label();
            this._formatGroupBox.SuspendLayout();
            this._questionFormatGroupBox.SuspendLayout();
            this._tabs.SuspendLayout();
            this._questionTextTabPage.SuspendLayout();
            this._attributesTabPage.SuspendLayout();
            this._formatTabPage.SuspendLayout();
            this._designTabPage.SuspendLayout();
            this._skipLogicTabPage.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._questionTextTableLayoutPanel.SuspendLayout();
            this._formatTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _header1FormattedTextEditor
            // 
            this._header1FormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header1FormattedTextEditor.Label = "Header1";
            this._header1FormattedTextEditor.Location = new System.Drawing.Point(3, 3);
            this._header1FormattedTextEditor.Name = "_header1FormattedTextEditor";
            this._header1FormattedTextEditor.Size = new System.Drawing.Size(754, 116);
            this._header1FormattedTextEditor.TabIndex = 0;
            // 
            // _header2FormattedTextEditor
            // 
            this._header2FormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header2FormattedTextEditor.Label = "Header 2";
            this._header2FormattedTextEditor.Location = new System.Drawing.Point(3, 125);
            this._header2FormattedTextEditor.Name = "_header2FormattedTextEditor";
            this._header2FormattedTextEditor.Size = new System.Drawing.Size(754, 116);
            this._header2FormattedTextEditor.TabIndex = 1;
            // 
            // _orTextFormattedTextEditor
            // 
            this._orTextFormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._orTextFormattedTextEditor.Label = "Or Text";
            this._orTextFormattedTextEditor.Location = new System.Drawing.Point(3, 247);
            this._orTextFormattedTextEditor.Name = "_orTextFormattedTextEditor";
            this._orTextFormattedTextEditor.Size = new System.Drawing.Size(754, 116);
            this._orTextFormattedTextEditor.TabIndex = 2;
            // 
            // _footerFormattedTextEditor
            // 
            this._footerFormattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footerFormattedTextEditor.Label = "Footer";
            this._footerFormattedTextEditor.Location = new System.Drawing.Point(3, 369);
            this._footerFormattedTextEditor.Name = "_footerFormattedTextEditor";
            this._footerFormattedTextEditor.Size = new System.Drawing.Size(754, 116);
            this._footerFormattedTextEditor.TabIndex = 3;
            // 
            // _attributesView
            // 
            this._attributesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attributesView.Location = new System.Drawing.Point(0, 0);
            this._attributesView.Name = "_attributesView";
            this._attributesView.Size = new System.Drawing.Size(760, 488);
            this._attributesView.TabIndex = 0;
            // 
            // _formatGroupBox
            // 
            this._formatGroupBox.Controls.Add(this._levelTextLabel);
            this._formatGroupBox.Controls.Add(this._anchorTextFormatEditor);
            this._formatGroupBox.Controls.Add(this._anchorTextButton);
            this._formatGroupBox.Controls.Add(this._levelTextFormatEditor);
            this._formatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._formatGroupBox.Location = new System.Drawing.Point(3, 154);
            this._formatGroupBox.Name = "_formatGroupBox";
            this._formatGroupBox.Size = new System.Drawing.Size(754, 137);
            this._formatGroupBox.TabIndex = 1;
            this._formatGroupBox.TabStop = false;
            this._formatGroupBox.Text = "ACA Pairs Format";
            // 
            // _anchorTextFormatEditor
            // 
            this._anchorTextFormatEditor.AutoSize = true;
            this._anchorTextFormatEditor.Label = "Anchor Text";
            this._anchorTextFormatEditor.Location = new System.Drawing.Point(264, 32);
            this._anchorTextFormatEditor.Name = "_anchorTextFormatEditor";
            this._anchorTextFormatEditor.ShowLabel = false;
            this._anchorTextFormatEditor.Size = new System.Drawing.Size(33, 33);
            this._anchorTextFormatEditor.TabIndex = 1;
            // 
            // _anchorTextButton
            // 
            this._anchorTextButton.Location = new System.Drawing.Point(112, 36);
            this._anchorTextButton.Name = "_anchorTextButton";
            this._anchorTextButton.Size = new System.Drawing.Size(145, 25);
            this._anchorTextButton.TabIndex = 0;
            this._anchorTextButton.Text = "Specify Anchor Text...";
            this._anchorTextButton.UseVisualStyleBackColor = true;
            this._anchorTextButton.Click += new System.EventHandler(this.AnchorTextButton_Click);
            // 
            // _levelTextFormatEditor
            // 
            this._levelTextFormatEditor.AutoSize = true;
            this._levelTextFormatEditor.Label = "Level Text";
            this._levelTextFormatEditor.Location = new System.Drawing.Point(264, 83);
            this._levelTextFormatEditor.Name = "_levelTextFormatEditor";
            this._levelTextFormatEditor.ShowLabel = false;
            this._levelTextFormatEditor.Size = new System.Drawing.Size(33, 33);
            this._levelTextFormatEditor.TabIndex = 3;
            // 
            // _questionFormatGroupBox
            // 
            this._questionFormatGroupBox.Controls.Add(this._questionWidthNumericTextBox);
            this._questionFormatGroupBox.Controls.Add(this._borderNumericTextBox);
            this._questionFormatGroupBox.Controls.Add(this._paddingNumericTextBox);
            this._questionFormatGroupBox.Controls.Add(this._alternatingColor1ColorPickerView);
            this._questionFormatGroupBox.Controls.Add(this._alternatingColor2ColorPickerView);
            this._questionFormatGroupBox.Controls.Add(this._paddingLabel);
            this._questionFormatGroupBox.Controls.Add(this._borderLabel);
            this._questionFormatGroupBox.Controls.Add(this._questionWidthLabel);
            this._questionFormatGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionFormatGroupBox.Location = new System.Drawing.Point(3, 3);
            this._questionFormatGroupBox.Name = "_questionFormatGroupBox";
            this._questionFormatGroupBox.Size = new System.Drawing.Size(754, 145);
            this._questionFormatGroupBox.TabIndex = 0;
            this._questionFormatGroupBox.TabStop = false;
            this._questionFormatGroupBox.Text = "Question Format";
            // 
            // _questionWidthNumericTextBox
            // 
            this._questionWidthNumericTextBox.Location = new System.Drawing.Point(264, 32);
            this._questionWidthNumericTextBox.MaxLength = 4;
            this._questionWidthNumericTextBox.Name = "_questionWidthNumericTextBox";
            this._questionWidthNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._questionWidthNumericTextBox.TabIndex = 1;
            this._questionWidthNumericTextBox.Text = "0";
            this._questionWidthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _borderNumericTextBox
            // 
            this._borderNumericTextBox.Location = new System.Drawing.Point(264, 64);
            this._borderNumericTextBox.MaxLength = 2;
            this._borderNumericTextBox.Name = "_borderNumericTextBox";
            this._borderNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._borderNumericTextBox.TabIndex = 3;
            this._borderNumericTextBox.Text = "0";
            this._borderNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _paddingNumericTextBox
            // 
            this._paddingNumericTextBox.Location = new System.Drawing.Point(264, 96);
            this._paddingNumericTextBox.MaxLength = 2;
            this._paddingNumericTextBox.Name = "_paddingNumericTextBox";
            this._paddingNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._paddingNumericTextBox.TabIndex = 5;
            this._paddingNumericTextBox.Text = "0";
            this._paddingNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _alternatingColor1ColorPickerView
            // 
            this._alternatingColor1ColorPickerView.AutoSize = true;
            this._alternatingColor1ColorPickerView.Caption = "Alternating Concept Color 1";
            this._alternatingColor1ColorPickerView.Color = "";
            this._alternatingColor1ColorPickerView.Location = new System.Drawing.Point(328, 40);
            this._alternatingColor1ColorPickerView.MaximumSize = new System.Drawing.Size(800, 32);
            this._alternatingColor1ColorPickerView.MinimumSize = new System.Drawing.Size(100, 32);
            this._alternatingColor1ColorPickerView.Name = "_alternatingColor1ColorPickerView";
            this._alternatingColor1ColorPickerView.Size = new System.Drawing.Size(257, 32);
            this._alternatingColor1ColorPickerView.TabIndex = 6;
            // 
            // _alternatingColor2ColorPickerView
            // 
            this._alternatingColor2ColorPickerView.AutoSize = true;
            this._alternatingColor2ColorPickerView.Caption = "Alternating Concept Color 2";
            this._alternatingColor2ColorPickerView.Color = "";
            this._alternatingColor2ColorPickerView.Location = new System.Drawing.Point(328, 80);
            this._alternatingColor2ColorPickerView.MaximumSize = new System.Drawing.Size(800, 32);
            this._alternatingColor2ColorPickerView.MinimumSize = new System.Drawing.Size(100, 32);
            this._alternatingColor2ColorPickerView.Name = "_alternatingColor2ColorPickerView";
            this._alternatingColor2ColorPickerView.Size = new System.Drawing.Size(257, 32);
            this._alternatingColor2ColorPickerView.TabIndex = 7;
            // 
            // _paddingLabel
            // 
            this._paddingLabel.Location = new System.Drawing.Point(120, 96);
            this._paddingLabel.Name = "_paddingLabel";
            this._paddingLabel.Size = new System.Drawing.Size(137, 20);
            this._paddingLabel.TabIndex = 4;
            this._paddingLabel.Text = "Cell Padding (pixels)";
            this._paddingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _borderLabel
            // 
            this._borderLabel.Location = new System.Drawing.Point(120, 64);
            this._borderLabel.Name = "_borderLabel";
            this._borderLabel.Size = new System.Drawing.Size(137, 20);
            this._borderLabel.TabIndex = 2;
            this._borderLabel.Text = "Level Border (pixels)";
            this._borderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _questionWidthLabel
            // 
            this._questionWidthLabel.Location = new System.Drawing.Point(112, 32);
            this._questionWidthLabel.Name = "_questionWidthLabel";
            this._questionWidthLabel.Size = new System.Drawing.Size(145, 20);
            this._questionWidthLabel.TabIndex = 0;
            this._questionWidthLabel.Text = "Question Width (pixels)";
            this._questionWidthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _acaExerciseSettingsView
            // 
            this._acaExerciseSettingsView.AutoScroll = true;
            this._acaExerciseSettingsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._acaExerciseSettingsView.Location = new System.Drawing.Point(0, 0);
            this._acaExerciseSettingsView.Name = "_acaExerciseSettingsView";
            this._acaExerciseSettingsView.Size = new System.Drawing.Size(760, 488);
            this._acaExerciseSettingsView.TabIndex = 0;
            // 
            // _renameButton
            // 
            this._renameButton.Location = new System.Drawing.Point(3, 523);
            this._renameButton.Name = "_renameButton";
            this._renameButton.Size = new System.Drawing.Size(89, 25);
            this._renameButton.TabIndex = 1;
            this._renameButton.Text = "&Rename...";
            this._renameButton.UseVisualStyleBackColor = true;
            this._renameButton.Click += new System.EventHandler(this.RenameButton_Click);
            // 
            // _advancedButton
            // 
            this._advancedButton.Location = new System.Drawing.Point(98, 523);
            this._advancedButton.Name = "_advancedButton";
            this._advancedButton.Size = new System.Drawing.Size(89, 25);
            this._advancedButton.TabIndex = 2;
            this._advancedButton.Text = "&Advanced...";
            this._advancedButton.UseVisualStyleBackColor = true;
            this._advancedButton.Click += new System.EventHandler(this.AdvancedButton_Click);
            // 
            // _previewButton
            // 
            this._previewButton.Location = new System.Drawing.Point(478, 523);
            this._previewButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new System.Drawing.Size(89, 25);
            this._previewButton.TabIndex = 4;
            this._previewButton.Text = "&Preview...";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new System.EventHandler(this.PreviewButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(580, 523);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 5;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(675, 523);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 6;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _skipLogicLabel
            // 
            this._skipLogicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._skipLogicLabel.Location = new System.Drawing.Point(0, 0);
            this._skipLogicLabel.Name = "_skipLogicLabel";
            this._skipLogicLabel.Padding = new System.Windows.Forms.Padding(10);
            this._skipLogicLabel.Size = new System.Drawing.Size(760, 488);
            this._skipLogicLabel.TabIndex = 0;
            this._skipLogicLabel.Text = resources.GetString("_skipLogicLabel.Text");
            // 
            // _tabs
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabs, 6);
            this._tabs.Controls.Add(this._questionTextTabPage);
            this._tabs.Controls.Add(this._attributesTabPage);
            this._tabs.Controls.Add(this._formatTabPage);
            this._tabs.Controls.Add(this._designTabPage);
            this._tabs.Controls.Add(this._skipLogicTabPage);
            this._tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabs.Location = new System.Drawing.Point(3, 3);
            this._tabs.Name = "_tabs";
            this._tabs.SelectedIndex = 0;
            this._tabs.Size = new System.Drawing.Size(768, 514);
            this._tabs.TabIndex = 0;
            // 
            // _questionTextTabPage
            // 
            this._questionTextTabPage.Controls.Add(this._questionTextTableLayoutPanel);
            this._questionTextTabPage.Location = new System.Drawing.Point(4, 22);
            this._questionTextTabPage.Name = "_questionTextTabPage";
            this._questionTextTabPage.Size = new System.Drawing.Size(760, 488);
            this._questionTextTabPage.TabIndex = 0;
            this._questionTextTabPage.Text = "Question Text";
            // 
            // _attributesTabPage
            // 
            this._attributesTabPage.Controls.Add(this._attributesView);
            this._attributesTabPage.Location = new System.Drawing.Point(4, 22);
            this._attributesTabPage.Name = "_attributesTabPage";
            this._attributesTabPage.Size = new System.Drawing.Size(760, 488);
            this._attributesTabPage.TabIndex = 1;
            this._attributesTabPage.Text = "Attributes";
            // 
            // _formatTabPage
            // 
            this._formatTabPage.Controls.Add(this._formatTableLayoutPanel);
            this._formatTabPage.Location = new System.Drawing.Point(4, 22);
            this._formatTabPage.Name = "_formatTabPage";
            this._formatTabPage.Size = new System.Drawing.Size(760, 488);
            this._formatTabPage.TabIndex = 2;
            this._formatTabPage.Text = "Format";
            // 
            // _designTabPage
            // 
            this._designTabPage.Controls.Add(this._acaExerciseSettingsView);
            this._designTabPage.Location = new System.Drawing.Point(4, 22);
            this._designTabPage.Name = "_designTabPage";
            this._designTabPage.Size = new System.Drawing.Size(760, 488);
            this._designTabPage.TabIndex = 3;
            this._designTabPage.Text = "Design";
            // 
            // _skipLogicTabPage
            // 
            this._skipLogicTabPage.Controls.Add(this._skipLogicLabel);
            this._skipLogicTabPage.Location = new System.Drawing.Point(4, 22);
            this._skipLogicTabPage.Name = "_skipLogicTabPage";
            this._skipLogicTabPage.Size = new System.Drawing.Size(760, 488);
            this._skipLogicTabPage.TabIndex = 4;
            this._skipLogicTabPage.Text = "Skip Logic";
            // 
            // _noteLabel
            // 
            this._noteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._noteLabel.Location = new System.Drawing.Point(193, 520);
            this._noteLabel.Name = "_noteLabel";
            this._noteLabel.Size = new System.Drawing.Size(279, 31);
            this._noteLabel.TabIndex = 3;
            this._noteLabel.Text = "Note:  Every ACA Pairs question uses this same format.";
            this._noteLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 6;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._tabs, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 5, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 4, 1);
            this._mainTableLayoutPanel.Controls.Add(this._previewButton, 3, 1);
            this._mainTableLayoutPanel.Controls.Add(this._advancedButton, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._renameButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._noteLabel, 2, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 551);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _questionTextTableLayoutPanel
            // 
            this._questionTextTableLayoutPanel.ColumnCount = 1;
            this._questionTextTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._questionTextTableLayoutPanel.Controls.Add(this._header1FormattedTextEditor, 0, 0);
            this._questionTextTableLayoutPanel.Controls.Add(this._footerFormattedTextEditor, 0, 3);
            this._questionTextTableLayoutPanel.Controls.Add(this._orTextFormattedTextEditor, 0, 2);
            this._questionTextTableLayoutPanel.Controls.Add(this._header2FormattedTextEditor, 0, 1);
            this._questionTextTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._questionTextTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._questionTextTableLayoutPanel.Name = "_questionTextTableLayoutPanel";
            this._questionTextTableLayoutPanel.RowCount = 4;
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._questionTextTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            this._questionTextTableLayoutPanel.TabIndex = 0;
            // 
            // _formatTableLayoutPanel
            // 
            this._formatTableLayoutPanel.ColumnCount = 1;
            this._formatTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._formatTableLayoutPanel.Controls.Add(this._formatGroupBox, 0, 1);
            this._formatTableLayoutPanel.Controls.Add(this._questionFormatGroupBox, 0, 0);
            this._formatTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._formatTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._formatTableLayoutPanel.Name = "_formatTableLayoutPanel";
            this._formatTableLayoutPanel.RowCount = 3;
            this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._formatTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._formatTableLayoutPanel.Size = new System.Drawing.Size(760, 488);
            this._formatTableLayoutPanel.TabIndex = 0;
            // 
            // _levelTextLabel
            // 
            this._levelTextLabel.Location = new System.Drawing.Point(120, 88);
            this._levelTextLabel.Name = "_levelTextLabel";
            this._levelTextLabel.Size = new System.Drawing.Size(137, 20);
            this._levelTextLabel.TabIndex = 2;
            this._levelTextLabel.Text = "Level Text";
            this._levelTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AcaPairsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "AcaPairsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ACA Pairs Questions";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AcaPairsForm_HelpRequested);
            this._formatGroupBox.ResumeLayout(false);
            this._formatGroupBox.PerformLayout();
            this._questionFormatGroupBox.ResumeLayout(false);
            this._questionFormatGroupBox.PerformLayout();
            this._tabs.ResumeLayout(false);
            this._questionTextTabPage.ResumeLayout(false);
            this._attributesTabPage.ResumeLayout(false);
            this._formatTabPage.ResumeLayout(false);
            this._designTabPage.ResumeLayout(false);
            this._skipLogicTabPage.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._questionTextTableLayoutPanel.ResumeLayout(false);
            this._formatTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AttributesView _attributesView;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl _anchorTextFormatEditor;
        private System.Windows.Forms.Button _anchorTextButton;
        private System.Windows.Forms.GroupBox _formatGroupBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _questionWidthNumericTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _borderNumericTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _paddingNumericTextBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView _alternatingColor1ColorPickerView;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView _alternatingColor2ColorPickerView;
        private System.Windows.Forms.Label _paddingLabel;
        private System.Windows.Forms.Label _borderLabel;
        private System.Windows.Forms.Label _questionWidthLabel;
        private System.Windows.Forms.GroupBox _questionFormatGroupBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AcaExerciseSettingsView _acaExerciseSettingsView;
        private System.Windows.Forms.Button _renameButton;
        private System.Windows.Forms.Button _advancedButton;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Label _skipLogicLabel;
        private System.Windows.Forms.TabPage _questionTextTabPage;
        private System.Windows.Forms.TabPage _attributesTabPage;
        private System.Windows.Forms.TabPage _formatTabPage;
        private System.Windows.Forms.TabPage _designTabPage;
        private System.Windows.Forms.TabPage _skipLogicTabPage;
        private System.Windows.Forms.TabControl _tabs;
        private System.Windows.Forms.Label _noteLabel;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _header1FormattedTextEditor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _header2FormattedTextEditor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _orTextFormattedTextEditor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FormattedTextEditorControl _footerFormattedTextEditor;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl _levelTextFormatEditor;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _questionTextTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _formatTableLayoutPanel;
        private System.Windows.Forms.Label _levelTextLabel;
    }
}
#endif
