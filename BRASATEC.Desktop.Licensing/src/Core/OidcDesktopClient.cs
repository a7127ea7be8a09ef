/*
 * Runs OpenID Connect sign-in, sign-out and token renewal for a desktop app on top of
 * IdentityModel's OidcClient. LoginAsync drives an interactive login through a window the caller
 * supplies and adds access-token, refresh-token and expiry claims to the signed-in identity.
 * ValidateAccessTokenAsync later reads those same claims, refreshes them when they have expired
 * and returns a replacement list. LogoutAsync revokes the refresh token taken from them. All three
 * share one OidcClient and one HTTP handler, both configured in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using IdentityModel.Client;
using IdentityModel.OidcClient;
using BRASATEC.Desktop.Licensing.Abstractions;
using PrideNex;
using PrideNex.Configuration;
using PrideNex.Extensions;

namespace BRASATEC.Desktop.Licensing.Core
{
    public class OidcDesktopClient : IOidcDesktopClient
    {
        private readonly OpenIdSettings _openIdSettings;
        private readonly OidcClient _oidcClient;

        public OidcDesktopClient(OpenIdSettings openIdSettings)
        {
            _openIdSettings = openIdSettings ?? throw new ArgumentNullException(nameof(openIdSettings));

            // A single handler using the system default proxy serves both backchannel calls and
            // refresh calls, so both go through the same proxy.
            var handler = new HttpClientHandler
            {
                Proxy = WebRequest.DefaultWebProxy
            };

            // LoadProfile makes OidcClient fetch user info after login, so the identity also
            // carries profile claims.
            var options = new OidcClientOptions
            {
                Authority = _openIdSettings.AuthorityUri,
                ClientId = _openIdSettings.ClientId,
                LoadProfile = true,
                Scope = _openIdSettings.Scope,
                RedirectUri = _openIdSettings.RedirectUri,
                BackchannelHandler = handler,
                RefreshTokenInnerHttpHandler = handler
            };

            _oidcClient = new OidcClient(options);
        }


        public async Task<LoginResult> LoginAsync(IRequestSignInWindow signInWindow)
        {
            // Builds the start URL and the state needed to validate the response; the same state
            // object must be passed to ProcessResponseAsync below.
            var state = await _oidcClient.PrepareLoginAsync();
            signInWindow.Initialize(state.RedirectUri, state.StartUrl);

            // Blocks until the window closes, which is why CallbackData is read only afterwards.
            signInWindow.ShowModal();

            LoginResult loginResult = null;
            var callbackFromDialog = signInWindow.CallbackData;
            // A null callback means the window produced no response, and the method then returns
            // null, so callers must handle a null result as well as IsError.
            if (callbackFromDialog != null)
            {
                loginResult = await _oidcClient.ProcessResponseAsync(callbackFromDialog, state);
                if (!loginResult.IsError)
                {
                    // Only successful logins get the extra claims that ValidateAccessTokenAsync
                    // and LogoutAsync later read.
                    PopulateLegacyClaims(loginResult);
                    return loginResult;
                }

                // A failed response keeps the library's error text but gets a connectivity hint
                // put in front of it.
                loginResult.Error =
                    "An error occurred trying to communicate with the Northwind Account server. You may have a firewall or proxy server preventing the connection. More info:\n\n" +
                    loginResult.Error;
            }

            return loginResult;
        }

        /// <summary>
        /// Changes the identity in place: it adds an expiry claim built from ExpiresIn, the token
        /// lifetime in seconds, and copies of both tokens. A later refresh needs each of these
        /// three claim types to be present exactly once.
        /// </summary>
        private void PopulateLegacyClaims(LoginResult loginResult)
        {
            var identity = (ClaimsIdentity)loginResult.User.Identity;
            identity.AddClaim(ClaimsExtensions.CreateExpiresAtClaim(loginResult.TokenResponse.ExpiresIn));
            identity.AddClaim(new Claim("access_token", loginResult.AccessToken));
            identity.AddClaim(new Claim("refresh_token", loginResult.RefreshToken));
        }

        public async Task LogoutAsync(IEnumerable<Claim> claims)
        {
            try
            {
                // Without a refresh token there is nothing to revoke, and the method returns
                // quietly.
                var refreshTokenKey = claims.GetRefreshToken();
                if (!string.IsNullOrEmpty(refreshTokenKey))
                {
                    // Revoke the refresh token on the account server
                    var client = new HttpClient(_oidcClient.Options.BackchannelHandler);

                    // The revocation endpoint comes from the discovery document; if discovery
                    // fails, the token is left unrevoked and no error is raised.
                    var discovery = await client.GetDiscoveryDocumentAsync(_openIdSettings.AuthorityUri);
                    if (!discovery.IsError)
                    {
                        await client.RevokeTokenAsync(new TokenRevocationRequest
                        {
                            Address = discovery.RevocationEndpoint,
                            ClientId = _openIdSettings.ClientId,
                            Token = refreshTokenKey,
                            TokenTypeHint = "refresh_token"
                        });
                    }
                }
            }
            catch
            {
                // No-op. Any error here should not disturb the log out process for the user.
                // Worst case scenario is that we don't clean up the token on the server.
            }
        }

        public async ValueTask<AccessTokenValidationInfo> ValidateAccessTokenAsync(
            IEnumerable<Claim> claims)
        {
            // Returns Valid when the token has not expired, Invalid when it cannot be renewed,
            // Error for any other refresh failure, and Refreshed with new claims otherwise.
            var info = new AccessTokenValidationInfo();
            if (!claims.IsAccessTokenExpired())
            {
                info.Result = AccessTokenValidationResult.Valid;
                return info;
            }

            // An expired token with no refresh token means the user must sign in again.
            var refreshTokenKey = claims.GetRefreshToken();
            if (string.IsNullOrEmpty(refreshTokenKey))
            {
                info.Result = AccessTokenValidationResult.Invalid;
                return info;
            }

            // Token has expired, attempt to refresh
            var result = await _oidcClient.RefreshTokenAsync(refreshTokenKey);
            if (result.IsError)
            {
                // invalid_grant is the OAuth error for a refresh token the server no longer
                // accepts, so it maps to Invalid. Any other code, for example invalid_client,
                // becomes Error with the message "OIDC Error: invalid_client".
                if (result.Error == "invalid_grant")
                {
                    info.Result = AccessTokenValidationResult.Invalid;
                    return info;
                }

                info.Result = AccessTokenValidationResult.Error;
                info.ErrorMessage = "OIDC Error: " + result.Error;
                return info;
            }

            // Copies the claims so the caller's collection is left unchanged; each replaced claim
            // is added at the end of the new list.
            var updatedClaims = claims.ToList();

            // Single throws if the claim is missing or duplicated, so the input must hold exactly
            // one access_token, one refresh_token and one expiry claim, as LoginAsync adds.
            var accessTokenClaim = updatedClaims.Single(c => c.Type == "access_token");
            updatedClaims.Remove(accessTokenClaim);
            accessTokenClaim = new Claim("access_token", result.AccessToken);
            updatedClaims.Add(accessTokenClaim);

            var refreshTokenClaim = updatedClaims.Single(c => c.Type == "refresh_token");
            updatedClaims.Remove(refreshTokenClaim);
            // The server may issue a new refresh token here; storing it keeps the next refresh
            // working.
            refreshTokenClaim = new Claim("refresh_token", result.RefreshToken);
            updatedClaims.Add(refreshTokenClaim);

            var expiresAtClaim = updatedClaims.Single(c => c.Type == OpenIdConnectConstants.ExpiresAtClaim);
            updatedClaims.Remove(expiresAtClaim);
            // The expiry is recomputed from the new token's lifetime.
            expiresAtClaim = ClaimsExtensions.CreateExpiresAtClaim(result.ExpiresIn);
            updatedClaims.Add(expiresAtClaim);

            info.Result = AccessTokenValidationResult.Refreshed;
            // Callers must keep these claims, because the original set still holds the expired
            // token.
            info.RefreshedClaims = updatedClaims;

            return info;
        }
    }
}
