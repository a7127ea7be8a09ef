/*
 * Checks that License.Verify refuses a license whose signatures do not verify against its embedded
 * public key. It also checks that a license with no signatures is reported as an error. Keys and
 * signatures are built from seeded pseudo-random bytes, so every run sees the same input.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using BRASATEC.Desktop.Licensing.Abstractions.Models;
using Xunit;

namespace Licensing.Tests
{
    public class LicenseVerificationTests
    {
        /// <summary>
        /// Seeding Random with length means equal lengths give equal strings, so the modulus and
        /// product signature here hold the same bytes. Setting the top bit keeps the first byte
        /// nonzero, so the big-endian number uses all its bytes: 256 bytes give a 2048-bit modulus.
        /// </summary>
        private static string RandomBase64(int length)
        {
            var bytes = new byte[length];
            new Random(length).NextBytes(bytes);
            bytes[0] |= 0x80;
            return Convert.ToBase64String(bytes);
        }

        [Fact]
        public void ALicenseWhoseSignaturesDoNotVerifyIsRefused()
        {
            // The RSA key is written as XML with a random modulus. The whole XML is then UTF-8
            // encoded and Base64-encoded for the PublicKey field.
            var publicKeyXml = $"<RSAKeyValue><Modulus>{RandomBase64(256)}</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            var license = new License
            {
                User = "someone@example.com",
                ProductID = "CBCWEBS",
                Product = "CBC",
                Size = "Full",
                Expiration = DateTime.Today.AddYears(1),
                PublicKey = Convert.ToBase64String(Encoding.UTF8.GetBytes(publicKeyXml)),
                ProductSignature = RandomBase64(256),
                SawtoothSignature = RandomBase64(512)
            };

            // Random signatures are not expected to verify under that key, so the result must be
            // not valid.
            Assert.False(license.Verify().IsValid);
        }

        [Fact]
        public void ALicenseWithoutSignaturesIsAnErrorAndNotValid()
        {
            // Only the product ID and expiration are set. The missing signatures must make the
            // result an error and not valid.
            var info = new License { ProductID = "CBCWEBS", Expiration = DateTime.Today.AddYears(1) }.Verify();

            Assert.True(info.IsError);
            Assert.False(info.IsValid);
        }
    }
}
