/*
 * Bundles the parent window, the selected utility run name and a user-interaction service into one
 * object, which SimulationRunInfoConverter builds.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

[ExcludeFromCodeCoverage]
public class SimulationRunInfo
{
    public Window ParentWindow { get; set; }
    public string SelectedUtilityRun { get; set; }
    public IUserInteraction UserInteraction { get; set; }
}
