using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Builds the hosted surveys client the Publishing Manager talks to:
    /// <list type="bullet">
    /// <item><description>
    /// If a base address is configured (the <c>HostedSurveysApiBaseUrl</c> application setting), the
    /// live <see cref="HostedSurveysApiClient"/> is used.
    /// </description></item>
    /// <item><description>
    /// If nothing is configured, the <see cref="FakeHostedSurveysApiClient"/> mockup is used instead.
    /// </description></item>
    /// </list>
    /// </summary>
    public static class HostedSurveysApiClientFactory
    {
        /// <summary>
        /// Creates the client the hosted surveys view drives: the live API client when an endpoint is
        /// configured, otherwise the in-memory mockup.
        /// </summary>
        public static IHostedSurveysApiClient Create(IHostedSurveysCredentialProvider credentials = null)
        {
            // Credentials are built even for the mockup, because the mockup takes its contact id
            // from them.
            if (credentials == null)
                credentials = CreateCredentials();
            Uri baseAddress = ReadBaseAddress();
            if (baseAddress == null)
            {
                Trace.WriteLine(string.Format(
                    "{0} - No {1} configured; the Publishing Manager is running against the hosted surveys mockup.",
                    DateTime.Now, "HostedSurveysApiBaseUrl"));
                string mockupContactId = credentials.ContactId;
                bool mockupContactIdIsMockup = true;
                // The mockup's account id is null when no license manager is present.
                string mockupAccountId = LighthouseApplicationSingleton.Instance.LicenseManager == null
                    ? null : LighthouseApplicationSingleton.Instance.LicenseManager.UserName;
                return new FakeHostedSurveysApiClient(mockupContactId, mockupContactIdIsMockup, default(Guid), mockupAccountId)
                    { Latency = TimeSpan.FromMilliseconds(400) };
            }
            return new HostedSurveysApiClient(baseAddress, credentials);
        }

        /// <summary>
        /// Builds the credential provider from the signed-in account: its access token and its
        /// contact id claim value.
        /// </summary>
        public static IHostedSurveysCredentialProvider CreateCredentials()
        {
            ILicenseManager licenseManager = LighthouseApplicationSingleton.Instance.LicenseManager;
            // The token and the claim are fetched on each call, not captured once when the
            // provider is built.
            return new DelegateHostedSurveysCredentialProvider(
                cancellationToken => licenseManager.GetAccessTokenAsync(),
                () => licenseManager.GetClaimValue(HostedSurveysApiSettings.ContactIdClaimType));
        }

        /// <summary>
        /// Builds a client around an externally supplied access token source.
        /// </summary>
        /// <param name="accessTokenProvider">Supplies the access token to send.</param>
        /// <param name="contactIdProvider">Supplies the acting account.</param>
        public static IHostedSurveysApiClient Create(
            Func<CancellationToken, Task<string>> accessTokenProvider,
            Func<string> contactIdProvider = null)
        {
            if (accessTokenProvider == null)
                throw new ArgumentNullException("accessTokenProvider");

            return Create(new DelegateHostedSurveysCredentialProvider(accessTokenProvider, contactIdProvider));
        }

        /// <summary>
        /// Reads the configured base address, or <c>null</c> when none is configured (which selects the
        /// mockup). Only absolute <see langword="http"/>/<see langword="https"/> addresses are accepted — a
        /// malformed value falls back to the mockup.
        /// </summary>
        public static Uri ReadBaseAddress()
        {
            string configured = ConfigurationManager.AppSettings["HostedSurveysApiBaseUrl"];
            if (string.IsNullOrWhiteSpace(configured))
                return null;

            // Surrounding whitespace is trimmed before parsing. Relative addresses and any scheme
            // other than http or https are rejected.
            if (!Uri.TryCreate(configured.Trim(), UriKind.Absolute, out Uri baseAddress) ||
                (baseAddress.Scheme != Uri.UriSchemeHttps && baseAddress.Scheme != Uri.UriSchemeHttp))
            {
                Trace.WriteLine(string.Format(
                    "{0} - {1} is not a usable http(s) address (\"{2}\"); falling back to the hosted surveys mockup.",
                    DateTime.Now, "HostedSurveysApiBaseUrl", configured));
                return null;
            }
            return baseAddress;
        }
    }
}
