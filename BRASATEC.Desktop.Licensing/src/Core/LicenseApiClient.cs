/*
 * Posts a product and device pair to the license API's licenses endpoint and returns the decoded
 * license list, relying on a shared base class for the HTTP work. Both request methods build the
 * same LicenseRequest; one is awaited and the other blocks.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BRASATEC.Desktop.Licensing.Abstractions;
using PrideNex.ClientApi;
using PrideNex.Configuration;

namespace BRASATEC.Desktop.Licensing.Core
{
    public class LicenseApiClient : ApiClientBase, ILicenseApiClient
    {
        /// <summary>
        /// Static, so all instances in the process share one HttpClient instead of each creating
        /// its own.
        /// </summary>
        private static HttpClient _httpClient;

        /// <summary>
        /// Delegates to the full constructor with a one-minute timeout.
        /// </summary>
        public LicenseApiClient(OpenIdSettings openIdSettings, string accessToken)
            : this(openIdSettings, accessToken, TimeSpan.FromMinutes(1))
        {
        }

        /// <summary>
        /// Passes the base class the license API URI from settings, the timeout, the access token
        /// and the version prefix from LicenseApiConstants.
        /// </summary>
        public LicenseApiClient(OpenIdSettings openIdSettings, string accessToken, TimeSpan timeout)
            : base(openIdSettings.LicenseApiBaseUri,
                   timeout,
                   accessToken,
                   LicenseApiConstants.LicenseApiBaseEndpoint)
        {
        }

        protected override HttpClient GetHttpClientInstance()
        {
            // Created the first time any instance needs it and reused by every later request.
            if (_httpClient == null)
            {
                _httpClient = CreateHttpClient();
            }

            return _httpClient;
        }

        public Task<GetLicensesModel> GetLicensesAsync(string productName, string deviceId)
        {
            var licenseRequest = new LicenseRequest
            {
                ProductName = productName,
                DeviceId = deviceId
            };

            return PostWebRequestAsync<LicenseRequest, GetLicensesModel>(
                LicenseApiConstants.GetLicensesEndpoint,
                licenseRequest);
        }

        public GetLicensesModel GetLicenses(string productName, string deviceId)
        {
            var licenseRequest = new LicenseRequest
            {
                ProductName = productName,
                DeviceId = deviceId
            };

            return PostWebRequest<LicenseRequest, GetLicensesModel>(
                LicenseApiConstants.GetLicensesEndpoint,
                licenseRequest);
        }
    }
}
