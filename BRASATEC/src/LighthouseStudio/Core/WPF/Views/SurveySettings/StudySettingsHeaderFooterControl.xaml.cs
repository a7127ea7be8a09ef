/*
 * Code-behind for a public XAML control. The single call in the constructor builds the element
 * tree from the markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using LighthouseStudio.Core.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
	[ExcludeFromCodeCoverage]
	public partial class StudySettingsHeaderFooterControl
	{
		#region Constructor

		public StudySettingsHeaderFooterControl()
		{
			InitializeComponent();
		}
		#endregion

	}
}
