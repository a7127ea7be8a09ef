/*
 * Code-behind for the license list window.
 */
using System.Windows.Input;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.Views
{
    public partial class LicenseListWindow
    {
        public LicenseListWindow() => InitializeComponent();

        /// <summary>
        /// Re-raises the wheel event on the outer scrollViewer and marks the original handled, so
        /// the whole list scrolls instead of an inner control.
        /// </summary>
        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MouseWheelEventArgs mouseWheelEventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent
            };
            scrollViewer.RaiseEvent(mouseWheelEventArg);
            e.Handled = true;
        }
    }
}
