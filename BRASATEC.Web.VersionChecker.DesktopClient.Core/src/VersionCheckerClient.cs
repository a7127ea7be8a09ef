/*
 * Asks a remote version service about a product release by formatting the name and version into a
 * GET query and passing it to the inherited request helper.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BRASATEC.Web.Shared.Response.Abstractions;
using BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;

namespace BRASATEC.Web.VersionChecker.DesktopClient.Core
{
    public class VersionCheckerClient : VersionedApiClient, IVersionCheckerClient
    {
        private const string Route = "/Version?productName={0}&productVersion={1}";

        public VersionCheckerClient(HttpClient httpClient) : base(httpClient)
        {
        }

        public async Task<ApiResponse<VersionCheckResponse>> CheckForUpdateAsync(string productName, Version productVersion)
        {
            var route = string.Format(Route, productName, productVersion.ToString(3));

            return await HandleRequestAsync<ApiResponse<VersionCheckResponse>>(HttpMethod.Get, route, "1.1")
                .ConfigureAwait(false);
        }
    }
}
