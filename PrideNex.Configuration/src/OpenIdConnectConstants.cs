namespace PrideNex.Configuration
{
    /// <summary>
    /// Claim types kept on the signed-in identity.
    /// </summary>
    public static class OpenIdConnectConstants
    {
        public const string SubClaim = "sub";
        public const string ContactIdClaim = "contact_id";
        public const string IssuedAtClaim = "iat";
        public const string SessionState = "session_state";
        public const string AccessTokenClaim = "access_token";

        /// <summary>
        /// Absolute expiry of the access token, in seconds since the epoch.
        /// </summary>
        public const string ExpiresAtClaim = "expires_at";

        /// <summary>
        /// Absolute expiry of the refresh token (the end of the sign-in), in seconds since the
        /// epoch.
        /// </summary>
        public const string RefreshExpiresAtClaim = "refresh_expires_at";
    }
}
