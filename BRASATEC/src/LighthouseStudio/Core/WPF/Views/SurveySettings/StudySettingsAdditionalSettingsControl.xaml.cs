/*
 * Code-behind whose only work is loading its XAML layout through the generated InitializeComponent
 * call in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
    [ExcludeFromCodeCoverage]
    public partial class StudySettingsAdditionalSettingsControl
    {
        public StudySettingsAdditionalSettingsControl()
        {
            InitializeComponent();
        }
    }
}
