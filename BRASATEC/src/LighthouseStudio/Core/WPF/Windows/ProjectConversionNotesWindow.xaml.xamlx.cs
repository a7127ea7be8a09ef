/*
 * Code-behind for an internal window that does nothing beyond loading its XAML.
 */
using System.Diagnostics.CodeAnalysis;

namespace LighthouseStudio.Core.WPF.Windows ;

[ExcludeFromCodeCoverage]
internal partial class ProjectConversionNotesWindow
{
    public ProjectConversionNotesWindow()
    {
        InitializeComponent();
    }
}
