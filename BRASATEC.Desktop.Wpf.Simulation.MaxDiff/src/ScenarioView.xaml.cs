/*
 * Code-behind for the scenario view; the constructor only loads its markup through
 * InitializeComponent.
 */
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
	[ExcludeFromCodeCoverage]
	internal partial class ScenarioView
	{
		public ScenarioView()
		{
			this.InitializeComponent();
		}
	}
}
