/*
 * Wraps a text box that accepts only names starting with a letter and continuing with letters or
 * digits. Typed characters are checked in KeyPress against the caret position. Ctrl+V is
 * intercepted in KeyDown: the text is pasted, the whole result is checked, and it is reverted with
 * a beep on failure. _isControlKeyCombo carries other Ctrl presses from KeyDown to KeyPress so
 * their characters are swallowed, and _isPasting mutes TextChanged during a paste.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public partial class VariableNameTextBox : UserControl
{
	/// <summary>
	/// Hides the inherited TextChanged and is raised with null event args, so only handlers added
	/// through this type receive it.
	/// </summary>
	public event EventHandler? TextChanged;
	private bool _isControlKeyCombo;
	private bool _isPasting;

	public VariableNameTextBox()
	{
		InitializeComponent();
	}

	[Browsable(true)]
	[Category("Custom")]
	[DefaultValue("")]
	[Description("Starting text value")]
	public override string? Text
	{
		// Setting Text writes the inner box directly and skips the character checks.
		get => _textBox.Text;
		set => _textBox.Text = value;
	}

	[Browsable(true)]
	[Category("Custom")]
	[DefaultValue(0)]
	[Description("Maximum allowed characters (0 for no maximum)")]
	public int MaxLength
	{
		get => _textBox.MaxLength;
		set => _textBox.MaxLength = value;
	}

	[Browsable(false)]
	public int SelectionLength
	{
		get => _textBox.SelectionLength;
		set => _textBox.SelectionLength = value;
	}

	[Browsable(false)]
	public int SelectionStart
	{
		get => _textBox.SelectionStart;
		set => _textBox.SelectionStart = value;
	}

	private void TextBox_TextChanged(object? a, EventArgs e)
	{
		if (_isPasting == false)
			TextChanged?.Invoke(this, null);
	}

	private void TextBox_KeyDown(object? a, KeyEventArgs e)
	{
		void VerifyPastedString(string pastedString)
		{
			_isPasting = true;
			var oldText = _textBox.Text;
			_textBox.Paste(pastedString);
			var newText = _textBox.Text.ToCharArray();

			// A MaxLength of 0 means no limit; with MaxLength 8, a paste that makes the text 9
			// characters long is rejected.
			var allowPaste = MaxLength == 0 || !(newText.Length > MaxLength);
			if (allowPaste)
			{
				for (var i = 0; i < newText.Length; i++)
				{
					if (i == 0)
					{
						if (!IsValidFirstCharacter(newText[i]))
						{
							allowPaste = false;
							break;
						}
					}
					else if (!IsValidTrailingCharacter(newText[i]))
					{
						allowPaste = false;
						break;
					}
				}
			}

			if (!allowPaste)
			{
				System.Media.SystemSounds.Beep.Play();
				// Restored while _isPasting is still true, so the revert raises no TextChanged.
				_textBox.Text = oldText;
				_isPasting = false;
			}
			else
			{
				_isPasting = false;
				TextBox_TextChanged(null, EventArgs.Empty);
			}
		}

		// Any Ctrl press other than V, X, C or A leaves the flag set, so the character from the
		// next KeyPress is discarded.
		_isControlKeyCombo = e.Control;
		if (e.Control)
		{
			_isControlKeyCombo = true;
			if (e.KeyCode == Keys.V)
			{
				var textToPaste = Clipboard.GetText();
				VerifyPastedString(textToPaste);
				e.Handled = true;
				e.SuppressKeyPress = true;
				_isControlKeyCombo = false;
				return;
			}

			if (e.Control && e.KeyCode == Keys.X)
			{
				_textBox.Cut();
				e.Handled = true;
				e.SuppressKeyPress = true;
				_isControlKeyCombo = false;
				return;
			}

			if (e.Control && e.KeyCode == Keys.C)
			{
				_textBox.Copy();
				e.Handled = true;
				e.SuppressKeyPress = true;
				_isControlKeyCombo = false;
				return;
			}

			if (e.Control && e.KeyCode == Keys.A)
			{
				_textBox.SelectAll();
				e.Handled = true;
				e.SuppressKeyPress = true;
				_isControlKeyCombo = false;
				return;
			}
		}
	}

	private void TextBox_KeyPress(object? a, KeyPressEventArgs e)
	{
		bool IsFirstCharacter()
		{
			var firstCharacter = false;
			if (_textBox.SelectionStart == 0)
				firstCharacter = true;

			return firstCharacter;
		}

		if (_isControlKeyCombo)
		{
			_isControlKeyCombo = false;
			e.Handled = true;
			return;
		}

		var keyAscii = e.KeyChar;

		// Position is judged by the caret, so a character typed at the start of "a1" must be a
		// letter.
		if (IsFirstCharacter())
		{
			if (!IsValidFirstCharacter(keyAscii))
			{
				System.Media.SystemSounds.Beep.Play();
				e.Handled = true;
				return;
			}
		}
		else
		{
			if (!IsValidTrailingCharacter(keyAscii))
			{
				System.Media.SystemSounds.Beep.Play();
				e.Handled = true;
				return;
			}
		}
	}

	private bool IsValidFirstCharacter(char keyAscii)
	{
		if (keyAscii == 8 || keyAscii == 3) // allow backspace, ctrl+c
			return true;

		return char.IsLetter(keyAscii);
	}

	private bool IsValidTrailingCharacter(char keyAscii)
	{
		if (keyAscii == 8 || keyAscii == 3) // allow backspace, ctrl+c
			return true;

		return char.IsLetterOrDigit(keyAscii);
	}
}
