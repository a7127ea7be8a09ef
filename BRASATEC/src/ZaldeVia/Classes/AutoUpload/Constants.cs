/*
 * Holds shared constants: permission codes for directories and files, names of special directories
 * and files, a timeout, a marker string and two JSON content types. As const fields, their values
 * are compiled into each caller, so a changed value reaches another assembly only when that
 * assembly is rebuilt.
 */
namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    /// <summary>
    /// A class for app constants
    /// </summary>
    internal class Constants
    {
        public const string TypicalDirectoryPermissions = "707";
        public const string DefaultAdminDirectoryPermissions = "703";
        public const string DefaultCgiBinDirectoryPermissions = "701";
        public const string TypicalFilePermissions = "664";
        public const string ExecutingFilePermissions = "755";
        public const string AdminDirectoryName = "admin";
        public const string CgiBinDirectoryName = "cgi-bin";
        public const string DbSetupDirectoryName = "db_setup";
        public const string GraphicsDirectoryName = "graphics";
        public const string ThumbsDbFileName = "Thumbs.db";
        public const string AdminPlFileName = "admin.pl";
        public const string CiwWebPlFileName = "ciwweb.pl";
        /// <summary>
        /// TempReadablePermissions has the same value as ExecutingFilePermissions.
        /// </summary>
        public const string TempReadablePermissions = "755";
        /// <summary>
        /// Unlike the three-digit numeric codes above, this is a ten-character symbolic form.
        /// </summary>
        public const string EmptyPermissions = "----------";
        public const int WebRequestTimeout = 30;

        public const string AutoUploadExceptionDoNotShowDialog = "NonError";
        public const string JsonContentType = "application/json";
        public const string JsonContentTypeUtf8 = "application/json; charset=utf-8";
    }
}
