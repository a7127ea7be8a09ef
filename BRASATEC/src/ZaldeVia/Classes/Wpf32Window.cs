using System;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Emulate a Win32 window for any WPF window so we can easily have
    /// Windows Forms (and Common Dialog) windows "owned" by a WPF window.
    /// </summary>
    public class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        /// <summary>
        /// Initializes a new instance of the Wpf32Window class.
        /// </summary>
        /// <param name="wpfWindow">A WPF window</param>
        public Wpf32Window(System.Windows.Window wpfWindow)
        {
            // The handle is read once here; if the WPF window has no handle yet this is
            // IntPtr.Zero and stays so.
            Handle = new WindowInteropHelper(wpfWindow).Handle;
        }

        /// <summary>
        /// The handle of the WPF window that this wrapper makes available as an IWin32Window.
        /// </summary>        
        public IntPtr Handle { get; private set; }
    }
}
