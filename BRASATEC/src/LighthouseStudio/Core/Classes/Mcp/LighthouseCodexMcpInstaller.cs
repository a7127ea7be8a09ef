/*
 * Writes an entry for the bundled MCP server into a TOML configuration file under a home folder,
 * changing only that server's own table. Install resolves the file path from the home-folder
 * provider, reads any existing text, passes it to Merge and swaps the result in through a
 * temporary file. Merge edits raw text with three multiline regexes instead of a TOML parser, so
 * comments, ordering and formatting elsewhere in the file are kept. The bundle supplies both the
 * availability check and the executable path that becomes the command value.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace LighthouseStudio.Core.Classes.Mcp
{
    /// <summary>Registers Lighthouse Studio's MCP server with Codex.</summary>
    public sealed class LighthouseCodexMcpInstaller
    {
        private const string ConfigurationFileName = "config.toml";
        private const string BackupExtension = ".bak";
        private const string ServerName = "lighthouse-studio";
        private const string CodexHomeEnvironmentVariable = "CODEX_HOME";

        /// <summary>`[mcp_servers.lighthouse-studio]`, by itself on its line.</summary>
        private static readonly Regex ServerTablePattern = new Regex(
            @"^[ \t]*\[[ \t]*mcp_servers[ \t]*\.[ \t]*(?:" + ServerName + @"|""" + ServerName +
            @"""|'" + ServerName + @"')[ \t]*\][ \t]*(?:#[^\r\n]*)?\r?$",
            RegexOptions.Multiline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Any line whose first non-blank character is an opening bracket counts as a table start,
        /// array-of-tables headers included. Merge takes the first such line after the server
        /// header as the end of the server's table.
        /// </summary>
        private static readonly Regex TablePattern = new Regex(@"^[ \t]*\[", RegexOptions.Multiline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Captures a command assignment with its leading indentation. The lookahead stops before a
        /// carriage return, so replacing the match keeps a CRLF ending. Anything after the value on
        /// that line, such as a trailing comment, is part of the match and is replaced too.
        /// </summary>
        private static readonly Regex CommandPattern = new Regex(@"^(?<indent>[ \t]*)command[ \t]*=[^\r\n]*(?=\r?$)",
            RegexOptions.Multiline | RegexOptions.CultureInvariant);

        private readonly LighthouseMcpBundle _bundle;
        private readonly Func<string> _codexHomeFolderProvider;

        /// <summary>Creates an installer for the current installation.</summary>
        public LighthouseCodexMcpInstaller()
            : this(new LighthouseMcpBundle())
        {
        }

        /// <summary>Creates an installer with an explicit bundle, for tests.</summary>
        internal LighthouseCodexMcpInstaller(LighthouseMcpBundle bundle)
            : this(bundle, GetCodexHomeFolder)
        {
        }

        /// <summary>Creates an installer with explicit bundle metadata and Codex home folder, for tests.</summary>
        internal LighthouseCodexMcpInstaller(LighthouseMcpBundle bundle, Func<string> codexHomeFolderProvider)
        {
            _bundle = bundle ?? throw new ArgumentNullException(nameof(bundle));
            _codexHomeFolderProvider = codexHomeFolderProvider
                ?? throw new ArgumentNullException(nameof(codexHomeFolderProvider));
        }

        /// <summary>Gets whether the MCP server is installed.</summary>
        public bool IsServerAvailable => _bundle.IsServerAvailable;

        /// <summary>Gets the full path of the Codex configuration file.</summary>
        public string ConfigurationFilePath => Path.Combine(_codexHomeFolderProvider(), ConfigurationFileName);

        /// <summary>
        /// Gets whether an installation should be offered. Codex reads its MCP servers from
        /// its own configuration file, so an installed server is always enough.
        /// </summary>
        public bool CanInstall => IsServerAvailable;

        /// <summary>Adds the server to the Codex configuration, preserving the rest of it.</summary>
        /// <exception cref="InvalidOperationException">Thrown when the MCP server is not installed.</exception>
        public void Install()
        {
            // Checked first so that a missing executable never produces an entry pointing at
            // nothing.
            if (!IsServerAvailable)
            {
                throw new InvalidOperationException($"The MCP server is not installed at {_bundle.ExecutablePath}.");
            }

            string configurationFilePath = ConfigurationFilePath;
            // null marks a first-time install; it picks Move or Replace below and makes Merge
            // build a new file.
            string existingToml = File.Exists(configurationFilePath) ? File.ReadAllText(configurationFilePath) : null;
            string mergedToml = Merge(existingToml, _bundle.ExecutablePath);

            Directory.CreateDirectory(Path.GetDirectoryName(configurationFilePath) ?? string.Empty);

            string temporaryFile = configurationFilePath + ".tmp";
            // The merged text is written in full to a sibling .tmp file before the real file is
            // touched, so a failed write leaves the existing configuration as it was.
            File.WriteAllText(temporaryFile, mergedToml, new UTF8Encoding(false));
            try
            {
                if (existingToml == null)
                {
                    File.Move(temporaryFile, configurationFilePath);
                }
                else
                {
                    // File.Replace needs the destination to exist, which holds only when a file
                    // was read above; it also keeps the previous contents as config.toml.bak.
                    File.Replace(temporaryFile, configurationFilePath, configurationFilePath + BackupExtension);
                }
            }
            finally
            {
                // After a successful Move or Replace the temporary file is gone already; after a
                // failure this removes the leftover, and the exception still propagates.
                if (File.Exists(temporaryFile))
                {
                    File.Delete(temporaryFile);
                }
            }
        }

        /// <summary>
        /// Blank input gives a file holding only the server table; a file without the server header
        /// gets the table appended; a command line inside the table is replaced; otherwise the
        /// command is inserted right after the header.
        /// </summary>
        internal static string Merge(string existingToml, string executablePath)
        {
            if (string.IsNullOrWhiteSpace(executablePath))
            {
                throw new ArgumentException("The MCP server executable path is required.", nameof(executablePath));
            }

            string assignment = "command = " + ToTomlBasicString(executablePath);
            // A single CRLF anywhere in the file switches every inserted line break to CRLF.
            string newline = existingToml != null && existingToml.Contains("\r\n") ? "\r\n" : "\n";

            if (string.IsNullOrWhiteSpace(existingToml))
            {
                return "[mcp_servers." + ServerName + "]" + newline + assignment + newline;
            }

            Match existingServer = ServerTablePattern.Match(existingToml);
            if (!existingServer.Success)
            {
                // Append it rather than rewriting the file, which would reorder the user's settings.
                return existingToml.TrimEnd('\r', '\n') + newline + newline + "[mcp_servers." + ServerName + "]"
                    + newline + assignment + newline;
            }

            // The server's table runs from its header to the next bracket line, or to the end of
            // the file when none follows.
            int serverTableEnd = existingToml.Length;
            Match nextTable = TablePattern.Match(existingToml, existingServer.Index + existingServer.Length);
            if (nextTable.Success)
            {
                serverTableEnd = nextTable.Index;
            }

            // `command` also belongs to every other server's table, so it may only be matched here.
            Match existingCommand = CommandPattern.Match(existingToml, existingServer.Index, serverTableEnd - existingServer.Index);
            if (existingCommand.Success)
            {
                // Only the matched span is swapped and the original indentation is kept, so the
                // rest of the file is left exactly as it was.
                string existingAssignment = existingCommand.Groups["indent"].Value + assignment;
                return existingToml.Remove(existingCommand.Index, existingCommand.Length).Insert(existingCommand.Index, existingAssignment);
            }

            // The header match ends before the line feed, though it may include a CR, so this
            // character is the header's own LF when there is one. Example: in
            // "[mcp_servers.lighthouse-studio]\nargs = []\n" the command line goes in at the start
            // of the args line.
            int insertionPoint = existingServer.Index + existingServer.Length;
            if (insertionPoint < existingToml.Length && existingToml[insertionPoint] == '\n')
            {
                insertionPoint++;
                return existingToml.Insert(insertionPoint, assignment + newline);
            }

            // The header is the last line and has no line break, so one is added before the
            // assignment.
            return existingToml.Insert(insertionPoint, newline + assignment + newline);
        }

        private static string ToTomlBasicString(string value)
        {
            var builder = new StringBuilder(value.Length + 2);
            builder.Append('"');
            foreach (char character in value)
            {
                switch (character)
                {
                    case '"':
                        builder.Append("\\\"");
                        break;
                    case '\\':
                        builder.Append("\\\\");
                        break;
                    case '\b':
                        builder.Append("\\b");
                        break;
                    case '\t':
                        builder.Append("\\t");
                        break;
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case '\f':
                        builder.Append("\\f");
                        break;
                    case '\r':
                        builder.Append("\\r");
                        break;
                    default:
                        if (character <= 0x1F || character == 0x7F)
                        {
                            builder.Append("\\u");
                            builder.Append(((int)character).ToString("x4"));
                        }
                        else
                        {
                            builder.Append(character);
                        }

                        break;
                }
            }

            builder.Append('"');
            return builder.ToString();
        }

        private static string GetCodexHomeFolder()
        {
            // A non-blank CODEX_HOME wins; otherwise the folder is .codex under the user profile.
            string codexHome = Environment.GetEnvironmentVariable(CodexHomeEnvironmentVariable);
            if (!string.IsNullOrWhiteSpace(codexHome))
            {
                return codexHome;
            }

            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".codex");
        }
    }
}
