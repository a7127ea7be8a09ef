using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    /// <summary>
    /// Reads and writes the AI prompt instruction files. Two files are supported:
    /// <list type="bullet">
    ///   <item><description>
    ///     Company - <c>AIPromptInstructions/AI_Prompt_Instructions.md</c> inside the
    ///     application folder.
    ///   </description></item>
    ///   <item><description>
    ///     User - <c>AI_Prompt_Instructions.md</c> inside the per-user application data
    ///     folder. Created on first read with the starter template.
    ///   </description></item>
    /// </list>
    /// The user instructions are appended after the company instructions. Every HTML comment
    /// block in a file is stripped before the remaining text is combined.
    /// </summary>
    public static class AiPromptInstructions
    {
        /// <summary>
        /// Both the company and user files share this name; only their folders differ.
        /// </summary>
        public const string FileName = "AI_Prompt_Instructions.md";

        /// <summary>
        /// Folder name, inside the application folder, that holds the company-level
        /// instructions file.
        /// </summary>
        private const string CompanyFolderName = "AIPromptInstructions";

        /// <summary>
        /// Starter content written to the user file the first time it is opened. The single
        /// comment block is stripped when the file is read, so an untouched template yields
        /// empty instructions.
        /// </summary>
        public const string UserFileTemplate =
            "<!--\r\n" +
            "AI Prompt Instructions\r\n" +
            "\r\n" +
            "Add user or team preferences here. These instructions are sent with every prompt from this window.\r\n" +
            "-->\r\n";

        /// <summary>Returns the user file path for a given per-user application data folder.</summary>
        public static string GetUserFilePath(string userApplicationDataFolder)
        {
            return Path.Combine(userApplicationDataFolder, FileName);
        }

        /// <summary>
        /// Returns the company file path for a given application folder.
        /// </summary>
        public static string GetCompanyFilePath(string applicationFolder)
        {
            // The company file sits one folder below the application folder, unlike the user file.
            return Path.Combine(applicationFolder, CompanyFolderName, FileName);
        }

        /// <summary>
        /// Creates the user file with the starter template when it does not already exist.
        /// An existing file is never modified.
        /// </summary>
        public static void EnsureUserFileExists(string userFilePath)
        {
            string folder = Path.GetDirectoryName(userFilePath);
            // A bare file name has no folder part; skipping creation then writes into the current
            // directory.
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // The existence check keeps user edits; the template is only written when no file is
            // there.
            if (!File.Exists(userFilePath))
            {
                File.WriteAllText(userFilePath, UserFileTemplate, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Reads the user file, creating it first if needed, and returns its contents with
        /// every comment block removed and surrounding whitespace trimmed. The result is
        /// empty when the file holds only comments or whitespace.
        /// </summary>
        public static string ReadUserInstructions(string userFilePath)
        {
            // Creating the file before reading means a missing user file yields the template,
            // which strips to an empty string.
            EnsureUserFileExists(userFilePath);
            return StripComments(File.ReadAllText(userFilePath, Encoding.UTF8));
        }

        /// <summary>
        /// Reads the company file and returns its contents with comment blocks removed. A
        /// missing file is normal and returns an empty string rather than throwing.
        /// </summary>
        public static string ReadCompanyInstructions(string companyFilePath)
        {
            // Only the user file is created on demand; a missing company file just contributes
            // nothing.
            if (!File.Exists(companyFilePath))
            {
                return string.Empty;
            }

            return StripComments(File.ReadAllText(companyFilePath, Encoding.UTF8));
        }

        /// <summary>
        /// Returns the company and user instructions joined together. Either side may be
        /// empty. The user instructions are appended last.
        /// </summary>
        public static string ReadCombined(string applicationFolder, string userApplicationDataFolder)
        {
            string company = ReadCompanyInstructions(GetCompanyFilePath(applicationFolder));
            string user = ReadUserInstructions(GetUserFilePath(userApplicationDataFolder));

            // Whitespace-only company text counts as empty, so the user text is returned alone
            // with no leading separator.
            if (string.IsNullOrWhiteSpace(company))
            {
                return user;
            }

            if (!string.IsNullOrWhiteSpace(user))
            {
                // A blank line separates the two parts so the user text starts a new paragraph
                // after the company text.
                return company + "\r\n\r\n" + user;
            }

            return company;
        }

        /// <summary>
        /// Removes every HTML comment block from the given text and trims the result.
        /// </summary>
        public static string StripComments(string fileText)
        {
            // Singleline lets the dot match line breaks, so a comment spanning lines is removed.
            // The lazy match ends each block at its first closing marker, keeping text between two
            // blocks. An unclosed opening marker is left in the text.
            return Regex.Replace(fileText, "<!--.*?-->", string.Empty, RegexOptions.Singleline).Trim();
        }
    }
}
