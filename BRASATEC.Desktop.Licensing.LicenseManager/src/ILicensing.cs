/*
 * Declares the sign-in and license-retrieval contract: user identity, claims, access tokens, a
 * Prism event aggregator, sign-in and sign-out, and fetching licenses by product id. It extends
 * IDisposable. UserSigningOut uses CancelEventHandler, so handlers receive a CancelEventArgs with
 * a settable Cancel flag.
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Abstractions;
    using Abstractions.Models;
    using IdentityModel.OidcClient.Results;
    using Prism.Events;
    using PrideNex;

    public interface ILicensing : IDisposable {
        event CancelEventHandler UserSigningOut;

        IEventAggregator Events { get; }

        CultureInfo Locale { get; }

        bool IsUserSignedIn { get; }

        string UserName { get; }

        string ContactId { get; }

        /// <summary>
        /// When the current sign-in runs out (or null when it is not known or nobody is signed in).
        /// </summary>
        DateTime? SignInExpiration { get; }

        Task<string> GetAccessTokenAsync();

        string GetClaimValue(string claimType);

        Task<string> GetFreshHubSpotVisitorTokenAsync();

        /// <summary>
        /// The sign-in window is passed in as an IRequestSignInWindow.
        /// </summary>
        Task SignInAsync(IRequestSignInWindow signInWindow);

        Task SignOutAsync();

        /// <summary>
        /// Because of params, callers may pass any number of product ids, including none, or a
        /// ready-made array.
        /// </summary>
        Task<IEnumerable<BRASATEC.Desktop.Licensing.Abstractions.Models.License>> GetLicenseInfoAsync(params string[] productIds);
    }

}
