/*
 * Computes a left-only margin from a folder depth (values[0]) and a flag (values[1]) for a
 * multi-binding, returning Binding.DoNothing while any bound value is still unset. A flagged item
 * is indented by (depth − 1) times the integer in the string parameter. An unflagged item is
 * shifted left by 6 at depth 1 and gets no margin otherwise.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BRASATEC.ZaldeVia.Converters
{
    public class LibraryFolderIndentationMultiplicationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Any(v => v == DependencyProperty.UnsetValue))
            {
                return Binding.DoNothing;
            }

            var isSectionExercise = (bool)values[1];
            var folderDepth = (int) values[0];
            if (isSectionExercise)
            {
                var baseAmount = System.Convert.ToInt32((string)parameter);
                // For example, parameter "10" with depth 3 gives a left margin of 20, and depth 1
                // gives 0.
                return new Thickness((folderDepth -1) * baseAmount, 0, 0, 0);
            }

            return folderDepth == 1
                ? new Thickness(-6,0,0,0) 
                : new Thickness(0, 0, 0, 0);

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
