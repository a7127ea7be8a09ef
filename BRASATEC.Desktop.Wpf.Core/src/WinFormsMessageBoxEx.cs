using System.Windows.Forms;

namespace BRASATEC.Desktop.Wpf.Core
{
    /// <summary>
    /// Shows a Windows Forms message box owned by a form, so it opens over that form.
    /// </summary>
    public static class WinFormsMessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
