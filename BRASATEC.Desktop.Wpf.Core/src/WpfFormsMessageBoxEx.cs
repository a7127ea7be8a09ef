using System.Windows;

namespace BRASATEC.Desktop.Wpf.Core
{
    /// <summary>
    /// Shows a WPF message box owned by a window, so it opens over that window.
    /// </summary>
    public static class WpfFormsMessageBoxEx
    {
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
