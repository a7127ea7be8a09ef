using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using LighthouseStudio.Core.WPF.InterfaceModules.InterfaceSettings;
using LighthouseStudio.Core.WPF.Utilities;
using BRASATEC.Desktop.Data.Lighthouse.ATMessages.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Utilities.Infragistics;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
    [ExcludeFromCodeCoverage]
    public partial class StudySettingsAdditionalSettingsControl
    {
        /// <summary>
        /// The rest of this partial class comes from its XAML. Named elements are available only
        /// after InitializeComponent.
        /// </summary>
        public StudySettingsAdditionalSettingsControl()
        {
            InitializeComponent();
        }
    }
}
