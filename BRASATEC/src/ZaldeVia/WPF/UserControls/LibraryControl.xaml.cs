/*
 * Code-behind for a library browser made of a tree grid and a web preview. Enter or a left
 * double-click opens a folder or runs the add command. Backspace moves up one breadcrumb level,
 * and Delete runs the view model's delete command, mostly returning focus to the grid afterwards.
 * The preview browser reports finished navigation back to the view model and refreshes on F5 or
 * Ctrl+R.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Alphaleonis.Win32.Filesystem;
using Infragistics.Controls.Editors;
using Infragistics.Windows.DataPresenter.Events;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.LighthouseStudio.ViewModels.Question_Library;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    [ExcludeFromCodeCoverage]
    public partial class LibraryControl : UserControl
    {
        public LibraryControl()
        {
            InitializeComponent();
            // The WebView2 user data is kept in a fixed folder under the temporary path.
            _webBrowser.CreationProperties = new CoreWebView2CreationProperties
            {
                UserDataFolder = Path.Combine(Path.GetTempPath(), "ZaldeViaView2UserData")
            };
        }

        private void RunAddCommandOnEnter(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Return)
            {
                this.RunAddCommand();
            }
            else if (args.Key == Key.Back)
            {
                var vm = (LibraryManagerViewModel)DataContext;
                if (!vm.StandardQuestionsMode && vm.FolderBreadcrumbs.Count > 1 && vm.FolderBreadcrumbs.Count > 1)
                {
                    // With breadcrumbs root, A, B the count is 3, so index 1, the second-to-last
                    // entry A, is passed to the command.
                    vm.ChangeParentNodeFromBreadcrumbCommand.Execute(vm.FolderBreadcrumbs.Count - 2);
                    MyTreeGrid.Focus();
                }
            }
            else if (args.Key == Key.Delete)
            {
                // Delete is marked handled even when nothing is deleted, so the key goes no
                // further.
                args.Handled = true;
                var vm = (LibraryManagerViewModel)DataContext;
                if (!vm.StandardQuestionsMode && (vm.DeleteQuestionsCommand?.CanExecute() ?? false))
                {
                    vm.DeleteQuestionsCommand.Execute();
                    MyTreeGrid.Focus();
                }
            }
        }

        private void RunAddCommandOnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.RunAddCommand();
            }
        }

        private void RunAddCommand()
        {
            var vm = (LibraryManagerViewModel)DataContext;
            if (vm.ActiveNode == null) { return; }
            // Outside standard questions mode a folder node is opened by making it the current
            // parent instead of being added.
            if (!vm.StandardQuestionsMode && vm.ActiveNode.NodeType == LibraryNodeType.Folder)
            {
                vm.CurrentParentNode = (FolderNode)vm.ActiveNode;
                MyTreeGrid.Focus();
            }
            else if (vm.AddCommand?.CanExecute() ?? false)
            {
                vm.AddCommand.Execute();
            }
        }

        private void LibraryControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            MyTreeGrid.Focus();
        }

        private void MaskedTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                MyTreeGrid.Focus();
            }
        }

        private void MyTreeGrid_OnRecordsDeleting(object sender, RecordsDeletingEventArgs e)
        {
            // Deletions started by the grid itself are always cancelled, leaving deletion to the
            // view model's command run from RunAddCommandOnEnter.
            e.Cancel = true;
        }
        
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MyTreeGrid.Focus();
        }

        private void MyTreeGrid_OnDataSourceChanged(object sender, RoutedPropertyChangedEventArgs<System.Collections.IEnumerable> e)
        {
            if ((this.DataContext as StandardLibraryManagerViewModel)?.StandardQuestionsMode ?? false)
            {
                // In standard questions mode every record is expanded whenever the grid gets a new
                // data source.
                this.MyTreeGrid.Records.ExpandAll(true);
            }
        }

        private void WebBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            var vm = this.DataContext as LibraryManagerViewModel;
            if (vm != null)
            {
                // Ends the preview-creation state once navigation completes, whether or not the
                // navigation succeeded.
                vm.IsCreatingPreview = false;
            }
        }

        private async void WebBrowser_KeyUp(object sender, KeyEventArgs e)
        {
            // Check if F5 is pressed or Ctrl+R
            if (e.Key == Key.F5 || (e.Key == Key.R && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                var vm = this.DataContext as LibraryManagerViewModel;
                if (vm != null)
                {
                    // Reloads the preview for the selected children of the current folder.
                    await vm.RefreshPreviewAsync(vm.CurrentParentNode.Children.Where(v => v.IsSelected), true);
                }
            }
        }
    }
}
