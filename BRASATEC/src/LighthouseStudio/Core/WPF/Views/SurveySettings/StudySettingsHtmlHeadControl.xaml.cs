/*
 * Internal code-behind for a XAML control that has no logic of its own beyond loading its markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using LighthouseStudio.Core.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[ExcludeFromCodeCoverage]
	internal partial class StudySettingsHtmlHeadControl
	{
		#region Constructor

		public StudySettingsHtmlHeadControl()
		{
			// Any setup that touches elements named in the XAML has to come after this call.
			InitializeComponent();
		}
		#endregion
	}
}
