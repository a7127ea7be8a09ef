/*
 * Checks that the account view model sets its expiring-soon flag from the sign-in expiry time
 * alone. The hand-built ILicensing reports a signed-in user with a chosen SignInExpiration and no
 * licences. AccountView wraps that account in a license manager and then in the view model. Each
 * assertion builds its own view, so no state carries from one expiry to the next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using License = BRASATEC.Desktop.Licensing.Abstractions.Models.License;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Licensing.Abstractions;
using Prism.Events;
using Xunit;
using ZalmeRex.ViewModels;

namespace Licensing.Tests
{
    public class SignInExpiryWarningTests
    {
        /// <summary>A signed-in account whose sign-in runs out at a given time, holding no licences.</summary>
        private class SignedInAccount : ILicensing
        {
            public SignedInAccount(DateTime expiration) => SignInExpiration = expiration;

            /// <summary>
            /// Handlers are dropped on add, so no subscriber ever hears a sign-out from this
            /// account.
            /// </summary>
            public event CancelEventHandler UserSigningOut { add { } remove { } }
            public IEventAggregator Events { get; } = new EventAggregator();
            public CultureInfo Locale => CultureInfo.InvariantCulture;
            public bool IsUserSignedIn => true;
            public string UserName => "user";
            public string ContactId => "1";
            public DateTime? SignInExpiration { get; }
            public Task<string> GetAccessTokenAsync() => Task.FromResult("token");
            public string GetClaimValue(string claimType) => null;
            public Task<string> GetFreshHubSpotVisitorTokenAsync() => Task.FromResult<string>(null);
            public Task SignInAsync(IRequestSignInWindow signInWindow) => Task.CompletedTask;
            public Task SignOutAsync() => Task.CompletedTask;
            public Task<IEnumerable<License>> GetLicenseInfoAsync(params string[] productIds) => Task.FromResult(Enumerable.Empty<License>());
            public void Dispose() { }
        }

        private static SawtoothAccountViewModel AccountView(DateTime signInExpiration)
        {
            // One aggregator goes to both the manager and the view model, so they share a single
            // event channel. The account's own Events is a separate instance.
            var events = new EventAggregator();
            return new SawtoothAccountViewModel(events, new ZalmeRex.Core.LicenseManager(new SignedInAccount(signInExpiration), events), null);
        }

        [Fact]
        public void TheWarningShowsFromThreeDaysBeforeTheSignInRunsOut()
        {
            // Two days ahead falls inside the three-day window, and ten days ahead falls well
            // outside it.
            Assert.True(AccountView(DateTime.UtcNow.AddDays(2)).AccountExpiringSoon);
            Assert.False(AccountView(DateTime.UtcNow.AddDays(10)).AccountExpiringSoon);
        }
    }
}
