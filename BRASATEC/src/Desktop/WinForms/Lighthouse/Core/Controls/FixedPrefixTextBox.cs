/*
 * A single-line rich text box whose text always starts with a prefix that code can change but
 * typing cannot, drawn in PrefixColor. The Text property exposes only the part after the prefix.
 * The key handlers try each edit on a copy of the full base text and reject it if the prefix would
 * no longer lead, and the selection handler moves the caret out of the prefix. OnTextChanged
 * recolors the text, and m_bIgnoreEvents lets its temporary selections pass through the selection
 * handler unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{

    #region Class FixedPrefixTextBox

    public class FixedPrefixTextBox : RichTextBox
    {
        #region Public Properties

        /// <summary>
        /// Fixed prefix property: Fixed prefix.
        /// </summary>
        public string Prefix
        {
            get { return m_strPrefix; }
            set
            {
                // The body text is kept and only the leading prefix in the base text is replaced.
                string body = base.Text.StartsWith(m_strPrefix) ? base.Text.Substring(m_strPrefix.Length) : base.Text;
                m_strPrefix = value;
                base.Text = m_strPrefix + body;
            }
        }

        /// <summary>
        /// Backing field of Prefix.
        /// </summary>
        private string m_strPrefix = "";

        /// <summary>
        /// Color of the fixed prefix: PrefixColor.
        /// </summary>
        public Color PrefixColor { get; set; }

        /// <summary>
        /// Overriden Text property substracting fixed prefix.
        /// </summary>
        new public string Text
        {
            // Strips by length alone, relying on the base text starting with the prefix; with
            // prefix "Prefix_", "Prefix_abc" yields "abc".
            get { return base.Text.Substring(Prefix.Length); }
            set
            {
                base.Text = Prefix + value;
                // Raised explicitly so that the recoloring in OnTextChanged runs after each
                // assignment.
                this.OnTextChanged(new EventArgs());
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public FixedPrefixTextBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Goes through the Prefix setter, so any existing body text is kept behind the new
            // prefix.
            this.Prefix = "Prefix_";
            this.PrefixColor = SystemColors.GrayText;

            this.Size = new Size(200, 20);
            this.Multiline = false;
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// True while the handlers below move or read the selection for their own purposes;
        /// OnSelectionChanged then skips its caret correction.
        /// </summary>
        private bool m_bIgnoreEvents = false;
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Method: Prohibit key press before fixed prefix.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as backspace are left to OnKeyDown; a printable character is
            // inserted at the caret in a copy, and with prefix "Prefix_" and the caret at 3,
            // typing 'x' gives "Prexfix_…", so the key is dropped.
            string resultingText = base.Text;
            int selpos = this.SelectionStart;

            m_bIgnoreEvents = true;

            if (!Char.IsControl(e.KeyChar))
                resultingText = resultingText.Insert(selpos, e.KeyChar.ToString());

            if (!resultingText.StartsWith(this.Prefix))
                e.Handled = true;

            m_bIgnoreEvents = false;

            base.OnKeyPress(e);
        }

        /// <summary>
        /// Method: Prohibit delete of the fixed prefix.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            string resultingText = base.Text;
            int selpos = this.SelectionStart;

            m_bIgnoreEvents = true;

            // Delete removes the selection or the character after the caret, and Back removes the
            // selection or the character before it; Back with the caret right after "Prefix_"
            // would remove "_", so the key is suppressed.
            if (e.KeyCode == Keys.Delete)
            {
                if (selpos < resultingText.Length)
                    if (this.SelectionLength > 0)
                        resultingText = resultingText.Remove(selpos, this.SelectionLength);
                    else
                        resultingText = resultingText.Remove(selpos, 1);
            }
            else if (e.KeyCode == Keys.Back)
            {
                if (selpos > 0)
                    if (this.SelectionLength > 0)
                        resultingText = resultingText.Remove(selpos, this.SelectionLength);
                    else
                        resultingText = resultingText.Remove(selpos - 1, 1);
            }

            if (!resultingText.StartsWith(this.Prefix))
                e.SuppressKeyPress = true;

            // Ctrl+V pastes in the plain Text format, and marking the key handled stops the base
            // control from pasting a second time.
            if (e.Control)
            {
                if (e.KeyCode == Keys.V)
                {
                    Paste(DataFormats.GetFormat("Text"));
                    e.Handled = true;
                }
            }

            m_bIgnoreEvents = false;

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Method: Refresh ForeColor.
        /// 
        /// This method is very tricky.
        /// ForeGround color for the whole text is set after text change.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            // Saves the selection, selects the prefix and gives it PrefixColor, selects the rest
            // and gives it ForeColor, then restores the selection; the flag keeps these temporary
            // selections from being pushed out of the prefix.
            m_bIgnoreEvents = true;

            int selpos = this.SelectionStart;
            int sellen = this.SelectionLength;

            this.SelectionStart = 0;
            this.SelectionLength = this.Prefix.Length;
            this.SelectionColor = this.PrefixColor;

            this.SelectionStart = this.Prefix.Length;
            this.SelectionLength = this.Text.Length;
            this.SelectionColor = this.ForeColor;

            this.SelectionStart = selpos;
            this.SelectionLength = sellen;

            this.Invalidate(true);

            m_bIgnoreEvents = false;

            base.OnTextChanged(e);
        }

        /// <summary>
        /// Method: Correct selection position to behind the fixed prefix.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            if (m_bIgnoreEvents)
            {
                base.OnSelectionChanged(e);
                return;
            }

            // A selection starting inside the prefix has its start moved to the end of the prefix,
            // so clicking inside the prefix puts the caret right after it.
            if (this.SelectionStart >= this.Prefix.Length)
                base.OnSelectionChanged(e);
            else
                this.SelectionStart = this.Prefix.Length;
        }
        #endregion
    }
    #endregion
}
