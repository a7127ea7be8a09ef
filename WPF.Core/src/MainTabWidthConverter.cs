/*
 * Subtracts a width given as the converter parameter from the bound width, and adds it back in
 * ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPF.Core
{
    public class MainTabWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a numeric string, parsed with the current culture.
            var describedSize = double.Parse((string)parameter);
            var width = (double)value;
            // A width of 300 with parameter "50" gives 250; a width of 0 stays 0.
            return width == 0 ? 0 : width - describedSize;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var describedSize = double.Parse((string)parameter);
            var width = (double)value;
            return width == 0 ? 0 : width + describedSize;
        }
    }
}
