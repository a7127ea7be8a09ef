using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using LighthouseStudio.Core.Classes;
using LighthouseStudio.Core.WPF.InterfaceModules.InterfaceSettings;
using LighthouseStudio.Core.WPF.Utilities;
using LighthouseStudio.Core.WPF.Utilities.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.ATMessages.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Utilities.Infragistics;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[ExcludeFromCodeCoverage]
	internal partial class StudySettingsErrorsControl
	{
		#region Constructor

		/// <summary>
		/// InitializeComponent must run before any code in this class touches the elements declared
		/// in XAML.
		/// </summary>
		public StudySettingsErrorsControl()
		{
			InitializeComponent();
		}
		#endregion
	}
}
