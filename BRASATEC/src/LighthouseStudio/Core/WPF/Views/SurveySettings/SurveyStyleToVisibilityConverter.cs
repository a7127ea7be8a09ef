/*
 * Value converter that shows an element only when the bound value's text matches the converter
 * parameter, ignoring case, and collapses it otherwise. Converting back is declined, so the source
 * is left unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
  [ExcludeFromCodeCoverage]
  internal class SurveyStyleToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null on either side collapses the element; otherwise the value text "Dark" against the
      // parameter "dark" yields Visible.
      if (value == null || parameter == null)
        return Visibility.Collapsed;

      var surveyStyle = value.ToString();
      var expectedStyle = parameter.ToString();

      return surveyStyle.Equals(expectedStyle, StringComparison.OrdinalIgnoreCase)
        ? Visibility.Visible
        : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return Binding.DoNothing;
    }
  }
}
