/*
 * Supplies the account view with the user name and one LicensingModeViewModel per licensing mode,
 * plus commands to show the license list, open the account website, sign out and switch mode. The
 * mode list and user name are read from the license manager in the constructor and rebuilt each
 * time the LicensingModeChanged event is published. Every mode view model shares this class's
 * LicenseModeChangedCommand, which takes the chosen mode's description and sets that mode as the
 * manager's current one.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Licensing
{
    /// <summary>
    ///     This class is the ViewModel associated with the SawtoothAccountView.  It supplies the UI with all of the data
    ///     that needs to be present to show the following:
    ///     1) Account username
    ///     2) Whether or not the account has an upcoming phase out
    ///     3) The appropriate message relating to phase out
    ///     4) The different modes of licenses that the user can select
    ///     5) Actions with respect to the online account such as viewing license information, signing out, and
    ///     going out to the webpage
    /// </summary>
    public class SawtoothAccountViewModel : BindableBase
    {
        private const string SawtoothSoftwareAccountLink = "http://account.fabrikam.example/";
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseManager _licenseManager;
        private string _userName;
        private bool _accountExpiringSoon;
        private string _accountExpiringMessage;
        private ObservableCollection<LicensingModeViewModel> _licensingModes;

        public SawtoothAccountViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager)
        {
            _eventAggregator = eventAggregator;
            _licenseManager = licenseManager;
            ShowLicenseInformationCommand = new DelegateCommand(ShowLicenseInformationExecute);
            GoToOnlineAccountCommand = new DelegateCommand(GoToOnlineAccountExecute);
            SignOutCommand = new DelegateCommand(SignOutExecute);
            // This command must exist before UpdateLicenseModesAndUsername runs below, because
            // each mode view model copies the reference when it is built.
            LicenseModeChangedCommand = new DelegateCommand<string>(LicenseModeChangedExecute);
            _eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(UpdateLicenseModesAndUsername);
            UpdateLicenseModesAndUsername();
        }

        public string UserName
        {
            get => _userName;
            private set => SetProperty(ref _userName, value);
        }

        public bool AccountExpiringSoon
        {
            get => _accountExpiringSoon;
            private set => SetProperty(ref _accountExpiringSoon, value);
        }

        public string AccountExpiringMessage
        {
            get => _accountExpiringMessage;
            private set => SetProperty(ref _accountExpiringMessage, value);
        }

        public ObservableCollection<LicensingModeViewModel> LicensingModes
        {
            get => _licensingModes;
            set => SetProperty(ref _licensingModes, value);
        }

        public DelegateCommand ShowLicenseInformationCommand { get; }

        private void ShowLicenseInformationExecute()
        {
            try
            {
                // Opens the license list as a modal window with no owner set; any exception while
                // building or showing it is reported in a message box.
                new LicenseListWindow { DataContext = new LicenseListWindowViewModel(_licenseManager) }.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        public DelegateCommand GoToOnlineAccountCommand { get; }

        [ExcludeFromCodeCoverage]
        private void GoToOnlineAccountExecute()
        {
            try
            {
                // On failure the message includes the address so it can be visited by hand.
                Process.Start(SawtoothSoftwareAccountLink);
            }
            catch
            {
                MessageBox.Show(
                    $"The Fabrikam Account website could not be automatically launched.  Please use your web browser to visit {SawtoothSoftwareAccountLink}.",
                    "Browse to Fabrikam Account", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        public DelegateCommand SignOutCommand { get; }

        private async void SignOutExecute()
        {
            await _licenseManager.SignOutAsync();
        }

        public DelegateCommand<string> LicenseModeChangedCommand { get; set; }

        private void LicenseModeChangedExecute(string licensingMode)
        {
            // The parameter is a mode description, the same text as LicensingModeViewModel.Name,
            // so choosing the current mode does nothing.
            if (licensingMode == _licenseManager.CurrentLicensingMode.ToDescription())
            {
                return;
            }

            // Single throws unless exactly one mode view model has that name. The list itself is
            // rebuilt only when LicensingModeChanged arrives, not here.
            _licenseManager.CurrentLicensingMode = LicensingModes.Single(lm => lm.Name == licensingMode).LicensingMode;
        }

        private void UpdateLicenseModesAndUsername()
        {
            UserName = _licenseManager.UserName;
            // Example: modes Demo and one other mode with Demo current give two view models, named
            // by their descriptions, with Demo checked and the other unchecked.
            var viewModels = _licenseManager.LicensingModes?.Select(lm => new LicensingModeViewModel
            {
                LicensingMode = lm,
                Name = lm.ToDescription(),
                IsChecked = _licenseManager.CurrentLicensingMode == lm,
                LicenseModeChangedCommand = LicenseModeChangedCommand
            });
            // A null LicensingModes from the manager becomes an empty list instead of a null
            // collection.
            viewModels ??= Enumerable.Empty<LicensingModeViewModel>();
            // A new collection replaces the old one, so bindings are notified through the
            // LicensingModes property change.
            LicensingModes = new ObservableCollection<LicensingModeViewModel>(viewModels);
        }
    }
}
