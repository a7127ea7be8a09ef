/*
 * Public code-behind for a XAML control that holds no logic beyond loading its markup.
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
	public partial class StudySettingsProgressBarControl
	{
		#region Constructor

		public StudySettingsProgressBarControl()
		{
			// Elements declared in the XAML exist only after this call has run.
			InitializeComponent();
		}
		#endregion
	}
}
