/*
 * Keeps a fixed leading prefix, drawn in PrefixColor, in front of editable text in a single-line
 * RichTextBox. The Text property hides the prefix, so callers read and write only the body. Key
 * handlers apply each Delete, Backspace or typed character to a copy of the box text and drop the
 * key if the result would no longer start with Prefix. OnTextChanged recolors the prefix and body.
 * While it moves the selection, m_bIgnoreEvents is set so that OnSelectionChanged does not push
 * those moves out of the prefix.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Components
{
	public class FixedPrefixTextBox : RichTextBox
	{
		public String Prefix
		{
			set
			{
				// The body text is kept and only the leading prefix in the box text is replaced.
				String body = base.Text.StartsWith(m_strPrefix) ? base.Text.Substring(m_strPrefix.Length) : base.Text;
				m_strPrefix = value;
				base.Text = m_strPrefix + body;
			}
			get { return m_strPrefix; }
		}

		private String m_strPrefix = "";

		public Color PrefixColor
		{
			set; get;
		}

		public override string Text
		{
			get
			{
				// The box text begins with the prefix. For example, with Prefix "Prefix_" and box
				// text "Prefix_abc", this returns "abc". While Prefix replaces it, the whole box text is
				// returned.
				return base.Text.StartsWith(Prefix) ? base.Text.Substring(Prefix.Length) : base.Text;
			}
			set
			{
				// Runs OnTextChanged directly so the new text is recolored.
				base.Text = Prefix + value;
				OnTextChanged(EventArgs.Empty);
			}
		}

		private bool m_bIgnoreEvents;

		public FixedPrefixTextBox()
		{
			Prefix = "Prefix_";
			PrefixColor = SystemColors.GrayText;
			Size = new Size(200, 20);
			Multiline = false;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			String t_text = base.Text;
			Int32 t_start = SelectionStart;

			m_bIgnoreEvents = true;

			// Control characters such as Backspace are not inserted into the trial text. For
			// example, with Prefix "Prefix_" and the caret at 3, typing "x" gives "Prexfix_…",
			// which fails the check, so the key is dropped.
			if(!Char.IsControl(e.KeyChar))
				t_text = t_text.Insert(t_start, e.KeyChar.ToString());

			if(!t_text.StartsWith(Prefix))
				e.Handled = true;

			m_bIgnoreEvents = false;

			base.OnKeyPress(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			String t_text = base.Text;
			Int32 t_start = SelectionStart;

			m_bIgnoreEvents = true;

			// With no selection, Delete removes the character at the caret and Backspace removes
			// the one before it. With the caret at 7 behind "Prefix_", Backspace would remove the
			// "_" and is suppressed.
			if(e.KeyCode == Keys.Delete)
			{
				if(t_start < t_text.Length)
				{
					if(SelectionLength > 0)
						t_text = t_text.Remove(t_start, SelectionLength); 
					else
						t_text = t_text.Remove(t_start, 1);
				}
			}
			else if(e.KeyCode == Keys.Back)
			{
				if(t_start > 0)
				{
					if(SelectionLength > 0)
						t_text = t_text.Remove(t_start, SelectionLength); 
					else
						t_text = t_text.Remove(t_start - 1, 1);
				}
			}
				
			if(!t_text.StartsWith(Prefix))
				e.SuppressKeyPress = true;
			
			// Ctrl+V pastes only in the plain text format and marks the key handled, so formatted
			// clipboard content is not inserted.
			if(e.Control && e.KeyCode == Keys.V)
			{
				Paste(DataFormats.GetFormat("Text"));
				e.Handled = true;
			}

		
			m_bIgnoreEvents = false;

			base.OnKeyDown(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			m_bIgnoreEvents = true;

			// Redraw is off while the selection is moved around to apply colors, then the user's
			// selection is restored and the control is repainted.
			NativeMethods.SendMessage(this.Handle, NativeMethods.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

			int p_start = SelectionStart;
			int p_length = SelectionLength;

			SelectionStart = 0;
			SelectionLength = Prefix.Length;
			SelectionColor = PrefixColor;
			SelectionStart = Prefix.Length;
			// Text here is the body without the prefix, so this range covers exactly the
			// characters after the prefix.
			SelectionLength = Text.Length;
			SelectionColor = ForeColor;

			SelectionStart = p_start;
			SelectionLength = p_length;

			NativeMethods.SendMessage(this.Handle, NativeMethods.WM_SETREDRAW, (IntPtr)(1), IntPtr.Zero);
			Invalidate(true);

			m_bIgnoreEvents = false;

			base.OnTextChanged(e);
		}


		protected override void OnSelectionChanged(EventArgs e)
		{
			if(m_bIgnoreEvents)
			{
				base.OnSelectionChanged(e);
				return;
			}

			int t_start = this.SelectionStart;
			
			// A caret placed inside the prefix is moved to just after it. For example, with
			// "Prefix_" a click at 2 moves the caret to 7. That move raises this handler again,
			// which then reaches the base handler.
			if(t_start < Prefix.Length)
				this.SelectionStart = Prefix.Length;
			else
				base.OnSelectionChanged(e);
		}
	}
}
