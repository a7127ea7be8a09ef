/*
 * Binding converter between a survey access variable type and its description text, in both
 * directions. Any value of another type returns Binding.DoNothing, so the binding leaves its
 * target unchanged instead of passing null or an error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    [ExcludeFromCodeCoverage]
    internal class VariableTypeToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SurveyAccessSettingsViewModel.SurveyAccessVariableType variableType)
            {
                return variableType.ToDescription();
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string description)
            {
                // Relies on the description text matching the one Convert produced, so that it
                // maps back to the same enum value.
                return description.FromDescription<SurveyAccessSettingsViewModel.SurveyAccessVariableType>();
            }

            return Binding.DoNothing;
        }
    }
}
