/*
 * Converts a MaxDiffAnchoredUtilityConversionType value to its description text and back, using
 * the ToDescription and FromDescription enumeration extensions. ConvertBack expects a string that
 * matches one of the descriptions.
 */
using System;
using BRASATEC.Extensions.Core;
using System.Windows.Data;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Converters
{
    public class MaxDiffAnchoredRescaleTypesEnumToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((MaxDiffAnchoredUtilityConversionType)value).ToDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return EnumerationExtensions.FromDescription<MaxDiffAnchoredUtilityConversionType>((string)value);
        }
    }
}
