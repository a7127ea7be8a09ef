/*
 * Window code-behind that redirects preview mouse-wheel input to the named scrollViewer, so the
 * outer list scrolls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeRex.Views
{
    /// <summary>
    /// Interaction logic for LicenseListWindow.xaml
    /// </summary>
    public partial class LicenseListWindow : Window
    {
        public LicenseListWindow()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArg.RoutedEvent = MouseWheelEvent;
            scrollViewer.RaiseEvent(eventArg);
            // Marking the original event handled stops inner controls from also acting on the same
            // wheel turn.
            e.Handled = true;
        }
    }
}
