/*
 * Encrypts and decrypts bytes with Windows DPAPI in current-user scope. Data protected here can
 * only be unprotected under the same Windows user account and with the same entropy.
 */
using System.Security.Cryptography;
using System.Text;
using BRASATEC.Desktop.Licensing.Abstractions;

namespace BRASATEC.Desktop.Licensing.Core
{
    public class DpApiDataProtector : IProtectData
    {
        /// <summary>
        /// The 32-byte SHA-256 hash of a fixed string, identical on every run. Changing that string
        /// makes previously protected data unreadable.
        /// </summary>
        private readonly byte[] _entropy;

        public DpApiDataProtector()
        {
            // Generate fixed entropy based on this unique key for this particular software product.
            var entropyTextToHash = "ENTROPY_KEY_PLACEHOLDER";
            var entropyTextBytes = Encoding.UTF8.GetBytes(entropyTextToHash);
            using (var sha256 = SHA256.Create())
            {
                _entropy = sha256.ComputeHash(entropyTextBytes);
            }
        }

        public byte[] Protect(byte[] plainData)
        {
            return ProtectedData.Protect(plainData, _entropy, DataProtectionScope.CurrentUser);
        }

        public byte[] Unprotect(byte[] protectedData)
        {
            return ProtectedData.Unprotect(protectedData, _entropy, DataProtectionScope.CurrentUser);
        }
    }
}
