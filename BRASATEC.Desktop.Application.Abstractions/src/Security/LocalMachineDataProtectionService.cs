/*
 * Encrypts strings with Windows DPAPI under machine scope and Base64-encodes the result, and
 * Decrypt reverses both steps. Blank input and any Base64 or unprotect failure yield an empty
 * string, so an empty output cannot tell a failure from empty input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BRASATEC.Desktop.Application.Abstractions.Security;

public class LocalMachineDataProtectionService : IDataProtectionService
{
    public string Encrypt(string plainText)
    {
        // Whitespace-only input returns empty, while Decrypt checks only for null or empty.
        if (string.IsNullOrWhiteSpace(plainText))
        {
            return string.Empty;
        }

        // Input is trimmed, so " abc " round-trips as "abc".
        byte[] plainBytes = Encoding.UTF8.GetBytes(plainText.Trim());
        byte[] protectedBytes = ProtectedData.Protect(plainBytes, null, DataProtectionScope.LocalMachine);
        return Convert.ToBase64String(protectedBytes);
    }

    public string Decrypt(string cipherText)
    {
        if (string.IsNullOrEmpty(cipherText))
        {
            return string.Empty;
        }

        try
        {
            byte[] protectedBytes = Convert.FromBase64String(cipherText);
            byte[] plainBytes = ProtectedData.Unprotect(protectedBytes, null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(plainBytes);
        }
        catch (CryptographicException)
        {
            return string.Empty;
        }
        catch (FormatException)
        {
            return string.Empty;
        }
    }
}
