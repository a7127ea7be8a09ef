/*
 * Decides whether a keystroke counts as a non-editing key. The KeyEventArgs and SyntaxEditor
 * KeyTypedEventArgs overloads both turn their event into three modifier flags and a key code, then
 * pass these to the overload that does the check. The KeyTypedEventArgs overload reads
 * Control.ModifierKeys with equality, so a flag is set only when that modifier is the sole one
 * held: with Ctrl+Shift held, all three flags are false.
 */
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Provide help with managing intellisense logic.
    /// </summary>
    public static class IntellisenseHelpers
    {
        /// <summary>
        /// Returns whether the key event args are non-editing keys
        /// </summary>
        internal static bool NonEditingKey(KeyEventArgs e)
        {
            // KeyEventArgs already carries the Control, Shift and Alt state, so these flags are
            // forwarded unchanged.
            return NonEditingKey(e.Control, e.Shift, e.Alt, e.KeyCode);
        }

        /// <summary>
        /// Returns whether the key typed event args are non-editing keys
        /// </summary>
        internal static bool NonEditingKey(ActiproSoftware.SyntaxEditor.KeyTypedEventArgs e)
        {
            // also use Control.ModifierKeys
            return NonEditingKey(Control.ModifierKeys == Keys.Control,
                Control.ModifierKeys == Keys.Shift,
                Control.ModifierKeys == Keys.Alt,
                e.KeyData);
        }

        /// <summary>
        /// Returns whether the given key and modifiers are non-editing keys
        /// </summary>
        internal static bool NonEditingKey(bool control, bool shift, bool alt, Keys keyCode)
        {
            // A modifier key pressed while its own flag is set counts as non-editing. For example,
            // pressing Ctrl alone gives control true and KeyCode ControlKey, so it returns true.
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
            // Keys that reach this switch are non-editing only if they are listed here:
            // navigation, function keys F1 to F24, lock keys, and browser and media keys.
            switch (keyCode)
            {
                case Keys.Cancel:
                case Keys.Back:
                case Keys.Tab:
                case Keys.Menu:
                case Keys.Pause:
                case Keys.CapsLock:
                case Keys.PageUp:
                case Keys.PageDown:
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
                // Every unlisted key counts as editing. This includes letters, digits, Enter,
                // Delete and the arrow keys.
                default:
                    return false;
            }
        }
    }
}
