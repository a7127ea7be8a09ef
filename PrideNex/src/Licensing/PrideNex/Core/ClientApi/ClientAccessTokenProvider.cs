/*
 * Gets an OAuth client-credentials access token for one scope. It reads the authority's discovery
 * document to find the token endpoint, then asks that endpoint for a token with the configured
 * client id and secret. The injected HttpClient is used for both calls. If either call fails, it
 * throws PrideNexException carrying the raw response, the status and the URI that failed.
 */
using IdentityModel.Client;
using PrideNex;
using PrideNex.Configuration;
using PrideNex.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Licensing.PrideNex.Core.ClientApi
{
    public class ClientAccessTokenProvider : IClientAccessTokenProvider
    {
        private readonly HttpClient _httpClient;

        public ClientAccessTokenProvider(HttpClient httpClient)
        {
            // The client is required up front so a missing dependency fails at construction rather
            // than on the first token request.
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public async Task<ClientAccessToken> GetAccessTokenAsync(OpenIdSettings openIdSettings, string scope)
        {
            var disco = await _httpClient.GetDiscoveryDocumentAsync(openIdSettings.AuthorityUri);

            if (disco.IsError)
            {
                throw new PrideNexException($"Get Client Access Token failed. Reason: {disco.Error ?? disco.HttpErrorReason}")
                {
                    RawJson = disco.Raw,
                    HttpStatusCode = disco.HttpStatusCode,
                    RequestUri = openIdSettings.AuthorityUri
                };
            }

            // The token endpoint address comes from the discovery document, so it is never
            // configured directly.
            TokenResponse tokenResponse = await _httpClient.RequestClientCredentialsTokenAsync(new ClientCredentialsTokenRequest
            {
                Address = disco.TokenEndpoint,
                ClientId = openIdSettings.ClientCredentialsClientId,
                ClientSecret = openIdSettings.ClientCredentialsClientSecret,
                Scope = scope
            });

            if (tokenResponse.IsError)
            {
                throw new PrideNexException($"Get Client Access Token failed. Reason: {tokenResponse.Error ?? tokenResponse.HttpErrorReason}")
                {
                    RawJson = tokenResponse.Raw,
                    HttpStatusCode = tokenResponse.HttpStatusCode,
                    RequestUri = disco.TokenEndpoint
                };
            }

            // Expiry is measured from when the response is handled, not when it was issued; e.g.
            // ExpiresIn 3600 gives a time one hour after now in UTC.
            return new ClientAccessToken
            {
                AccessToken = tokenResponse.AccessToken,
                ExpiresAt = DateTime.UtcNow.AddSeconds(tokenResponse.ExpiresIn),
                Scope = scope
            };
        }
    }
}
