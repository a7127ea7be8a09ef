/*
 * Runs a real sign-in against a local service that refuses it, then checks the demo fallback. The
 * service is started at the authority address read from app settings. The licensing object reports
 * errors through its event aggregator. A license manager built on the same object must then offer
 * demo mode only. The window records whether ShowModal was called, so the test can assert that no
 * sign-in page appeared.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using Prism.Events;
using SignInService;
using Xunit;

namespace Licensing.Tests
{
    public class SignInTests
    {
        private class SignInWindow : IRequestSignInWindow
        {
            public bool Shown { get; private set; }
            public string CallbackData => null;
            public void Initialize(string redirectUri, string startUri) { }
            public void ShowModal() => Shown = true;
        }

        [Fact]
        public async Task SignInIsRefusedByTheServiceAndTheManagerStaysInDemoMode()
        {
            using (var service = new SignInServiceStandIn(ConfigurationManager.AppSettings["PublicDesktopApp:AuthorityUri"]))
            using (var licensing = new BRASATEC.Desktop.Licensing.LicenseManager.Licensing())
            {
                service.Start();
                var errors = new List<string>();
                // Publisher-thread delivery fills the list during SignInAsync. Passing true keeps
                // the subscriber reference alive, so the list is complete once the await returns.
                licensing.Events.GetEvent<LicensingErrorEvent>().Subscribe(errors.Add, ThreadOption.PublisherThread, true);
                var window = new SignInWindow();

                await licensing.SignInAsync(window);

                // A nonzero request count shows the service was actually contacted before the
                // refusal.
                Assert.True(service.RequestCount > 0);
                Assert.False(window.Shown);
                Assert.False(licensing.IsUserSignedIn);
                Assert.Equal(new[] { BRASATEC.Desktop.Licensing.LicenseManager.Licensing.CannotReachAccountMessage }, errors);

                var manager = new LicenseManager(licensing, licensing.Events);
                await manager.UpdateLicensesAsync();

                // With no signed-in user, Demo is the only mode. Cbc stays unlicensed, and Mbc
                // respondents are limited to 50.
                Assert.Equal(new[] { LicensingMode.Demo }, manager.LicensingModes);
                Assert.Equal(LicensingMode.Demo, manager.CurrentLicensingMode);
                Assert.False(manager.IsProductLicensed(ProductCode.Cbc));
                Assert.Equal(50, manager.GetLicenseLimit(ProductCode.Mbc, LicenseComponent.Respondents));
            }
        }
    }
}
