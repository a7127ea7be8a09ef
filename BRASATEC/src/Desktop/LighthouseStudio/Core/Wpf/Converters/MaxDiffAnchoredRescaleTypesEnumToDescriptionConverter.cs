/*
 * Turns a MaxDiffAnchoredUtilityConversionType into text with the ToDescription extension for
 * display, and parses text back into the enum with FromDescription, so a two-way binding can
 * round-trip the selection.
 */
using System;
using System.Windows.Data;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    public class MaxDiffAnchoredRescaleTypesEnumToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((MaxDiffAnchoredUtilityConversionType)value).ToDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((string)value).FromDescription<MaxDiffAnchoredUtilityConversionType>();
        }
    }
}
