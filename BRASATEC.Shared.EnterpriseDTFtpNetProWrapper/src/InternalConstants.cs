/*
 * Holds license values, the default port for each protocol, the FTP success reply code, and the
 * "." and ".." entries used to filter directory listings.
 */
namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper
{
    /// <summary>
    ///     Stores EnterpriseDT constants that don't belong in the ever-present EDTConstants.cs file.
    /// </summary>
    internal static class InternalConstants
    {
        public const string LicenseKey = "LICENSE-KEY-PLACEHOLDER";
        public const string LicenseOwner = "ExampleOwner";

        public const int DefaultSftpPort = 22;
        public const int DefaultFtpPort = 21;

        /// <summary>
        /// Implicit FTPS has its own port, 990, while explicit FTPS shares 21 with plain FTP.
        /// </summary>
        public const int DefaultFtpsImplicitPort = 990;
        public const int DefaultFtpsExplicitPort = 21;

        public const string FtpSuccessReturnCode = "200";

        public static readonly string[] DirectoryFilter = new[] { ".", ".." };
    }
}
