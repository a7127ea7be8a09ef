/*
 * Writes a marker file with a fixed explanatory text into a folder; ProjectBackup skips any nested
 * folder that holds a file with this name.
 */
using System.IO;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Core.Backup
{
    public static class DoNotCopyFileWriter
    {
        public const string FileName = "DoNotCopy.txt";
        private const string FileContents = "This file was created by Lighthouse Studio. It marks this folder so that it is not included in project backups, preventing redundant backups.";

        public static void WriteFile(string path)
        {
            // The folder must already exist, and an existing marker file is overwritten.
            File.WriteAllText(Path.Combine(path, FileName), FileContents);
        }
    }
}
