/*
 * Code-behind for a view whose constructor only loads its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace LighthouseStudio.Core.WPF.Views;

[ExcludeFromCodeCoverage]
public partial class CustomQuestionView
{
    public CustomQuestionView()
    {
        InitializeComponent();
    }
}
