/*
 * Wraps a WPF window in Wpf32Window so it can be passed to WinForms APIs taking an IWin32Window.
 */
using System.Windows;
using System.Windows.Forms;

namespace BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core
{
    // ReSharper disable once InconsistentNaming
    public static class WindowExtensions
    {
        public static IWin32Window GetWin32Window(this Window parent)
        {
            return new Wpf32Window(parent);
        }
    }
}
