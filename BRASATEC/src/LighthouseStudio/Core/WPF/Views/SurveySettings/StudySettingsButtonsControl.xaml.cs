/*
 * Code-behind for a XAML control. Construction does nothing but load the markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[ExcludeFromCodeCoverage]
	public partial class StudySettingsButtonsControl 
	{
		#region Constructor

		public StudySettingsButtonsControl()
		{
			InitializeComponent();
		}
		#endregion
	}
}
