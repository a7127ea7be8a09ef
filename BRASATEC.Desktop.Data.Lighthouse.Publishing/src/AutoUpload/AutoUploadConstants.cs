/*
 * Default Unix permission strings and fixed folder and script names used by auto upload.
 */
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload
{
    public static class AutoUploadConstants
    {
        /// <summary>
        /// Three-digit octal Unix modes, one digit each for owner, group and others.
        /// </summary>
        public const string DefaultSurveyDirectoryPermissions = "707";
        public const string DefaultAdminDirectoryPermissions = "703";
        public const string DefaultDbSetupDirectoryPermissions = "703";
        public const string DefaultCgiBinDirectoryPermissions = "701";
        public const string DefaultGraphicsDirectoryPermissions = "707";

        /// <summary>
        /// File permission defaults. Only DefaultPublicPlFilePermissions differs from the rest, and
        /// it adds execute bits.
        /// </summary>
        public const string DefaultCgiFilePermissions = "644";
        public const string DefaultPlFilePermissions = "644";
        public const string DefaultPublicPlFilePermissions = "755";
        public const string DefaultHtmlFilePermissions = "644";

        /// <summary>
        /// Fixed folder names, kept as plain names with no slashes.
        /// </summary>
        public const string AdminDirectoryName = "admin";
        public const string CgiBinDirectoryName = "cgi-bin";
        public const string DbSetupDirectoryName = "db_setup";
        public const string GraphicsDirectoryName = "graphics";

        public const string AdminPlFileName = "admin.pl";
        public const string CiwWebPlFileName = "ciwweb.pl";
    }
}
