/*
 * Code-behind for a WPF window; the constructor only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace LighthouseStudio.Core.Wpf.Windows
{
    [ExcludeFromCodeCoverage]
    public partial class ApplicationSettingsWindow : Window
    {
        public ApplicationSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
