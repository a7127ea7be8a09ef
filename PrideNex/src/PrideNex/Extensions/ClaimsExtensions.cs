/*
 * Reads and builds the claims this library uses for identity and token state. Token expiry is
 * stored as a claim holding seconds since the Unix epoch; the Create methods write that value, and
 * the expiry checks read it back. Lookups return null or default when the principal or the claim
 * is missing.
 */
using PrideNex.Configuration;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using IdentityModel;
using System.Linq;

namespace PrideNex.Extensions
{
    public static class ClaimsExtensions
    {
        /// <summary>
        /// The only claim types that ToFilteredClaims keeps: contact id and issued-at.
        /// </summary>
        static readonly string[] _claimsToFilterDownTo = new[]
        {
            OpenIdConnectConstants.ContactIdClaim,
            OpenIdConnectConstants.IssuedAtClaim
        };

        public static T GetUserId<T>(this ClaimsPrincipal principal) where T : IConvertible
        {
            var result = default(T);
            var claim = principal?.FindFirst(OpenIdConnectConstants.SubClaim);

            try
            {
                // Converts the subject claim, e.g. "42" becomes 42 as int. A missing claim or a
                // value that cannot be converted leaves default(T).
                result = (T)Convert.ChangeType(claim?.Value, typeof(T));
            }
            catch { /* NOOP - just return default(T) */ }

            return result;
        }

        public static string GetContactId(this ClaimsIdentity identity)
        {
            var claim = identity?.FindFirst(OpenIdConnectConstants.ContactIdClaim);

            return claim?.Value;
        }

        public static string GetContactId(this ClaimsPrincipal principal)
        {
            var claim = principal?.FindFirst(OpenIdConnectConstants.ContactIdClaim);

            return claim?.Value;
        }

        /// <summary>
        /// Any principal that isn't a ClaimsPrincipal has no session state, so it returns null.
        /// </summary>
        public static string GetSessionState(this IPrincipal principal)
        {
            var claimsPrincipal = principal as ClaimsPrincipal;
            if (claimsPrincipal == null)
            {
                return null;
            }

            return claimsPrincipal.GetSessionState();
        }

        public static string GetSessionState(this ClaimsPrincipal principal)
        {
            var claim = principal?.FindFirst(OpenIdConnectConstants.SessionState);

            return claim?.Value;
        }

        /// <summary>
        /// Adds every claim from the user-info endpoint without removing existing ones, so calling
        /// it twice adds duplicates.
        /// </summary>
        public static async Task SetUserInfoClaimsAsync(this ClaimsIdentity identity, string accessToken, OpenIdSettings openIdSettings)
        {
            var userInfoClaims = await accessToken.QueryUserInfoAsync(openIdSettings);

            foreach (var claim in userInfoClaims)
            {
                identity.AddClaim(claim);
            }
        }

        /// <summary>
        /// If now is T seconds since the epoch and expiresIn is 3600, the claim value is the text
        /// of T + 3600.
        /// </summary>
        public static Claim CreateExpiresAtClaim(this int expiresIn)
        {
            long secondsSinceEpoch = DateTime.UtcNow.ToEpochTime() + expiresIn;

            return new Claim(OpenIdConnectConstants.ExpiresAtClaim, $"{secondsSinceEpoch}");
        }

        public static Claim CreateRefreshExpiresAtClaim(this int expiresIn)
        {
            long secondsSinceEpoch = DateTime.UtcNow.ToEpochTime() + expiresIn;

            return new Claim(OpenIdConnectConstants.RefreshExpiresAtClaim, $"{secondsSinceEpoch}");
        }

        public static bool IsAccessTokenExpired(this IEnumerable<Claim> claims)
        {
            return IsTokenExpired(claims, OpenIdConnectConstants.ExpiresAtClaim);
        }

        public static bool IsRefreshTokenExpired(this IEnumerable<Claim> claims)
        {
            return IsTokenExpired(claims, OpenIdConnectConstants.RefreshExpiresAtClaim);
        }

        public static string GetRefreshToken(this IEnumerable<Claim> claims)
        {
            // SingleOrDefault throws when more than one claim has this type, and returns null when
            // there are none.
            var refreshTokenClaim = claims.SingleOrDefault(c => c.Type == "refresh_token");

            return refreshTokenClaim?.Value;
        }

        public static DateTime? GetRefreshTokenExpiresAt(this ClaimsPrincipal principal)
        {
            var expiresAtValue = GetExpiresAtValue(principal.Claims, OpenIdConnectConstants.RefreshExpiresAtClaim);

            // Zero means the claim was missing or could not be parsed, and becomes null instead of
            // an epoch-based time.
            if (expiresAtValue != 0)
            {
                return expiresAtValue.ToDateTimeFromEpoch();
            }
            else
            {
                return null;
            }
        }

        public static string GetAccessToken(this ClaimsPrincipal principal)
        {
            var claim = principal?.FindFirst(OpenIdConnectConstants.AccessTokenClaim);

            return claim?.Value;
        }

        public static string GetIssuedAt(this ClaimsPrincipal principal)
        {
            var claim = principal?.FindFirst(OpenIdConnectConstants.IssuedAtClaim);

            return claim?.Value;
        }

        public static IEnumerable<Claim> ToFilteredClaims(this IEnumerable<Claim> claims)
        {
            foreach (var c in claims)
            {
                if (_claimsToFilterDownTo.Contains(c.Type))
                {
                    yield return c;
                }
            }
        }

        public static IEnumerable<Claim> ToClaims(this IEnumerable<Tuple<string, string>> tupleClaims)
        {
            foreach (var c in tupleClaims)
            {
                yield return new Claim(c.Item1, c.Item2);
            }
        }

        public static IEnumerable<Tuple<string, string>> ToTuples(this IEnumerable<Claim> claims)
        {
            foreach (var c in claims)
            {
                yield return new Tuple<string, string>(c.Type, c.Value);
            }
        }

        static long GetExpiresAtValue(IEnumerable<Claim> claims, string expiresAtClaim)
        {
            // TryParse leaves 0 when the claim is missing or not numeric. More than one claim of
            // the type throws.
            long.TryParse(claims.SingleOrDefault(c => c.Type == expiresAtClaim)?.Value, out long expiresAt);

            return expiresAt;
        }

        static bool IsTokenExpired(IEnumerable<Claim> claims, string expiresAtClaim)
        {
            // A missing claim reads as 0, the epoch start, so the token counts as expired.
            var expiresAt = GetExpiresAtValue(claims, expiresAtClaim).ToDateTimeFromEpoch();

            return DateTime.UtcNow > expiresAt;
        }
    }
}
