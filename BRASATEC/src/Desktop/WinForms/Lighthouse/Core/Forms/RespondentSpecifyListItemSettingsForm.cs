/*
 * Edits the entry settings of a respondent-specified list item, where each value comes paired with
 * a multi-edit status. The caller passes the values and statuses to Initialize and then shows the
 * dialog. User edits raise the control event handlers, which mark the matching status Modified and
 * enable or disable the dependent controls. OK runs Verify and then Save, which copy the control
 * values into the public properties, and only then closes with DialogResult.OK. The caller reads
 * the values and statuses back from the properties, which only Initialize, Save and the handlers
 * set.
 */
#nullable disable

using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Designer-built dialog with the logic in the event handlers, so it is left out of coverage.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class RespondentSpecifyListItemSettingsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// True only while Initialize fills the controls; the two check box handlers test it before
        /// marking a status Modified.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Owns the ToolTip created in InitializeComponent, so Dispose can release it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox _errorStringTextBox;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _errorMessageTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _entrySettingsTableLayoutPanel;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.CheckBox _isRequiredCheckBox;
        private System.Windows.Forms.CheckBox _isMultiLineCheckBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _widthNumericTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _heightNumericTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _maxCharsNumericTextBox;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox _minCharsNumericTextBox;
        private System.Windows.Forms.Label _minCharsLabel;
        private System.Windows.Forms.Label _maxCharsLabel;
        private System.Windows.Forms.Label _widthLabel;
        private System.Windows.Forms.Label _heightLabel;
        private System.Windows.Forms.GroupBox _entrySettingsGroupBox;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.PictureBox _errorStringTipPictureBox;
        private System.Windows.Forms.GroupBox _errorStringGroupBox;

        /// <summary>
        /// Only builds and wires the controls, which keep their designer values such as "0" until
        /// Initialize is called.
        /// </summary>
        public RespondentSpecifyListItemSettingsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads the current values and their multi-edit statuses into the form. Call it before
        /// showing the dialog. The public properties hold the same values until OK saves the edited
        /// ones.
        /// </summary>
        public void Initialize(
            bool required,
            BRASATEC.ZaldeVia.Modules.MultiEditValueStatus requiredMEVStatus,
            int minChars,
            BRASATEC.ZaldeVia.Modules.MultiEditValueStatus minCharsMEVStatus,
            int maxChars,
            BRASATEC.ZaldeVia.Modules.MultiEditValueStatus maxCharsMEVStatus,
            bool multiLine,
            BRASATEC.ZaldeVia.Modules.MultiEditValueStatus multiLineMEVStatus,
            string respondentSpecifyWidth,
            BRASATEC.ZaldeVia.Modules.MultiEditValueStatus respondentSpecifyWidthMEVStatus,
            string respondentSpecifyHeight,
            BRASATEC.ZaldeVia.Modules.MultiEditValueStatus respondentSpecifyHeightMEVStatus,
            string errorString,
            BRASATEC.ZaldeVia.Modules.MultiEditValueStatus errorStringMEVStatus)
        {
            // Each value is copied to its property before any control is touched, so the
            // properties already hold the caller's values if the dialog is later cancelled.
            this.Required = required;
            this.RequiredMEVStatus = requiredMEVStatus;
            this.MinChars = minChars;
            this.MinCharsMEVStatus = minCharsMEVStatus;
            this.MaxChars = maxChars;
            this.MaxCharsMEVStatus = maxCharsMEVStatus;
            this.MultiLine = multiLine;
            this.MultiLineMEVStatus = multiLineMEVStatus;
            this.RespondentSpecifyWidth = respondentSpecifyWidth;
            this.RespondentSpecifyWidthMEVStatus = respondentSpecifyWidthMEVStatus;
            this.RespondentSpecifyHeight = respondentSpecifyHeight;
            this.RespondentSpecifyHeightMEVStatus = respondentSpecifyHeightMEVStatus;
            this.ErrorString = errorString;
            this.ErrorStringMEVStatus = errorStringMEVStatus;

            // While this flag is set, the check box handlers leave the Required and MultiLine
            // statuses as passed in, so filling the controls from the caller's values is not
            // counted as a user edit.
            this._initializing = true;
            // Undefined means the items being edited together disagree on this setting, so the box
            // shows Indeterminate rather than picking one item's value.
            if (this.RequiredMEVStatus == BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
            {
                // ThreeState is not set, so a user click only toggles between Checked and
                // Unchecked, and Indeterminate cannot be chosen again once left.
                this._isRequiredCheckBox.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            }
            else
            {
                this._isRequiredCheckBox.CheckState = this.Required ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
            }
            // Setting CheckState raises the handler only when the state actually changes, so it is
            // called directly here to bring the minimum-characters controls in line with the
            // starting state.
            this.Required_CheckStateChanged(this._isRequiredCheckBox, new System.EventArgs());

            // The character-count boxes may not be left blank, unlike the width and height boxes
            // set up below.
            this._minCharsNumericTextBox.AllowEmpty = false;
            if (this.MinCharsMEVStatus == BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
            {
                // An empty box stands for "values differ" when several items are edited together;
                // the number passed in is not shown.
                this._minCharsNumericTextBox.Text = string.Empty;
            }
            else
            {
                this._minCharsNumericTextBox.Value = this.MinChars;
            }

            this._maxCharsNumericTextBox.AllowEmpty = false;
            if (this.MaxCharsMEVStatus == BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
            {
                this._maxCharsNumericTextBox.Text = string.Empty;
            }
            else
            {
                this._maxCharsNumericTextBox.Value = this.MaxChars;
            }

            if (this.MultiLineMEVStatus == BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
            {
                this._isMultiLineCheckBox.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            }
            else
            {
                this._isMultiLineCheckBox.CheckState = this.MultiLine ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
            }
            // Called directly for the same reason: the height controls must be enabled or disabled
            // to match the starting multi-line state even when CheckState did not change.
            this.MultiLine_CheckStateChanged(this._isMultiLineCheckBox, new System.EventArgs());

            // Width and height may be left blank, while the character counts may not, which is set
            // just above.
            this._heightNumericTextBox.AllowEmpty = true;
            if (this.RespondentSpecifyHeightMEVStatus == BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
            {
                this._heightNumericTextBox.Text = string.Empty;
            }
            else
            {
                // Height and width travel as text rather than numbers, so a blank value can pass
                // through unchanged.
                this._heightNumericTextBox.Text = this.RespondentSpecifyHeight;
            }

            this._widthNumericTextBox.AllowEmpty = true;
            if (this.RespondentSpecifyWidthMEVStatus == BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
            {
                this._widthNumericTextBox.Text = string.Empty;
            }
            else
            {
                this._widthNumericTextBox.Text = this.RespondentSpecifyWidth;
            }

            if (this.ErrorStringMEVStatus == BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
            {
                this._errorStringTextBox.Text = string.Empty;
            }
            else
            {
                this._errorStringTextBox.Text = this.ErrorString;
            }
            // Cleared at the end so that later clicks on the two check boxes count as user edits.
            this._initializing = false;
        }

        /// <summary>
        /// Each value has a paired status. Initialize and Save write the values, while the statuses
        /// are set by Initialize and changed to Modified by the event handlers.
        /// </summary>
        public bool Required { get; private set; }
        public BRASATEC.ZaldeVia.Modules.MultiEditValueStatus RequiredMEVStatus { get; private set; }

        public int MinChars { get; private set; }
        public BRASATEC.ZaldeVia.Modules.MultiEditValueStatus MinCharsMEVStatus { get; private set; }

        public int MaxChars { get; private set; }
        public BRASATEC.ZaldeVia.Modules.MultiEditValueStatus MaxCharsMEVStatus { get; private set; }

        public bool MultiLine { get; private set; }
        public BRASATEC.ZaldeVia.Modules.MultiEditValueStatus MultiLineMEVStatus { get; private set; }

        public string RespondentSpecifyWidth { get; private set; }
        public BRASATEC.ZaldeVia.Modules.MultiEditValueStatus RespondentSpecifyWidthMEVStatus { get; private set; }

        public string RespondentSpecifyHeight { get; private set; }
        public BRASATEC.ZaldeVia.Modules.MultiEditValueStatus RespondentSpecifyHeightMEVStatus { get; private set; }

        public string ErrorString { get; private set; }
        public BRASATEC.ZaldeVia.Modules.MultiEditValueStatus ErrorStringMEVStatus { get; private set; }

        /// <summary>
        /// Any change made by the user marks the setting as Modified. The minimum count applies
        /// only when a response is required, so its controls are enabled only in the Checked state;
        /// Indeterminate counts as not required.
        /// </summary>
        private void Required_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!this._initializing)
            {
                this.RequiredMEVStatus = BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Modified;
            }

            // Enabled only when the state is exactly Checked. For example, Indeterminate or
            // Unchecked disables both the label and the box, and Verify then skips the minimum
            // check.
            this._minCharsLabel.Enabled = this._isRequiredCheckBox.CheckState == System.Windows.Forms.CheckState.Checked;
            this._minCharsNumericTextBox.Enabled = this._isRequiredCheckBox.CheckState == System.Windows.Forms.CheckState.Checked;
        }

        /// <summary>
        /// Height applies only to multi-line entry, so its controls are enabled only when the box
        /// is Checked.
        /// </summary>
        private void MultiLine_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!this._initializing)
            {
                this.MultiLineMEVStatus = BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Modified;
            }

            // Same rule as Required: Indeterminate disables the height controls, and both Verify
            // and Save then ignore the height box.
            this._heightLabel.Enabled = this._isMultiLineCheckBox.CheckState == System.Windows.Forms.CheckState.Checked;
            this._heightNumericTextBox.Enabled = this._isMultiLineCheckBox.CheckState == System.Windows.Forms.CheckState.Checked;
        }

        /// <summary>
        /// The status change is how the caller tells which settings to copy to every selected item.
        /// </summary>
        private void MinChars_Change(object sender, System.EventArgs e)
        {
            this.MinCharsMEVStatus = BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Modified;
        }

        /// <summary>
        /// Once the status is Modified, Verify starts checking the maximum box and also uses its
        /// value as the upper bound for the minimum.
        /// </summary>
        private void MaxChars_Change(object sender, System.EventArgs e)
        {
            this.MaxCharsMEVStatus = BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Modified;
        }

        private void Width_Change(object sender, System.EventArgs e)
        {
            this.RespondentSpecifyWidthMEVStatus = BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Modified;
        }

        private void Height_Change(object sender, System.EventArgs e)
        {
            this.RespondentSpecifyHeightMEVStatus = BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Modified;
        }

        /// <summary>
        /// The handler runs on every keystroke and never resets the status, so typing text and then
        /// deleting it still leaves the status Modified.
        /// </summary>
        private void ErrorString_TextChanged(object sender, System.EventArgs e)
        {
            this.ErrorStringMEVStatus = BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Modified;
        }

        /// <summary>
        /// A plain help message. Its result is thrown away because the only option is OK.
        /// </summary>
        private void ErrorStringTip_Click(object sender, System.EventArgs e)
        {
            // The dialog service on the application singleton is cast to IUserInteraction so that
            // Present can be called.
            _ = ((BRASATEC.Desktop.Application.Abstractions.IUserInteraction)BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService).Present(
                "The \"Error Text\" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question.",
                "Lighthouse Studio Tip",
                BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning,
                null);
        }

        /// <summary>
        /// Saves only after every check passes. On the first failure the offending box gets focus
        /// and the dialog stays open.
        /// </summary>
        private void OK_Click(object sender, System.EventArgs e)
        {
            // The checks run in a fixed order: maximum, then minimum, then height. The maximum
            // comes first because the minimum check reads its value as the upper bound.
            bool Verify()
            {
                // A maximum still Undefined (items differ, box untouched) is not checked, so the
                // mixed values are left alone. Otherwise it must be from 1 to 10000.
                if (this.MaxCharsMEVStatus != BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined &&
                    !this._maxCharsNumericTextBox.VerifyBetween(this._maxCharsLabel.Text, 1, 10000))
                {
                    this._maxCharsNumericTextBox.Focus();
                    return false;
                }

                // The minimum is checked only when the box is Checked and the minimum is no longer
                // Undefined. With a maximum still Undefined, any minimum from 1 to 10000 passes.
                if (this._isRequiredCheckBox.CheckState == System.Windows.Forms.CheckState.Checked &&
                    this.MinCharsMEVStatus != BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
                {
                    if (this.MaxCharsMEVStatus != BRASATEC.ZaldeVia.Modules.MultiEditValueStatus.Undefined)
                    {
                        // The minimum is capped by the maximum entered. For example, a maximum of
                        // 200 allows a minimum from 1 to 200.
                        if (!this._minCharsNumericTextBox.VerifyBetween(this._minCharsLabel.Text, 1, (double)this._maxCharsNumericTextBox.Value))
                        {
                            this._minCharsNumericTextBox.Focus();
                            return false;
                        }
                    }
                    else if (!this._minCharsNumericTextBox.VerifyBetween(this._minCharsLabel.Text, 1, 10000))
                    {
                        this._minCharsNumericTextBox.Focus();
                        return false;
                    }
                }

                // Height is checked only for multi-line entry and must be at least 1. Width has no
                // check and may be blank.
                if (this._isMultiLineCheckBox.CheckState == System.Windows.Forms.CheckState.Checked &&
                    !this._heightNumericTextBox.VerifyGreaterThanOrEqual(this._heightLabel.Text, 1))
                {
                    // Focus moves to the failing box and Verify returns false, so OK_Click returns
                    // before Save and the properties stay as they were.
                    this._heightNumericTextBox.Focus();
                    return false;
                }

                return true;
            }

            // Writes the control values into the public properties. It runs only after Verify
            // succeeds and leaves the statuses untouched.
            void Save()
            {
                // An Indeterminate box is saved as false. The matching status shows whether the
                // caller should apply it.
                this.Required = this._isRequiredCheckBox.CheckState == System.Windows.Forms.CheckState.Checked;
                // MinChars and RespondentSpecifyHeight keep their earlier values when the setting
                // they depend on is off, so turning it back on later restores them.
                if (this.Required)
                {
                    this.MinChars = Convert.ToInt32(this._minCharsNumericTextBox.Value);
                }
                // Saved whatever MaxCharsMEVStatus holds, so a maximum that was never edited is
                // still copied from the box.
                this.MaxChars = Convert.ToInt32(this._maxCharsNumericTextBox.Value);
                this.MultiLine = this._isMultiLineCheckBox.CheckState == System.Windows.Forms.CheckState.Checked;
                if (this.MultiLine)
                {
                    this.RespondentSpecifyHeight = this._heightNumericTextBox.Text;
                }
                // Width is always copied, even when the multi-line box is not Checked, unlike
                // height.
                this.RespondentSpecifyWidth = this._widthNumericTextBox.Text;
                this.ErrorString = this._errorStringTextBox.Text;
            }

            // Verify must come before Save, so a failed check leaves every property as Initialize
            // set it.
            if (!Verify())
            {
                return;
            }

            Save();
            // DialogResult is set before Close so that the caller sees OK. Cancel, Escape and the
            // Cancel button instead produce Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The Cancel button's DialogResult is Cancel, so closing here leaves the properties and
        /// statuses as Initialize set them, apart from any statuses already marked Modified by
        /// edits.
        /// </summary>
        private void Cancel_Click(object sender, System.EventArgs e)
        {
            // Close alone is enough here because the button's DialogResult is already Cancel.
            this.Close();
        }

        /// <summary>
        /// Releases the components container, which holds the ToolTip, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out an outer three-row table: entry settings, error message, then the OK and Cancel
        /// buttons. The entry settings table has four columns, where the two 50% outer columns
        /// centre the label and box columns. This method also wires each handler: CheckStateChanged
        /// for the two check boxes, ValueChanged for the four numeric boxes, TextChanged for the
        /// error text, and Click for the tip image and both buttons. AcceptButton and CancelButton
        /// map Enter to OK_Click and Escape to Cancel, and ControlBox is false, so the title bar
        /// has no close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RespondentSpecifyListItemSettingsForm));
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._entrySettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._entrySettingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._heightNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._heightLabel = new System.Windows.Forms.Label();
            this._isRequiredCheckBox = new System.Windows.Forms.CheckBox();
            this._widthNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._widthLabel = new System.Windows.Forms.Label();
            this._isMultiLineCheckBox = new System.Windows.Forms.CheckBox();
            this._maxCharsLabel = new System.Windows.Forms.Label();
            this._maxCharsNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._minCharsLabel = new System.Windows.Forms.Label();
            this._minCharsNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._errorStringGroupBox = new System.Windows.Forms.GroupBox();
            this._errorMessageTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._errorStringTipPictureBox = new System.Windows.Forms.PictureBox();
            this._errorStringTextBox = new System.Windows.Forms.TextBox();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._entrySettingsGroupBox.SuspendLayout();
            this._entrySettingsTableLayoutPanel.SuspendLayout();
            this._errorStringGroupBox.SuspendLayout();
            this._errorMessageTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this._errorStringTipPictureBox).BeginInit();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _entrySettingsGroupBox
            //
            this._tableLayoutPanel.SetColumnSpan(this._entrySettingsGroupBox, 2);
            this._entrySettingsGroupBox.Controls.Add(this._entrySettingsTableLayoutPanel);
            this._entrySettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._entrySettingsGroupBox.Location = new System.Drawing.Point(3, 3);
            this._entrySettingsGroupBox.Name = "_entrySettingsGroupBox";
            this._entrySettingsGroupBox.Size = new System.Drawing.Size(368, 188);
            this._entrySettingsGroupBox.TabIndex = 0;
            this._entrySettingsGroupBox.TabStop = false;
            this._entrySettingsGroupBox.Text = "Entry Settings";
            //
            // _entrySettingsTableLayoutPanel
            //
            this._entrySettingsTableLayoutPanel.ColumnCount = 4;
            this._entrySettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._entrySettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._entrySettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._entrySettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._entrySettingsTableLayoutPanel.Controls.Add(this._heightNumericTextBox, 2, 5);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._heightLabel, 1, 5);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._isRequiredCheckBox, 1, 0);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._widthNumericTextBox, 2, 4);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._widthLabel, 1, 4);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._isMultiLineCheckBox, 1, 1);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._maxCharsLabel, 1, 3);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._maxCharsNumericTextBox, 2, 3);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._minCharsLabel, 1, 2);
            this._entrySettingsTableLayoutPanel.Controls.Add(this._minCharsNumericTextBox, 2, 2);
            this._entrySettingsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._entrySettingsTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this._entrySettingsTableLayoutPanel.Name = "_entrySettingsTableLayoutPanel";
            this._entrySettingsTableLayoutPanel.RowCount = 7;
            this._entrySettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._entrySettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._entrySettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._entrySettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._entrySettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._entrySettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._entrySettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._entrySettingsTableLayoutPanel.Size = new System.Drawing.Size(362, 169);
            this._entrySettingsTableLayoutPanel.TabIndex = 0;
            //
            // _heightNumericTextBox
            //
            this._heightNumericTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._heightNumericTextBox.Location = new System.Drawing.Point(248, 127);
            this._heightNumericTextBox.MaxLength = 4;
            this._heightNumericTextBox.Name = "_heightNumericTextBox";
            this._heightNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._heightNumericTextBox.TabIndex = 9;
            this._heightNumericTextBox.Text = "0";
            this._heightNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._heightNumericTextBox.ValueChanged += new System.EventHandler(this.Height_Change);
            //
            // _heightLabel
            //
            this._heightLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._heightLabel.Location = new System.Drawing.Point(73, 124);
            this._heightLabel.Name = "_heightLabel";
            this._heightLabel.Size = new System.Drawing.Size(169, 26);
            this._heightLabel.TabIndex = 8;
            this._heightLabel.Text = "Height (pixels)";
            this._heightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _isRequiredCheckBox
            //
            this._isRequiredCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._entrySettingsTableLayoutPanel.SetColumnSpan(this._isRequiredCheckBox, 2);
            this._isRequiredCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._isRequiredCheckBox.Location = new System.Drawing.Point(73, 3);
            this._isRequiredCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 30, 3);
            this._isRequiredCheckBox.Name = "_isRequiredCheckBox";
            this._isRequiredCheckBox.Size = new System.Drawing.Size(189, 17);
            this._isRequiredCheckBox.TabIndex = 0;
            this._isRequiredCheckBox.Text = "Require Response ";
            this._isRequiredCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._isRequiredCheckBox.UseVisualStyleBackColor = true;
            this._isRequiredCheckBox.CheckStateChanged += new System.EventHandler(this.Required_CheckStateChanged);
            //
            // _widthNumericTextBox
            //
            this._widthNumericTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._widthNumericTextBox.Location = new System.Drawing.Point(248, 101);
            this._widthNumericTextBox.MaxLength = 4;
            this._widthNumericTextBox.Name = "_widthNumericTextBox";
            this._widthNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._widthNumericTextBox.TabIndex = 7;
            this._widthNumericTextBox.Text = "0";
            this._widthNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._widthNumericTextBox.ValueChanged += new System.EventHandler(this.Width_Change);
            //
            // _widthLabel
            //
            this._widthLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._widthLabel.Location = new System.Drawing.Point(73, 98);
            this._widthLabel.Name = "_widthLabel";
            this._widthLabel.Size = new System.Drawing.Size(169, 26);
            this._widthLabel.TabIndex = 6;
            this._widthLabel.Text = "Width (pixels)";
            this._widthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _isMultiLineCheckBox
            //
            this._isMultiLineCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._entrySettingsTableLayoutPanel.SetColumnSpan(this._isMultiLineCheckBox, 2);
            this._isMultiLineCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._isMultiLineCheckBox.Location = new System.Drawing.Point(73, 26);
            this._isMultiLineCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 30, 3);
            this._isMultiLineCheckBox.Name = "_isMultiLineCheckBox";
            this._isMultiLineCheckBox.Size = new System.Drawing.Size(189, 17);
            this._isMultiLineCheckBox.TabIndex = 1;
            this._isMultiLineCheckBox.Text = "Multiple Lines ";
            this._isMultiLineCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._isMultiLineCheckBox.UseVisualStyleBackColor = true;
            this._isMultiLineCheckBox.CheckStateChanged += new System.EventHandler(this.MultiLine_CheckStateChanged);
            //
            // _maxCharsLabel
            //
            this._maxCharsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._maxCharsLabel.Location = new System.Drawing.Point(73, 72);
            this._maxCharsLabel.Name = "_maxCharsLabel";
            this._maxCharsLabel.Size = new System.Drawing.Size(169, 26);
            this._maxCharsLabel.TabIndex = 4;
            this._maxCharsLabel.Text = "Maximum Number of Characters";
            this._maxCharsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _maxCharsNumericTextBox
            //
            this._maxCharsNumericTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._maxCharsNumericTextBox.Location = new System.Drawing.Point(248, 75);
            this._maxCharsNumericTextBox.MaxLength = 4;
            this._maxCharsNumericTextBox.Name = "_maxCharsNumericTextBox";
            this._maxCharsNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._maxCharsNumericTextBox.TabIndex = 5;
            this._maxCharsNumericTextBox.Text = "0";
            this._maxCharsNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._maxCharsNumericTextBox.ValueChanged += new System.EventHandler(this.MaxChars_Change);
            //
            // _minCharsLabel
            //
            this._minCharsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._minCharsLabel.Location = new System.Drawing.Point(73, 46);
            this._minCharsLabel.Name = "_minCharsLabel";
            this._minCharsLabel.Size = new System.Drawing.Size(169, 26);
            this._minCharsLabel.TabIndex = 2;
            this._minCharsLabel.Text = "Minimum Number of Characters";
            this._minCharsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _minCharsNumericTextBox
            //
            this._minCharsNumericTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._minCharsNumericTextBox.Location = new System.Drawing.Point(248, 49);
            this._minCharsNumericTextBox.MaxLength = 4;
            this._minCharsNumericTextBox.Name = "_minCharsNumericTextBox";
            this._minCharsNumericTextBox.Size = new System.Drawing.Size(41, 20);
            this._minCharsNumericTextBox.TabIndex = 3;
            this._minCharsNumericTextBox.Text = "0";
            this._minCharsNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._minCharsNumericTextBox.ValueChanged += new System.EventHandler(this.MinChars_Change);
            //
            // _cancelButton
            //
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(282, 248);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.Cancel_Click);
            //
            // _okButton
            //
            this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._okButton.Location = new System.Drawing.Point(187, 248);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "&OK";
            this._okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OK_Click);
            //
            // _errorStringGroupBox
            //
            this._errorStringGroupBox.AutoSize = true;
            this._errorStringGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.SetColumnSpan(this._errorStringGroupBox, 2);
            this._errorStringGroupBox.Controls.Add(this._errorMessageTableLayoutPanel);
            this._errorStringGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._errorStringGroupBox.Location = new System.Drawing.Point(3, 197);
            this._errorStringGroupBox.Name = "_errorStringGroupBox";
            this._errorStringGroupBox.Size = new System.Drawing.Size(368, 45);
            this._errorStringGroupBox.TabIndex = 1;
            this._errorStringGroupBox.TabStop = false;
            this._errorStringGroupBox.Text = "Error Message";
            //
            // _errorMessageTableLayoutPanel
            //
            this._errorMessageTableLayoutPanel.AutoSize = true;
            this._errorMessageTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._errorMessageTableLayoutPanel.ColumnCount = 2;
            this._errorMessageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._errorMessageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._errorMessageTableLayoutPanel.Controls.Add(this._errorStringTipPictureBox, 1, 0);
            this._errorMessageTableLayoutPanel.Controls.Add(this._errorStringTextBox, 0, 0);
            this._errorMessageTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._errorMessageTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this._errorMessageTableLayoutPanel.Name = "_errorMessageTableLayoutPanel";
            this._errorMessageTableLayoutPanel.RowCount = 1;
            this._errorMessageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._errorMessageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._errorMessageTableLayoutPanel.Size = new System.Drawing.Size(362, 26);
            this._errorMessageTableLayoutPanel.TabIndex = 0;
            //
            // _errorStringTipPictureBox
            //
            this._errorStringTipPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
            this._errorStringTipPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._errorStringTipPictureBox.Image = (System.Drawing.Image)resources.GetObject("_errorStringTipPictureBox.Image");
            this._errorStringTipPictureBox.Location = new System.Drawing.Point(343, 3);
            this._errorStringTipPictureBox.Name = "_errorStringTipPictureBox";
            this._errorStringTipPictureBox.Size = new System.Drawing.Size(16, 20);
            this._errorStringTipPictureBox.TabIndex = 14;
            this._errorStringTipPictureBox.TabStop = false;
            this._errorStringTipPictureBox.Click += new System.EventHandler(this.ErrorStringTip_Click);
            //
            // _errorStringTextBox
            //
            this._errorStringTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._errorStringTextBox.Location = new System.Drawing.Point(3, 3);
            this._errorStringTextBox.MaxLength = 0;
            this._errorStringTextBox.Name = "_errorStringTextBox";
            this._errorStringTextBox.Size = new System.Drawing.Size(334, 20);
            this._errorStringTextBox.TabIndex = 0;
            this._errorStringTextBox.TextChanged += new System.EventHandler(this.ErrorString_TextChanged);
            //
            // _tableLayoutPanel
            //
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._cancelButton, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._entrySettingsGroupBox, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._okButton, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._errorStringGroupBox, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(374, 276);
            this._tableLayoutPanel.TabIndex = 0;
            //
            // RespondentSpecifyListItemSettingsForm
            //
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 286);
            this.ControlBox = false;
            this.Controls.Add(this._tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RespondentSpecifyListItemSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Respondent Specify (\"Other Specify\") Settings";
            this._entrySettingsGroupBox.ResumeLayout(false);
            this._entrySettingsTableLayoutPanel.ResumeLayout(false);
            this._entrySettingsTableLayoutPanel.PerformLayout();
            this._errorStringGroupBox.ResumeLayout(false);
            this._errorStringGroupBox.PerformLayout();
            this._errorMessageTableLayoutPanel.ResumeLayout(false);
            this._errorMessageTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this._errorStringTipPictureBox).EndInit();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
