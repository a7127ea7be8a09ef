using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Event UI event arguments extension methods
    /// </summary>
    internal static class KeyEventExtensions
    {
        /// <summary>
        /// Extension method to <see cref="KeyEventArgs"/>.
        /// <para>
        /// Provides a value indicating whether a <see cref="System.Windows.Forms.Keys"/> value represents a key that should not trigger an editing event.
        /// </para>
        /// </summary>
        /// <param name="e">This instance.</param>
        /// <returns>
        /// (true) the Keys value represents a key that is not used for editing; otherwise, (false).
        /// </returns>
        public static bool IsNonEditingKey(this KeyEventArgs e)
        {
            return IsNonEditingKey(e.Control, e.Shift, e.Alt, e.KeyCode);
        }

        /// <summary>
        /// Extension method to <see cref="KeyTypedEventArgs"/>.
        /// <para>
        /// Provides a value indicating whether a <see cref="System.Windows.Forms.Keys"/> value represents a key that should not trigger an editing event.
        /// </para>
        /// </summary>
        /// <param name="e">This instance.</param>
        /// <returns>
        /// (true) the Keys value represents a key that is not used for editing; otherwise, (false).
        /// </returns>
        public static bool IsNonEditingKey(this KeyTypedEventArgs e)
        {
            // Modifiers are read from the live keyboard state and compared for equality, so
            // Ctrl+Shift together counts as neither Control nor Shift here.
            return IsNonEditingKey(
                    Control.ModifierKeys == Keys.Control,
                    Control.ModifierKeys == Keys.Shift,
                    Control.ModifierKeys == Keys.Alt,
                    e.KeyData);
        }

        /// <summary>
        /// Provides shared logic for determining whether key-codes represent non-editing keys.
        /// </summary>
        /// <param name="control">Indicates whether the CTRL key is being pressed.</param>
        /// <param name="shift">Indicates whether the SHIFT key is being pressed.</param>
        /// <param name="alt">Indicates whether the ALT key is being pressed.</param>
        /// <param name="keyCode">The key code for the key pressed.</param>
        /// <returns>
        ///   (true) the Keys value represents a key that is not used for editing; otherwise, (false).
        /// </returns>
        private static bool IsNonEditingKey(bool control, bool shift, bool alt, Keys keyCode)
        {
            // A lone modifier press is non-editing. For KeyEventArgs, KeyCode is Keys.ControlKey
            // while e.Control is true.
            if (control && keyCode == Keys.ControlKey)
            {
                return true;
            }

            if (shift && keyCode == Keys.ShiftKey)
            {
                return true;
            }

            // Compares with Keys.Alt, the modifier flag, not Keys.Menu; Keys.Menu is instead
            // caught by the switch below regardless of modifiers.
            if (alt && keyCode == Keys.Alt)
            {
                return true;
            }

            // Keys listed here are non-editing with any modifiers. Since KeyTypedEventArgs passes
            // KeyData, a modified key carries modifier bits and will not match these cases. Arrow
            // keys and Delete are not listed, so they count as editing keys.
            switch (keyCode)
            {
                case Keys.Cancel:
                case Keys.Back:
                case Keys.Tab:
                case Keys.Menu:
                case Keys.Pause:
                case Keys.Capital:
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Print:
                case Keys.Execute:
                case Keys.Snapshot:
                case Keys.Insert:
                case Keys.Help:
                case Keys.Apps:
                case Keys.Sleep:
                case Keys.F1:
                case Keys.F2:
                case Keys.F3:
                case Keys.F4:
                case Keys.F5:
                case Keys.F6:
                case Keys.F7:
                case Keys.F8:
                case Keys.F9:
                case Keys.F10:
                case Keys.F11:
                case Keys.F12:
                case Keys.F13:
                case Keys.F14:
                case Keys.F15:
                case Keys.F16:
                case Keys.F17:
                case Keys.F18:
                case Keys.F19:
                case Keys.F20:
                case Keys.F21:
                case Keys.F22:
                case Keys.F23:
                case Keys.F24:
                case Keys.NumLock:
                case Keys.Scroll:
                case Keys.BrowserBack:
                case Keys.BrowserForward:
                case Keys.BrowserRefresh:
                case Keys.BrowserStop:
                case Keys.BrowserSearch:
                case Keys.BrowserFavorites:
                case Keys.BrowserHome:
                case Keys.Attn:
                case Keys.Play:
                case Keys.Zoom:
                    return true;
                default:
                    return false;
            }
        }
    }
}
