/*
 * Declares how callers obtain a connection for a chosen protocol.
 */
namespace EnterpriseDT.Net.Ftp.Wrapper
{
    #region IFtpConnectionFactory
    public interface IFtpConnectionFactory
    {
        /// <summary>
        /// A null port takes the protocol default; lower and higher ports must be given together,
        /// and SFTP ignores them.
        /// </summary>
        IFtpConnection Create(FtpConnectionType ftpConnectionType, string username, string password, string serverAddress, int? port  = null, int? lowerPort = null, int? higherPort = null, bool isPassive = true, bool isExplicit = false, string loggingDirectory = null);
    }
    #endregion
}
