/*
 * Code-behind for a tabbed publishing window that remembers its selected tab and manages two
 * optional hosting objects on its view model. On load it restores the tab index from application
 * settings, then awaits initialization of each hosting in turn. On close it saves the index and
 * shuts both hostings down.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core.ViewModels;

namespace LighthouseStudio.Core.WPF.Views
{
  [ExcludeFromCodeCoverage]
  [SavesWindowStateInfo]
  public partial class PublishingManagerWindow : Window
  {
    private const string SelectedTabSettingKey = "PublishingManagerWindow.selectedtab";

    public PublishingManagerWindow()
    {
      InitializeComponent();
      Loaded += OnLoaded;
      Closed += OnClosed;
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Unhooked first, so the tab restore and the initialization run only once for this window.
      Loaded -= OnLoaded;
      RestoreSelectedTab();

      var viewModel = DataContext as PublishingManagerViewModel;
      if (viewModel != null)
      {
        if (viewModel.LegacyHosting != null)
          await viewModel.LegacyHosting.InitializeAsync();

        if (viewModel.SawtoothHosting != null)
          await viewModel.SawtoothHosting.InitializeAsync();
      }
    }

    private void OnClosed(object sender, EventArgs e)
    {
      Closed -= OnClosed;
      SaveSelectedTab();

      var viewModel = DataContext as PublishingManagerViewModel;
      viewModel?.LegacyHosting?.Shutdown();
      viewModel?.SawtoothHosting?.Shutdown();
    }

    private void RestoreSelectedTab()
    {
      var settings = LighthouseApplicationSingleton.Instance.ApplicationSettings;

      if (settings == null)
        return;

      var selectedTabIndex = settings.GetSetting<int>(SelectedTabSettingKey, 0);

      // Index 0 is the default selection and needs no change. A stored index is applied only if it
      // is in range and its tab is visible: with three tabs, a stored 3 is out of range and
      // ignored.
      if (selectedTabIndex > 0 && selectedTabIndex < _tabs.Items.Count)
      {
        var tabItem = _tabs.Items[selectedTabIndex] as TabItem;
        if (tabItem != null && tabItem.Visibility == Visibility.Visible)
          _tabs.SelectedIndex = selectedTabIndex;
      }
    }

    private void SaveSelectedTab()
    {
      var settings = LighthouseApplicationSingleton.Instance.ApplicationSettings;

      if (settings == null)
        return;

      // Settings are reloaded before the index is written and saved.
      settings.Load();
      settings.SetSetting(SelectedTabSettingKey, _tabs.SelectedIndex);
      settings.Save();
    }
  }
}
