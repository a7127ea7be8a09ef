using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace LighthouseStudio.Core.WPF.Views.Aca
{
  /// <summary>
  /// Checks a box when the bound attributes middleware setting holds the option named by the
  /// converter parameter (e.g. RandomizedInCbcCva).
  /// </summary>
  [ExcludeFromCodeCoverage]
  internal class AttributesMiddlewareToEnableCheckboxConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is not Enum setting || parameter == null || !Enum.IsDefined(setting.GetType(), parameter.ToString()))
        return false;

      return setting.HasFlag((Enum)Enum.Parse(setting.GetType(), parameter.ToString()));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // One-way only; nothing is written back to the source.
      return Binding.DoNothing;
    }
  }
}
