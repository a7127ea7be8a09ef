/*
 * Code-behind for the license list dialog. Its one handler replays a mouse wheel event from an
 * inner element onto the outer scrollViewer so the whole list scrolls.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace BRASATEC.Desktop.Wpf.Licensing
{
    /// <summary>
    ///     Interaction logic for LicenseListWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class LicenseListWindow : Window
    {
        public LicenseListWindow()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MouseWheelEventArgs eventArg =
                new(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent = MouseWheelEvent
                };
            scrollViewer.RaiseEvent(eventArg);
            // Marking the original event handled stops the inner element from also using the
            // wheel; only the copy raised above scrolls.
            e.Handled = true;
        }
    }
}
