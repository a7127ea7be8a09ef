/*
 * Supplies the one embedded RSA public key that License.Verify uses to check the vendor signature
 * over each license's product signature. Every license is checked against this same key, while
 * each license's own embedded public key checks only its data signature.
 */
using System.Security.Cryptography;

namespace BRASATEC.Desktop.Licensing.Abstractions
{
    /// <summary>
    /// Handle public key initialization and creation.  Acts like using one master public key for all licenses.
    /// </summary>
    internal static class PublicKeyInfo
    {
        /// <summary>
        /// Stored in the XML form that FromXmlString reads; it holds only the modulus and the
        /// exponent, so it can verify signatures but cannot sign.
        /// </summary>
        private const string PublicKeyValue = "<RSAKeyValue><Modulus>wNT9w+9H3H905d/yaVN0W5IyFloRlCn9VCF5ZdA8iX5vqxhL9zw+fZB/rpbJc3tdj0LPskbALzVRcEX/0/gnYMWhqu1zRUijgJLKUI4hxgkGGMdDkKYfzcylFkZfZi6XofoaTvI7aU+/V8RP0iI6XKV16uzijJlCBwMJ9bataCSOc7d5qKky+CU2bCGSncEptba6Gtk6EMbEATJZXVmkTMEVdNcuWV4gMSTWcDTebC67bPBZnT9pZ9kI076lxXGICsESAG76EAsCKULQYrgewAHpqyCqsoi6byTIHobBceh4g0EclXE8Qy4Y6C7HAT56X4Qp20+GOulkyNZZVW6Yo0KSnLBHtp4aHrqX1YDDX6qaJ5j4mUiOaerO31O6rhywMaYsvNdwGMsAg+FKvtI4Pyt1jZIr2k2jYde5WFn+727S1MEQ7UkRs8vDkfZDpbcQwuC8+o+HLtHgAqchFvLP/5UvVXWQgisYMlmxdgPxbU41r/cxPYdGvLYFMepeu1c95FRLePnW5iBNiz5+jDA3E0pyHUVkpFYIaOOFYSpMKhkXFrCMjopZenRtOKzLlsMFrZaL16Es9Bcy49KFHY8Zbt1ttjyk17kJShcUiEJV9/EeeDd3442OA8uCMnhhftPuvbSjE5m9Hothd7rSyRLeImBTbvhQ31nl11aESeKyVE0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Returns a new provider on each call, so the caller owns it and must dispose it, as
        /// Verify does with a using block.
        /// </summary>
        public static RSACryptoServiceProvider GetKey()
        {
            var publicKeyProvider = new RSACryptoServiceProvider();
            publicKeyProvider.FromXmlString(PublicKeyValue);
            return publicKeyProvider;
        }
    }
}
