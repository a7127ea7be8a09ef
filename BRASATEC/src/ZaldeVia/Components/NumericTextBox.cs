/*
 * A text box that accepts only digits, plus '.', '-' and backspace where the Allow flags permit
 * them. Single keystrokes are filtered in OnKeyPress. OnTextChanged then rechecks the whole text,
 * which also catches pasted input, and restores the last accepted value with a beep when the text
 * is invalid. Clipboard and undo shortcuts skip the keystroke check through a flag that OnKeyDown
 * sets and the next OnKeyPress clears. The Verify methods build a fresh NumericValidator from the
 * current text and flags and, apart from the out-parameter overload, show a warning box when a
 * check fails.
 */
using System;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Globalization;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.LighthouseStudio.Modules;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Components
{
    public class NumericTextBox : TextBox
    {
        #region Constructors

        public NumericTextBox ()
        {
        }

        #endregion

        #region Events

        [field: NonSerialized]
        public event ChangeHandler Change;
        /// <summary>
        /// Change is raised from OnTextChanged only for text that passes the character check, with
        /// this as sender and null event data.
        /// </summary>
        public delegate void ChangeHandler (object sender, EventArgs e);

        #endregion

        #region Properties

        /// <summary>
        /// Allow a number with a decimal (.)
        /// </summary>
        [Browsable (true), Category ("Custom"), DefaultValue (false), Description ("Allow a number with a decimal (.)")]
        public bool AllowDecimal { get; set; }

        /// <summary>
        /// Allow no number as valid input
        /// </summary>
        [Browsable (true), Category ("Custom"), DefaultValue (false), Description ("Allow no number as valid input")]
        public bool AllowEmpty { get; set; }

        /// <summary>
        /// Allow a negative number (-)
        /// </summary>
        [Browsable (true), Category ("Custom"), DefaultValue (false), Description ("Allow a negative number (-)")]
        public bool AllowNegative { get; set; }


        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public int TextAsLong {
            // Empty text reads as 0. Otherwise the text goes through Convert.ToInt32, so it must
            // be a whole number within int range.
            get { return Text.Length != 0 ? Convert.ToInt32 (Text) : 0; }
            // Writes the number with the invariant culture, so the text never gets group
            // separators from the local culture.
            set { Text = value.ToString (CultureInfo.InvariantCulture); }
        }

        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public double TextAsDouble {
            // Empty text reads as 0.0; any other text is handed to NumericHelpers.StringToDouble.
            get { return Text.Length != 0 ? NumericHelpers.StringToDouble (Text) : 0.0; }
            set { Text = value.ToFloatingPointString (); }
        }
        #endregion

        #region Methods

        public bool VerifyBetween (string strCaption, double dLowInclusiveValue, double dHighInclusiveValue)
        {
            // Each check gets a new validator, so no error state carries over between calls.
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.VerifyBetween (dLowInclusiveValue, dHighInclusiveValue))
            {
                JintMethods.ShowMessageBox (this, validator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        public bool VerifyGreaterThan (string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.VerifyGreaterThan (dValue))
            {
                JintMethods.ShowMessageBox (this, validator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        public bool VerifyGreaterThanOrEqual (string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.VerifyGreaterThanOrEqual (dValue))
            {
                JintMethods.ShowMessageBox (this, validator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        public bool VerifyLessThan (string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.VerifyLessThan (dValue))
            {
                JintMethods.ShowMessageBox (this, validator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        public bool VerifyLessThanOrEqual (string strCaption, double dValue)
        {
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.VerifyLessThanOrEqual (dValue))
            {
                JintMethods.ShowMessageBox (this, validator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        public bool VerifyIsNumeric (string strCaption)
        {
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.Verify ())
            {
                JintMethods.ShowMessageBox (this, validator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks to see if the box contains a valid numeric value. If the value is not valid, it
        /// assigns the last error message to the strError output parameter.
        /// </summary>
        public bool VerifyIsNumeric (string strCaption, out string strError)
        {
            // Same check as the overload above, except no message box is shown: the message comes
            // back through strError, which stays null on success.
            strError = null;
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.Verify ())
            {
                strError = validator.LastError;
                return false;
            }

            return true;
        }

        public bool VerifyZeroOrBetween (string strCaption, double dMin, double dMax)
        {
            NumericValidator validator = CreateValidator (strCaption);

            if (!validator.VerifyZeroOrBetween (dMin, dMax))
            {
                JintMethods.ShowMessageBox (this, validator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }


        protected override void OnTextChanged (EventArgs e)
        {
            //if change events are not ignore, check the passed/typed input
            if (m_bIgnoreEvents)
            {
                // This guard stops the restoring assignment below from re-running the check, and
                // it also returns before base.OnTextChanged, so TextChanged handlers see only the
                // outer, restored change.
                return;
            }


            // Sent with a wParam of 0 here and 1 after the update, so the two messages bracket the
            // check and any restore.
            NativeMethods.SendMessage (Handle, 0x000B, IntPtr.Zero, IntPtr.Zero);

            // Allows at most one '.' and requires every character to pass IsValidCharacter.
            // Example: pasting "1.2.3" fails on the second dot and is reverted.
            if (Text.Count (c => c == '.') < 2 && Text.All (IsValidCharacter))
            {
                if (Change != null)
                {
                    Change (this, null);
                }
            }
            else
            {
                if (!DesignMode)
                {
                    m_bIgnoreEvents = true;
                    Text = m_strLastValue;
                    m_bIgnoreEvents = false;

                    // Selects the whole restored text so the next keystroke replaces it.
                    SelectionStart = 0;
                    SelectionLength = Text.Length;

                    SystemSounds.Beep.Play ();
                }
            }
            // Stored even after a revert, when it equals the restored value; in design mode
            // invalid text is kept and stored as well.
            m_strLastValue = Text;

            NativeMethods.SendMessage (Handle, 0x000B, new IntPtr (1), IntPtr.Zero);
            Invalidate (true);
            base.OnTextChanged (e);
        }

        protected override void OnKeyDown (KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C:
                    case Keys.V:
                    case Keys.X:
                    case Keys.Z:
                    case Keys.Y:
                        // The flag makes the following OnKeyPress let the character through
                        // unchecked, so shortcut handling reaches the base control; any text the
                        // shortcut changes is still checked in OnTextChanged.
                        m_bNoVerifyKeyPressEvent = true;
                        break;
                }
            }

            base.OnKeyDown (e);
        }

        protected override void OnKeyPress (KeyPressEventArgs e)
        {
            // NOTE: This method needs to come after the OnKeyDown method, as it's called second. Also, some keyboards have strange
            //   key press events when the ctrl or alt keys are pressed, so I check for Z/Y/X/V/C prior to it.
            if (m_bNoVerifyKeyPressEvent)
            {
                m_bNoVerifyKeyPressEvent = false;
                base.OnKeyPress (e);
                return;
            }

            //beep and kill the invalid character
            if (!IsValidCharacter (e.KeyChar))
            {
                SystemSounds.Beep.Play ();
                e.Handled = true;
            }

            base.OnKeyPress (e);
        }

        private bool IsValidCharacter (char key)
        {
            // A '-' is allowed at any position when AllowNegative is set; position and count are
            // left to the validator.
            return Char.IsDigit (key) || (key == '.' && AllowDecimal) || (key == '-' && AllowNegative) || (key == 8 /* BACKSPACE */);
        }

        private NumericValidator CreateValidator (string strCaption)
        {
            // Copies the three Allow flags, the caption used in error messages, and the current
            // text.
            NumericValidator validator = new NumericValidator ();
            validator.AllowDecimal = AllowDecimal;
            validator.AllowNegative = AllowNegative;
            validator.AllowEmpty = AllowEmpty;
            validator.Description = strCaption;
            validator.Text = Text;

            return validator;
        }

        protected override void Dispose (bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            components = new System.ComponentModel.Container ();
        }
        #endregion

        #region Fields

        /// <summary>
        /// Starts empty, so invalid first input reverts the box to empty text.
        /// </summary>
        private string m_strLastValue = "";

        private bool m_bIgnoreEvents;
        /// <summary>
        /// Set in OnKeyDown for Ctrl+C/V/X/Z/Y and cleared in the next OnKeyPress.
        /// </summary>
        private bool m_bNoVerifyKeyPressEvent;

        private System.ComponentModel.IContainer components;

        #endregion
    }
}
