/*
 * A pair of byte transforms in which Unprotect must reverse whatever Protect produced.
 */
namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public interface IProtectData
    {
        byte[] Protect(byte[] plainData);
        byte[] Unprotect(byte[] protectedData);
    }
}
