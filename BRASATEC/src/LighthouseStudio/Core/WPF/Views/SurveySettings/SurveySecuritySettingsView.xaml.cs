/*
 * Code-behind for a public XAML view. The constructor only loads the markup, and the class is
 * excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[ExcludeFromCodeCoverage]
	public partial class SurveySecuritySettingsView
	{
		#region Constructor

		public SurveySecuritySettingsView()
		{
			InitializeComponent();
		}

		#endregion
	}
}
