/*
 * Code-behind for a XAML view. The constructor only loads the markup, and the class is excluded
 * from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
    [ExcludeFromCodeCoverage]
    public partial class SaveRespondentInfoSettingsView
    {
        #region Constructor

        public SaveRespondentInfoSettingsView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
