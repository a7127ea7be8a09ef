/*
 * Code-behind for a WPF window whose constructor only calls InitializeComponent and adds no logic.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace LighthouseStudio.Core.WPF.Windows
{
    [ExcludeFromCodeCoverage]
    internal partial class NewerProjectVersionWindow
    {
        public NewerProjectVersionWindow()
        {
            InitializeComponent();
        }
    }
}
