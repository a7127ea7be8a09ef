/*
 * Converts a MaxDiffNotAnchoredUtilityConversionType value to its description text and back, using
 * the ToDescription and FromDescription enumeration extensions. ConvertBack expects a string that
 * matches one of the descriptions.
 */
using System;
using System.Windows.Data;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Converters
{
    public class MaxDiffNotAnchoredRescaleTypesEnumToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((MaxDiffNotAnchoredUtilityConversionType)value).ToDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return EnumerationExtensions.FromDescription<MaxDiffNotAnchoredUtilityConversionType>((string)value);
        }
    }
}
