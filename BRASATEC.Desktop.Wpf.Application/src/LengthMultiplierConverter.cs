/*
 * One-way converter that multiplies a double binding value by a factor taken from the converter
 * parameter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// This converter converts the incoming value (double) and parameter (double) into a new value(double) as the product of the two
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LengthMultiplierConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value is double)
            {
                double length = (double)value;
                // Used when the parameter is neither a double nor a string, e.g. null: a value of
                // 200 then gives 100.
                double multiplier = 0.5;


                if (parameter is double)
                {
                    double tempMultiplier = (double)parameter;
                    multiplier = tempMultiplier;
                }
                else
                {
                    string parameterString = parameter as string;
                    if (parameterString != null)
                        double.TryParse(parameterString, out multiplier);
                }

                return length * multiplier;

            }
            // Non-double values, including boxed ints, leave the target unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

    }

}
