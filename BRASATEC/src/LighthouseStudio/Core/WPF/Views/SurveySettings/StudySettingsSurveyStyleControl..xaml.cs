/*
 * Code-behind whose constructor only loads the XAML markup.
 */
using System.Diagnostics.CodeAnalysis;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
    [ExcludeFromCodeCoverage]
    public partial class StudySettingsSurveyStyleControl
    {
	    #region Constructor

		public StudySettingsSurveyStyleControl()
		{
			InitializeComponent();
		}
		#endregion
    }
}
