/*
 * Carries the outcome of an access-token check: which result applied, any replacement claims a
 * refresh produced, and an error message when the check failed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public enum AccessTokenValidationResult
    {
        Valid,
        Refreshed,
        Invalid,
        Error
    }

    public class AccessTokenValidationInfo
    {
        public AccessTokenValidationInfo()
        {
            // Starts empty so callers can enumerate it without a null check; only a successful
            // refresh fills it.
            RefreshedClaims = Enumerable.Empty<Claim>();
        }

        public AccessTokenValidationResult Result { get; set; }
        public IEnumerable<Claim> RefreshedClaims { get; set; }
        public string ErrorMessage { get; set; }
    }
}
