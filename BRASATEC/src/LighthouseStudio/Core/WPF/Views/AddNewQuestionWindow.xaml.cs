/*
 * Code-behind for the add-new-question window; its constructor only loads the window's XAML
 * layout.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    [ExcludeFromCodeCoverage]
    public partial class AddNewQuestionWindow : Window
    {
        public AddNewQuestionWindow()
        {
            InitializeComponent();
        }
    }
}
