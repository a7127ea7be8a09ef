/*
 * Code-behind for a window that only loads its XAML-defined content in the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.Aca
{
    [ExcludeFromCodeCoverage]
    public partial class AcaAuthoringSettingsView : Window
    {
        public AcaAuthoringSettingsView()
        {
            InitializeComponent();
        }
    }
}
