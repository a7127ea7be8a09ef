/*
 * Sends usage events and exceptions to Application Insights through one client whose context is
 * filled once in the constructor. Enabled starts false and gates both tracking methods, so nothing
 * is recorded until a caller sets it. Exceptions are flushed at once, while events wait for Flush
 * or Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace BRASATEC.Desktop.Application.Telemetry
{
    [ExcludeFromCodeCoverage]
    public class Telemetry : ITelemetry, IDisposable
    {
        private const string ConnectionString =
            "InstrumentationKey=00000000-0000-0000-0000-000000000000";
        
        private readonly TelemetryClient _telemetryClient;

        public Telemetry()
        {
            var configuration = new TelemetryConfiguration
            {
                ConnectionString = ConnectionString,
                TelemetryChannel = new InMemoryChannel
                {
                    DeveloperMode = Debugger.IsAttached
                },
            };
            var client = new TelemetryClient(configuration);
            client.Context.Component.Version = Assembly.GetEntryAssembly().GetName().Version.ToString();
            client.Context.Session.Id = Guid.NewGuid().ToString();
            // Joining the user and machine names with "|" before hashing gives a stable Id per
            // account and machine, while Session.Id changes with each instance.
            client.Context.User.Id = ComputeHash(Environment.UserName, Environment.MachineName);
            client.Context.Location.Ip = "0.0.0.0";
            client.Context.Cloud.RoleInstance = string.Empty;
            client.Context.Cloud.RoleName = string.Empty;
            client.Context.Device.OperatingSystem = Environment.OSVersion.ToString();
            _telemetryClient = client;
        }

        public string ProductId { get; set; }
        public bool Enabled { get; set; }

        public void TrackEvent(
            string key,
            IDictionary<string, string> properties = null,
            IDictionary<string, double> metrics = null)
        {
            if (!Enabled)
            {
                return;
            }

            // ProductId "App" and key "Start" give "App:Start"; a null ProductId gives ":Start".
            _telemetryClient.TrackEvent(ProductId + ":" + key, properties, metrics);
        }

        public void TrackException(Exception ex)
        {
            if (ex == null || !Enabled)
            {
                return;
            }

            var exceptionTelemetry = new ExceptionTelemetry(ex);

            _telemetryClient.TrackException(exceptionTelemetry);

            // Sends the exception at once instead of leaving it in the channel buffer, as
            // TrackEvent does.
            Flush();
        }

        public void Flush()
        {
            // Runs even when Enabled is false, pushing out anything already queued.
            _telemetryClient.Flush();
        }

        public void Dispose()
        {
            Flush();
        }

        private static string ComputeHash(params string[] values)
        {
            var bytes = Encoding.UTF8.GetBytes(string.Join("|", values));
            using (var provider = MD5.Create())
            {
                var hash = provider.ComputeHash(bytes);

                // Each byte becomes uppercase hex with no zero padding, e.g. 0x0A gives "A" and
                // 0xFF gives "FF", so the 16-byte hash yields 16 to 32 characters.
                return hash.Select(b => b.ToString("X1"))
                    .Aggregate((x, y) => x + y);
            }
        }
    }
}
