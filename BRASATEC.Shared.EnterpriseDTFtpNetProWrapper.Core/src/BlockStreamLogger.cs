using System;
using System.Diagnostics;
using EnterpriseDT.Util.Debug;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core
{
    /// <summary>
    /// Logs the steps of one operation to the transfer library's log, which the connection points
    /// at its log file. A block that carries a file transfer logs its duration when disposed.
    /// </summary>
    internal sealed class BlockStreamLogger : IDisposable
    {
        private static readonly Logger _logger = Logger.GetLogger(typeof(BlockStreamLogger));

        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private string _fileTransferMessage;

        public void Log(string message)
        {
            _logger.Log(Level.DEBUG, message);
        }

        public void LogInformation(string message)
        {
            _logger.Log(Level.INFO, message);
        }

        /// <summary>
        /// Marks this block as a file transfer and returns the message to log for its start.
        /// </summary>
        public string CreateFileTransferMessage(string message)
        {
            _fileTransferMessage = message;
            return message + "…";
        }

        public void Dispose()
        {
            if (_fileTransferMessage != null)
            {
                _logger.Log(Level.INFO, "{0} finished in {1} ms.", _fileTransferMessage, _stopwatch.ElapsedMilliseconds);
            }
        }
    }
}
