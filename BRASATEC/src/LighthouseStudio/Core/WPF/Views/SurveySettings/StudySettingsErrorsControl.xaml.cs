/*
 * Code-behind for an internal XAML control, excluded from coverage, whose constructor only loads
 * its markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using LighthouseStudio.Core.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[ExcludeFromCodeCoverage]
	internal partial class StudySettingsErrorsControl
	{
		#region Constructor

		public StudySettingsErrorsControl()
		{
			// Named elements from the XAML are unset until this call returns, so any code added
			// here must follow it.
			InitializeComponent();
		}
		#endregion
	}
}
