using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LighthouseStudio.Core.Classes.Mcp
{
    /// <summary>Installs Lighthouse Studio's MCP server in Claude Desktop.</summary>
    public sealed class LighthouseMcpInstaller
    {
        private const string ClaudeFolderName = "Claude";
        private const string ClaudeConfigurationFileName = "claude_desktop_config.json";
        private const string BackupExtension = ".bak";
        private const string McpServersProperty = "mcpServers";
        private const string ServerName = "lighthouse-studio";
        private const string CommandProperty = "command";

        /// <summary>The URL scheme Claude Desktop registers.</summary>
        private const string ClaudeProtocolKey = "claude";

        private readonly LighthouseMcpBundle _bundle;
        private readonly Func<string> _roamingFolderProvider;

        /// <summary>Creates an installer for the current installation.</summary>
        public LighthouseMcpInstaller()
            : this(new LighthouseMcpBundle(), () => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
        {
        }

        /// <summary>Creates an installer with explicit bundle and roaming folder providers, for tests.</summary>
        internal LighthouseMcpInstaller(LighthouseMcpBundle bundle, Func<string> roamingFolderProvider)
        {
            _bundle = bundle ?? throw new ArgumentNullException(nameof(bundle));
            _roamingFolderProvider = roamingFolderProvider
                ?? throw new ArgumentNullException(nameof(roamingFolderProvider));
        }

        /// <summary>Gets whether the MCP server is installed.</summary>
        public bool IsServerAvailable => _bundle.IsServerAvailable;

        /// <summary>Gets the full path of Claude Desktop's configuration file.</summary>
        public string ConfigurationFilePath =>
            Path.Combine(_roamingFolderProvider(), ClaudeFolderName, ClaudeConfigurationFileName);

        /// <summary>Gets whether Claude Desktop appears to be installed.</summary>
        public bool IsClaudeDesktopInstalled
        {
            get
            {
                // An existing Claude configuration folder is enough; otherwise the claude URL
                // protocol registration is checked, and registry errors count as not installed.
                if (Directory.Exists(Path.GetDirectoryName(ConfigurationFilePath) ?? string.Empty))
                {
                    return true;
                }

                try
                {
                    using RegistryKey protocolKey = Registry.ClassesRoot.OpenSubKey(ClaudeProtocolKey);
                    return protocolKey?.GetValue("URL Protocol") != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>Gets whether `.mcpb` files have a handler this user opens bundles with.</summary>
        public static bool IsBundleHandlerRegistered => LighthouseMcpBundle.IsBundleHandlerRegistered;

        /// <summary>
        /// Gets whether the server can be installed: it must be present, and Claude Desktop must
        /// either be installed or have declared itself the `.mcpb` handler.
        /// </summary>
        public bool CanInstall => IsServerAvailable && (IsBundleHandlerRegistered || IsClaudeDesktopInstalled);

        /// <summary>Installs the server and reports how it was registered.</summary>
        /// <returns>How Claude Desktop picks the server up.</returns>
        /// <exception cref="InvalidOperationException">Thrown when the MCP server is not installed.</exception>
        public LighthouseMcpInstallMethod Install()
        {
            // When a .mcpb handler is registered, the bundle is always used and the configuration
            // file is not touched.
            if (IsBundleHandlerRegistered)
            {
                _bundle.Install();
                return LighthouseMcpInstallMethod.Bundle;
            }

            WriteConfiguration();
            return LighthouseMcpInstallMethod.Configuration;
        }

        private void WriteConfiguration()
        {
            string configurationFilePath = ConfigurationFilePath;
            string existingJson = File.Exists(configurationFilePath) ? File.ReadAllText(configurationFilePath) : null;
            string mergedJson = Merge(existingJson, _bundle.ExecutablePath);

            // The backup overwrites any earlier .bak, so only the most recent previous version is
            // kept.
            if (existingJson != null)
            {
                File.Copy(configurationFilePath, configurationFilePath + BackupExtension, true);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(configurationFilePath) ?? string.Empty);
            }

            // The file is written without a BOM; this write is in place, not through a temporary
            // file.
            File.WriteAllText(configurationFilePath, mergedJson, new UTF8Encoding(false));
        }

        internal static string Merge(string existingJson, string executablePath)
        {
            JObject configuration;

            if (string.IsNullOrWhiteSpace(existingJson))
            {
                configuration = new JObject();
            }
            else
            {
                try
                {
                    configuration = JObject.Parse(existingJson);
                }
                catch (JsonException exception)
                {
                    // Invalid JSON stops the install rather than overwriting the user's file.
                    throw new InvalidOperationException(
                        "Claude Desktop's configuration file is not valid JSON, so it cannot be updated: " + exception.Message,
                        exception);
                }
            }

            // A missing mcpServers property, or one that is not an object, is replaced with an
            // empty object.
            if (!(configuration[McpServersProperty] is JObject servers))
            {
                servers = new JObject();
                configuration[McpServersProperty] = servers;
            }

            // Any existing lighthouse-studio entry is replaced whole, so extra keys such as args
            // are dropped.
            servers[ServerName] = new JObject
            {
                [CommandProperty] = executablePath,
            };

            return configuration.ToString(Formatting.Indented);
        }
    }
}
