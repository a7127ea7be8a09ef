/*
 * Pairs an analysis type with a WPF Window for multi-value bindings.
 * AnalysisTypeWithWindowConverter builds an AnalysisTypeWithWindow from the first two binding
 * values, so one bound object carries both, and it converts one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    public class AnalysisTypeWithWindow
    {
        public AnalysisSettingsEnum AnaType { get; set; }

        public Window Window { get; set; }
    }

    public class AnalysisTypeWithWindowConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            object value = values[0];

            // Anything other than an AnalysisSettingsEnum in the first slot, null included, yields
            // null; on a match, values[1] must be a Window or null, or the cast throws.
            if (value is AnalysisSettingsEnum analysisType)
            {
                return new AnalysisTypeWithWindow()
                {
                    AnaType = analysisType,
                    Window = (Window)values[1]
                };
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
