using System.Threading.Tasks;
using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions
{
    public static class FtpConnectionExtensions
    {
        /// <summary>
        /// Catches only exceptions thrown synchronously. A task that faults later still carries its
        /// error to the awaiter.
        /// </summary>
        public static Task ChangeModeIgnoreErrorAsync(this IFtpConnection connection, string permissions, string remoteFilePath)
        {
            try
            {
                return connection.ChangeModeAsync(permissions, remoteFilePath);
            }
            catch
            {
                return Task.FromResult(0);
            }
        }
    }
}
