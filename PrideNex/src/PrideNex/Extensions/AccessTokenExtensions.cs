/*
 * Loads the user-info claims for an access token. It reads the authority's discovery document to
 * find the user-info endpoint, then calls that endpoint with the token. Both failure points throw
 * PrideNexException carrying the raw response, the status and the URI that failed.
 */
using IdentityModel.Client;
using PrideNex.Configuration;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;

namespace PrideNex.Extensions
{
    public static class AccessTokenExtensions
    {
        public static async Task<IEnumerable<Claim>> QueryUserInfoAsync(this string accessToken, OpenIdSettings openIdSettings)
        {
            // Builds a new HttpClient on each call, using the system default proxy, then delegates
            // to the overload below.
            return await new HttpClient(
                new HttpClientHandler { Proxy = WebRequest.DefaultWebProxy })
                .QueryUserInfoAsync(accessToken, openIdSettings);
        }

        /// <summary>
        /// Loads user info claims from the endpoint given by discovery; throws PrideNexException on
        /// any failure.
        /// </summary>
        public static async Task<IEnumerable<Claim>> QueryUserInfoAsync(this HttpClient httpClient, string accessToken, OpenIdSettings openIdSettings)
        {
            var disco = await httpClient.GetDiscoveryDocumentAsync(openIdSettings.AuthorityUri);

            if (disco.IsError)
            {
                throw new PrideNexException($"Get Client Access Token failed. Reason: {disco.Error ?? disco.HttpErrorReason}")
                {
                    RawJson = disco.Raw,
                    HttpStatusCode = disco.HttpStatusCode,
                    RequestUri = openIdSettings.AuthorityUri
                };
            }

            // The endpoint address comes from discovery, so only the authority URI needs
            // configuring.
            var userInfo = await httpClient.GetUserInfoAsync(new UserInfoRequest
            {
                Address = disco.UserInfoEndpoint,
                Token = accessToken
            });

            if (userInfo.IsError)
            {
                throw new PrideNexException($"Unable to load UserInfo! Error type: {userInfo.ErrorType} Error Text: {userInfo.Error ?? userInfo.HttpErrorReason}")
                {
                    RawJson = userInfo.Raw,
                    HttpStatusCode = userInfo.HttpStatusCode,
                    RequestUri = disco.UserInfoEndpoint
                };
            }

            // Claims are returned as the endpoint sent them; callers such as
            // SetUserInfoClaimsAsync add them to an identity.
            return userInfo.Claims;
        }
    }
}
