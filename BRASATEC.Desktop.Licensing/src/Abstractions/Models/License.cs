using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Text;

namespace BRASATEC.Desktop.Licensing.Abstractions.Models
{
    /// <summary>
    /// Equality compares ToJson output, so two licenses count as equal when all fields match apart
    /// from the public key and signatures.
    /// </summary>
    public class License : IEquatable<License>
    {
        public string User { get; set; }

        public string Serial { get; set; }

        public string ProductID { get; set; }

        public string Product { get; set; }

        public string Version { get; set; }

        public string Type { get; set; }

        public string Size { get; set; }

        public DateTime GenerationTime { get; set; }

        public string PublicKey { get; set; }

        public string ProductSignature { get; set; }

        public string SawtoothSignature { get; set; }

        public DateTime Expiration { get; set; }

        public License()
        {
            // These defaults hold only until deserialization overwrites them with values from the
            // data.
            GenerationTime = DateTime.UtcNow;
            Type = "Subscription";
            Version = "(Subscription)";
        }

        /// <summary>
        /// Produces JSON, but without the signature, because the signature ought to be calculated referring to this JSON and appended at the end.
        /// </summary>
        public string ToJson()
        {
            // We should not consider the public key or signatures when calculating the JSON to verify the signatures.
            // License object keeps them about for convenience.
            var copyWithoutSignatures = (License)this.MemberwiseClone();
            copyWithoutSignatures.PublicKey = null;
            copyWithoutSignatures.ProductSignature = null;
            copyWithoutSignatures.SawtoothSignature = null;
            // UTC date handling keeps the signed JSON identical on every machine; changing
            // properties, their order or serializer settings changes these bytes and breaks all
            // existing signatures.
            return JsonConvert.SerializeObject(copyWithoutSignatures, new JsonSerializerSettings() { DateTimeZoneHandling = DateTimeZoneHandling.Utc });
        }

        #region Verification
        /// <summary>
        /// Check signatures on license file to determine if it is valid.
        /// The license object may or may not have been altered from the original file (as intended).
        /// </summary>
        public LicenseVerificationInfo Verify()
        {
            // Stays false unless both signature checks pass; an exception sets IsError instead.
            var verificationInfo = new LicenseVerificationInfo();
            try
            {
                using (var sawtoothPublicKeyProvider = PublicKeyInfo.GetKey())
                using (var licensePublicKeyProvider = new RSACryptoServiceProvider())
                {
                    // Read the license public key unencrypted
                    licensePublicKeyProvider.FromXmlString(Encoding.UTF8.GetString(Convert.FromBase64String(PublicKey)));

                    // Read the product signature from the license (encrypted)
                    var licenseProductSignature = Convert.FromBase64String(ProductSignature);

                    // Read the vendor signature from the license (encrypted)
                    var licenseSawtoothSignature = Convert.FromBase64String(SawtoothSignature);

                    using (var hash = SHA1.Create())
                    {
                        var licenseProductSignatureHash = hash.ComputeHash(licenseProductSignature);
                        // First checks that the vendor key signed the SHA-1 hash of the product
                        // signature, which ties the license public key's signature to the vendor.
                        if (sawtoothPublicKeyProvider.VerifyHash(licenseProductSignatureHash, null, licenseSawtoothSignature))
                        {
                            // Produce copy of license json data (without the signature info)
                            var licenseDataOnlyJson = ToJson();
                            var licenseDataOnlyBytes = Encoding.UTF8.GetBytes(licenseDataOnlyJson);
                            var licenseDataOnlyHash = hash.ComputeHash(licenseDataOnlyBytes);
                            // Then checks the product signature against the SHA-1 hash of the JSON
                            // without signatures, using the public key carried in the license.
                            verificationInfo.IsValid = licensePublicKeyProvider.VerifyHash(licenseDataOnlyHash,
                                                                                           null,
                                                                                           licenseProductSignature);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                verificationInfo.IsError = true;
                verificationInfo.IsValid = false;
                verificationInfo.Error = e.Message;
            }

            return verificationInfo;
        }
        #endregion

        public bool Equals(License other)
        {
            if (other == null)
            {
                return false;
            }

            string lJson = ToJson();
            string rJson = other.ToJson();
            // Ordinal, case-sensitive comparison of the two JSON strings.
            return (String.Compare(lJson, rJson, false) == 0);
        }

    }
}
