/*
 * Code-behind for the add-variable-model window; it only loads the XAML layout and is excluded
 * from code-coverage measurement.
 */
using BRASATEC.LighthouseStudio.Core.ViewModels;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for AddVariableModelWindow.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class AddVariableModelWindow : Window
    {
        public AddVariableModelWindow()
        {
            InitializeComponent();
        }
    }
}
