namespace BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using global::LighthouseStudio.Core.ViewModels;

    /// <summary>
    /// A convenience class that bundles an AnalysisManagerWindowViewModel with a
    /// window so that it can be easily passed as the CommandParameter in binding
    /// commands in the AnalysisManagerWindow.xaml.  This allows the c# of the command
    /// to use the window instance to set DialogResult which closes the window (since the
    /// dialog is not closed through the viewmodel).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AnalysisManagerWindowViewModelWithWindow
    {
        public AnalysisManagerWindowViewModel AnalysisManagerWindowVM { get; set; }

        public Window Window { get; set; }
    }

    /// <summary>
    /// A multi-value converter that takes two inputs (the AnalysisManagerViewModel
    /// and the window) and bundles them up into a class that can be passed around
    /// as the CommandParameter to all the Analysis Commands.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AnalysisManagerWindowViewModelWithWindowConverter : IMultiValueConverter
    {
        /// <summary>
        /// The view model is expected at values[0] and the window at values[1]. While values[0] is
        /// unset or of another type, the result is null, so commands get no parameter.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is AnalysisManagerWindowViewModel analysisManagerWindowVM)
            {
                return new AnalysisManagerWindowViewModelWithWindow()
                {
                    AnalysisManagerWindowVM = analysisManagerWindowVM,
                    Window = (Window)values[1]
                };
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
