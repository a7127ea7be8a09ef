/*
 * Holds a client token with an absolute UTC expiry; IsExpired reports true one minute before
 * ExpiresAt.
 */
using System;

namespace PrideNex.Models
{
    public class ClientAccessToken
    {
        public string AccessToken { get; set; }

        public DateTime ExpiresAt { get; set; }

        public bool IsExpired => DateTime.UtcNow > ExpiresAt.AddMinutes(-1);

        public string Scope { get; set; }
    }
}
