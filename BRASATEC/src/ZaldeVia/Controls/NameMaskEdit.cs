/*
 * Wraps a text box so it only accepts name-like input: a letter first, then letters or digits.
 * Typed characters are checked in KeyPress according to the caret position. Ctrl+V and
 * Shift+Insert are handled in KeyDown by pasting, checking the whole resulting text, and reverting
 * it if the length or any character fails. Two flags link the handlers: one lets KeyPress drop the
 * character that follows a Ctrl combination KeyDown did not handle, and the other keeps Change
 * from firing while a paste is being tried.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using System.Drawing;

namespace BRASATEC.ZaldeVia.Controls
{
	public class NameMaskEdit : System.Windows.Forms.UserControl
	{
		public delegate void ChangeHandler(object Sender, EventArgs e);
		 /// <summary>
		 /// Raised on text changes, except for the trial text of a paste check. Handlers receive
		 /// null as e.
		 /// </summary>
		 [field: NonSerialized()] public event ChangeHandler Change;

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip ToolTipMain;
		internal System.Windows.Forms.TextBox txtText;

		public NameMaskEdit()
		{
			InitializeComponent();
		}

		[Description("Maximum allowed characters (0 for no maximum)"),
		Category("Custom"),
		DefaultValue(0),
		Browsable(true)]
		public int MaxLength
		{
			get
			{
				return txtText.MaxLength;
			}
			set
			{
				// 0 means no limit, and VerifyPastedString skips its length check in that case.
				txtText.MaxLength = value;
			}
		}

		[Browsable(false)]
		public int SelLength
		{
			set
			{
				// SelLength and SelStart are write-only. SelStart moves the caret, which decides
				// whether KeyPress applies the first-character rule.
				txtText.SelectionLength = value;
			}
		}

		[Browsable(false)]
		public int SelStart
		{
			set
			{
				txtText.SelectionStart = value;
			}
		}

        [Description("Starting text value"),
            Category("Custom"),
            DefaultValue(""),
            Browsable(true)]
        public override string Text
		{
			get { return txtText.Text; }
			set { txtText.Text = value; }
		}


		private void txtText_TextChanged(object sender, EventArgs e)
		{
			// Suppressed while VerifyPastedString tries a paste, so listeners never see text that
			// may be reverted.
			if (internalTestPastedString) return;
			Change?.Invoke(this, null);
		}


		private void txtText_KeyPress(System.Object eventSender, System.Windows.Forms.KeyPressEventArgs eventArgs)
		{
			// KeyDown sets this flag for Ctrl combinations it does not handle, such as Ctrl+Z. The
			// resulting character is dropped here without a beep, and the flag is cleared.
			if(noValidationCtrlIsDown)
            {
				noValidationCtrlIsDown = false;
				eventArgs.Handled = true;
				return;
            }

			int KeyAscii = (int)eventArgs.KeyChar;
            // The rule depends on the caret, not the text: any character typed at position 0 must
            // pass the first-character check, even in front of existing text. For example, '5'
            // typed into an empty box beeps and is dropped, but '5' typed after "a" is accepted.
            if (IsFirstCharacter())
            {
                if (!IsValidFirstCharacter(KeyAscii))
                {
                    SystemSounds.Beep.Play();
                    KeyAscii = 0;
                }
            }
            else
            {
                if (!IsValidTrailingCharacter(KeyAscii))
                {
                    SystemSounds.Beep.Play();
                    KeyAscii = 0;
                }
            }

			// Handled stops the text box from inserting the rejected character; KeyChar is also
			// set to NUL.
			if (KeyAscii == 0)
			{
				eventArgs.Handled = true;
			}
			eventArgs.KeyChar = Convert.ToChar(KeyAscii);

		}

		private bool IsFirstCharacter()
		{
			bool result = false;
			if (txtText.SelectionStart == 0)
			{
				result = true;
			}

			return result;
		}

		private bool IsValidFirstCharacter(int KeyAscii)
		{
			bool result = false;

			// upper case letter A->Z
			if ((KeyAscii >= 65) && (KeyAscii <= 90))
			{
				result = true;
			}

			// lower case letter a->z
			else if ((KeyAscii >= 97) && (KeyAscii <= 122))
			{
				result = true;
			}

			// allow backspace - plays all kind of havoc w/o
			else if (KeyAscii == 8)
			{
				result = true;
			}

			// allow control-C - plays all kind of havoc w/o
			else if (KeyAscii == 3)
			{
				result = true;
			}

            return result;

		}



		private bool IsValidTrailingCharacter(int KeyAscii)
		{
			bool result = false;

			// first character is always valid
			if (IsValidFirstCharacter(KeyAscii))
			{
				result = true;
			}


			// numeral 0->9
			else if ((KeyAscii >= 48) && (KeyAscii <= 57))
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// KeyDown sets this for any Ctrl key-down it does not consume, and the next KeyPress
		/// clears it.
		/// </summary>
		bool noValidationCtrlIsDown = false;
		/// <summary>
		/// True while VerifyPastedString changes the text, so TextChanged does not raise Change.
		/// </summary>
		bool internalTestPastedString = false;

		private void VerifyPastedString(string pastedString)
		{
			internalTestPastedString = true;
			string oldString = txtText.Text;

			// The paste lands at the current selection, and the whole resulting text is checked,
			// not just the pasted part.
			txtText.Paste(pastedString);
			char[] pastedChars = txtText.Text.ToCharArray();

			bool passed = true;
            if (MaxLength != 0)
            {
				if (pastedChars.Length > MaxLength)
                {
					passed = false;
                }
            }

			if(passed)
            {
				// For example, text "ab" plus "1c" pasted at the end gives "ab1c", which passes.
				// Pasting "-" anywhere, or a digit at the front, fails and the old text is put
				// back.
				for(int i=0; i<pastedChars.Length; i++)
                {
					int ch = pastedChars[i];

					if (i == 0)
					{ // first char check
						if (!IsValidFirstCharacter(ch))
						{
							passed = false;
							break;
						}
					}
					else
					{ // all other chars
						if(!IsValidTrailingCharacter(ch))
						{
							passed = false;
							break;
                        }
                    }
                }

            }

			if(!passed)
            {
				SystemSounds.Beep.Play();
				// The restore runs while the flag is still set, so a rejected paste raises no
				// Change at all.
				txtText.Text = oldString;
            }
			else
            {
				// The flag is cleared first so the forwarded call is not filtered out. A passing
				// paste raises Change once, even when an empty clipboard left valid text
				// unchanged.
				internalTestPastedString = false;
				txtText_TextChanged(null, EventArgs.Empty);
			}

			internalTestPastedString = false;
		}

		private void txtText_KeyDown( object sender, KeyEventArgs e )
        {
            // Cleared on every key-down so a flag left by an earlier Ctrl combination cannot
            // swallow an ordinary key.
            noValidationCtrlIsDown = false;
            if (e.KeyData == (Keys.Shift | Keys.Insert))
            {
                // Shift+Insert pastes too, so it takes the same check as ctrl-V.
                VerifyPastedString(System.Windows.Forms.Clipboard.GetText());
                e.Handled = true;
                // SuppressKeyPress keeps KeyPress from also running for this key.
                e.SuppressKeyPress = true;
                return;
            }
            if(e.Control)
            {
				// Set before the branches. V, X, C and A clear it again because their KeyPress is
				// suppressed, while any other Ctrl key leaves it set for KeyPress to drop.
				noValidationCtrlIsDown = true;

                if (e.KeyCode == Keys.V)
                {
					// ctrl-V
					string pastedString = System.Windows.Forms.Clipboard.GetText();
					VerifyPastedString(pastedString);

					e.Handled = true;
					e.SuppressKeyPress = true;
					noValidationCtrlIsDown = false;
				}
				else if (e.Control && e.KeyCode == Keys.X)
				{
					txtText.Cut();
					e.Handled = true;
					e.SuppressKeyPress = true;
					noValidationCtrlIsDown = false;
				}
				else if ( e.Control && e.KeyCode == Keys.C )
				{
					txtText.Copy();
					e.Handled = true;
					e.SuppressKeyPress = true;
					noValidationCtrlIsDown = false;
				}
				else if ( e.Control && e.KeyCode == Keys.A )
				{
					// Select all in the textbox!
					txtText.SelectAll();
					e.Handled = true;
					e.SuppressKeyPress = true;
					noValidationCtrlIsDown = false;
				}
            }
        }

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// In the layout, the text box fills the control and starts with MaxLength 0, meaning no
		/// limit.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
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
			this.txtText.BackColor = SystemColors.Window;
			this.txtText.Cursor = Cursors.IBeam;
			this.txtText.Dock = DockStyle.Fill;
			this.txtText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtText.ForeColor = SystemColors.WindowText;
			this.txtText.Location = new Point(0, 0);
			this.txtText.MaxLength = 0;
			this.txtText.Name = "txtText";
			this.txtText.RightToLeft = RightToLeft.No;
			this.txtText.Size = new Size(87, 20);
			this.txtText.TabIndex = 0;
			this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
			this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
			this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
			//
			// NameMaskEdit
			//
			this.Controls.Add(this.txtText);
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "NameMaskEdit";
			this.Size = new Size(87, 27);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

}
}
