/*
 * Collects log messages in memory as plain text, so a caller can read the whole log or only its
 * last lines after FTP work. Log filters each call by a minimum level fixed at construction. It
 * then formats the entry with a UTC timestamp, a short level tag and the category, and appends it
 * to one StringBuilder. GetLogContent, GetLastLines and ClearLog read or reset that same buffer.
 * Scopes are accepted but never recorded.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace BRASATEC.Shared.Ftp.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class FtpStringLogger : ILogger
    {
        private readonly LogLevel _logLevel;
        private readonly StringBuilder _logBuffer;

        public FtpStringLogger(string categoryName, LogLevel logLevel)
        {
            CategoryName = categoryName ?? throw new ArgumentNullException(nameof(categoryName));
            _logLevel = logLevel;
            _logBuffer = new StringBuilder();
        }

        public string CategoryName { get; }

        public string GetLogContent()
        {
            return _logBuffer.ToString();
        }

        public string GetLastLines(int count)
        {
            if (count <= 0)
                return string.Empty;

            var content = _logBuffer.ToString();
            var lines = content.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (lines.Length == 0)
                return string.Empty;

            var startIndex = Math.Max(0, lines.Length - count);
            return string.Join(Environment.NewLine, lines, startIndex, lines.Length - startIndex);
        }

        public void ClearLog()
        {
            _logBuffer.Clear();
        }

        /// <summary>
        /// Returns a do-nothing scope, so scope state never reaches the buffer.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            return new NullScope();
        }

        /// <summary>
        /// Levels compare by enum order, so a Warning threshold lets Warning, Error and Critical
        /// through.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel)
        {
            return logLevel >= _logLevel;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;

            if (formatter == null)
                throw new ArgumentNullException(nameof(formatter));

            var message = formatter(state, exception);

            // An entry is skipped only when there is neither text nor an exception; an exception
            // with an empty message still writes a header line.
            if (string.IsNullOrEmpty(message) && exception == null)
                return;

            var timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff UTC");
            var logLevelString = GetLogLevelString(logLevel);

            _logBuffer.AppendLine($"[{timestamp}] [{logLevelString}] {CategoryName}: {message}");

            if (exception != null)
            {
                _logBuffer.AppendLine($"Exception: {exception}");
            }
        }

        private static string GetLogLevelString(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Trace:
                    return "TRACE";
                case LogLevel.Debug:
                    return "DEBUG";
                case LogLevel.Information:
                    return "INFO";
                case LogLevel.Warning:
                    return "WARN";
                case LogLevel.Error:
                    return "ERROR";
                case LogLevel.Critical:
                    return "FATAL";
                // Reached by LogLevel.None or any unnamed value, which is written as its
                // upper-cased enum name.
                default:
                    return logLevel.ToString().ToUpperInvariant();
            }
        }

        private class NullScope : IDisposable
        {
            public void Dispose() { }
        }
    }
}
