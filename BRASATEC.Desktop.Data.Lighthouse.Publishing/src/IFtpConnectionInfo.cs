/*
 * FTP connection settings that survey hosting needs, with text fields for ports and for folder and
 * file permission modes. Ports and permissions are strings, so parsing and checking them is up to
 * whoever reads them. LimitLocalPorts, LowerPort and HigherPort belong together, but the interface
 * doesn't enforce that.
 */
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing
{
    public interface IFtpConnectionInfo
    {
        FtpConnectionType ConnectionType { get; set; }
        string? HostName { get; set; }
        string? Port { get; set; }
        bool IsPassive { get; set; }
        bool IsExplicit { get; set; }
        string? UserName { get; set; }
        string? Password { get; set; }
        bool LimitLocalPorts { get; set; }
        string? LowerPort { get; set; }
        string? HigherPort { get; set; }
        string? WebRootUrl { get; set; }
        string? DefaultRemoteFolder { get; set; }
        string? SurveyFolderPermissions { get; set; }
        string? AdminFolderPermissions { get; set; }
        string? CgiBinFolderPermissions { get; set; }
        string? DbSetupFolderPermissions { get; set; }
        string? GraphicsFolderPermissions { get; set; }
        string? CgiFilePermissions { get; set; }
        string? PerlFilePermissions { get; set; }
        string? PublicPerlFilePermissions { get; set; }
        string? HtmlFilePermissions { get; set; }
    }
}
