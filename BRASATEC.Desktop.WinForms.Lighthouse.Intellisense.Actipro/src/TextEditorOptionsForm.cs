/*
 * A modal dialog that loads six boolean text-editor settings from the shared application settings
 * into checkboxes and writes them back only when it closes with OK. Load reloads the settings
 * store, fills the boxes, then calls the "disable all" click handler so the five language boxes
 * start greyed out when that box is checked. FormClosing reloads the store again, sets the six
 * keys and saves. Each checkbox pairs with one key made from the section prefix and a key
 * constant, so adding a language means adding a constant, a checkbox, a read in Load and a write
 * in FormClosing.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro
{
    [ExcludeFromCodeCoverage]
    internal class TextEditorOptionsForm : Form
    {
        /// <summary>
        /// Prefix for each key below, joined with a dot, e.g. "TextEditorOptions.DisableCSSPrompt".
        /// </summary>
        private const string SectionSettingKey = "TextEditorOptions";
        /// <summary>
        /// Backs the "disable all" box, which also turns off colour highlighting, not only colour
        /// prompts.
        /// </summary>
        private const string NoColorPromptSettingKey = "DisableColorPrompt";
        /// <summary>
        /// Each of these five keys backs one language checkbox, and a checked box is stored as
        /// true.
        /// </summary>
        private const string NoHTMLPromptSettingKey = "DisableHTMLPrompt";
        private const string NoCSSPromptSettingKey = "DisableCSSPrompt";
        private const string NoJSPromptSettingKey = "DisableJSPrompt";
        private const string NoUnverifiedPerlPromptSettingKey = "DisableUnverifiedPerlPrompt";
        private const string NoBRASATECPromptSettingKey = "DisableBRASATECPrompt";
        private System.ComponentModel.IContainer components;
        private CheckBox _disablePerlCheckBox;
        private CheckBox _disableBRASATECCheckBox;
        private CheckBox _disableJSCheckBox;
        private CheckBox _disableCSSCheckBox;
        private Label _disablePromptingLabel;
        private CheckBox _disableAllCheckBox;
        private CheckBox _disableHTMLCheckBox;
        private Button _okButton;
        private Button _cancelButton;
        private TableLayoutPanel _mainTableLayoutPanel;

        /// <summary>
        /// Only builds the controls; settings are read in Load, so the dialog shows the stored
        /// values as they are when it is shown, not when it is constructed.
        /// </summary>
        public TextEditorOptionsForm()
        {
            InitializeComponent();
        }

        private void TextEditorOptionsForm_Load(object sender, EventArgs e)
        {
            // Reload so values saved by another window since startup are shown instead of a stale
            // copy.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            // Every setting defaults to false when missing, so a first run shows all colouring and
            // prompts on.
            _disableAllCheckBox.Checked = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + "." + NoColorPromptSettingKey, false);
            // The language keys are read on their own, so their stored values still appear, greyed
            // out, when "disable all" is also stored as true.
            _disableCSSCheckBox.Checked = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + "." + NoCSSPromptSettingKey, false);
            _disableHTMLCheckBox.Checked = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + "." + NoHTMLPromptSettingKey, false);
            _disableJSCheckBox.Checked = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + "." + NoJSPromptSettingKey, false);
            _disableBRASATECCheckBox.Checked = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + "." + NoBRASATECPromptSettingKey, false);
            _disablePerlCheckBox.Checked = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + "." + NoUnverifiedPerlPromptSettingKey, false);
            // Checkboxes set from code raise no Click, so the handler is called directly;
            // otherwise the language boxes would stay enabled while "disable all" is checked.
            DisableAllCheckBox_Click(sender, e);
        }

        /// <summary>
        /// Runs on every close, OK or Cancel alike, since both buttons only set DialogResult; the
        /// current checkbox states are saved only when the dialog closes with OK.
        /// </summary>
        private void TextEditorOptionsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel sets DialogResult.Cancel, so any checkbox changes are dropped without writing
            // to the settings.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }

            // Reload before writing so settings saved elsewhere since Load are kept, and only
            // these six keys are overwritten by Save.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            // Language boxes greyed out by "disable all" still have their checked state saved, so
            // a per-language choice survives while everything is disabled.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(SectionSettingKey + "." + NoColorPromptSettingKey, _disableAllCheckBox.Checked);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(SectionSettingKey + "." + NoCSSPromptSettingKey, _disableCSSCheckBox.Checked);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(SectionSettingKey + "." + NoHTMLPromptSettingKey, _disableHTMLCheckBox.Checked);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(SectionSettingKey + "." + NoJSPromptSettingKey, _disableJSCheckBox.Checked);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(SectionSettingKey + "." + NoBRASATECPromptSettingKey, _disableBRASATECCheckBox.Checked);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(SectionSettingKey + "." + NoUnverifiedPerlPromptSettingKey, _disablePerlCheckBox.Checked);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
        }

        /// <summary>
        /// Only greys out the language boxes and keeps their checked state, so a choice made before
        /// "disable all" returns when it is cleared.
        /// </summary>
        private void DisableAllCheckBox_Click(object sender, EventArgs ignored)
        {
            // Each language box's Enabled is the inverse of "disable all": checked greys out all
            // five, and cleared makes all five editable again.
            _disableHTMLCheckBox.Enabled = !_disableAllCheckBox.Checked;
            _disableCSSCheckBox.Enabled = !_disableAllCheckBox.Checked;
            _disableJSCheckBox.Enabled = !_disableAllCheckBox.Checked;
            _disableBRASATECCheckBox.Enabled = !_disableAllCheckBox.Checked;
            _disablePerlCheckBox.Enabled = !_disableAllCheckBox.Checked;
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a three-column table in which column 0 takes all the spare width. The two
        /// auto-sized columns in row 8 therefore push OK and Cancel to the right. Row 7 stays empty
        /// with a 100 percent height, so it absorbs extra height and keeps the buttons at the
        /// bottom. The language boxes span all three columns and get a 20-pixel left margin to
        /// indent them under the label. "Disable all" is wired to Click rather than CheckedChanged,
        /// which is why Load has to call the handler itself.
        /// </summary>
        private void InitializeComponent()
        {
            this._disablePerlCheckBox = new System.Windows.Forms.CheckBox();
            this._disableBRASATECCheckBox = new System.Windows.Forms.CheckBox();
            this._disableJSCheckBox = new System.Windows.Forms.CheckBox();
            this._disableCSSCheckBox = new System.Windows.Forms.CheckBox();
            this._disablePromptingLabel = new System.Windows.Forms.Label();
            this._disableAllCheckBox = new System.Windows.Forms.CheckBox();
            this._disableHTMLCheckBox = new System.Windows.Forms.CheckBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _disablePerlCheckBox
            // 
            this._disablePerlCheckBox.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._disablePerlCheckBox, 3);
            this._disablePerlCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._disablePerlCheckBox.Location = new System.Drawing.Point(20, 141);
            this._disablePerlCheckBox.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this._disablePerlCheckBox.Name = "_disablePerlCheckBox";
            this._disablePerlCheckBox.Size = new System.Drawing.Size(301, 17);
            this._disablePerlCheckBox.TabIndex = 6;
            this._disablePerlCheckBox.Text = "Unverified Perl";
            this._disablePerlCheckBox.UseVisualStyleBackColor = true;
            // 
            // _disableBRASATECCheckBox
            // 
            this._disableBRASATECCheckBox.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._disableBRASATECCheckBox, 3);
            this._disableBRASATECCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._disableBRASATECCheckBox.Location = new System.Drawing.Point(20, 118);
            this._disableBRASATECCheckBox.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this._disableBRASATECCheckBox.Name = "_disableBRASATECCheckBox";
            this._disableBRASATECCheckBox.Size = new System.Drawing.Size(301, 17);
            this._disableBRASATECCheckBox.TabIndex = 5;
            this._disableBRASATECCheckBox.Text = "Contoso Script";
            this._disableBRASATECCheckBox.UseVisualStyleBackColor = true;
            // 
            // _disableJSCheckBox
            // 
            this._disableJSCheckBox.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._disableJSCheckBox, 3);
            this._disableJSCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._disableJSCheckBox.Location = new System.Drawing.Point(20, 95);
            this._disableJSCheckBox.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this._disableJSCheckBox.Name = "_disableJSCheckBox";
            this._disableJSCheckBox.Size = new System.Drawing.Size(301, 17);
            this._disableJSCheckBox.TabIndex = 4;
            this._disableJSCheckBox.Text = "JavaScript";
            this._disableJSCheckBox.UseVisualStyleBackColor = true;
            // 
            // _disableCSSCheckBox
            // 
            this._disableCSSCheckBox.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._disableCSSCheckBox, 3);
            this._disableCSSCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._disableCSSCheckBox.Location = new System.Drawing.Point(20, 72);
            this._disableCSSCheckBox.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this._disableCSSCheckBox.Name = "_disableCSSCheckBox";
            this._disableCSSCheckBox.Size = new System.Drawing.Size(301, 17);
            this._disableCSSCheckBox.TabIndex = 3;
            this._disableCSSCheckBox.Text = "CSS";
            this._disableCSSCheckBox.UseVisualStyleBackColor = true;
            // 
            // _disablePromptingLabel
            // 
            this._disablePromptingLabel.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._disablePromptingLabel, 3);
            this._disablePromptingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._disablePromptingLabel.Location = new System.Drawing.Point(3, 33);
            this._disablePromptingLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._disablePromptingLabel.Name = "_disablePromptingLabel";
            this._disablePromptingLabel.Size = new System.Drawing.Size(318, 13);
            this._disablePromptingLabel.TabIndex = 12;
            this._disablePromptingLabel.Text = "Disable prompting for the following languages:";
            this._disablePromptingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _disableAllCheckBox
            // 
            this._disableAllCheckBox.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._disableAllCheckBox, 3);
            this._disableAllCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._disableAllCheckBox.Location = new System.Drawing.Point(3, 3);
            this._disableAllCheckBox.Name = "_disableAllCheckBox";
            this._disableAllCheckBox.Size = new System.Drawing.Size(318, 17);
            this._disableAllCheckBox.TabIndex = 1;
            this._disableAllCheckBox.Text = "Disable Color Syntax Highlighting and ALL Prompting";
            this._disableAllCheckBox.UseVisualStyleBackColor = true;
            this._disableAllCheckBox.Click += new System.EventHandler(this.DisableAllCheckBox_Click);
            // 
            // _disableHTMLCheckBox
            // 
            this._disableHTMLCheckBox.AutoSize = true;
            this._mainTableLayoutPanel.SetColumnSpan(this._disableHTMLCheckBox, 3);
            this._disableHTMLCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._disableHTMLCheckBox.Location = new System.Drawing.Point(20, 49);
            this._disableHTMLCheckBox.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this._disableHTMLCheckBox.Name = "_disableHTMLCheckBox";
            this._disableHTMLCheckBox.Size = new System.Drawing.Size(301, 17);
            this._disableHTMLCheckBox.TabIndex = 2;
            this._disableHTMLCheckBox.Text = "HTML";
            this._disableHTMLCheckBox.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(135, 173);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(90, 25);
            this._okButton.TabIndex = 7;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(231, 173);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(90, 25);
            this._cancelButton.TabIndex = 8;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 2, 8);
            this._mainTableLayoutPanel.Controls.Add(this._disablePerlCheckBox, 0, 6);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 1, 8);
            this._mainTableLayoutPanel.Controls.Add(this._disableBRASATECCheckBox, 0, 5);
            this._mainTableLayoutPanel.Controls.Add(this._disableAllCheckBox, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._disableJSCheckBox, 0, 4);
            this._mainTableLayoutPanel.Controls.Add(this._disablePromptingLabel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._disableCSSCheckBox, 0, 3);
            this._mainTableLayoutPanel.Controls.Add(this._disableHTMLCheckBox, 0, 2);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 9;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(324, 201);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // TextEditorOptionsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(334, 211);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TextEditorOptionsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text Editor Options";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TextEditorOptionsForm_FormClosing);
            this.Load += new System.EventHandler(this.TextEditorOptionsForm_Load);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
