/*
 * Encrypts and decrypts strings with AES using a Base64 key, producing and consuming Base64
 * ciphertext, and GenerateEncryptionKey makes such a key. Both methods set the same fixed 16-byte
 * IV, so text encrypted with a key is read back only by DecryptString with that same key, and
 * equal inputs give equal ciphertext.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security
{
    public static class StringEncryption
    {
        public static string GenerateEncryptionKey(int keyLength = 256)
        {
            // The length is given in bits, so 256 gives 32 bytes. AES accepts 128, 192 or 256
            // bits, and other lengths throw when assigned in EncryptString or DecryptString.
            var key = new byte[keyLength / 8];
            using RandomNumberGenerator rng = RandomNumberGenerator.Create();
            rng.GetBytes(key);
            return Convert.ToBase64String(key);
        }

        public static string EncryptString(string key, string plainText)
        {
            var iv = new byte[16];
            using Aes aes = Aes.Create();
            aes.Key = Convert.FromBase64String(key);
            aes.IV = iv;
            ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

            using var memoryStream = new MemoryStream();
            using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            // Closing the writer first disposes the crypto stream, which writes the final padded
            // block; ToArray still works after the memory stream is closed through that chain.
            using (var streamWriter = new StreamWriter(cryptoStream))
            {
                streamWriter.Write(plainText);
            }

            var cipherBytes = memoryStream.ToArray();
            return Convert.ToBase64String(cipherBytes);
        }

        public static string DecryptString(string key, string cipherText)
        {
            var iv = new byte[16];
            // Malformed Base64 input throws a FormatException here, before any AES object is
            // created.
            var buffer = Convert.FromBase64String(cipherText);

            using Aes aes = Aes.Create();
            aes.Key = Convert.FromBase64String(key);
            aes.IV = iv;
            ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            using var memoryStream = new MemoryStream(buffer);
            using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            using var streamReader = new StreamReader(cryptoStream);
            return streamReader.ReadToEnd();
        }
    }
}
