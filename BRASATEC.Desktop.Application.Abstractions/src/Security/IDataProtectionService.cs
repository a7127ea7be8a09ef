namespace BRASATEC.Desktop.Application.Abstractions.Security;

/// <summary>
/// Empty or undecryptable input yields an empty string rather than an exception, as in the
/// local-machine implementation.
/// </summary>
public interface IDataProtectionService
{
    string Encrypt(string plainText);
    string Decrypt(string cipherText);
}
