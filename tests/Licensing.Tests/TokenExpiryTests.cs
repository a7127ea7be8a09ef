/*
 * Checks how the desktop OpenID client judges a stored access token by its expiry claim. Each test
 * builds a client from the public desktop app settings. It then passes claims holding the token
 * and an expires-at time in Unix epoch seconds.
 */
using System;
using System.Configuration;
using System.Security.Claims;
using System.Threading.Tasks;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.Core;
using IdentityModel;
using PrideNex.Configuration;
using Xunit;

namespace Licensing.Tests
{
    public class TokenExpiryTests
    {
        [Fact]
        public async Task AnExpiredAccessTokenWithoutRefreshTokenIsNotUsed()
        {
            var client = new OidcDesktopClient(new OpenIdSettings(ConfigFileType.PublicDesktopApp));
            // The expiry is five minutes in the past, and no refresh token claim is given, so
            // nothing can renew the token.
            var claims = new[]
            {
                new Claim("access_token", "expired-token"),
                new Claim(OpenIdConnectConstants.ExpiresAtClaim, DateTime.UtcNow.AddMinutes(-5).ToEpochTime().ToString())
            };

            var info = await client.ValidateAccessTokenAsync(claims);

            Assert.Equal(AccessTokenValidationResult.Invalid, info.Result);
        }

        [Fact]
        public async Task AnUnexpiredAccessTokenIsUsedWithoutRefresh()
        {
            var client = new OidcDesktopClient(new OpenIdSettings(ConfigFileType.PublicDesktopApp));
            // With thirty minutes of life left, the token is judged valid as it stands and no
            // refresh is needed.
            var claims = new[]
            {
                new Claim("access_token", "fresh-token"),
                new Claim(OpenIdConnectConstants.ExpiresAtClaim, DateTime.UtcNow.AddMinutes(30).ToEpochTime().ToString())
            };

            var info = await client.ValidateAccessTokenAsync(claims);

            Assert.Equal(AccessTokenValidationResult.Valid, info.Result);
        }
    }
}
