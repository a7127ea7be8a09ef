/*
 * Maps an int count to the visibility name "Visible" when it is at most one and to "Collapsed"
 * otherwise, hiding an element once two or more items exist.
 */
using System;
using System.Windows.Data;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    public class CountMoreThanOneInverseVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Zero and negative counts land here too; a null or non-int value makes the unboxing
            // cast throw.
            if ((int)value <= 1)
                return "Visible";

            return "Collapsed";
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
