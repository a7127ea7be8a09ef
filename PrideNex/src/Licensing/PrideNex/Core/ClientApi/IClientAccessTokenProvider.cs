/*
 * Contract for asynchronously fetching a client access token per OpenID settings and scope.
 */
using PrideNex.Configuration;
using PrideNex.Models;
using System.Threading.Tasks;

namespace Licensing.PrideNex.Core.ClientApi
{
    public interface IClientAccessTokenProvider
    {
        Task<ClientAccessToken> GetAccessTokenAsync(OpenIdSettings openIdSettings, string scope);
    }
}
