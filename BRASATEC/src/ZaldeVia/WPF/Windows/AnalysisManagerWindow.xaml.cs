namespace BRASATEC.ZaldeVia.WPF.Windows
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Windows.DockManager;
    using Infragistics.Windows.Ribbon.Events;
    using BRASATEC.ZaldeVia.WPF.Behaviors;
    using global::LighthouseStudio.Core.ViewModels;

    public partial class AnalysisManagerWindow : Window
    {
        public AnalysisManagerWindow()
        {
            InitializeComponent();
        }

        private AnalysisManagerWindowViewModel ViewModel => (AnalysisManagerWindowViewModel)DataContext;

        /// <summary>
        /// Each gallery group becomes a submenu holding the items its keys name; choosing one starts a new run of it.
        /// </summary>
        private void AnalysisManagerWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var group in ViewModel.NewAnalysisRunGroups)
            {
                var groupMenu = new MenuItem { Header = group.Title };
                foreach (var item in group.ItemKeys.Select(key => ViewModel.NewAnalysisRunOptions.First(option => option.Key == key)))
                {
                    var itemMenu = new MenuItem { Header = item.Text };
                    itemMenu.Click += (s, args) => ViewModel.NewAnalysisRunCommand.Execute(new GalleryItemEventArgs(null, item));
                    groupMenu.Items.Add(itemMenu);
                }
                NewAnalysisRunMenu.Items.Add(groupMenu);
            }
        }

        private void AnalysisManagerWindow_OnClosing(object sender, CancelEventArgs e)
        {
            ViewModel.ClosingWindowCommand.Execute(e);
        }

        /// <summary>
        /// Deletes the selected run as closing its tab does: the tab behaviour asks, deletes the run and takes it out of the list.
        /// </summary>
        private void DeleteAnalysisRun_OnClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedAnalysisRun == null)
            {
                return;
            }

            var dockManager = new XamDockManager { DataContext = ViewModel };
            var behavior = new AnalysisManagerTabGroupPaneItemsSourceBehavior();
            behavior.Attach(dockManager, ViewModel.AnalysisRuns);
            behavior.Close(dockManager.GetPanes(PaneNavigationOrder.VisibleOrder).First(pane => pane.DataContext == ViewModel.SelectedAnalysisRun));
        }
    }
}
