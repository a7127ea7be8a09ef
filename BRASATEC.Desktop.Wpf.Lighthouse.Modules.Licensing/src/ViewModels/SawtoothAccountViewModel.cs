/*
 * Backs the account panel, which shows the signed-in user name and a list of licensing modes to
 * choose from. It also offers commands to open the license list window, open the online account
 * site and sign out. The mode list and user name are rebuilt from the license manager at
 * construction and again whenever a LicensingModeChanged event is published. Choosing a mode
 * writes it to the manager's CurrentLicensingMode; the list itself is only rebuilt by construction
 * or by that event.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.Views;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.ViewModels
{
    public class SawtoothAccountViewModel : BindableBase
    {
        /// <summary>
        /// Address opened by GoToOnlineAccountCommand. The fallback dialog text repeats it, so both
        /// must change together.
        /// </summary>
        private const string PrinoRixAccountLink = "http://account.contoso.example/";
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

        public SawtoothAccountViewModel(IEventAggregator eventAggregator, ILicenseManager licenseManager,
            IDialogService dialogService)
        {
            _eventAggregator = eventAggregator;
            _licenseManager = licenseManager;
            _dialogService = dialogService;
            ShowLicenseInformationCommand = new DelegateCommand(ShowLicenseInformationExecute);
            GoToOnlineAccountCommand = new DelegateCommand(GoToOnlineAccountExecute);
            SignOutCommand = new DelegateCommand(SignOutExecute);
            LicenseModeChangedCommand = new DelegateCommand<string>(LicenseModeChangedExecute);
            // Subscribe before the first fill so later mode changes reuse the same refresh method.
            _eventAggregator.GetEvent<LicensingModeChanged>().Subscribe(UpdateLicenseModesAndUsername);
            UpdateLicenseModesAndUsername();
        }

        /// <summary>
        /// The parameter is a mode's description text. Single throws if no entry, or more than one
        /// entry, has that name, so descriptions must be unique within LicensingModes.
        /// </summary>
        private void LicenseModeChangedExecute(string licensingMode)
        {
            // When the chosen name matches the current mode's description, nothing is written.
            if (licensingMode == _licenseManager.CurrentLicensingMode.ToDescription())
            {
                return;
            }

            // Selecting a different licensing mode was fired.
            _licenseManager.CurrentLicensingMode = LicensingModes
                .Single(lm => lm.Name == licensingMode).LicensingMode;
        }

        private void UpdateLicenseModesAndUsername()
        {
            UserName = _licenseManager.UserName;

            // Each call replaces the whole collection, so bindings see one property change instead
            // of item changes. A null LicensingModes from the manager yields an empty list.
            // IsChecked marks only the current mode, and every entry shares this view model's
            // LicenseModeChangedCommand.
            LicensingModes =
                new ObservableCollection<LicensingModeViewModel>(_licenseManager.LicensingModes?.Select(lm =>
                    new LicensingModeViewModel
                    {
                        LicensingMode = lm,
                        Name = lm.ToDescription(),
                        IsChecked = _licenseManager.CurrentLicensingMode == lm,
                        LicenseModeChangedCommand = LicenseModeChangedCommand
                    }) ?? Enumerable.Empty<LicensingModeViewModel>());
        }

        /// <summary>
        /// The command returns once sign-out starts, and any exception from SignOutAsync is not
        /// caught in this method.
        /// </summary>
        private async void SignOutExecute()
        {
            await _licenseManager.SignOutAsync();
        }

        private void GoToOnlineAccountExecute()
        {
            // Any exception from starting the process goes to the catch, which tells the user to
            // browse to the site manually.
            try
            {
                Process.Start(PrinoRixAccountLink);
            }
            catch
            {
                _dialogService.Present(
                    "The Contoso Account website could not be automatically launched.  Please use your web browser to visit http://account.contoso.example/.",
                    "Browse to Contoso Account", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
        }

        private void ShowLicenseInformationExecute()
        {
            try
            {
                // Each call builds a new window. Any exception from constructing or showing it is
                // reported in an error dialog with its message instead of propagating.
                _dialogService.Show(new LicenseListWindow(), true);
            }
            catch (System.Exception exception)
            {
                _dialogService.Present(exception.Message, "Error", UserInteractionOption.OK,
                    UserInteractionIcon.Error);
            }
        }
    }
}
