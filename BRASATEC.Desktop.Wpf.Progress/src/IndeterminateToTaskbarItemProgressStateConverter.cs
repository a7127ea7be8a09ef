/*
 * Maps a bool binding value to a taskbar progress state, true to Indeterminate and false to
 * Normal. Any non-bool value, and every ConvertBack call, returns Binding.DoNothing, so the bound
 * property keeps its current value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Shell;

namespace BRASATEC.Desktop.Wpf.Progress
{
    [ExcludeFromCodeCoverage]
    public class IndeterminateToTaskbarItemProgressStateConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool indeterminate)
            {
                return indeterminate ? TaskbarItemProgressState.Indeterminate : TaskbarItemProgressState.Normal;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
