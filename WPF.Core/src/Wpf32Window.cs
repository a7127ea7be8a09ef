using System;
using System.Windows;
using System.Windows.Interop;

namespace WPF.Core
{
    /// <summary>
    /// Gives a WPF window the IWin32Window face that Windows Forms owners need.
    /// </summary>
    public class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        public IntPtr Handle { get; private set; }

        public Wpf32Window(Window wpfWindow)
        {
            // The handle is read once here; for a window that has not been shown yet it is zero.
            Handle = new WindowInteropHelper(wpfWindow).Handle;
        }
    }
}
