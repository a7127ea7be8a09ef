/*
 * Runs SFTP on top of the shared connection base. The constructor sets password authentication and
 * the allowed cipher, host key, key exchange, MAC and compression algorithms, turns on parallel
 * transfers, and computes two umask strings once. One string is for directories and one is for
 * files. Directory creation, upload and mode change each write one of these strings to the
 * connection's UMask before doing their work. Because UMask lives on the shared connection, the
 * value set by the last of these calls stays in place for later operations. Directory listings
 * have doubled slashes collapsed in their paths.
 */
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ssh;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Shared.Ftp.EnterpriseDT
{
  internal class SftpConnection : FtpConnectionBase
  {
    /// <summary>
    /// The permission strings are owner, group and other digits, in that order.
    /// </summary>
    private const string TypicalDirectoryPermissions = "700";
    private const string TypicalFilePermissions = "664";
    private readonly string _defaultDirectoryPermissions;
    private readonly string _defaultFilePermissions;
    
    public SftpConnection(string username, string password, string serverAddress, int port, int timeout, ILogger logger, IWebProxy webProxy) : base(username, password, serverAddress, port, timeout, logger, webProxy)
    {
      CanChMod = true;

      // Reads the first three characters as single digits and throws ArgumentException on a
      // non-digit. A string shorter than three characters fails on indexing instead. The
      // connection's DefaultPermissions is read from index 1 to 3, so its index 0 is skipped. For
      // example, if DefaultPermissions were "0777", then "700" would give "0077" and "664" would
      // give "0113".
      string SetDefaultPermissions(string value)
      {
        if (!int.TryParse(value[0].ToString(), out var user))
          throw new ArgumentException("The permission string passed in did not parse to a valid owner permission.", nameof(value));
        if (!int.TryParse(value[1].ToString(), out var group))
          throw new ArgumentException("The permission string passed in did not parse to a valid group permission.", nameof(value));
        if (!int.TryParse(value[2].ToString(), out var other))
          throw new ArgumentException("The permission string passed in did not parse to a valid other permission.", nameof(value));

        // The umask is the difference between the connection's default permissions and the requested ones, digit by digit.
        var uDef = Convert.ToInt32(Connection.DefaultPermissions[1].ToString()) - user;
        var gDef = Convert.ToInt32(Connection.DefaultPermissions[2].ToString()) - group;
        var oDef = Convert.ToInt32(Connection.DefaultPermissions[3].ToString()) - other;

        return $"0{uDef}{gDef}{oDef}";
      }

      Connection.Protocol = FileTransferProtocol.SFTP;
      Connection.AuthenticationMethod = AuthenticationType.Password;
      Connection.PreferredCipherAlgorithms = SSHCipherAlgorithm.AES128_CTR | SSHCipherAlgorithm.AES192_CTR | SSHCipherAlgorithm.AES256_CTR | SSHCipherAlgorithm.AES128_CBC | SSHCipherAlgorithm.AES192_CBC | SSHCipherAlgorithm.AES256_CBC;
      Connection.PreferredHostKeyAlgorithms = SSHPublicKeyAlgorithm.All;
      Connection.PreferredKeyExchangeMethods = SSHKeyExchangeMethod.All;
      Connection.PreferredMACAlgorithms = SSHMACAlgorithm.MACSHA256 | SSHMACAlgorithm.MACSHA512;
      Connection.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.All;
      Connection.ParallelTransferMode = true;
      // Both umasks are fixed here from the connection's DefaultPermissions as it stands at
      // construction time, so this must run after the base has created Connection.
      _defaultDirectoryPermissions = SetDefaultPermissions(TypicalDirectoryPermissions);
      _defaultFilePermissions = SetDefaultPermissions(TypicalFilePermissions);
    }

    public override FtpConnectionType Type => FtpConnectionType.Sftp;

    public override async Task<IEnumerable<FtpFileInfo>> ListDirectoryInfoAsync(string path)
    {
      // The entries from the base are changed in place, and the same collection is returned.
      var files = await base.ListDirectoryInfoAsync(path);

      foreach (var file in files)
      {
        // Paths returned by the library may contain doubled separators.
        file.Path = file.Path.Replace("//", "/");
      }

      return files;
    }

    public override Task CreateDirectoryAsync(string remoteDirectoryPath, string permissions = null)
    {
      // The directory umask is set before delegating and stays on the connection after the call
      // returns.
      Connection.UMask = _defaultDirectoryPermissions;
      return base.CreateDirectoryAsync(remoteDirectoryPath, permissions);
    }

    public override Task UploadFileAsync(string localFilePath, string remoteFilePath, string permissions = null)
    {
      // Uploads switch the shared UMask to the file value before the base transfer starts.
      Connection.UMask = _defaultFilePermissions;
      return base.UploadFileAsync(localFilePath, remoteFilePath, permissions);
    }

    public override async Task ChangeModeAsync(string remoteFilePath, string permissions)
    {
      Connection.UMask = _defaultFilePermissions;
      // Each mode change logs in again with the stored credentials before ChMod runs. It also sets
      // the file umask first, even though explicit permissions are passed.
      await Connection.LoginAsync(Username, Password).ConfigureAwait(false);
      await Connection.ChMod(permissions, remoteFilePath).ConfigureAwait(false); 
    }
  }
}
