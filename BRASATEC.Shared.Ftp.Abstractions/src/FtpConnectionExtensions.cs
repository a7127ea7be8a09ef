/*
 * Adds a ChangeModeAsync overload that takes a UnixFilePermissions and forwards its three-digit
 * octal form, such as "755", to the string-based interface method.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace BRASATEC.Shared.Ftp.Abstractions
{
    [ExcludeFromCodeCoverage]
    public static class FtpConnectionExtensions
    {
        public static Task ChangeModeAsync(this IFtpConnection connection, string remoteFilePath, UnixFilePermissions permissions)
        {
            return connection.ChangeModeAsync(remoteFilePath, permissions.ToOctalString());
        }
    }
}
