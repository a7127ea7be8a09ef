/*
 * Writes admin module users as Perl hash-literal text, and encrypts or decrypts hosting
 * credentials as hex strings. DecryptHostingCredential reads the IV, key and hash at the fixed
 * offsets where EncryptHostingCredential writes them. The layout and the 160-byte fill must
 * therefore change together in both methods.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace LighthouseStudio.Core.Classes.Upload
{
   [ExcludeFromCodeCoverage]
   public static class AdminModuleCredentialsExtensions
   {
      /// <summary>
      /// Returns a serialized version of the perl object user data.
      /// </summary>
      public static string ToSerializedPerlObject(this AdminModuleCredentials[] users)
      {
         // An empty array gives only the two brace lines. Each user adds a block that ends in a
         // comma, which Perl accepts before a closing brace.
         var userSb = new StringBuilder();
         userSb.AppendLine("{");

         foreach (var user in users)
         {
            userSb.AppendLine("  \"" + EscapePerlString(user.UserName) + "\" =>");
            userSb.AppendLine("  {");
            userSb.AppendLine("    \"Salt\" => \"" + user.Salt + "\",");
            // HashedPassword is computed from Salt and Password on each read, so only the hash is
            // written, never the plain password.
            userSb.AppendLine("    \"Password\" => \"" + user.HashedPassword + "\",");
            userSb.AppendLine("    \"FullAccess\" => " + (user.FullAccess ? 1 : 0) + ",");
            userSb.AppendLine("  },");
         }

         userSb.AppendLine("}");

         return userSb.ToString();
      }

      /// <summary>
      /// Encrypts a hosting account credential for the settings file and the hosting login post.
      /// </summary>
      public static string EncryptHostingCredential(this string plaintext)
      {
         var oPlaintextBytes = Encoding.UTF8.GetBytes(plaintext);
         // The 20-byte SHA-1 of the plaintext goes between the zero fill and the plaintext. It is
         // also written out in clear so decryption knows how many characters to skip.
         var padding = SHA1.Create().ComputeHash(oPlaintextBytes);
         // A leading zero byte would be removed by Trim('\0') in DecryptHostingCredential along
         // with the zero fill, which would shift the text that is returned.
         if (padding[0] == 0)
         {
            padding[0] = (byte)new Random().Next(1, 256);
         }

         var aes = Aes.Create();
         aes.Mode = CipherMode.CBC;
         // KeySize is set before GenerateKey, so the key is 16 bytes, the length that
         // DecryptHostingCredential copies.
         aes.KeySize = 128;
         aes.Padding = PaddingMode.Zeros;
         aes.GenerateIV();
         aes.GenerateKey();
         var iv = aes.IV;
         var key = aes.Key;

         var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
         byte[] ciphertextBytes;
         using (MemoryStream ms = new MemoryStream())
         {
            using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            {
               // The fill plus the plaintext make 160 bytes, and adding the hash gives 180, which
               // zero padding rounds up to 192. For example, a 3-byte plaintext gives 157 zeros
               // and (16+16+20+192)*2 = 488 hex characters. A plaintext over 160 bytes gives a
               // negative array size and throws.
               var oPadBytes = new byte[160 - oPlaintextBytes.Length];
               cs.Write(oPadBytes, 0, oPadBytes.Length);
               cs.Write(padding, 0, padding.Length);
               cs.Write(oPlaintextBytes, 0, oPlaintextBytes.Length);
               cs.FlushFinalBlock();
            }
            ciphertextBytes = ms.ToArray();
         }

         var oSB = new StringBuilder();
         // The output is the IV (16 bytes), the key (16), the hash (20) and then the ciphertext,
         // with each byte written as two uppercase hex digits.
         foreach (var oByte in iv.Concat(key).Concat(padding).Concat(ciphertextBytes))
         {
            oSB.AppendFormat("{0:X2}", oByte);
         }

         return oSB.ToString();
      }

      /// <summary>
      /// Decrypts a credential written by EncryptHostingCredential.
      /// </summary>
      public static string DecryptHostingCredential(this string cipher)
      {
         // The input must be an even-length hex string; an odd length fails when the loop reads
         // cipher[i + 1].
         var oCipherTextBytes = new byte[cipher.Length / 2];
         for (int i = 0, j = 0; i < cipher.Length; i += 2, j++)
         {
            oCipherTextBytes[j] = Convert.ToByte(new string(new[] { cipher[i], cipher[i + 1] }), 16);
         }

         var oIV = new byte[16];
         var oKey = new byte[16];
         var oPadding = new byte[20];
         // Offsets 0, 16, 32 and 52 mirror the encrypt layout, and input shorter than 52 bytes
         // throws here.
         var oCipherTextOnlyBytes = new byte[oCipherTextBytes.Length - 52];
         Array.Copy(oCipherTextBytes, 0, oIV, 0, 16);
         Array.Copy(oCipherTextBytes, 16, oKey, 0, 16);
         Array.Copy(oCipherTextBytes, 32, oPadding, 0, 20);
         Array.Copy(oCipherTextBytes, 52, oCipherTextOnlyBytes, 0, oCipherTextOnlyBytes.Length);
         var sExpectedPadding = Encoding.UTF8.GetString(oPadding);

         var aes = Aes.Create();
         aes.Mode = CipherMode.CBC;
         aes.Key = oKey;
         aes.IV = oIV;
         aes.Padding = PaddingMode.Zeros;

         var decryptor = aes.CreateDecryptor(oKey, oIV);
         using (MemoryStream ms = new MemoryStream(oCipherTextOnlyBytes))
         {
            using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
            {
               using (BinaryReader sr = new BinaryReader(cs))
               {
                  var oDecryptedBytes = sr.ReadBytes(oCipherTextOnlyBytes.Length);
                  var sDecrypted = Encoding.UTF8.GetString(oDecryptedBytes);

                  // Cleanup.
                  sDecrypted = sDecrypted.Trim('\0');
                  // Trim removes the zero fill in front and the zero block padding behind.
                  // Substring then skips as many characters as the separately decoded hash gives.
                  sDecrypted = sDecrypted.Substring(sExpectedPadding.Length);

                  return sDecrypted;
               }
            }
         }
      }

      /// <summary>
      /// Escapes the characters that are special inside a double-quoted perl string.
      /// </summary>
      private static string EscapePerlString(string value)
      {
         if (string.IsNullOrEmpty(value))
            return value;

         // Backslashes are doubled first so that the ones added for quotes, $ and @ are not
         // doubled again; for example, a"b$ becomes a\"b\$.
         return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("$", "\\$").Replace("@", "\\@");
      }
   }
}
