/*
 * Chooses bold or regular font weight for a library node from two bound values: its
 * LibraryNodeType and a boolean flag. The conversion works one way only.
 */
namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using BRASATEC.LighthouseStudio.Classes.Library;

    [ExcludeFromCodeCoverage]
    public class BooleanFontWeightConverter: IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            LibraryNodeType libraryNodeType = LibraryNodeType.Question;
            bool isFolder = false;
            // DependencyProperty.UnsetValue arrives while a binding has not resolved. Unset inputs
            // keep the defaults Question and false. The flag is read only after the type has been
            // read.
            if (values[0] != DependencyProperty.UnsetValue)
            {
                libraryNodeType = (LibraryNodeType)values[0];
                if (values[1] != DependencyProperty.UnsetValue)
                {
                    isFolder = (bool)values[1];
                }
            }
            // Bold needs both the flag set to true and the type Folder. For example, Folder with
            // false, or Question with true, gives Regular.
            return (isFolder && libraryNodeType == LibraryNodeType.Folder) ? FontWeights.Bold : FontWeights.Regular;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
