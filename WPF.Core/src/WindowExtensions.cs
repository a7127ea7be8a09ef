/*
 * Returns a new Wpf32Window built from the given WPF window, typed as the WinForms IWin32Window
 * that message-box owners take.
 */
using System.Windows;
using Win32Window = System.Windows.Forms.IWin32Window;

namespace WPF.Core
{
    public static class WindowExtensions
    {
        public static Win32Window GetWin32Window(this Window parent)
            => new Wpf32Window(parent);
    }
}
