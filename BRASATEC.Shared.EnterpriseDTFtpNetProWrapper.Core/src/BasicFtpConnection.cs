/*
 * Wraps an FTP connection with a connect step that works out what the remote server can do.
 * ConnectAsync first runs the base connect, then sets IsWindows from the server's reported system
 * type. On non-Windows hosts it then probes for CHMOD by calling ChangeModeAsync on a dummy path.
 * IsWindows and CanChMod both read false until ConnectAsync has run. ChangeModeAsync logs any
 * failure, tries to read the server's reply, and rethrows the original exception.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Util.Debug;
using Task = System.Threading.Tasks.Task;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core
{
    internal abstract class BasicFtpConnection : FtpConnectionBase
    {
        #region Static Fields

        /// <summary>
        /// Each read builds a new prefix stamped with the current local time to the millisecond, so
        /// every trace line carries its own time. The warning and error prefixes below work the
        /// same way.
        /// </summary>
        private static string GetInfoCategory
        {
            get
            {
                return string.Format("INFO [FTPConnectionWrapper] {0:d MMM yyyy HH:mm:ss.fff} ", DateTime.Now);
            }
        }

        private static string GetWarningCategory
        {
            get
            {
                return string.Format("WARNING [FTPConnectionWrapper] {0:d MMM yyyy HH:mm:ss.fff} ", DateTime.Now);
            }
        }

        private static string GetErrorCategory
        {
            get
            {
                return string.Format("ERROR [FTPConnectionWrapper] {0:d MMM yyyy HH:mm:ss.fff} ", DateTime.Now);
            }
        }

        #endregion

        #region Constructors

        public BasicFtpConnection(
         string username,
         string password,
         string serverAddress,
         int port,
         int timeout,
         string loggingDirectory,
         string logPrefix)
         : base(username, password, serverAddress, port, timeout, loggingDirectory, logPrefix)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by ConnectAsync; false before then.
        /// </summary>
        private bool _isWindows;
        /// <summary>
        /// true if the remote host is a Windows machine; false
        /// if it's a some other kind of machine. This property
        /// is only valid after the connection has been made.
        /// </summary>
        public override bool IsWindows
        {
            get { return _isWindows; }
        }

        /// <summary>
        /// Set only by ConnectAsync, either directly for Windows hosts or by the probe; false
        /// before then.
        /// </summary>
        private bool _canChMod;
        public override bool CanChMod
        {
            get { return _canChMod; }
        }

        #endregion

        #region Public Methods

        public override async Task ConnectAsync()
        {
            // The base connect must finish first, because SystemType is read from the live
            // Connection.
            await base.ConnectAsync();

            Trace.WriteLine("Determining IsWindows ...", GetInfoCategory);

            // A case-insensitive substring match, so any system type string containing "windows"
            // in any case counts as Windows.
            _isWindows = (Connection.SystemType.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) != -1);

            if (IsWindows)
            {
                Trace.WriteLine("Determined that remote server uses Windows", GetInfoCategory);
            }

            // ChangeModeAsync refuses on a Windows host, so CanChMod is false there without probing.
            if (IsWindows)
            {
                _canChMod = false;
            }
            else
            {
                // The probe sets _canChMod itself. An exception that is not an FTPException passes
                // out of ConnectAsync.
                await AssertModeCommandInternalAsync();
            }
        }

        /// <summary>
        /// Sends SITE CHMOD for one remote file. On a Windows host it throws an FTPException before
        /// anything is sent.
        /// </summary>
        public override async Task ChangeModeAsync(string permissions, string remoteFilePath)
        {
            try
            {
                if (IsWindows)
                {
                    throw new FTPException("Change mode not supported on Windows servers with this FTP product.");
                }

                // The target path goes into FileName before the SITE command is sent, and the
                // command text carries only the permissions.
                Connection.FileName = remoteFilePath;
                Connection.SendSiteCommand("CHMOD " + permissions);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message, GetWarningCategory);

                try
                {
                    // Skipped on Windows, because no command was sent there. Any error from
                    // reading the reply is swallowed so that the original exception is the one
                    // rethrown.
                    if (!IsWindows) await Task.Run(() => Connection.GetResponse()).ConfigureAwait(false);
                }
                catch (Exception)
                {
                }

                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        #endregion

        #region Other Methods

        private async Task AssertModeCommandInternalAsync()
        {
            try
            {
                Trace.WriteLine("Probing chmod feature...", GetInfoCategory);
                // Fifty 'a' characters serve as a throwaway file name. Errors about the file
                // itself still show that the server accepted CHMOD.
                await ChangeModeAsync("755", new string('a', 50));
                _canChMod = true;
                Trace.WriteLine("Probe determined that the server supports the chmod feature.", GetInfoCategory);
            }
            catch (FTPException exception)
            {
                // Only these two messages mark CHMOD as unsupported. Any other FTPException, such
                // as a missing-file reply, is read as support, so a rejection of the dummy path
                // still sets _canChMod to true.
                if (exception.Message.StartsWith("Command not implemented for that parameter", StringComparison.OrdinalIgnoreCase) ||
                    exception.Message.IndexOf("command not understood", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    _canChMod = false;
                    Trace.WriteLine("Probe determined that the server does not support the chmod feature.", GetInfoCategory);
                }
                else
                {
                    _canChMod = true;
                    Trace.WriteLine("Probe determined that the server supports the chmod feature.", GetInfoCategory);
                }
            }
        }

        #endregion
    }
}
