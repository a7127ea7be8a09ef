/*
 * Code-behind for a dialog window: OK and Cancel set the dialog result to true or false and close
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WordImportModule.Views
{
    public partial class WordImportView : Window
    {
        public WordImportView()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            Close();
        }

        private void AlertsItemsControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ItemsControl itemsControl = sender as ItemsControl;
            if (itemsControl != null)
            {
                itemsControl.Focus();
            }
            // Marking the tunnelling event handled stops the press from reaching the list's items,
            // so a click only moves keyboard focus to the list.
            e.Handled = true;
        }
    }
}
