using System;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Hosted surveys credentials read through delegates on each use: the access token source and,
    /// when given, the contact id source.
    /// </summary>
    public class DelegateHostedSurveysCredentialProvider : IHostedSurveysCredentialProvider
    {
        private readonly Func<CancellationToken, Task<string>> _accessTokenProvider;
        private readonly Func<string> _contactIdProvider;

        public DelegateHostedSurveysCredentialProvider(
            Func<CancellationToken, Task<string>> accessTokenProvider,
            Func<string> contactIdProvider = null)
        {
            _accessTokenProvider = accessTokenProvider ?? throw new ArgumentNullException(nameof(accessTokenProvider));
            _contactIdProvider = contactIdProvider;
        }

        public string ContactId => _contactIdProvider?.Invoke();

        public Task<string> GetAccessTokenAsync(CancellationToken cancellationToken = default)
        {
            return _accessTokenProvider(cancellationToken);
        }
    }
}
