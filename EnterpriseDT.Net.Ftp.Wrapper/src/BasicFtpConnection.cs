/*
 * Adds server-platform and CHMOD-support detection on top of FtpConnectionBase. ConnectAsync runs
 * the detection once, when the underlying FTPConnection is not yet connected. It asks for the
 * system type, sets isWindows, and for non-Windows servers probes CHMOD through CheckChmodAsync.
 * That probe calls ChangeModeAsync, and both methods write the shared canChMod flag, so IsWindows
 * and CanChMod are only meaningful after a first ConnectAsync.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using EnterpriseDT.Net.Ftp.Wrapper.Internal;

namespace EnterpriseDT.Net.Ftp.Wrapper
{
    public abstract class BasicFtpConnection : FtpConnectionBase
    {
        /// <summary>
        /// Set from the SYST reply in ConnectAsync; it also picks the CHMOD argument format in
        /// ChangeModeAsync.
        /// </summary>
        protected bool isWindows;
        /// <summary>
        /// Stays false until a connect probes the server; ChangeModeAsync can later clear it.
        /// </summary>
        protected bool canChMod;

        public BasicFtpConnection(string username, string password, string serverAddress, int port, string loggingDirectory)
            : base(username, password, serverAddress, port, loggingDirectory)
        {
        }

        public override bool IsWindows
        {
            get { return isWindows; }
        }


        public override bool CanChMod
        {
            get { return canChMod; }
        }

        public override async Task ConnectAsync()
        {
            // Only do the Windows and Chmod detection if this is a new connection
            if (!(connection as FTPConnection).IsConnected)
            {
                await base.ConnectAsync();

                Trace.WriteLine("Calling GetSystemType()", InternalUtilities.GetInfoCategory);
                string systemType = await GetSystemTypeAsync();
                // A reply naming FileZilla also counts as Windows, so such servers skip the probe
                // and report no CHMOD support.
                isWindows = (systemType.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) != -1) || (systemType.IndexOf("FileZilla", StringComparison.OrdinalIgnoreCase) != -1);

                if (isWindows == false)
                {
                    await CheckChmodAsync();
                }
                else
                {
                    canChMod = false;
                    Trace.WriteLine("Server was determined to be Windows, skipping chmod feature probe.", InternalUtilities.GetInfoCategory);
                }
            }
        }

        public override async Task ChangeModeAsync(string permissions, string remoteFilePath)
        {
            await (connection as FTPConnection).ValidateOrConnectAsync().ConfigureAwait(false);

            try
            {
                // The trace says VMS when isWindows is true, matching the octal branch below.
                Trace.WriteLine("Calling " + (isWindows ? "VMS " : "") + "CHMOD", InternalUtilities.GetInfoCategory);
                if (isWindows == false)
                {
                    var chmodCommand = string.Format("CHMOD {0} {1}", permissions, remoteFilePath);
                    await connection.ExecuteCommandAsync(chmodCommand).ConfigureAwait(false);
                }
                else
                {
                    // On windows / VMS this is specified in octal
                    var vmsChmodCommand = string.Format("CHMOD {0} {1}", Convert.ToString(Convert.ToInt32(permissions), 8).PadLeft(4, '0'), remoteFilePath);
                    await connection.ExecuteCommandAsync(vmsChmodCommand).ConfigureAwait(false);
                }
            }
            catch (FTPException fex)
            {
                // most likely this version of Windows (or VMS or platform) does not support CHMOD and useCHMOD
                // should be changed to false.

                // some servers return "202 Command CHMOD superfluous" The chmod was probably successful. 
                if (fex.Message.IndexOf("command not understood", StringComparison.OrdinalIgnoreCase) != -1 ||
                    fex.Message.IndexOf("CHMOD superfluous", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    canChMod = false;
                    Trace.WriteLine("Failed to call CHMOD. This feature is not available.", InternalUtilities.GetInfoCategory);
                }
                else
                {
                    throw;
                }
            }
        }

        private async Task CheckChmodAsync()
        {
            try
            {
                Trace.WriteLine("Probing chmod feature...", InternalUtilities.GetInfoCategory);
                // Set before the call because ChangeModeAsync may clear it without throwing. The
                // trace below then reads the result.
                canChMod = true;
                // A fifty-character name of repeated 'a' is the target, so any reply comes from
                // the command handling rather than a real file.
                await ChangeModeAsync("755", new string('a', 50)); // Use a filename that is unlikely to exist
                Trace.WriteLine("Probe determined that the server " + (canChMod ? "supports" : "does not support") + " the chmod feature.", InternalUtilities.GetInfoCategory); 
            }
            catch (FTPException ex)
            {
                // These replies mean the command itself is rejected. Any other FTPException, such
                // as a missing-file error, is taken as proof that CHMOD is understood. Non-FTP
                // exceptions propagate out of ConnectAsync.
                if (ex.Message.StartsWith("Command not implemented for that parameter", StringComparison.OrdinalIgnoreCase) ||
                    ex.Message.IndexOf("command not understood", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    canChMod = false;
                    Trace.WriteLine("Probe determined that the server does not support the chmod feature.", InternalUtilities.GetInfoCategory);
                    return;
                }

                canChMod = true;
                Trace.WriteLine("Probe determined that the server supports the chmod feature.", InternalUtilities.GetInfoCategory);
            }
        }

        private async Task<string> GetSystemTypeAsync()
        {
            return await connection.GetSystemTypeAsync().ConfigureAwait(false);
        }
    }
}
