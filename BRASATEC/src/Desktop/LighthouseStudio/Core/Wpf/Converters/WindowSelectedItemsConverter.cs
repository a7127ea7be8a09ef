using System;
using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    /// <summary>
    /// Window with selected items.  This is used when we want to do something with the items and a message to the
    /// parent window with it.
    /// </summary>
    public class WindowSelectedItemsModel
    {
        public Window Window { get; set; }
        public IList Items { get; set; }
    }

    public class WindowSelectedItemsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding order matters: the first value must be the window and the second the
            // selected items list. Other types make the casts throw.
            return new WindowSelectedItemsModel
            {
                Window = (Window) values[0],
                Items = (IList) values[1]
            };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
