/*
 * Runs the event-log creator's Main in this process and checks its console output through an
 * install, check and uninstall cycle, and for a missing source name. Each test instance points
 * MONO_EVENTLOG_TYPE at its own temp folder so the logs it writes stay there. Dispose puts the
 * earlier value back and removes the folder.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace ProjectData.Tests
{
    public class EventLogCreatorTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "eventlog-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value from
        /// before the override; restoring a null leaves the variable unset.
        /// </summary>
        private readonly string _previousEventLogType = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");

        public EventLogCreatorTests()
        {
            // Mono keeps its event logs as files in this folder.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + _dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", _previousEventLogType);
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Output is captured by swapping Console.Out for a StringWriter. The finally block puts
        /// the real writer back even when Main throws, which Invoke reports as a
        /// TargetInvocationException.
        /// </summary>
        private static string Run(params string[] args)
        {
            var main = Assembly.Load("BRASATEC.Desktop.Console.EventLogCreator")
                .GetType("BRASATEC.Desktop.Console.EventLogCreator.Program")
                .GetMethod("Main", BindingFlags.Public | BindingFlags.Static);
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                main.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void InstallCheckAndUninstallTheEventLog()
        {
            Assert.Contains("Event log configured: False", Run("--check", "-s", "ProjectDataTests"));

            Run("--install", "--source", "ProjectDataTests");
            Assert.Contains("Source 'ProjectDataTests' is properly configured in log 'Lumenfield Labs'", Run("--check", "-s", "ProjectDataTests"));

            Run("--uninstall", "-s", "ProjectDataTests");
            Assert.Contains("Event log configured: False", Run("--check", "-s", "ProjectDataTests"));
        }

        [Fact]
        public void ASourceNameIsRequired()
        {
            // A missing source is reported on the console rather than thrown, so the test reads
            // the captured output.
            Assert.Contains("ERROR: Source name cannot be empty.", Run("--install"));
        }
    }
}
