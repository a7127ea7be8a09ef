/*
 * Maps a bound boolean to a vertical alignment name: true gives "Top" and false gives "Stretch".
 * The conversion works one way only.
 */
namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Data;

    [ExcludeFromCodeCoverage]
    public class BooleanToVerticalAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the alignment name as a string, not as an enum value. A null or non-bool
            // input fails the unboxing cast.
            return (bool)value ? "Top" : "Stretch";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
