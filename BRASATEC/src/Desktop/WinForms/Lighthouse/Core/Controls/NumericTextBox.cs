/*
 * A WinForms text box that limits its text to digits, an optional '.' and '-', and backspace, and
 * checks the value against numeric limits. Typed characters are filtered in OnKeyPress through
 * IsValidCharacter, except the keypress that follows a Ctrl+C/V/X/Y/Z shortcut, which OnKeyDown
 * marks to skip. OnTextChanged then rechecks the whole text and, on failure, restores
 * m_strLastValue and beeps, so pasted or assigned text is covered as well. Each Verify method
 * builds a NumericValidator from the current text and flags and either shows its error through an
 * IDialogService or returns it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls { 

    /// <summary>
    /// Text box that accepts numeric input only and adds numeric verifications.
    /// </summary>
    [Obsolete("Use common version")]
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Change is raised from OnTextChanged only for text that passes the character check, and
        /// always with null EventArgs.
        /// </summary>
        public delegate void ChangeHandler(object sender, EventArgs e); 
        [field: NonSerialized]
        public event ChangeHandler? Change;

        /// <summary>
        /// Set while OnTextChanged restores the previous text, so the nested TextChanged returns at
        /// once instead of rechecking and raising events.
        /// </summary>
        private bool m_bIgnoreEvents = false;
        /// <summary>
        /// Last text that was accepted, or restored, by OnTextChanged; it is the rollback target
        /// when new text fails the check.
        /// </summary>
        private string m_strLastValue = "";
        /// <summary>
        /// Ctrl shortcuts produce control characters such as 3 for Ctrl+C, which IsValidCharacter
        /// rejects, so this flag lets the next KeyPress through unfiltered.
        /// </summary>
        private bool m_bNoVerifyKeyPressEvent = false;
        private IContainer? components;

        public NumericTextBox()
        {
            // Paints through an off-screen buffer; OnTextChanged invalidates the control and its
            // children on every change.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region Properties

        [Browsable(true), Category("Custom")]
        [DefaultValue(false)]
        [Description("Allow a number with a decimal (.)")]
        public bool AllowDecimal { get; set; }

        [Browsable(true), Category("Custom")]
        [DefaultValue(false)]
        [Description("Allow no number as valid input")]
        public bool AllowEmpty { get; set; }

        [Browsable(true), Category("Custom")]
        [DefaultValue(false)]
        [Description("Allow a negative number (-)")]
        public bool AllowNegative { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TextAsLong
        {
            get
            {
                // Empty text reads as 0. Convert.ToInt32 uses the current culture and throws for
                // text such as "1.5" or a lone "-", and for values outside the int range.
                return Text.Length == 0 ? 0 : Convert.ToInt32(Text);
            }
            set
            {
                // The invariant culture keeps the minus sign as '-', matching IsValidCharacter.
                // The assignment passes through OnTextChanged, so -5 is rolled back outside design
                // mode when AllowNegative is false.
                this.Text = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double TextAsDouble
        {
            get
            {
                // Empty text reads as 0, as in TextAsLong.
                return Text.Length == 0 ? 0 : NumericHelpers.StringToDouble(Text, false);
            }
            set
            {
                // Like the TextAsLong setter, this goes through OnTextChanged, so any character it
                // writes that the flags do not allow causes a rollback.
                this.Text = value.ToFriendlyString(10, null);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each dialog-based check builds a fresh validator from the text as it is at call time,
        /// presents LastError under a fixed caption on failure, and returns false. The text is left
        /// unchanged.
        /// </summary>
        public bool VerifyBetween(IDialogService dialogService, string strCaption, double dLowInclusiveValue, double dHighInclusiveValue)
        {
            NumericValidator validator = CreateValidator(strCaption);

            if (!validator.VerifyBetween(dLowInclusiveValue, dHighInclusiveValue))
            {
                dialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }
            return true;
        }

        public bool VerifyGreaterThan(IDialogService dialogService, string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator(strCaption);

            if (!validator.VerifyGreaterThan(dValue))
            {
                dialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }
            return true;
        }

        public bool VerifyGreaterThanOrEqual(IDialogService dialogService, string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator(strCaption);

            if (!validator.VerifyGreaterThanOrEqual(dValue))
            {
                dialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }
            return true;
        }

        public bool VerifyLessThan(IDialogService dialogService, string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator(strCaption);

            if (!validator.VerifyLessThan(dValue))
            {
                dialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }
            return true;
        }

        public bool VerifyLessThanOrEqual(IDialogService dialogService, string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator(strCaption);

            if (!validator.VerifyLessThanOrEqual(dValue))
            {
                dialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }
            return true;
        }

        public bool VerifyIsNumeric(IDialogService dialogService, string strCaption)
        {
            NumericValidator validator = CreateValidator(strCaption);
            if (!validator.Verify())
            {
                dialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the error instead of showing it. strError stays null on success.
        /// </summary>
        public bool VerifyIsNumeric(string strCaption, out string? strError)
        {
            strError = null;
            NumericValidator validator = CreateValidator(strCaption);
            if (!validator.Verify())
            {
                strError = validator.LastError;
                return false;
            }
            return true;
        }

        public bool VerifyZeroOrBetween(IDialogService dialogService, string strCaption, double dMin, double dMax)
        {
            NumericValidator validator = CreateValidator(strCaption);

            if (!validator.VerifyZeroOrBetween(dMin, dMax))
            {
                dialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }
            return true;
        }

        #endregion

        #region Control Overrides

        protected override void OnTextChanged(EventArgs e)
        {
            if (m_bIgnoreEvents)
            {
                return;
            }

            // Accepts text with at most one '.' whose every character is allowed. "1.2.3" has two
            // dots and is rejected. Empty text passes, so clearing the box raises Change.
            if (Text.Count(c => c == '.') < 2 && Text.All(IsValidCharacter))
            {
                Change?.Invoke(this, null);
            }
            else if (!DesignMode)
            {
                // The flag stops this assignment from re-entering the check. Selecting the
                // restored text and beeping signals the rejected edit.
                m_bIgnoreEvents = true;
                Text = m_strLastValue;
                m_bIgnoreEvents = false;
                SelectionStart = 0;
                SelectionLength = Text.Length;
                SystemSounds.Beep.Play();
            }

            // After a rollback this stores the restored text. In design mode, rejected text is
            // kept and becomes the last value.
            m_strLastValue = Text;
            Invalidate(true);
            // Reached for rejected text as well. The nested change from the restore returned
            // early, so TextChanged fires once for the whole edit.
            base.OnTextChanged(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Marks only these five shortcuts. Other Ctrl keys still have their characters
            // filtered.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C:
                    case Keys.V:
                    case Keys.X:
                    case Keys.Y:
                    case Keys.Z:
                        m_bNoVerifyKeyPressEvent = true;
                        break;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The flag covers just the one keypress that follows the shortcut.
            if (m_bNoVerifyKeyPressEvent)
            {
                m_bNoVerifyKeyPressEvent = false;
            }
            else if (!IsValidCharacter(e.KeyChar))
            {
                // Setting Handled discards the character before the base class inserts it.
                SystemSounds.Beep.Play();
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// OnTextChanged also applies this check to every character. (char)Keys.Back is 8, the
        /// backspace character, so deleting by keypress is allowed.
        /// </summary>
        private bool IsValidCharacter(char key)
        {
            if (Char.IsDigit(key) 
                || (key == '.' && AllowDecimal) 
                || (key == '-' && AllowNegative) 
                || key == (char) Keys.Back)
            {
                return true;
            }
            return false;
        }

        private NumericValidator CreateValidator(string strCaption)
        {
            // Copies the current flags and text into the validator and passes the caption as
            // Description.
            return new NumericValidator { AllowDecimal = AllowDecimal, AllowNegative = AllowNegative, AllowEmpty = AllowEmpty, Description = strCaption, Text = Text };
        }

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
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
