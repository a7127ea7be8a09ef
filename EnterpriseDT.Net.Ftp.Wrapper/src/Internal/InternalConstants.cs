/*
 * Holds shared defaults: well-known protocol ports, a timeout, a success reply code and the
 * directory entries to filter.
 */
namespace EnterpriseDT.Net.Ftp.Wrapper.Internal
{
    internal static class InternalConstants
    {
        public const string LicenseKey = "YOUR-LICENSE-KEY";

        public const string LicenseOwner = "ValletecSoftwareInc";

        public const int DefaultSftpPort = 22;

        public const int DefaultFtpPort = 21;

        public const int DefaultFtpsImplicitPort = 990;

        /// <summary>
        /// Explicit FTPS starts as plain FTP, so it shares port 21.
        /// </summary>
        public const int DefaultFtpsExplicitPort = 21;

        public const int DefaultConnectionTimeout = 5000;

        public const string FtpSuccessReturnCode = "200";

        public static readonly string[] DirectoryFilter = { ".", ".." };
    }
}
