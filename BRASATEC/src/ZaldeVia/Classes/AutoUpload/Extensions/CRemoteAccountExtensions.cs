/*
 * Converts the older RemoteAccount class into the AutoUpload RemoteAccount data structure. It
 * copies the name and paths, then the nested database and FTP settings, field by field.
 */
using BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions
{
    public static class CRemoteAccountExtensions
    {
        /// <summary>
        /// The DatabaseConfiguration and FtpConfiguration blocks are nested object initializers.
        /// They set properties on the objects the new RemoteAccount already holds rather than
        /// creating new ones, so those objects must exist after construction. oldAccount.Database
        /// and oldAccount.FTP must be non-null, or this throws. The server type goes through
        /// ToDatabaseServerType, which throws for any value other than MYSQL or MSSQL. Port values
        /// are copied as they are into the string properties, with no parsing or range check.
        /// </summary>
        public static DataStructures.RemoteAccount ToRemoteAccount(this Classes.RemoteAccount oldAccount)
        {
            return new DataStructures.RemoteAccount
            {
                AdminPath = oldAccount.AdminPath, 
                CgiBinPath = oldAccount.CgiBinPath,
                DatabaseConfiguration =
                {
                    CustomDriver = oldAccount.Database.CustomDriver,
                    DatabaseName = oldAccount.Database.Name,
                    DatabaseServerType = oldAccount.Database.Server.ToDatabaseServerType(),
                    HostName = oldAccount.Database.HostName,
                    Password = oldAccount.Database.Password,
                    PortString = oldAccount.Database.Port,
                    Username = oldAccount.Database.UserName
                },
                FtpConfiguration =
                {
                    AdminFolderPermissions = oldAccount.FTP.AdminFolderPermissions,
                    CgiBinFolderPermissions = oldAccount.FTP.CgiBinFolderPermissions,
                    DbSetupFolderPermissions = oldAccount.FTP.DBSetupFolderPermissions, 
                    DefaultRemoteFolder = oldAccount.FTP.DefaultRemoteFolder,
                    FtpConnectionType = oldAccount.FTP.ConnectionType,
                    GraphicsFolderPermissions = oldAccount.FTP.GraphicsFolderPermissions,
                    HigherPortString = oldAccount.FTP.HigherPort,
                    HostName = oldAccount.FTP.HostName,
                    IsExplicit = oldAccount.FTP.Explicit,
                    IsPassive = oldAccount.FTP.Passive,
                    LimitLocalPorts = oldAccount.FTP.LimitLocalPorts,
                    LowerPortString = oldAccount.FTP.LowerPort,
                    Password = oldAccount.FTP.Password,
                    PortString = oldAccount.FTP.Port,
                    RemoteStudyFolderPermissions = oldAccount.FTP.RemoteStudyFolderPermissions,
                    Username = oldAccount.FTP.UserName,
                    WebRootUrl = oldAccount.FTP.WebRootURL
                },
                GraphicsPath = oldAccount.GraphicsPath, 
                Name = oldAccount.Name
            };
        }
    }
}
