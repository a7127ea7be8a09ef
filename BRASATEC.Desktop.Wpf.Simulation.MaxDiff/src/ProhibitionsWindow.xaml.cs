/*
 * Code-behind for the prohibitions dialog; the constructor only loads its markup through
 * InitializeComponent, with no further logic.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
	/// <summary>
	/// Interaction logic for ProhibitionsWindow.xaml
	/// </summary>
	[ExcludeFromCodeCoverage]
	internal partial class ProhibitionsWindow : Window
	{
		public ProhibitionsWindow()
		{
			this.InitializeComponent();
		}
	}
}
