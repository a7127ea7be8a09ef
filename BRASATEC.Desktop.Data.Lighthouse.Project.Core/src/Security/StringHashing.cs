/*
 * Produces a random Base64 salt and a Base64 SHA-256 hash of the salt string followed by the text,
 * encoded as UTF-8. The salt's Base64 text itself is prepended, not its decoded bytes, so
 * verifying a value needs the identical salt string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security
{
    public static class StringHashing
    {
        public static string GenerateSalt(int keyLength = 256)
        {
            var key = new byte[keyLength / 8];
            using RandomNumberGenerator rng = RandomNumberGenerator.Create();
            rng.GetBytes(key);
            return Convert.ToBase64String(key);
        }

        public static string GenerateHash(string salt, string plainText)
        {
            using SHA256 sha256 = SHA256.Create();
            var bytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(salt + plainText));
            return Convert.ToBase64String(bytes);
        }
    }
}
