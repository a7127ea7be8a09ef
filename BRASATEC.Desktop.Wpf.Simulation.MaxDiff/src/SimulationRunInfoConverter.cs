/*
 * Combines several bound values into a SimulationRunInfo for a multi-binding. It picks the first
 * Window, the first string and the first IUserInteraction by type, so the order of the bindings
 * does not matter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

[ExcludeFromCodeCoverage]
internal class SimulationRunInfoConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values == null || values.Length == 0)
        {
            return Binding.DoNothing;
        }
        var window = values.OfType<Window>().FirstOrDefault();
        var selectedUtilityRun = values.OfType<string>().FirstOrDefault();
        var userInteraction = values.OfType<IUserInteraction>().FirstOrDefault();
        // A window and a run name are both required, while the user interaction may be absent and
        // stay null. If either required value is missing, Binding.DoNothing leaves the target's
        // current value untouched.
        if (window != null && selectedUtilityRun != null)
        {
            return new SimulationRunInfo
            {
                ParentWindow = window,
                SelectedUtilityRun = selectedUtilityRun,
                UserInteraction = userInteraction
            };
        }
        return Binding.DoNothing;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        // The binding is one-way; converting back is not supported.
        throw new NotSupportedException();
    }
}
