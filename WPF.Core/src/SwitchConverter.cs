/*
 * Maps a bound value to the Then of the first case whose When matches, either by reference or by
 * case-insensitive string form; gives null when no case matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace WPF.Core
{
    /// <summary>
    /// ContentProperty lets case elements written inside the converter in XAML fill Cases directly.
    /// </summary>
    [ContentProperty(nameof(Cases))]
    public class SwitchConverter : IValueConverter
    {
        public List<SwitchConverterCase> Cases { get; set; }

        public SwitchConverter() => Cases = new();

        public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object? result = null;

            if (value is null) throw new ArgumentNullException(nameof(value));

            if (Cases is not null && Cases.Count > 0)
            {
                for (int i = 0; i < Cases.Count; i++)
                {
                    var t = Cases[i];

                    // Cases are tried in order and the first match wins; "on" matches a When of
                    // "ON", and a null When throws here.
                    if (value == t || value.ToString()?.ToUpper() == t.When.ToString()?.ToUpper())
                    {
                        result = t.Then;

                        break;
                    }
                }
            }

            return result;
        }

        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
