/*
 * Defines the desktop sign-in lifecycle: interactive login through a sign-in window, logout from a
 * set of claims, and checking or refreshing the access token those claims carry.
 */
using IdentityModel.OidcClient;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public interface IOidcDesktopClient
    {
        Task<LoginResult> LoginAsync(IRequestSignInWindow signInWindow);
        Task LogoutAsync(IEnumerable<Claim> claims);
        ValueTask<AccessTokenValidationInfo> ValidateAccessTokenAsync(IEnumerable<Claim> claims);
    }
}
