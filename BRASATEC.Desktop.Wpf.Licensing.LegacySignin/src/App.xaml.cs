/*
 * Runs a one-time sign-in flow at startup. It builds a Licensing object, offers to sign out a user
 * who is already signed in, passes a new MainWindow to SignInAsync, and then shuts the application
 * down.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using BRASATEC.Desktop.Licensing.LicenseManager;


namespace BRASATEC.Desktop.Wpf.Licensing.LegacySignin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class App : Application
    {
        private async void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                var licensing = new global::BRASATEC.Desktop.Licensing.LicenseManager.Licensing();

                if (licensing.IsUserSignedIn)
                {
                    // Only Yes carries on to a fresh sign-in; No ends the application right away.
                    System.Windows.MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show(
                        $"User {licensing.UserName} is already signed in. Sign out?",
                        "User signed in",
                        System.Windows.MessageBoxButton.YesNo);

                    if (messageBoxResult == System.Windows.MessageBoxResult.Yes)
                    {
                        await licensing.SignOutAsync();

                    }
                    else
                    {
                        Shutdown();
                        return;
                    }
                }
                // Reached with no user signed in or just after sign-out.
                await licensing.SignInAsync(new MainWindow());
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs after success, after an error, and after the early return.
                Shutdown();
            }
        }
    }
}
