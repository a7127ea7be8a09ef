/*
 * Checks how LicenseManager turns the licenses returned by an ILicensing service into modes,
 * product checks and respondent limits. LicensingWith is always signed in and returns its fixed
 * license list whatever product IDs are requested; its other members return constants. ManagerWith
 * builds a manager on that service and its event aggregator, then awaits UpdateLicensesAsync
 * before any test queries the manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions.Models;
using BRASATEC.Desktop.Licensing.LicenseManager;
using Prism.Events;
using Xunit;

namespace Licensing.Tests
{
    public class LicenseManagerTests
    {
        private class LicensingWith : ILicensing
        {
            private readonly License[] _licenses;
            public LicensingWith(params License[] licenses) => _licenses = licenses;
            /// <summary>
            /// Declared to satisfy the interface. Nothing here raises it.
            /// </summary>
            public event System.ComponentModel.CancelEventHandler UserSigningOut;
            public IEventAggregator Events { get; } = new EventAggregator();
            public CultureInfo Locale => CultureInfo.InvariantCulture;
            public bool IsUserSignedIn => true;
            public string UserName => "someone@example.com";
            public string ContactId => "1";
            public DateTime? SignInExpiration => null;
            public Task<string> GetAccessTokenAsync() => Task.FromResult<string>(null);
            public string GetClaimValue(string claimType) => string.Empty;
            public Task<string> GetFreshHubSpotVisitorTokenAsync() => Task.FromResult(string.Empty);
            public Task SignInAsync(IRequestSignInWindow signInWindow) => Task.CompletedTask;
            public Task SignOutAsync() => Task.CompletedTask;
            /// <summary>
            /// Ignores productIds, so each test controls exactly which licenses the manager sees.
            /// </summary>
            public Task<IEnumerable<License>> GetLicenseInfoAsync(params string[] productIds) => Task.FromResult<IEnumerable<License>>(_licenses);
            public void Dispose() { }
        }

        private static async Task<LicenseManager> ManagerWith(params License[] licenses)
        {
            var licensing = new LicensingWith(licenses);
            var manager = new LicenseManager(licensing, licensing.Events);
            // Awaited so the licenses are fetched before a test reads the manager's state.
            await manager.UpdateLicensesAsync();
            return manager;
        }

        [Fact]
        public async Task AnExpiredLicenseLeavesTheProductUnlicensed()
        {
            // An expiration one day in the past must count as no license, leaving only Demo mode
            // with a respondent limit of 50.
            var manager = await ManagerWith(new License { ProductID = "MBCS", Size = "Full", Expiration = DateTime.Now.AddDays(-1) });

            Assert.Equal(new[] { LicensingMode.Demo }, manager.LicensingModes);
            Assert.False(manager.IsProductLicensed(ProductCode.Mbc));
            Assert.Equal(50, manager.GetLicenseLimit(ProductCode.Mbc, LicenseComponent.Respondents));
        }

        [Fact]
        public async Task ACurrentAcademicLicenseGivesTheAcademicModeAndItsRespondentCap()
        {
            // An Academic license with 30 days left must give AcademicLab mode alone, with a
            // respondent cap of 250.
            var manager = await ManagerWith(new License { ProductID = "MBCS", Size = "Academic", Expiration = DateTime.Now.AddDays(30) });

            Assert.Equal(new[] { LicensingMode.AcademicLab }, manager.LicensingModes);
            Assert.True(manager.IsProductLicensed(ProductCode.Mbc));
            Assert.Equal(250, manager.GetLicenseLimit(ProductCode.Mbc, LicenseComponent.Respondents));
            Assert.Empty(manager.GetLicensesForMode(LicensingMode.Demo));
        }
    }
}
