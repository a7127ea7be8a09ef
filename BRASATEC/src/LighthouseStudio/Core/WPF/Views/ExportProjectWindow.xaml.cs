/*
 * Window code-behind that only loads its XAML layout, setting no font defaults and registering no
 * handlers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for ExportProjectWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class ExportProjectWindow : Window
    {
        public ExportProjectWindow()
        {
            InitializeComponent();
        }
    }
}
