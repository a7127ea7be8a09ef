/*
 * Turns a bound run name into a display label by appending " options". The conversion works one
 * way only.
 */
namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using System.Windows.Data;

    [ExcludeFromCodeCoverage]
    public class AddOptionsToRunNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string fails this cast. A null name is returned as null, so no
            // bare " options" label is produced. For example, "Run1" becomes "Run1 options".
            string runName = (string)value;
            if (runName != null) runName += " options";
            return runName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
