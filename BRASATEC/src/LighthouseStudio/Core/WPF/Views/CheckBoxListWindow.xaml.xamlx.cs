/*
 * Code-behind for a WPF window whose constructor only loads its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace LighthouseStudio.Core.WPF.Views ;

[ExcludeFromCodeCoverage]
internal partial class CheckBoxListWindow
{
    public CheckBoxListWindow()
    {
        InitializeComponent();
    }
}
