/*
 * Collects the constants shared by the auto-upload code. These are permission strings for typical
 * folders and files, for the admin and cgi-bin folders and for executed or temporarily readable
 * files, plus an empty permission string. It also holds the admin, cgi-bin, db_setup and graphics
 * folder names, specific file names, a web request timeout, a message value used with
 * AutoUploadException, and JSON content types with and without a UTF-8 charset.
 */
namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    internal class UploadConstants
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
        public const string TempReadablePermissions = "755";
        public const string EmptyPermissions = "----------";
        public const int WebRequestTimeout = 30;
        public const string AutoUploadExceptionDoNotShowDialog = "NonError";
        public const string JsonContentType = "application/json";
        public const string JsonContentTypeUtf8 = "application/json; charset=utf-8";
    }
}
