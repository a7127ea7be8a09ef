// Stand-in for the EnterpriseDT FTP library's SecureFTPConnection (EnterpriseDT.Net.Ftp): a small
// FTP client over sockets with the members its callers use. FTP and FTPS (explicit and implicit,
// through SslStream) really transfer files; SFTP goes through SSH.NET (Renci.SshNet), with the FTP
// commands its callers issue carried out as SFTP requests. Proxies are not supported by this stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EnterpriseDT.Net.Ftp.Ssl;
using EnterpriseDT.Net.Ssh;
using EnterpriseDT.Util.Debug;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;

namespace EnterpriseDT.Net.Ftp
{
    public class SecureFTPConnection : IDisposable
    {
        private const string LoggerName = "FTPControlSocket";

        private readonly object _lock = new object();
        private TcpClient _client;
        private Stream _stream;
        private string _loggedInUser;
        private bool _protectData;
        private string[] _features;
        private FTPReply _lastReply;
        private SftpClient _sftp;

        #region Settings

        public FileTransferProtocol Protocol { get; set; } = FileTransferProtocol.FTP;
        public FTPTransferType TransferType { get; set; } = FTPTransferType.BINARY;
        public FTPConnectMode ConnectMode { get; set; } = FTPConnectMode.PASV;
        public int Timeout { get; set; } = 120000;
        public bool AutoLogin { get; set; } = true;
        public bool AutoFeatures { get; set; } = true;
        public bool CloseStreamsAfterTransfer { get; set; } = true;
        public Encoding CommandEncoding { get; set; } = new UTF8Encoding(false);
        public Encoding DataEncoding { get; set; } = new UTF8Encoding(false);
        /// <summary>
        /// KeepAliveIdle and EventsEnabled are stored but never read here, and this class declares
        /// no events, whereas the library's connection raises events for its commands and transfers
        /// when EventsEnabled is set.
        /// </summary>
        public bool KeepAliveIdle { get; set; }
        public bool EventsEnabled { get; set; }
        /// <summary>
        /// LicenseKey and LicenseOwner are never checked here, so any connection works without
        /// them, unlike the library, which requires a valid license to connect.
        /// </summary>
        public string LicenseKey { get; set; }
        public string LicenseOwner { get; set; }
        public string ServerAddress { get; set; }
        public int ServerPort { get; set; } = 21;
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool CompressionPreferred { get; set; }
        public PortRange ActivePortRange { get; } = new PortRange();
        public ProxySettings ProxySettings { get; } = new ProxySettings();
        public ConcurrentTransferSettings ConcurrentTransferSettings { get; } = new ConcurrentTransferSettings();

        public SecureFTPServerValidationType ServerValidation { get; set; } = SecureFTPServerValidationType.Automatic;
        public bool AutoSecure { get; set; } = true;
        /// <summary>
        /// CipherSuites and UseSessionResumption are stored but never passed to SslStream, so the
        /// suites and session reuse are left to the operating system, unlike the library, which
        /// applies both settings.
        /// </summary>
        public SSLFTPCipherSuite CipherSuites { get; set; } = SSLFTPCipherSuite.AllClients;
        public SSLFTPSSLVersion MinSSLVersion { get; set; } = SSLFTPSSLVersion.TLSv1;
        public bool UseSessionResumption { get; set; }

        /// <summary>
        /// None of the SSH settings from AuthenticationMethod to ParallelTransferMode is read
        /// anywhere, so ConnectSftp always logs in by password with SSH.NET's default algorithms,
        /// while the library uses these settings to choose authentication and to negotiate
        /// algorithms.
        /// </summary>
        public AuthenticationType AuthenticationMethod { get; set; } = AuthenticationType.Password;
        public SSHCipherAlgorithm PreferredCipherAlgorithms { get; set; } = SSHCipherAlgorithm.All;
        public SSHPublicKeyAlgorithm PreferredHostKeyAlgorithms { get; set; } = SSHPublicKeyAlgorithm.All;
        public SSHKeyExchangeMethod PreferredKeyExchangeMethods { get; set; } = SSHKeyExchangeMethod.All;
        public SSHMACAlgorithm PreferredMACAlgorithms { get; set; } = SSHMACAlgorithm.All;
        public SSHCompressionAlgorithm PreferredCompressionAlgorithms { get; set; } = SSHCompressionAlgorithm.All;
        public bool ParallelTransferMode { get; set; }
        public string UMask { get; set; } = "0022";
        public string DefaultPermissions { get; set; } = "0777";

        /// <summary>The remote file the next SendSiteCommand applies to.</summary>
        public string FileName { get; set; }

        #endregion

        #region State

        public bool IsConnected => _sftp?.IsConnected == true || _client?.Connected == true && _stream != null;
        public string HomeDirectory { get; private set; }
        public string ServerDirectory { get; private set; }
        public string ServerSystemType { get; private set; }
        public string SystemType => ServerSystemType ?? GetSystemType();

        #endregion

        #region Connection

        public void Connect()
        {
            lock (_lock)
            {
                if (IsConnected)
                    return;
                if (Protocol == FileTransferProtocol.HTTP || Protocol == FileTransferProtocol.HTTPS)
                    throw new NotSupportedException("Connecting through " + Protocol + " is not supported by this stand-in of the EnterpriseDT library.");
                if (!string.IsNullOrEmpty(ProxySettings.ProxyAddress))
                    throw new NotSupportedException("Proxies are not supported by this stand-in of the EnterpriseDT library.");
                if (Protocol == FileTransferProtocol.SFTP)
                {
                    ConnectSftp();
                    return;
                }

                _client = new TcpClient { ReceiveTimeout = Timeout, SendTimeout = Timeout };
                _client.Connect(ServerAddress, ServerPort);
                _stream = _client.GetStream();
                if (Protocol == FileTransferProtocol.FTPSImplicit)
                {
                    _stream = Secure(_stream);
                    _protectData = true;
                }

                Expect(ReadReply(), 220);

                if (Protocol == FileTransferProtocol.FTPSExplicit)
                {
                    Expect(SendCommand("AUTH TLS"), 234);
                    _stream = Secure(_stream);
                }

                if (AutoLogin && UserName != null)
                {
                    LoginInternal(UserName, Password);
                }
            }
        }

        public Task ConnectAsync() => Task.Run(() => Connect());

        private void Login(string userName, string password)
        {
            lock (_lock)
            {
                if (!IsConnected)
                    throw new FTPException("Not connected.");
                LoginInternal(userName, password);
            }
        }

        public Task LoginAsync() => Task.Run(() => Login(UserName, Password));

        public Task LoginAsync(string userName, string password) => Task.Run(() => Login(userName, password));

        private void LoginInternal(string userName, string password)
        {
            if (_loggedInUser != null && _loggedInUser == userName)
                return;

            var reply = SendCommand("USER " + userName);
            if (reply.ReplyCode == 331)
                reply = SendCommand("PASS " + password);
            Expect(reply, 230, 202);
            _loggedInUser = userName;
            UserName = userName;
            Password = password;

            if (Protocol == FileTransferProtocol.FTPSExplicit || Protocol == FileTransferProtocol.FTPSImplicit)
            {
                SendCommand("PBSZ 0");
                Expect(SendCommand("PROT P"), 200);
                _protectData = true;
            }

            if (AutoFeatures)
            {
                _features = ReadFeatures();
            }

            Expect(SendCommand(TransferType == FTPTransferType.BINARY ? "TYPE I" : "TYPE A"), 200);
            HomeDirectory = ServerDirectory = ReadWorkingDirectory();
        }

        public void Close()
        {
            lock (_lock)
            {
                if (!IsConnected)
                    return;
                try
                {
                    if (_sftp == null)
                        SendCommand("QUIT");
                }
                catch (IOException) { }
                catch (SocketException) { }
                CloseSockets();
            }
        }

        public Task CloseAsync() => Task.Run(() => Close());

        public void Dispose()
        {
            CloseSockets();
            GC.SuppressFinalize(this);
        }

        private void CloseSockets()
        {
            _stream?.Dispose();
            _client?.Close();
            _sftp?.Dispose();
            _stream = null;
            _client = null;
            _sftp = null;
            _loggedInUser = null;
        }

        #endregion

        #region Server information

        private string[] GetFeatures()
        {
            lock (_lock)
            {
                return _features ??= _sftp != null ? new string[0] : ReadFeatures();
            }
        }

        public Task<string[]> GetFeaturesAsync() => Task.Run(() => GetFeatures());

        private string GetSystemType()
        {
            lock (_lock)
            {
                ServerSystemType = _sftp != null ? _sftp.ConnectionInfo.ServerVersion : Expect(SendCommand("SYST"), 215).ReplyText;
                return ServerSystemType;
            }
        }

        public Task<string> GetSystemTypeAsync() => Task.Run(() => GetSystemType());

        private string[] ReadFeatures()
        {
            var reply = SendCommand("FEAT");
            if (reply.ReplyCode != 211)
                return new string[0];

            // The first and last lines frame the list; each feature line starts with a space.
            return reply.ReplyText.Split('\n')
                .Select(l => l.TrimEnd('\r'))
                .Where(l => l.StartsWith(" "))
                .Select(l => l.Trim())
                .ToArray();
        }

        #endregion

        #region Commands

        private FTPReply IssueCommand(string command)
        {
            lock (_lock)
            {
                return _sftp != null ? SftpCommand(command) : SendCommand(command);
            }
        }

        public Task<FTPReply> IssueCommandAsync(string command) => Task.Run(() => IssueCommand(command));

        public FTPReply GetResponse() => _lastReply;

        private FTPReply Site(string command) => IssueCommand("SITE " + command);

        public Task<FTPReply> SiteAsync(string command) => Task.Run(() => Site(command));

        /// <summary>Sends SITE with the command and the current FileName.</summary>
        public FTPReply SendSiteCommand(string command) => Site(string.IsNullOrEmpty(FileName) ? command : command + " " + FileName);

        public Task ChMod(string permissions, string remotePath) => Task.Run(() => Expect(Site("CHMOD " + permissions + " " + remotePath), 200, 250));

        public void ChangeWorkingDirectory(string directory)
        {
            lock (_lock)
            {
                if (_sftp != null)
                {
                    try
                    {
                        _sftp.ChangeDirectory(directory);
                    }
                    catch (SshException e)
                    {
                        throw new FTPException("Failed to change directory to " + directory + ": " + e.Message, 550);
                    }
                    ServerDirectory = _sftp.WorkingDirectory;
                    return;
                }
                var reply = SendCommand("CWD " + directory);
                if (!reply.IsPositiveCompletion)
                    throw new FTPException("Failed to change directory to " + directory, reply.ReplyCode);
                ServerDirectory = ReadWorkingDirectory();
            }
        }

        public Task ChangeWorkingDirectoryAsync(string directory) => Task.Run(() => ChangeWorkingDirectory(directory));

        public void CreateDirectory(string directory)
        {
            lock (_lock) Expect(SendCommand("MKD " + directory), 257, 250);
        }

        public void DeleteDirectory(string directory)
        {
            lock (_lock) Expect(SendCommand("RMD " + directory), 250, 200);
        }

        /// <summary>Deletes the files and folders under the directory, then the directory.</summary>
        public void DeleteDirectoryRecursive(string directory)
        {
            foreach (var file in DirInfo(directory))
            {
                if (file.Name == "." || file.Name == "..")
                    continue;
                if (file.Dir)
                    DeleteDirectoryRecursive(file.Path);
                else
                    DeleteFile(file.Path);
            }
            DeleteDirectory(directory);
        }

        public void DeleteFile(string remoteFile)
        {
            lock (_lock) Expect(SendCommand("DELE " + remoteFile), 250, 200);
        }

        private FTPReply Rename(string from, string to)
        {
            lock (_lock)
            {
                if (_sftp != null)
                    return SftpRequest("RNFR " + from, 250, () => { _sftp.RenameFile(from, to); return from + " renamed to " + to + "."; });
                var reply = SendCommand("RNFR " + from);
                if (reply.ReplyCode != 350)
                    return reply;
                return SendCommand("RNTO " + to);
            }
        }

        public Task<FTPReply> RenameAsync(string from, string to) => Task.Run(() => Rename(from, to));

        public bool RenameFile(string from, string to) => Rename(from, to).IsPositiveCompletion;

        public long FileSize(string remoteFile)
        {
            lock (_lock)
            {
                var reply = Expect(SendCommand("SIZE " + remoteFile), 213);
                return long.Parse(reply.ReplyText.Trim(), CultureInfo.InvariantCulture);
            }
        }

        #endregion

        #region Transfers and listings

        public FTPFile[] DirInfo(string directory)
        {
            lock (_lock)
            {
                if (_sftp != null)
                {
                    string folder = (string.IsNullOrEmpty(directory) ? ServerDirectory : directory).TrimEnd('/');
                    return _sftp.ListDirectory(string.IsNullOrEmpty(directory) ? "." : directory).Select(f => ToFTPFile(f, folder)).ToArray();
                }
                var lines = ReadDataLines(string.IsNullOrEmpty(directory) ? "LIST" : "LIST " + directory);
                string parent = string.IsNullOrEmpty(directory) ? ServerDirectory : directory;
                return lines.Select(l => ParseListLine(l, parent)).Where(f => f != null).ToArray();
            }
        }

        public Task<FTPFile[]> GetFileInfoAsync(string directory) => Task.Run(() => DirInfo(directory));

        public void UploadFile(string localFile, string remoteFile)
        {
            using (var input = File.OpenRead(localFile))
            {
                UploadStream(input, remoteFile);
            }
        }

        public Task UploadFileAsync(string localFile, string remoteFile) => Task.Run(() => UploadFile(localFile, remoteFile));

        public void UploadStream(Stream source, string remoteFile)
        {
            lock (_lock)
            {
                if (_sftp != null)
                {
                    bool created = !_sftp.Exists(remoteFile);
                    _sftp.UploadFile(source, remoteFile);
                    if (created)
                        ApplyUMask(remoteFile);
                }
                else
                    Transfer("STOR " + remoteFile, data => source.CopyTo(data));
                if (CloseStreamsAfterTransfer)
                    source.Dispose();
            }
        }

        public void DownloadFile(string localFile, string remoteFile)
        {
            using (var output = File.Create(localFile))
            {
                DownloadStream(output, remoteFile);
            }
        }

        public Task DownloadFileAsync(string localFile, string remoteFile) => Task.Run(() => DownloadFile(localFile, remoteFile));

        public void DownloadStream(Stream destination, string remoteFile)
        {
            lock (_lock)
            {
                if (_sftp != null)
                    _sftp.DownloadFile(remoteFile, destination);
                else
                    Transfer("RETR " + remoteFile, data => data.CopyTo(destination));
                if (CloseStreamsAfterTransfer)
                    destination.Dispose();
            }
        }

        private List<string> ReadDataLines(string command)
        {
            var lines = new List<string>();
            Transfer(command, data =>
            {
                using (var reader = new StreamReader(data, DataEncoding))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length > 0)
                            lines.Add(line);
                    }
                }
            });
            return lines;
        }

        /// <summary>
        /// Opens a data connection (passive or active), sends the command, runs the transfer and
        /// reads the closing reply.
        /// </summary>
        private void Transfer(string command, Action<Stream> transfer)
        {
            if (!IsConnected)
                throw new FTPException("Not connected.");

            TcpListener listener = null;
            TcpClient dataClient = null;
            try
            {
                if (ConnectMode == FTPConnectMode.PASV)
                {
                    var endPoint = EnterPassiveMode();
                    dataClient = new TcpClient { ReceiveTimeout = Timeout, SendTimeout = Timeout };
                    dataClient.Connect(endPoint);
                }
                else
                {
                    listener = StartActiveListener();
                }

                var reply = SendCommand(command);
                if (reply.ReplyCode != 150 && reply.ReplyCode != 125)
                    throw new FTPException(reply);

                if (listener != null)
                {
                    dataClient = listener.AcceptTcpClient();
                    dataClient.ReceiveTimeout = Timeout;
                    dataClient.SendTimeout = Timeout;
                }

                Stream data = dataClient.GetStream();
                if (_protectData)
                    data = Secure(data);
                using (data)
                {
                    transfer(data);
                    data.Flush();
                }
                dataClient.Close();
                dataClient = null;

                Expect(ReadReply(), 226, 250);
            }
            finally
            {
                dataClient?.Close();
                listener?.Stop();
            }
        }

        private IPEndPoint EnterPassiveMode()
        {
            var reply = Expect(SendCommand("PASV"), 227);
            var match = Regex.Match(reply.ReplyText, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
            if (!match.Success)
                throw new FTPException("The server's passive mode reply could not be read: " + reply.ReplyText);
            int[] parts = Enumerable.Range(1, 6).Select(i => int.Parse(match.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
            var address = IPAddress.Parse(string.Join(".", parts.Take(4)));
            // A server behind NAT may name an address that cannot be reached; the control
            // connection's address is used instead.
            if (address.Equals(IPAddress.Any))
                address = ((IPEndPoint)_client.Client.RemoteEndPoint).Address;
            return new IPEndPoint(address, parts[4] * 256 + parts[5]);
        }

        private TcpListener StartActiveListener()
        {
            var localAddress = ((IPEndPoint)_client.Client.LocalEndPoint).Address;
            TcpListener listener = null;
            if (ActivePortRange.LowPort > 0 && ActivePortRange.HighPort >= ActivePortRange.LowPort)
            {
                for (int port = ActivePortRange.LowPort; port <= ActivePortRange.HighPort && listener == null; port++)
                {
                    try
                    {
                        listener = new TcpListener(localAddress, port);
                        listener.Start();
                    }
                    catch (SocketException)
                    {
                        listener = null;
                    }
                }
                if (listener == null)
                    throw new FTPException("No free local port in the active port range.");
            }
            else
            {
                listener = new TcpListener(localAddress, 0);
                listener.Start();
            }

            int listenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            string hostPart = string.Join(",", localAddress.GetAddressBytes());
            Expect(SendCommand($"PORT {hostPart},{listenPort / 256},{listenPort % 256}"), 200);
            return listener;
        }

        /// <summary>
        /// Reads one line of a unix ("-rw-r--r-- 1 owner group 12 Jan 01 10:00 name") or DOS
        /// ("01-01-24 10:00AM &lt;DIR&gt; name") listing.
        /// </summary>
        private static FTPFile ParseListLine(string line, string parent)
        {
            if (line.StartsWith("total ", StringComparison.OrdinalIgnoreCase))
                return null;

            string folder = string.IsNullOrEmpty(parent) ? "" : parent.TrimEnd('/');
            var unix = Regex.Match(line, @"^([\-dlbcps])([\-rwxsStT]{9})\S*\s+\d+\s+(\S+)\s+(\S+)\s+(\d+)\s+(\w{3}\s+\d{1,2}\s+[\d:]{4,5})\s(.+)$");
            if (unix.Success)
            {
                var file = new FTPFile
                {
                    Dir = unix.Groups[1].Value == "d",
                    Link = unix.Groups[1].Value == "l",
                    Permissions = unix.Groups[1].Value + unix.Groups[2].Value,
                    Name = unix.Groups[7].Value
                };
                // A link is listed as "name -> target".
                int arrow = file.Link ? file.Name.IndexOf(" -> ", StringComparison.Ordinal) : -1;
                if (arrow >= 0)
                {
                    file.Name = file.Name.Substring(0, arrow);
                }
                file.Path = folder + "/" + file.Name;
                return file;
            }

            var dos = Regex.Match(line, @"^(\d{2}-\d{2}-\d{2,4})\s+(\d{1,2}:\d{2}[AP]M)\s+(<DIR>|\d+)\s+(.+)$", RegexOptions.IgnoreCase);
            if (dos.Success)
            {
                return new FTPFile
                {
                    Dir = dos.Groups[3].Value.Equals("<DIR>", StringComparison.OrdinalIgnoreCase),
                    Name = dos.Groups[4].Value,
                    Path = folder + "/" + dos.Groups[4].Value
                };
            }

            return null;
        }

        #endregion

        #region SFTP through SSH.NET

        /// <summary>SSH logs in while connecting, with the user name and password.</summary>
        private void ConnectSftp()
        {
            _sftp = new SftpClient(ServerAddress, ServerPort, UserName, Password);
            _sftp.ConnectionInfo.Timeout = TimeSpan.FromMilliseconds(Timeout);
            _sftp.OperationTimeout = TimeSpan.FromMilliseconds(Timeout);
            _sftp.Connect();
            _loggedInUser = UserName;
            HomeDirectory = ServerDirectory = _sftp.WorkingDirectory;
        }

        /// <summary>
        /// Carries out the FTP commands callers issue (SIZE, MKD, RMD, DELE, SITE CHMOD) as SFTP
        /// requests and answers with the reply FTP would give; a refused request answers 550.
        /// </summary>
        private FTPReply SftpCommand(string command)
        {
            string[] parts = command.Split(new[] { ' ' }, 2);
            string path = parts.Length > 1 ? parts[1] : "";
            switch (parts[0].ToUpperInvariant())
            {
                case "SIZE":
                    return SftpRequest(command, 213, () =>
                    {
                        var file = _sftp.Get(path);
                        if (!file.IsRegularFile)
                            throw new SftpPathNotFoundException(path + " is not a plain file.");
                        return file.Length.ToString(CultureInfo.InvariantCulture);
                    });
                case "MKD":
                    return SftpRequest(command, 257, () =>
                    {
                        _sftp.CreateDirectory(path);
                        ApplyUMask(path);
                        return "\"" + path + "\" created.";
                    });
                case "RMD":
                    return SftpRequest(command, 250, () => { _sftp.DeleteDirectory(path); return path + " removed."; });
                case "DELE":
                    return SftpRequest(command, 250, () => { _sftp.DeleteFile(path); return path + " deleted."; });
                case "SITE" when path.StartsWith("CHMOD ", StringComparison.OrdinalIgnoreCase):
                    // "CHMOD 755 path": SSH.NET reads the number's digits as octal.
                    string[] chmod = path.Split(new[] { ' ' }, 3);
                    return SftpRequest(command, 200, () =>
                    {
                        _sftp.ChangePermissions(chmod[2], short.Parse(chmod[1], CultureInfo.InvariantCulture));
                        return chmod[2] + " set to " + chmod[1] + ".";
                    });
                default:
                    return _lastReply = new FTPReply(502, parts[0] + " is not available over SFTP.");
            }
        }

        private FTPReply SftpRequest(string command, int replyCode, Func<string> request)
        {
            try
            {
                _lastReply = new FTPReply(replyCode, request());
            }
            catch (SshException e)
            {
                _lastReply = new FTPReply(550, e.Message);
            }
            Logger.Log(Level.DEBUG, LoggerName, command + " ---> " + _lastReply);
            return _lastReply;
        }

        /// <summary>A new folder or file gets the default permissions less the umask, e.g. 0777 less 0022 is 755.</summary>
        private void ApplyUMask(string path)
        {
            int mode = Convert.ToInt32(DefaultPermissions, 8) & ~Convert.ToInt32(UMask, 8);
            _sftp.ChangePermissions(path, short.Parse(Convert.ToString(mode, 8), CultureInfo.InvariantCulture));
        }

        private static FTPFile ToFTPFile(ISftpFile file, string folder)
        {
            bool[] rights = { file.OwnerCanRead, file.OwnerCanWrite, file.OwnerCanExecute, file.GroupCanRead, file.GroupCanWrite, file.GroupCanExecute, file.OthersCanRead, file.OthersCanWrite, file.OthersCanExecute };
            return new FTPFile
            {
                Dir = file.IsDirectory,
                Link = file.IsSymbolicLink,
                Permissions = (file.IsDirectory ? "d" : file.IsSymbolicLink ? "l" : "-") + new string(rights.Select((r, i) => r ? "rwx"[i % 3] : '-').ToArray()),
                Name = file.Name,
                Path = folder + "/" + file.Name
            };
        }

        #endregion

        #region Control channel

        private string ReadWorkingDirectory()
        {
            var reply = Expect(SendCommand("PWD"), 257);
            var match = Regex.Match(reply.ReplyText, "\"((?:[^\"]|\"\")*)\"");
            return match.Success ? match.Groups[1].Value.Replace("\"\"", "\"") : reply.ReplyText;
        }

        private FTPReply SendCommand(string command)
        {
            if (_stream == null)
                throw new FTPException("Not connected.");

            Logger.Log(Level.DEBUG, LoggerName, "---> " + (command.StartsWith("PASS ") ? "PASS ********" : command));
            byte[] bytes = CommandEncoding.GetBytes(command + "\r\n");
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
            return ReadReply();
        }

        private FTPReply ReadReply()
        {
            string first = ReadLine();
            if (first == null || first.Length < 3 || !int.TryParse(first.Substring(0, 3), out int code))
                throw new FTPException("The server sent an invalid reply: " + first);

            var text = new StringBuilder(first.Length > 4 ? first.Substring(4) : "");
            // A multi-line reply starts with "123-" and ends with a line starting with "123 ".
            if (first.Length > 3 && first[3] == '-')
            {
                string line;
                do
                {
                    line = ReadLine();
                    if (line == null)
                        throw new FTPException("The connection closed during a reply.");
                    text.Append('\n');
                    text.Append(line.StartsWith(first.Substring(0, 3) + " ") ? line.Substring(4) : line);
                }
                while (!line.StartsWith(first.Substring(0, 3) + " "));
            }

            _lastReply = new FTPReply(code, text.ToString());
            Logger.Log(Level.DEBUG, LoggerName, _lastReply.ToString());
            if (code == 421)
                CloseSockets();
            return _lastReply;
        }

        private string ReadLine()
        {
            var bytes = new List<byte>();
            while (true)
            {
                int b = _stream.ReadByte();
                if (b < 0)
                    return bytes.Count == 0 ? null : CommandEncoding.GetString(bytes.ToArray());
                if (b == '\n')
                    return CommandEncoding.GetString(bytes.ToArray()).TrimEnd('\r');
                bytes.Add((byte)b);
            }
        }

        private static FTPReply Expect(FTPReply reply, params int[] codes)
        {
            if (!codes.Contains(reply.ReplyCode))
                throw new FTPException(reply);
            return reply;
        }

        private Stream Secure(Stream stream)
        {
            RemoteCertificateValidationCallback validation = null;
            if (ServerValidation == SecureFTPServerValidationType.None)
                validation = (s, c, ch, e) => true;
            else if (ServerValidation == SecureFTPServerValidationType.AutomaticNoNameCheck)
                validation = (s, c, ch, e) => (e & ~SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.None;

            var ssl = new SslStream(stream, false, validation);
            // SSLv3 and TLSv1 both map to TLS 1.0 through 1.2, so SSL 3.0 is never offered even
            // when MinSSLVersion allows it, unlike the library, where that minimum allows SSL 3.0.
            SslProtocols protocols = MinSSLVersion switch
            {
                SSLFTPSSLVersion.TLSv12 => SslProtocols.Tls12,
                SSLFTPSSLVersion.TLSv11 => SslProtocols.Tls11 | SslProtocols.Tls12,
                _ => SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12
            };
            ssl.AuthenticateAsClient(ServerAddress, null, protocols, false);
            return ssl;
        }

        #endregion
    }
}
