using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Extensions
{
    /// <summary>
    /// Key extension methods shared by the WinForms editors.
    /// </summary>
    public static class KeysExtensions
    {
        /// <summary>
        /// Provides a value indicating whether a key event represents a key that should not trigger an editing event.
        /// </summary>
        public static bool IsNonEditingKey(this KeyEventArgs e)
        {
            return e.KeyCode.IsNonEditingKey(e.Control, e.Shift, e.Alt);
        }

        /// <summary>
        /// Provides a value indicating whether a <see cref="Keys"/> value represents a key that should not trigger an editing event.
        /// </summary>
        /// <param name="keyCode">The key code for the key pressed.</param>
        /// <param name="control">Indicates whether the CTRL key is being pressed.</param>
        /// <param name="shift">Indicates whether the SHIFT key is being pressed.</param>
        /// <param name="alt">Indicates whether the ALT key is being pressed.</param>
        public static bool IsNonEditingKey(this Keys keyCode, bool control, bool shift, bool alt)
        {
            // A lone modifier press is non-editing.
            if (control && keyCode == Keys.ControlKey)
            {
                return true;
            }

            if (shift && keyCode == Keys.ShiftKey)
            {
                return true;
            }

            if (alt && keyCode == Keys.Alt)
            {
                return true;
            }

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
