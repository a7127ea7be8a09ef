// Stand-in for the EnterpriseDT library's logging (EnterpriseDT.Util.Debug): the members its callers use.
using System;
using System.Collections.Generic;
using System.IO;

namespace EnterpriseDT.Util.Debug
{
    public sealed class Level
    {
        private readonly int _value;
        private readonly string _name;

        private Level(int value, string name)
        {
            _value = value;
            _name = name;
        }

        public static readonly Level OFF = new Level(0, "OFF");
        public static readonly Level FATAL = new Level(1, "FATAL");
        public static readonly Level ERROR = new Level(2, "ERROR");
        public static readonly Level WARN = new Level(3, "WARN");
        public static readonly Level INFO = new Level(4, "INFO");
        public static readonly Level DEBUG = new Level(5, "DEBUG");
        public static readonly Level ALL = new Level(10, "ALL");

        internal bool IsEnabledAt(Level current) => current != null && _value != 0 && _value <= current._value;

        public override string ToString() => _name;
    }

    public class LogMessageEventArgs : EventArgs
    {
        public LogMessageEventArgs(string loggerName, Level level, string text, Exception exception)
        {
            LoggerName = loggerName;
            LogLevel = level;
            FormattedText = text;
            Exception = exception;
        }

        public string LoggerName { get; }
        public Level LogLevel { get; }
        public string FormattedText { get; }
        public Exception Exception { get; }
    }

    public delegate void LogMessageHandler(object sender, LogMessageEventArgs e);

    public interface Appender
    {
        void Log(string message);
    }

    /// <summary>Appends log lines to a file.</summary>
    public class FileAppender : Appender
    {
        private readonly string _fileName;

        public FileAppender(string fileName)
        {
            _fileName = fileName;
        }

        public void Log(string message)
        {
            lock (this)
            {
                File.AppendAllText(_fileName, message + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// The library's log: messages at or above the static CurrentLevel go to the appenders and to
    /// LogMessageReceived. Named loggers come from GetLogger.
    /// </summary>
    public class Logger
    {
        private static readonly List<Appender> _appenders = new List<Appender>();

        private Logger(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static Level CurrentLevel { get; set; } = Level.OFF;

        public static event LogMessageHandler LogMessageReceived;

        public static Logger GetLogger(Type type) => new Logger(type.Name);

        public static Logger GetLogger(string name) => new Logger(name);

        public static void AddAppender(Appender appender)
        {
            lock (_appenders) _appenders.Add(appender);
        }

        public static void ClearAppenders()
        {
            lock (_appenders) _appenders.Clear();
        }

        public void Log(Level level, string message, params object[] args)
        {
            Log(level, Name, args == null || args.Length == 0 ? message : string.Format(message, args));
        }

        internal static void Log(Level level, string loggerName, string text, Exception exception = null)
        {
            if (!level.IsEnabledAt(CurrentLevel))
                return;

            string line = $"{level} [{loggerName}] {DateTime.Now:d MMM yyyy HH:mm:ss.fff} : {text}";
            lock (_appenders)
            {
                foreach (var appender in _appenders)
                    appender.Log(line);
            }
            LogMessageReceived?.Invoke(null, new LogMessageEventArgs(loggerName, level, text, exception));
        }
    }
}
