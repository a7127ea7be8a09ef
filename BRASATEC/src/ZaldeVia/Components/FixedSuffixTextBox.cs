/*
 * Mirrors the prefix box for a trailing suffix: a single-line RichTextBox whose end always carries
 * Suffix, drawn in SuffixColor, while Text exposes only what comes before it. Typing and Delete or
 * Backspace are simulated on a copy of the box text and refused if the result would no longer end
 * with Suffix. Clicks and selection changes that reach into the suffix put the caret back at its
 * start. m_bIgnoreEvents stops OnTextChanged from running while the text is replaced and stops the
 * selection clamping while colors are applied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Components
{
	public class FixedSuffixTextBox : RichTextBox
	{
		public String Suffix
		{
			get
			{
				return m_strSuffix;
			}
			set
			{
				m_bIgnoreEvents = true;
				// Text is read before m_strSuffix changes, so the old suffix is the one stripped.
				// For example, "abc_Suffix" with a new Suffix "_kg" becomes "abc_kg".
				base.Text = Text + value;
				m_strSuffix = value;
				m_bIgnoreEvents = false;
				// The TextChanged raised by the assignment was skipped under the flag, so the
				// recoloring runs here with the new suffix.
				OnTextChanged(EventArgs.Empty);
			}
		}

		public Color SuffixColor
		{
			set; get;
		}

		public override string Text
		{
			get
			{
				// Drops the last Suffix.Length characters of the box text. For example,
				// "abc_Suffix" returns "abc".
				return base.Text.Substring(0, base.Text.Length - Suffix.Length);
			}
			set
			{
				base.Text = value + Suffix;
				OnTextChanged(EventArgs.Empty);
			}
		}

		private string m_strSuffix = "";
		private bool m_bIgnoreEvents;

		public FixedSuffixTextBox()
		{
			Suffix = "_Suffix";
			SuffixColor = SystemColors.GrayText;
			Size = new Size(200, 20);
			Multiline = false;
		}

		protected override void OnClick(EventArgs e)
		{
			if(m_bIgnoreEvents)
			{
				base.OnClick(e);
				return;
			}

			int p_start = SelectionStart + SelectionLength;
			int p_textlen = base.Text.Length;
			// If the click leaves the selection ending inside the suffix, the caret goes to where
			// the suffix starts. For example, in "abc_Suffix" (length 10, suffix 7) a click at 5
			// moves the caret to 3.
			if( p_start > (p_textlen - Suffix.Length))
			{
				SelectionStart = p_textlen - Suffix.Length;
				SelectionLength = 0;
			}
			else
				base.OnClick(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			String t_text = base.Text;
			Int32 t_start = SelectionStart;

			m_bIgnoreEvents = true;

			if(!Char.IsControl(e.KeyChar))
				t_text = t_text.Insert(t_start, e.KeyChar.ToString());

			// A character typed inside or after the suffix breaks EndsWith, so the key is dropped.
			if(!t_text.EndsWith(Suffix))
				e.Handled = true;

			m_bIgnoreEvents = false;
			
			base.OnKeyPress(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			String t_text = base.Text;
			Int32 t_start = SelectionStart;

			m_bIgnoreEvents = true;

			if(e.KeyCode == Keys.Delete)
			{
				if(SelectionLength > 0)
					t_text = t_text.Remove(t_start, SelectionLength); 
				else
					t_text = t_text.Remove(t_start, 1);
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

			// Delete at the boundary would remove the suffix's first character, so it is
			// suppressed.
			if(!t_text.EndsWith(Suffix))
				e.SuppressKeyPress = true;

			m_bIgnoreEvents = false;

			base.OnKeyDown(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// Nested calls made while the text or colors are being changed, and any call in the
			// designer, do nothing.
			if(m_bIgnoreEvents)
				return;

			if(DesignMode)
				return;
					
			m_bIgnoreEvents = true;

			NativeMethods.SendMessage(this.Handle, NativeMethods.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

			int p_start = SelectionStart;
			int p_length = SelectionLength;

			// Colors the suffix first, then the body from 0 to Text.Length in ForeColor, then
			// restores the user's selection.
			SelectionStart = base.Text.Length - Suffix.Length;
			SelectionLength = Suffix.Length;
			SelectionColor = SuffixColor;
			SelectionStart = 0;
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

			int p_start = SelectionStart + SelectionLength;
			int p_textlen = base.Text.Length;
			// Uses the same clamp as OnClick, so keyboard selection cannot extend into the suffix
			// either.
			if( p_start > (p_textlen - Suffix.Length))
			{
				SelectionStart = p_textlen - Suffix.Length;
				SelectionLength = 0;
			}
			else
				base.OnSelectionChanged(e);
		}
	}
}
