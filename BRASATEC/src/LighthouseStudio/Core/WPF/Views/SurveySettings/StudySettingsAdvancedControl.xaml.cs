/*
 * Internal code-behind for a XAML control. The constructor does nothing beyond loading the markup
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using LighthouseStudio.Core.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal partial class StudySettingsAdvancedControl
	{
		public StudySettingsAdvancedControl()
		{
			InitializeComponent();
		}
	}
}
