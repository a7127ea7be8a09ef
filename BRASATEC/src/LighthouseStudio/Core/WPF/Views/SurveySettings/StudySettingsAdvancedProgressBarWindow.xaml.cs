/*
 * Window code-behind that only loads its XAML markup when it is constructed.
 */
using System.Diagnostics.CodeAnalysis;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
    [ExcludeFromCodeCoverage]
    internal partial class StudySettingsAdvancedProgressBarWindow
    {
		public StudySettingsAdvancedProgressBarWindow()
		{
			InitializeComponent();
		}
    }
}
