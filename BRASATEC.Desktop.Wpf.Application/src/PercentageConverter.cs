/*
 * One-way converter that turns a number of percent into percent text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace BRASATEC.Desktop.Wpf.Application
{
    [ExcludeFromCodeCoverage]
    public class PercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double, since unboxing anything else throws. Dividing by
            // 100 offsets the "P" format's multiply-by-100, so 45 becomes 0.45 and shows as 45
            // percent with two decimals in the current culture.
            double sourceValue = (double)value;
            sourceValue /= 100;
            
            return (sourceValue).ToString("P");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
