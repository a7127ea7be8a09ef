/*
 * A single-line text box that only accepts names made of an ASCII letter followed by letters or
 * digits. Typed characters are filtered in KeyPress, judged by whether the caret is at position 0.
 * Pastes made with Ctrl+V or Shift+Insert are applied first, and the whole resulting text is then
 * checked and reverted if it fails. KeyDown always runs before KeyPress and sets or clears
 * noValidationCtrlIsDown, which decides whether the next KeyPress is swallowed. The Change event
 * follows TextChanged, except while a paste is being tested, and is then raised once after an
 * accepted paste.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class NameMaskEdit : UserControl
    {
        /// <summary>
        /// True while VerifyPastedString applies and tests a paste, so the TextChanged events that
        /// step causes do not raise Change.
        /// </summary>
        private bool internalTestPastedString;
        /// <summary>
        /// Set on any Ctrl key-down and cleared on any other key-down. The next KeyPress is
        /// swallowed and clears it, so Ctrl combinations do not insert their control characters.
        /// </summary>
        private bool noValidationCtrlIsDown;

        public delegate void ChangeHandler(object Sender, EventArgs e);


        [field: NonSerialized]
        public event ChangeHandler Change;

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue(0)]
        [Description("Maximum allowed characters (0 for no maximum)")]
        public int MaxLength
        {
            // 0 means no limit, which is how VerifyPastedString treats it. A positive value also
            // caps typed input through the inner TextBox.
            get { return txtText.MaxLength; }
            set { txtText.MaxLength = value; }
        }

        /// <summary>
        /// SelLength and SelStart are write-only pass-throughs to the inner TextBox selection.
        /// </summary>
        [Browsable(false)]
        public int SelLength
        {
            set { txtText.SelectionLength = value; }
        }

        [Browsable(false)]
        public int SelStart
        {
            set { txtText.SelectionStart = value; }
        }

        [Browsable(true)]
        [Category("Custom")]
        [DefaultValue("")]
        [Description("Starting text value")]
        public override string Text
        {
            get { return txtText.Text; }
            set { txtText.Text = value; }
        }

        public NameMaskEdit()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        private void txtText_TextChanged(object sender, EventArgs e)
        {
            if (!internalTestPastedString)
            {
                Change?.Invoke(this, null);
            }
        }

        private void txtText_KeyPress(object eventSender, KeyPressEventArgs eventArgs)
        {
            if (noValidationCtrlIsDown)//Sometimes this event is called when ctrlv is pressed
            {
                noValidationCtrlIsDown = false;
                eventArgs.Handled = true;
                return;
            }
            // Worked example: with the caret at 0, typing '7' (55) fails the first-character test,
            // beeps and is dropped. With "abc" and the caret at 3, the same '7' passes the
            // trailing test and is inserted.
            int KeyAscii = eventArgs.KeyChar;

            // For the first character you can only enter a-z, A-Z
            if (IsFirstCharacter())
            {
                if (!IsValidFirstCharacter(KeyAscii))
                {
                    System.Media.SystemSounds.Beep.Play();
                    KeyAscii = '\0';
                }
            }
            else
            {
                // For all other character postions you can use a-z,A-Z and numbers
                if (IsValidTrailingCharacter(KeyAscii) == false)
                {
                    System.Media.SystemSounds.Beep.Play();
                    KeyAscii = '\0';
                }
            }

            // Rejected keys have become '\0' and are marked handled, so the TextBox inserts
            // nothing.
            if (KeyAscii == '\0')
            {
                eventArgs.Handled = true;
            }

            eventArgs.KeyChar = Convert.ToChar(KeyAscii);
        }

        private bool IsFirstCharacter()
        {
            var bFirstChar = false;
            if (txtText.SelectionStart == 0) bFirstChar = true;
            return bFirstChar;
        }

        /// <summary>
        /// Accepts ASCII letters, backspace (8) and character 3, the control character that Ctrl+C
        /// produces, so these editing keys get through even at the first position.
        /// </summary>
        private bool IsValidFirstCharacter(int KeyAscii)
        {
            var isValidFirstChar = false;

            //Is A-Z?
            if (KeyAscii >= 65 && KeyAscii <= 90)
            {
                isValidFirstChar = true;
            }
            //Is a-z
            else if (KeyAscii >= 97 && KeyAscii <= 122)
            {
                isValidFirstChar = true;
            }
            //Is a BackSpace
            else if (KeyAscii == 8)
            {
                isValidFirstChar = true;
            }
            // Is a CTRL?
            else if (KeyAscii == 3)
            {
                isValidFirstChar = true;
            }

            return isValidFirstChar;
        }

        private bool IsValidTrailingCharacter(int KeyAscii)
        {
            var isValidTrailingChar = false;
            // A trailing position accepts everything the first position does, plus the digits 0 to
            // 9.
            if (IsValidFirstCharacter(KeyAscii))
            {
                isValidTrailingChar = true;
            }
            //Is 0-9
            else if (KeyAscii >= 48 && KeyAscii <= 57)
            {
                isValidTrailingChar = true;
            }

            return isValidTrailingChar;
        }

        private void VerifyPastedString(string pastedString)
        {
            internalTestPastedString = true;
            var oldString = txtText.Text;
            // The paste lands first and the whole resulting text is validated, so the check covers
            // where the clipboard text ends up, not only its own characters. Pasting "1a" into an
            // empty box gives "1a", and '1' fails as a first character, so the text is restored.
            // Pasting "1c" after "ab" gives "ab1c", which passes.
            txtText.Paste(pastedString);
            var cb = txtText.Text.ToCharArray();
            // A result longer than a positive MaxLength is rejected before any character is
            // examined.
            var isValid = MaxLength == 0 || cb.Length <= MaxLength;
            if (isValid)
            {
                for (var i = 0; i < cb.Length; i++)
                {
                    var KeyAscii = cb[i];
                    if (i == 0)
                    {
                        if (!IsValidFirstCharacter(KeyAscii))
                        {
                            isValid = false;
                            break;
                        }
                    }
                    else
                    {
                        // For all other character postions you can use a-z,A-Z and numbers
                        if (!IsValidTrailingCharacter(KeyAscii))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }

            if (!isValid)
            {
                System.Media.SystemSounds.Beep.Play();
                // The old text is restored while the flag is still set, so a rejected paste raises
                // no Change.
                txtText.Text = oldString;
                internalTestPastedString = false;
                return;
            }

            internalTestPastedString = false;
            // Change is raised once for the whole accepted paste, in place of the TextChanged
            // events that were suppressed during it.
            txtText_TextChanged(null, EventArgs.Empty);
        }

        private void txtText_KeyDown(object sender, KeyEventArgs e)
        {
            noValidationCtrlIsDown = false;
            // KeyData must equal Shift+Insert exactly, so this branch is skipped if Ctrl or Alt is
            // held as well.
            if (e.KeyData == (Keys.Shift | Keys.Insert))
            {
                // Shift+Insert pastes too, so it takes the same check as Ctrl+V.
                VerifyPastedString(Clipboard.GetText());
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            if (e.Control)
            {
                noValidationCtrlIsDown = true;
                // V, X, C and A are handled here with SuppressKeyPress, so no KeyPress follows and
                // the flag is cleared again. Any other Ctrl combination leaves the flag set, so
                // KeyPress swallows its character.
                if (e.KeyCode == Keys.V)
                {
                    var pastedString = Clipboard.GetText();
                    VerifyPastedString(pastedString);
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    noValidationCtrlIsDown = false;
                    return;
                }
                if (e.Control && e.KeyCode == Keys.X)
                {
                    // Cut changes the text through TextChanged, so it raises Change like any other
                    // edit.
                    txtText.Cut();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    noValidationCtrlIsDown = false;
                    return;
                }
                if (e.Control && e.KeyCode == Keys.C)
                {
                    txtText.Copy();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    noValidationCtrlIsDown = false;
                    return;
                }
                if (e.Control && e.KeyCode == Keys.A)
                {
                    txtText.SelectAll();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    noValidationCtrlIsDown = false;
                }
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;
        private TextBox txtText;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.txtText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtText
            // 
            this.txtText.AcceptsReturn = true;
            this.txtText.BackColor = System.Drawing.SystemColors.Window;
            this.txtText.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtText.Location = new System.Drawing.Point(0, 0);
            this.txtText.MaxLength = 0;
            this.txtText.Name = "txtText";
            this.txtText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtText.Size = new System.Drawing.Size(87, 20);
            this.txtText.TabIndex = 0;
            this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
            this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
            this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
            // 
            // NameMaskEdit
            // 
            this.Controls.Add(this.txtText);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "NameMaskEdit";
            this.Size = new System.Drawing.Size(87, 27);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
