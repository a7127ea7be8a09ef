/*
 * Ribbon menu button that shows the signed-in user's name and opens license information, the
 * online account website and sign-out. On load it takes its license manager from Tag, subscribes
 * to sign-in and sign-out events and starts a six-hour timer. The sign-in events set the label and
 * enabled state. The warning icon and sign-in tooltip appear only when a check of IsUserSignedIn,
 * run on each timer tick and on sign-in, finds no signed-in user.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;
using System.Windows.Threading;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Wpf.Licensing
{
    /// <summary>
    /// Interaction logic for SawtoothAccountRibbonMenuButton.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class SawtoothAccountRibbonMenuButton : RibbonMenuButton
    {
        private const string SawtoothSoftwareAccountLink = "http://account.fabrikam.example/";
        private DispatcherTimer _timer;
        private ILicenseManager _licenseManager;

        public SawtoothAccountRibbonMenuButton()
        {
            InitializeComponent();
        }

        private void RibbonMenuButton_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Tag has to hold an ILicenseManager when the button loads; the cast throws otherwise.
            _licenseManager = (ILicenseManager)Tag;
            _licenseManager.Events.GetEvent<UserSignedInEvent>().Subscribe(() => RefreshUI(true));
            _licenseManager.Events.GetEvent<UserSignedOutEvent>().Subscribe(() => RefreshUI(false));
            RefreshUI(_licenseManager.IsUserSignedIn);

            _timer = new DispatcherTimer { Interval = new TimeSpan(6, 0, 0) };
            _timer.Tick += Timer_Tick;
            _timer.Start();
            // Whatever RefreshUI did, the button starts with the plain user icon and no tooltip.
            SmallImageSource = (ImageSource)Resources["UserIcon"];
            ToolTip = "";
        }

        private void LicenseInformation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var licenseListWindow =
                    new LicenseListWindow { DataContext = new LicenseListWindowViewModel(_licenseManager) };

                // Walks up from the ribbon until a Window is found or the tree runs out, so the
                // dialog is owned by the window hosting the ribbon when there is one.
                var owner = Ribbon.Parent;
                while (owner is not null and not Window)
                {
                    owner = VisualTreeHelper.GetParent(owner);
                }

                if (owner is not null)
                {
                    licenseListWindow.Owner = owner as Window;
                }

                licenseListWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void BrowseSawtoothAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the address cannot be launched for any reason, the catch shows it so the user
                // can open it by hand.
                Process.Start(SawtoothSoftwareAccountLink);
            }
            catch
            {
                MessageBox.Show(
                    $"The Fabrikam Account website could not be automatically launched.  Please use your web browser to visit {SawtoothSoftwareAccountLink}.",
                    "Browse to Fabrikam Account", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private async void SignOut_Click(object sender, RoutedEventArgs e)
        {
            // No UI changes here; the label and enabled state change when the UserSignedOutEvent
            // subscription calls RefreshUI(false).
            await _licenseManager.SignOutAsync();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            RefreshExpiredTooltipAndWarningIcon();
        }

        private void RefreshExpiredTooltipAndWarningIcon()
        {
            // Reads the sign-in state at call time, so a timer tick after the user has signed out
            // switches the button to the warning icon and tooltip.
            if (_licenseManager.IsUserSignedIn)
            {
                SmallImageSource = (ImageSource)Resources["UserIcon"];
                ToolTip = "";
            }
            else
            {
                SmallImageSource = (ImageSource)Resources["WarningIcon"];
                ToolTip = "You must sign in before continuing.";
            }
        }

        private void RefreshUI(bool issignedin)
        {
            // Invoke runs the update on the button's dispatcher thread, so the event subscriptions
            // can call this from any thread.
            Dispatcher.Invoke(() =>
            {
                if (issignedin)
                {
                    Label = _licenseManager.UserName;
                    IsEnabled = true;
                    RefreshExpiredTooltipAndWarningIcon();
                }
                else
                {
                    Label = "";
                    IsEnabled = false;
                    SmallImageSource = (ImageSource)Resources["UserIcon"];
                    ToolTip = "";
                }
            });
        }
    }
}
