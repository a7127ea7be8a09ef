using System.Windows;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Base of the windows shown as modal dialogs: centred on their owner and kept off the
    /// taskbar.
    /// </summary>
    public class ModalWindowBase : Window
    {
        public ModalWindowBase()
        {
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
