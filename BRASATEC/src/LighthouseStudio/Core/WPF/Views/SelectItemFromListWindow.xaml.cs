/*
 * Code-behind for the list selection window: double-clicking the list acts as OK, but only when
 * the DataContext is the expected view model and its OK command can execute right now.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BRASATEC.LighthouseStudio.Core.ViewModels;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    [ExcludeFromCodeCoverage]
    public partial class SelectItemFromListWindow : Window
    {
        public SelectItemFromListWindow()
        {
            InitializeComponent();
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is SelectItemFromListWindowViewModel model && model.CloseWindowOkCommand.CanExecute())
            {
                model.CloseWindowOkCommand.Execute();
            }
        }
    }
}
