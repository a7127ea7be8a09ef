/*
 * Single-line rich text box that keeps a fixed Prefix at the start of its content, shows it in
 * PrefixColor, and exposes only the text after it through Text. The key handlers work out what the
 * content would become after a keystroke and cancel the key when the result would no longer start
 * with Prefix. OnTextChanged recolours the two parts by moving the selection, and
 * OnSelectionChanged pushes the caret out of the prefix. The shared _suppressSelectionChangedEvent
 * flag stops the caret rule from catching these internal selection moves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// Non-editable text section, always exists at the start.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class FixedPrefixRichTextBox : RichTextBox
    {
        /// <summary>
        /// Set while the handlers below move or inspect the selection, so that OnSelectionChanged
        /// ignores those changes instead of forcing the caret past the prefix.
        /// </summary>
        private bool _suppressSelectionChangedEvent = false;

        public FixedPrefixRichTextBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer,
                     true);

            // Only defaults. Changing Prefix later does not rewrite text already in the box; only
            // the Text setter prepends it.
            Prefix = @"Prefix_";
            PrefixColor = SystemColors.GrayText;
            Size = new Size(200,
                            20);

            Multiline = false;
        }

        public string Prefix { get; set; }
        public Color PrefixColor { get; set; }
        /// <summary>
        /// Hides the base Text and covers only the part after Prefix; box text that does not start
        /// with Prefix is returned whole. Setting it recolours through OnTextChanged.
        /// </summary>
        public new string Text
        {
            // With the default Prefix, box text "Prefix_abc" gives "abc".
            get { return base.Text.StartsWith(Prefix) ? base.Text.Substring(Prefix.Length) : base.Text; }
            set
            {
                base.Text = Prefix + value;
                OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds the content as it would be after inserting a printable character at the caret;
        /// control characters such as Backspace are judged in OnKeyDown instead. Typing at position
        /// 3 of "Prefix_" gives text that no longer starts with Prefix, so the character is dropped
        /// by marking it handled.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string currentContents = base.Text;
            int selectionStart = SelectionStart;

            try
            {
                _suppressSelectionChangedEvent = true;

                if (!char.IsControl(e.KeyChar))
                {
                    currentContents = currentContents.Insert(selectionStart,
                                                             e.KeyChar.ToString());
                }

                if (!currentContents.StartsWith(Prefix))
                {
                    e.Handled = true;
                }
            }
            finally
            {
                _suppressSelectionChangedEvent = false;
                // The base handler runs in every case, after the flag is cleared.
                base.OnKeyPress(e);
            }
        }
        /// <summary>
        /// Simulates Delete and Backspace on a copy of the content. With the caret at 7 in
        /// "Prefix_", right after the prefix, Backspace would remove the underscore, so the key
        /// press is suppressed and the prefix survives.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            string currentContents = base.Text;
            int selectionStart = SelectionStart;

            try
            {
                _suppressSelectionChangedEvent = true;

                if (e.KeyCode == Keys.Delete && selectionStart < currentContents.Length)
                {
                    if (SelectionLength > 0)
                    {
                        currentContents = currentContents.Remove(selectionStart,
                                                                 SelectionLength);
                    }
                    else
                    {
                        currentContents = currentContents.Remove(selectionStart,
                                                                 1);
                    }
                }
                else if (e.KeyCode == Keys.Back && selectionStart > 0)
                {
                    if (SelectionLength > 0)
                    {
                        // With a selection, Backspace removes the selected range, just as Delete
                        // does.
                        currentContents = currentContents.Remove(selectionStart,
                                                                 SelectionLength);
                    }
                    else
                    {
                        currentContents = currentContents.Remove(selectionStart - 1,
                                                                 1);
                    }
                }

                if (!currentContents.StartsWith(Prefix))
                {
                    e.SuppressKeyPress = true;
                }

                // Handle paste.
                if (e.Control && e.KeyCode == Keys.V)
                {
                    Paste(DataFormats.GetFormat("Text"));
                    e.Handled = true;
                }
            }
            finally
            {
                _suppressSelectionChangedEvent = false;
                base.OnKeyDown(e);
            }
        }
        /// <summary>
        /// Colours the prefix range with PrefixColor and the rest with ForeColor by selecting each
        /// range in turn, then restores the user's caret and selection. For "Prefix_abc",
        /// characters 0-6 get PrefixColor and 7-9 get ForeColor.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            try
            {
                _suppressSelectionChangedEvent = true;

                int selection = SelectionStart;
                int selectionlength = SelectionLength;

                SelectionStart = 0;
                SelectionLength = Prefix.Length;
                SelectionColor = PrefixColor;
                SelectionStart = Prefix.Length;
                SelectionLength = Text.Length;
                SelectionColor = ForeColor;

                SelectionStart = selection;
                SelectionLength = selectionlength;
            }
            finally
            {
                // Runs even if recolouring throws; the flag is cleared before base raises
                // TextChanged.
                Invalidate(true);
                _suppressSelectionChangedEvent = false;
                base.OnTextChanged(e);
            }
        }
        /// <summary>
        /// A selection that starts inside the prefix is moved to just after it, and only selections
        /// at or past Prefix.Length reach base, so SelectionChanged listeners never see the caret
        /// in the prefix.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            if (!_suppressSelectionChangedEvent)
            {
                if (SelectionStart >= Prefix.Length)
                {
                    base.OnSelectionChanged(e);
                }
                else
                {
                    SelectionStart = Prefix.Length;
                }
            }
        }
    }
}
