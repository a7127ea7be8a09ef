/*
 * Hashes any number of strings into one uppercase hexadecimal MD5 string by joining them with bars
 * and hashing their UTF-8 bytes.
 */
namespace BRASATEC.Desktop.Application.Telemetry
{
    static class MD5Hash
    {
        public static string ComputeHash(params string[] values)
        {
            var bytes = System.Text.Encoding.UTF8.GetBytes(string.Join("|", values));
            using (System.Security.Cryptography.HashAlgorithm hash = System.Security.Cryptography.MD5.Create())
            {
                // "X1" leaves bytes unpadded, so 0x0A gives "A" while 0xFF gives "FF"; pieces are
                // concatenated in byte order.
                return System.Linq.Enumerable.Aggregate(System.Linq.Enumerable.Select(hash.ComputeHash(bytes), b => b.ToString("X1")),
                    (x, y) => x + y);
            }
        }
    }
}
