using System.Windows.Input;

namespace BRASATEC.Desktop.Wpf.Resources
{
    /// <summary>
    /// The commands the views share: help (F1), OK and Cancel. Each view handles them with its own
    /// command bindings.
    /// </summary>
    public static class WpfResources
    {
        public static readonly RoutedUICommand HelpCommand = new RoutedUICommand("Help", nameof(HelpCommand), typeof(WpfResources),
            new InputGestureCollection { new KeyGesture(Key.F1) });

        public static readonly RoutedUICommand OkCommand = new RoutedUICommand("OK", nameof(OkCommand), typeof(WpfResources));

        public static readonly RoutedUICommand CancelCommand = new RoutedUICommand("Cancel", nameof(CancelCommand), typeof(WpfResources));
    }
}
