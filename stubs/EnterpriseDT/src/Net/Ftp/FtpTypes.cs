// Stand-in for the EnterpriseDT FTP library's types (EnterpriseDT.Net.Ftp): the members its callers use.
using System;
using System.Linq;

namespace EnterpriseDT.Net.Ftp
{
    public enum FTPTransferType
    {
        ASCII,
        BINARY
    }

    public enum FileTransferProtocol
    {
        FTP,
        FTPSExplicit,
        FTPSImplicit,
        SFTP,
        HTTP,
        HTTPS
    }

    public enum FTPConnectMode
    {
        ACTIVE,
        PASV
    }

    public enum PoolMode
    {
        Reuse,
        Recreate
    }

    public enum SecureFTPServerValidationType
    {
        None,
        Automatic,
        AutomaticNoNameCheck
    }

    /// <summary>Reply codes the callers compare with.</summary>
    public static class ReplyCodes
    {
        public const int FILE_UNAVAILABLE = 550;
    }

    /// <summary>One reply of the server: its code and text.</summary>
    public class FTPReply
    {
        public FTPReply(int replyCode, string replyText)
        {
            ReplyCode = replyCode;
            ReplyText = replyText;
        }

        public int ReplyCode { get; }
        public string ReplyText { get; }
        public string Message => ReplyText;
        public bool IsPositiveCompletion => ReplyCode >= 200 && ReplyCode < 300;
        public bool IsPositiveIntermediate => ReplyCode >= 300 && ReplyCode < 400;

        public override string ToString() => ReplyCode + " " + ReplyText;
    }

    public class FTPException : Exception
    {
        public FTPException(string message) : base(message) { }

        public FTPException(FTPReply reply) : base(reply.ToString())
        {
            ReplyCode = reply.ReplyCode;
        }

        public FTPException(string message, int replyCode) : base(message)
        {
            ReplyCode = replyCode;
        }

        public int ReplyCode { get; } = -1;
    }

    /// <summary>One entry of a directory listing.</summary>
    public class FTPFile
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public bool Dir { get; set; }
        public bool Link { get; set; }
        public bool IsFile => !Dir && !Link;
        public string Permissions { get; set; }

        public override string ToString() => Name;

        /// <summary>
        /// Turns permissions written as "rwxr-xr-x" (optionally with the leading type character)
        /// into their octal form, e.g. "755". Octal digits are returned as given.
        /// </summary>
        public static string ConvertUnixPermissions(string permissions)
        {
            if (string.IsNullOrEmpty(permissions) || permissions.All(char.IsDigit))
                return permissions;

            string rights = permissions.Length == 10 ? permissions.Substring(1) : permissions;
            if (rights.Length != 9)
                throw new FTPException("The permissions '" + permissions + "' are not in the form rwxrwxrwx.");

            var octal = new System.Text.StringBuilder();
            for (int i = 0; i < 9; i += 3)
            {
                int digit = (rights[i] == 'r' ? 4 : 0) + (rights[i + 1] == 'w' ? 2 : 0) + ("xst".IndexOf(rights[i + 2]) >= 0 ? 1 : 0);
                octal.Append(digit);
            }
            return octal.ToString();
        }
    }

    public class PortRange
    {
        public int LowPort { get; set; }
        public int HighPort { get; set; }
    }

    public class ProxySettings
    {
        public string ProxyAddress { get; set; }
        public int ProxyPort { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PublicProxyAddress { get; set; }
    }

    /// <summary>Held only: this stand-in runs transfers one at a time on the main connection.</summary>
    public class ConcurrentTransferSettings
    {
        public bool AutoRequeue { get; set; }
        public bool Enabled { get; set; }
        public bool FallBackToMainConnection { get; set; }
        public PoolMode PoolMode { get; set; }
        public int MaxConnections { get; set; }
    }
}

namespace EnterpriseDT.Net.Ftp.Ssl
{
    [Flags]
    public enum SSLFTPCipherSuite
    {
        None = 0,
        SSL_CIPHER_FULL = 1,
        TLS_EDHE_WITH_AES_256_GCM_SHA384 = 2,
        TLS_DHE_WITH_AES_256_CBC_SHA = 4,
        AllClients = 7
    }

    public enum SSLFTPSSLVersion
    {
        SSLv3,
        SSL_VERSION_3 = SSLv3,
        TLSv1,
        TLSv11,
        TLSv12
    }
}
