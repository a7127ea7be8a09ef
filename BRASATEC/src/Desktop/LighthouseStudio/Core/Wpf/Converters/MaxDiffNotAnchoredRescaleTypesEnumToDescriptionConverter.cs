/*
 * Converts between MaxDiffNotAnchoredUtilityConversionType values and their description strings,
 * using ToDescription one way and FromDescription the other way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    /// <summary>
    /// Maps enumerator values to string descriptions.
    /// </summary>
    public class MaxDiffNotAnchoredRescaleTypesEnumToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast expects the bound value to be that enum; the parameter and culture are
            // ignored.
            return ((MaxDiffNotAnchoredUtilityConversionType)value).ToDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Turns the edited description text back into the matching enum value.
            return EnumerationExtensions.FromDescription<MaxDiffNotAnchoredUtilityConversionType>((string)value);
        }
    }
}
