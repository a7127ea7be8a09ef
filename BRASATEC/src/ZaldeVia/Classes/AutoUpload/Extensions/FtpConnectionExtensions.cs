using System.Threading.Tasks;
using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions
{
    public static class FtpConnectionExtensions
    {
        /// <summary>
        /// Catches exceptions thrown at once as well as those of a task that faults later, so the
        /// awaiter never sees the error.
        /// </summary>
        public static async Task ChangeModeIgnoreErrorAsync(this IFtpConnection connection, string permissions, string remoteFilePath)
        {
            try
            {
                await connection.ChangeModeAsync(permissions, remoteFilePath).ConfigureAwait(false);
            }
            catch
            {
            }
        }
    }
}
