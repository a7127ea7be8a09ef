/*
 * Drives the account panel: the signed-in user name, a warning when sign-in expires within three
 * days, and the list of licensing modes with the current one checked. Choosing a mode sets the
 * license manager's current mode, and the mode list and user name are rebuilt from the manager
 * whenever the LicensingModeChanged event is published. The other commands sign out, open the
 * online account page in a browser, and show the license list window through the dialog service.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using ZalmeRex.Core;
using ZalmeRex.Views;
using BRASATEC.Extensions.Core;
using static BRASATEC.Desktop.Licensing.LicenseManager.PrideNexLicenseExtensions;
using WPF.Core;

namespace ZalmeRex.ViewModels
{
    public class SawtoothAccountViewModel : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseManager _licenseManager;
        private readonly IDialogService _dialogService;

        private string _userName;
        private bool _accountExpiringSoon;
        private string _accountExpiringMessage;
        private ObservableCollection<LicensingModeViewModel> _licensingModes;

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

        public DelegateCommand ShowLicenseInformationCommand { get; set; }
        public DelegateCommand GoToOnlineAccountCommand { get; set; }
        public DelegateCommand SignOutCommand { get; set; }
        public DelegateCommand<string> LicenseModeChangedCommand { get; set; }

        public SawtoothAccountViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager, IDialogService dialogService)
        {
            _eventAggregator = eventAggregator;
            _licenseManager = licenseManager;
            _dialogService = dialogService;

            var signInExpiration = licenseManager.SignInExpiration;
            // UtcNow plus three days is compared with the expiry: an expiry at 12:00 on day 10
            // makes this true from 12:00 on day 7 on, and it stays true after expiry; no expiry
            // gives false. It is computed only here, at construction.
            AccountExpiringSoon = signInExpiration.HasValue && DateTime.UtcNow.AddDays(3) >= signInExpiration.Value;
            if (signInExpiration.HasValue)
            {
                // {0:d} uses the current culture's short date pattern; without an expiry the
                // message stays null.
                AccountExpiringMessage = string.Format("For security, you will automatically be signed out on {0:d}.  At that point you must sign in again.  You may also sign out manually and sign in again.", signInExpiration.Value);
            }

            ShowLicenseInformationCommand = new DelegateCommand(ShowLicenseInformationExecute);
            GoToOnlineAccountCommand = new DelegateCommand(GoToOnlineAccountExecute);
            SignOutCommand = new DelegateCommand(SignOutExecute);
            // This must be created before the first UpdateLicenseModesAndUsername call, because
            // each mode item copies this command reference; created later, the items would hold
            // null.
            LicenseModeChangedCommand = new DelegateCommand<string>(LicenseModeChangedExecute);

            // The subscription keeps the list current after later mode changes, and the direct
            // call fills it for the starting state.
            _eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(UpdateLicenseModesAndUsername);
            UpdateLicenseModesAndUsername();
        }

        private void LicenseModeChangedExecute(string licensingMode)
        {
            // The argument is a mode's display name; picking the mode that is already current
            // returns without touching the manager.
            if (licensingMode == _licenseManager.CurrentLicensingMode.ToDescription())
            {
                return;
            }

            // Single throws unless exactly one item has this name, so display names must be unique
            // and must match the current list.
            _licenseManager.CurrentLicensingMode = LicensingModes.Single(lm => lm.Name == licensingMode).LicensingMode;
        }

        private void UpdateLicenseModesAndUsername()
        {
            UserName = _licenseManager.UserName;
            // A new collection replaces the old one instead of being edited, so bindings update
            // through the property change; a null mode list from the manager yields an empty
            // collection.
            LicensingModes = new ObservableCollection<LicensingModeViewModel>((_licenseManager.LicensingModes ?? Enumerable.Empty<LicensingMode>()).Select(lm => new LicensingModeViewModel()
            {
                LicensingMode = lm,
                Name = lm.ToDescription(),
                IsChecked = _licenseManager.CurrentLicensingMode == lm,
                LicenseModeChangedCommand = LicenseModeChangedCommand
            }));
        }

        /// <summary>
        /// The command returns to the UI at the await, and sign-out finishes asynchronously.
        /// </summary>
        private async void SignOutExecute()
        {
            await _licenseManager.SignOutAsync();
        }

        private void GoToOnlineAccountExecute()
        {
            try
            {
                // Starting the address asks the shell to open it; if this fails for any reason,
                // the catch shows the address for the user to enter by hand.
                Process.Start(@"http://account.contoso-research.example/");
            }
            catch
            {
                MessageBox.Show($@"The Contoso Research Account website could not be automatically launched.  Please use your web browser to visit http://account.contoso-research.example.", "Browse to Contoso Research Account", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void ShowLicenseInformationExecute()
        {
            try
            {
                // Any exception while creating or showing the window is shown in an error box
                // instead of leaving the command.
                _dialogService.Show(new LicenseListWindow(), true);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
