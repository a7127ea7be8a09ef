using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    /// <summary>
    /// Interaction logic for FiltersListViewControl.xaml
    /// </summary>
    public partial class FiltersListViewControl : UserControl
    {
        public FiltersListViewControl()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Each row's DataContext must be a FilterViewModel, or this cast throws.
            var filterViewModel = (FilterViewModel)((Button)sender).DataContext;
            // only toggle a filter that has no errors
            if (filterViewModel.FilterErrorText == null)
            {
                filterViewModel.IsChecked = !filterViewModel.IsChecked;
            }
        }
        private void FilterCheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            // The CheckBox sits inside the Button, so without this its click would bubble up and
            // toggle the filter a second time, undoing the change.
            e.Handled = true; //mark as handled so the Button_click doesn't get triggered
        }
    }
}
