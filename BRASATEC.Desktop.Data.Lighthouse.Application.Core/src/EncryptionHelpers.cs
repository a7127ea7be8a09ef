/*
 * Compresses a file with GZip and then encrypts it with AES in CBC mode, or reverses both steps,
 * using a key derived on each call from a fixed passphrase; it also produces lowercase hex SHA-256
 * digests of files and byte arrays. The public file methods check and prepare the paths, then hand
 * open streams to the private stream overloads, which hold the whole intermediate result in
 * memory. Encryption and decryption must keep the same key derivation and the same 16-byte IV, or
 * files already written can no longer be read.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public static class EncryptionHelpers
    {
        public static void EncryptFile(string inFile, string outFile)
        {
            FileInfo fileIn = new FileInfo(inFile);
            FileInfo fileOut = new FileInfo(outFile);

            if (fileIn.Exists == false)
            {
                throw new Exception(inFile + " does not exist.");
            }

            if (fileOut.Exists && fileOut.IsReadOnly)
            {
                throw new Exception(outFile + " is read only and cannot be deleted.");
            }

            // The existing output is deleted because FileInfo.OpenWrite does not truncate; writing
            // a shorter result over a longer file would otherwise leave stale trailing bytes.
            if (fileOut.Exists)
            {
                fileOut.Delete();
            }

            using (FileStream stream = fileIn.OpenRead())
            using (FileStream outStream = fileOut.OpenWrite())
            {
                EncryptFile(stream, outStream);
            }
        }

        private static void EncryptFile(Stream inStream, Stream outStream)
        {
            byte[] key = GetEncryptionKey();
            Aes aes = Aes.Create();

            aes.Mode = CipherMode.CBC;
            aes.IV = new byte[16];

            // The encryptor uses the IV passed here rather than aes.IV; DecryptFile passes the
            // same 16 bytes, and the two must stay identical.
            using (ICryptoTransform transformer = aes.CreateEncryptor(key, new byte[16]))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // leaveOpen keeps ms usable after compression; the GZipStream must be disposed
                    // before ms is read so that the final compressed block and footer are written.
                    using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress, true))
                    {                        
                        inStream.CopyTo(gzip);
                    }

                    ms.Position = 0;

                    // Disposing the CryptoStream writes the final padded block; leaveOpen stops it
                    // from closing outStream, which the caller owns and disposes.
                    using (CryptoStream cryptoStream = new CryptoStream(outStream, transformer, CryptoStreamMode.Write, true))
                    {
                        ms.CopyTo(cryptoStream);
                    }
                }
            }
        }

        public static void DecryptFile(string inFile, string outFile)
        {
            FileInfo fileIn = new FileInfo(inFile);
            FileInfo fileOut = new FileInfo(outFile);

            if (fileIn.Exists == false)
            {
                throw new Exception(inFile + " does not exist.");
            }

            if (fileOut.Exists && fileOut.IsReadOnly)
            {
                throw new Exception(outFile + " is read only and cannot be deleted.");
            }

            if (fileOut.Exists)
            {
                fileOut.Delete();
            }

            using (FileStream stream = fileIn.OpenRead())
            using (FileStream outStream = fileOut.OpenWrite())
            {
                DecryptFile(stream, outStream);
            }
        }

        private static void DecryptFile(Stream inStream, Stream outStream)
        {
            byte[] key = GetEncryptionKey();
            Aes aes = Aes.Create();

            aes.Mode = CipherMode.CBC;
            aes.IV = new byte[16];

            using (ICryptoTransform transformer = aes.CreateDecryptor(key, new byte[16]))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // All of the decrypted, still compressed data is read into memory before
                    // decompression starts, so memory use grows with file size.
                    using (CryptoStream cryptoStream = new CryptoStream(inStream, transformer, CryptoStreamMode.Read, true))
                    {                        
                        cryptoStream.CopyTo(ms);
                    }

                    ms.Position = 0;

                    using (GZipStream gzip = new GZipStream(ms, CompressionMode.Decompress, true))
                    {                        
                        gzip.CopyTo(outStream);
                    }
                }
            }
        }

        /// <summary>
        /// Derives a 32-byte key: bytes 16 through 31 of the SHA-512 hash (16 bytes) become 32
        /// lowercase hex characters, and their UTF-8 bytes are the key, which gives AES-256. Any
        /// change here makes existing encrypted files unreadable.
        /// </summary>
        private static byte[] GetEncryptionKey()
        {
            using (var hashProvider = SHA512.Create())
            {
                byte[] hash = hashProvider.ComputeHash(Encoding.UTF8.GetBytes("<ENCRYPTION_KEY_PASSPHRASE>"));

                StringBuilder sb = new StringBuilder();

                for (int i = 16; i < 32; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }

                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        /// <summary>
        /// A helper method to Read a file in Shared Read Mode
        /// </summary>
        /// <param name="fileName">Full path of the file to be read including the name of the file.</param>
        /// <returns>String representation of the hash of the file</returns>
        public static string SHA256HashFileContents(string fileName)
        {
            // FileShare.ReadWrite lets the hash be taken while another process still has the file
            // open for writing.
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var cryptoProvider = SHA256.Create())
                {
                    // The result is 64 lowercase hex characters, because SHA-256 yields 32 bytes.
                    return EncryptionHelpers.ByteArrayToHexString(cryptoProvider.ComputeHash(stream));
                }
            }
        }

        public static string SHA256Hash(byte[] bytes)
        {
            using (var cryptoProvider = SHA256.Create())
            {
                return EncryptionHelpers.ByteArrayToHexString(cryptoProvider.ComputeHash(bytes));
            }
        }

        private static string ByteArrayToHexString(byte[] bytes)
        {
            // Create a new Stringbuilder to collect the bytes
            // and create a string. 
            StringBuilder sBuilder = new StringBuilder(bytes.Length * 2);

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < bytes.Length; i++)
            {
                // Example: byte 10 becomes "0a", so the output always has two characters per byte.
                sBuilder.Append(bytes[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }
    }
}
