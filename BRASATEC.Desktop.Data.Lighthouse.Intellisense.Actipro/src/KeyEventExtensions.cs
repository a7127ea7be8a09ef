/*
 * Lets a KeyTypedEventArgs report whether its key is a non-editing key, passing whether Control,
 * Shift or Alt alone is currently held to the Keys extension.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.WinForms.Extensions;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ExcludeFromCodeCoverage]
    internal static class KeyEventExtensions
    {
        public static bool IsNonEditingKey(this KeyTypedEventArgs e)
        {
            return e.KeyData.IsNonEditingKey(
                Control.ModifierKeys == Keys.Control,
                Control.ModifierKeys == Keys.Shift,
                Control.ModifierKeys == Keys.Alt);
        }
    }
}
