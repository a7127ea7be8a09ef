/*
 * Packages the installed MCP server executable and a generated JSON manifest into a .mcpb archive,
 * and can hand that archive to whatever program the shell associates with the extension. The
 * executable's folder and the manifest version come from providers, by default the running
 * application's folder and version, and are read on each use. Build fails when the executable is
 * missing; Install calls Build into a temporary folder and then opens the result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Files.Archive;

namespace LighthouseStudio.Core.Classes.Mcp
{
    /// <summary>Builds and installs the Lighthouse Studio MCPB bundle.</summary>
    public sealed class LighthouseMcpBundle
    {
        private const string ExecutableFolderName = "Mcp";
        private const string ExecutableFileName = "LighthouseStudioMCP.exe";
        private const string BundleFileName = "lighthouse-studio.mcpb";
        private const string BundleExtension = ".mcpb";
        private const string ManifestFileName = "manifest.json";
        private const string ServerFolderName = "server";
        /// <summary>
        /// Written as manifest_version, separate from the application version written under
        /// version.
        /// </summary>
        private const string ManifestVersion = "0.3";

        private const string BundleName = "lighthouse-studio";
        private const string BundleDisplayName = "Lighthouse Studio";
        private const string BundleAuthor = "Example Vendor";
        private const string BundleDescription =
            "Reads and edits the survey open in Lighthouse Studio: questions, lists, skips, blocks, " +
            "loops, conjoint and MaxDiff exercises, and survey settings.";

        private readonly Func<string> _applicationFolderProvider;
        private readonly Func<Version> _versionProvider;

        /// <summary>Creates a bundle reader for the current installation.</summary>
        public LighthouseMcpBundle()
            : this(() => LighthouseApplicationSingleton.Instance.GetApplicationFolder(),
                () => LighthouseApplicationSingleton.Instance.Version)
        {
        }

        /// <summary>Creates a bundle reader with explicit metadata sources, for tests.</summary>
        internal LighthouseMcpBundle(Func<string> applicationFolderProvider, Func<Version> versionProvider)
        {
            _applicationFolderProvider = applicationFolderProvider
                ?? throw new ArgumentNullException(nameof(applicationFolderProvider));
            _versionProvider = versionProvider ?? throw new ArgumentNullException(nameof(versionProvider));
        }

        /// <summary>Gets the full path of the MCP server executable inside the installation.</summary>
        public string ExecutablePath =>
            Path.Combine(_applicationFolderProvider(), ExecutableFolderName, ExecutableFileName);

        /// <summary>Gets whether the MCP server is installed.</summary>
        public bool IsServerAvailable => File.Exists(ExecutablePath);

        /// <summary>Gets whether this user has registered an application for `.mcpb` files.</summary>
        public static bool IsBundleHandlerRegistered
        {
            get
            {
                // Only checks that a .mcpb key exists under HKEY_CLASSES_ROOT; any registry error
                // reports false instead of throwing.
                try
                {
                    using RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey(BundleExtension);
                    return extensionKey != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>Builds the bundle and returns its path.</summary>
        /// <exception cref="InvalidOperationException">Thrown when the MCP server is not installed.</exception>
        public string Build(string destinationFolder)
        {
            if (!IsServerAvailable)
            {
                throw new InvalidOperationException($"The MCP server is not installed at {ExecutablePath}.");
            }

            Directory.CreateDirectory(destinationFolder);
            // The file name is fixed, so repeated builds into one folder target the same path.
            string bundlePath = Path.Combine(destinationFolder, BundleFileName);
            using (BRASATECArchive archive = BRASATECArchive.Create(bundlePath))
            {
                // manifest.json sits at the archive root and the executable under server/, which
                // is the layout the manifest's entry_point names.
                archive.AddFile(ManifestFileName, CreateManifest(), Encoding.UTF8);
                archive.AddFileToFolder(ExecutablePath, ServerFolderName, ExecutableFileName);
                archive.Save();
            }

            return bundlePath;
        }

        /// <summary>Builds the bundle and opens it.</summary>
        /// <exception cref="InvalidOperationException">Thrown when the MCP server is not installed.</exception>
        public string Install()
        {
            // Built in a lighthouse-studio folder under the temp path. Shell execution lets the
            // registered handler open the archive; the process handle is disposed at once and the
            // handler is not waited for.
            string bundlePath = Build(Path.Combine(Path.GetTempPath(), BundleName));
            using Process process = Process.Start(new ProcessStartInfo(bundlePath) { UseShellExecute = true });
            return bundlePath;
        }

        internal string CreateManifest()
        {
            // Shared by entry_point and the launch command, so both follow the layout Build
            // writes.
            const string serverPath = ServerFolderName + "/" + ExecutableFileName;

            // The server key reuses ServerFolderName, so renaming that constant also renames this
            // manifest property. ${__dirname} sits in an ordinary, non-interpolated C# string, so
            // it reaches the JSON literally.
            return new JObject
            {
                ["manifest_version"] = ManifestVersion,
                ["name"] = BundleName,
                ["display_name"] = BundleDisplayName,
                // Manifest versions must be plain `major.minor.patch`, without the fourth revision number.
                ["version"] = _versionProvider().ToString(3),
                ["description"] = BundleDescription,
                ["author"] = new JObject { ["name"] = BundleAuthor },
                [ServerFolderName] = new JObject
                {
                    ["type"] = "binary",
                    ["entry_point"] = serverPath,
                    ["mcp_config"] = new JObject { ["command"] = "${__dirname}/" + serverPath },
                },
                ["compatibility"] = new JObject { ["platforms"] = new JArray("win32") },
            }.ToString(Formatting.Indented);
        }
    }
}
