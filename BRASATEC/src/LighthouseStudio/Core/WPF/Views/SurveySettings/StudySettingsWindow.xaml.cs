/*
 * Window code-behind marked with SavesWindowStateInfo. Its constructor only loads the XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
    [SavesWindowStateInfo]
    [ExcludeFromCodeCoverage]
    internal partial class StudySettingsWindow
    {
		public StudySettingsWindow()
		{
			InitializeComponent();
		}
    }
}
