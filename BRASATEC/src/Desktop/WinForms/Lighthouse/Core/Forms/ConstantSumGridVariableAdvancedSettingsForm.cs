/*
 * Dialog for editing a constant-sum grid variable's lower and upper tolerance around the total and
 * its optional input box width. Initialize loads the incoming values and their multi-edit statuses
 * into the public properties and the three script text boxes, then clears the dirty flags. Each
 * box's Change event marks its field dirty. OK runs Verify and then Save, which copies back only
 * the dirty fields and marks them Modified, so the caller reads the properties after an OK result.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class ConstantSumGridVariableAdvancedSettingsForm : Form
    {
        private ILighthouseProject _lighthouseProject;
        private bool _allowDecimals;
        /// <summary>
        /// When true, Verify checks only the fields the user changed, letting untouched fields pass
        /// without validation.
        /// </summary>
        private bool _multiEdit;

        /// <summary>
        /// Set by the Change handlers and cleared at the end of Initialize. They choose which
        /// fields Verify checks in multi-edit mode and which values Save copies.
        /// </summary>
        private bool _errorUnderDirty;
        private bool _errorOverDirty;
        private bool _inputBoxWidthDirty;

        public ConstantSumGridVariableAdvancedSettingsForm()
        {
            InitializeComponent();
            // Defaults give the properties usable values even if Initialize is never called.
            ErrorUnder = "0";
            ErrorOver = "0";
            InputBoxWidth = string.Empty;
        }

        public void Initialize(
            ILighthouseProject lighthouseProject, bool allowDecimals, bool multiEdit,
            string errorUnder, MultiEditValueStatus errorUnderMEVStatus,
            string errorOver, MultiEditValueStatus errorOverMEVStatus,
            string inputBoxWidth, MultiEditValueStatus inputBoxWidthMEVStatus)
        {
            _lighthouseProject = lighthouseProject;
            _allowDecimals = allowDecimals;
            _multiEdit = multiEdit;
            ErrorUnder = errorUnder;
            ErrorUnderMEVStatus = errorUnderMEVStatus;
            ErrorOver = errorOver;
            ErrorOverMEVStatus = errorOverMEVStatus;
            InputBoxWidth = inputBoxWidth;
            InputBoxWidthMEVStatus = inputBoxWidthMEVStatus;

            // Initialize text boxes
            _lowerLimitScriptTextBox.Initialize(_lighthouseProject, false, false, false, false, false);
            // An Undefined status shows an empty box instead of the passed value. The same rule is
            // applied to all three boxes.
            if (ErrorUnderMEVStatus == MultiEditValueStatus.Undefined)
                _lowerLimitScriptTextBox.Text = string.Empty;
            else
                _lowerLimitScriptTextBox.Text = ErrorUnder;

            _upperLimitScriptTextBox.Initialize(_lighthouseProject, false, false, false, false, false);
            if (ErrorOverMEVStatus == MultiEditValueStatus.Undefined)
                _upperLimitScriptTextBox.Text = string.Empty;
            else
                _upperLimitScriptTextBox.Text = ErrorOver;

            _inputBoxWidthScriptTextBox.Initialize(_lighthouseProject, false, false, false, false, false);
            // Only the width may be left blank; the two limit boxes keep the designer's AllowEmpty
            // false.
            _inputBoxWidthScriptTextBox.AllowEmpty = true;
            if (InputBoxWidthMEVStatus == MultiEditValueStatus.Undefined)
                _inputBoxWidthScriptTextBox.Text = string.Empty;
            else
                _inputBoxWidthScriptTextBox.Text = InputBoxWidth;


            // Cleared after the Text assignments above, so any Change raised while loading values
            // does not count as a user edit.
            _errorOverDirty = false;
            _errorUnderDirty = false;
            _inputBoxWidthDirty = false;

        }

        public string ErrorUnder { get; private set; }
        public MultiEditValueStatus ErrorUnderMEVStatus { get; private set; }
        public string ErrorOver { get; private set; }
        public MultiEditValueStatus ErrorOverMEVStatus { get; private set; }
        public string InputBoxWidth { get; private set; }
        public MultiEditValueStatus InputBoxWidthMEVStatus { get; private set; }
        private void ConstantSumGridVariableAdvancedSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("constant-sum-question-settings");
            hlpevent.Handled = true;
        }

        private void LowerLimitScriptTextBox_Change(object sender, EventArgs e)
        {
            _errorUnderDirty = true;
        }

        private void UpperLimitScriptTextBox_Change(object sender, EventArgs e)
        {
            _errorOverDirty = true;
        }

        private void InputBoxWidthScriptTextBox_Change(object sender, EventArgs e)
        {
            _inputBoxWidthDirty = true;
        }

        /// <summary>
        /// A failed Verify leaves the dialog open with focus on the offending box. Save runs before
        /// DialogResult is set, so the properties are updated by the time the caller sees OK.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Save is skipped, so the properties keep the values passed to Initialize.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Checks run in order: lower limit, upper limit, width; the first failure stops the check.
        /// The limits must be at least 0 and accept decimals only when _allowDecimals is set, while
        /// the width must be greater than 0.
        /// </summary>
        private bool Verify()
        {
            if (!_multiEdit || _errorUnderDirty)
            {
                _lowerLimitScriptTextBox.AllowDecimal = _allowDecimals;
                if (!_lowerLimitScriptTextBox.VerifyGreaterThanOrEqual(_lowerLimitLabel.Text, 0))
                {
                    _lowerLimitScriptTextBox.Focus();
                    return false;
                }
            }

            if (!_multiEdit || _errorOverDirty)
            {
                _upperLimitScriptTextBox.AllowDecimal = _allowDecimals;
                if (!_upperLimitScriptTextBox.VerifyGreaterThanOrEqual(_upperLimitLabel.Text, 0))
                {
                    _upperLimitScriptTextBox.Focus();
                    return false;
                }
            }
            if (!_multiEdit || _inputBoxWidthDirty)
            {
                if (!_inputBoxWidthScriptTextBox.VerifyGreaterThan(_inputBoxWidthLabel.Text, 0))
                {
                    _inputBoxWidthScriptTextBox.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Example: if only the upper box was edited, from "0" to "5", then ErrorOver becomes "5"
        /// with status Modified. ErrorUnder and InputBoxWidth keep their Initialize values and
        /// statuses, even outside multi-edit.
        /// </summary>
        private void Save()
        {
            if (_errorUnderDirty)
            {
                ErrorUnderMEVStatus = MultiEditValueStatus.Modified;
                ErrorUnder = _lowerLimitScriptTextBox.Text;
            }

            if (_errorOverDirty)
            {
                ErrorOverMEVStatus = MultiEditValueStatus.Modified;
                ErrorOver = _upperLimitScriptTextBox.Text;
            }

            if (_inputBoxWidthDirty)
            {
                InputBoxWidthMEVStatus = MultiEditValueStatus.Modified;
                InputBoxWidth = _inputBoxWidthScriptTextBox.Text;
            }
        }
    }
}
