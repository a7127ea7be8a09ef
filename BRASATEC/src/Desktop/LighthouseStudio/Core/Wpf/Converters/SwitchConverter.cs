/*
 * Maps a bound value to the Then of the first listed case whose When has the same text, ignoring
 * letter case. It returns null when no case matches, throws when the value is null, and does not
 * support converting back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Markup;
using WPF.Core;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    /// <summary>
    /// Lets XAML place case elements directly inside the converter, and they are added to Cases.
    /// </summary>
    [ContentProperty("Cases")]
    public class SwitchConverter : IValueConverter
    {
        public List<SwitchConverterCase> Cases { get; set; }

        public SwitchConverter()
        {
            Cases = new List<SwitchConverterCase>();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Return null if no case matches
            object retVal = null;

            //Throw if the value being checked is not supplied
            if (value == null)
                throw new ArgumentNullException("value");

            if (Cases != null && Cases.Count > 0)
            {
                for (int i = 0; i < Cases.Count; i++)
                {
                    SwitchConverterCase c = Cases[i];

                    // For a value of true and a When of "True", both sides become "TRUE", so the
                    // case matches; the break makes earlier cases win over later ones.
                    if (value == c || value.ToString().ToUpper() == c.When.ToString().ToUpper())
                    {
                        retVal = c.Then;
                        break;
                    }
                }
            }

            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
