/*
 * Copies a folder tree into a destination folder, overwriting files that share a name. The public
 * entry point starts the private recursive overload at depth zero and wraps any failure in one
 * exception that names both paths. Nested folders holding the DoNotCopyFileWriter marker are
 * skipped entirely.
 */
using System;
using System.Linq;
using Alphaleonis.Win32.Filesystem;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Core.Backup
{
    public static class ProjectBackup
    {
        public static void Backup(string source, string destination)
        {
            try
            {
                Backup(new DirectoryInfo(source), new DirectoryInfo(destination), 0);
            }
            catch (Exception ex)
            {
                // Only the inner message is carried over, not the inner exception's type or stack
                // trace.
                throw new Exception("Unable to copy folder from '" + source + "' to '" + destination + "' due to the following reason:\n\n" + ex.Message);
            }
        }

        private static void Backup(DirectoryInfo source, DirectoryInfo destination, int recursionDepth)
        {
            FileInfo[] sourceFiles = source.GetFiles();
            // The marker is ignored at depth zero, so the root source folder is always copied, and
            // the marker file itself is copied with it.
            if (recursionDepth > 0)
            {
                if (sourceFiles.Any(f => f.Name == DoNotCopyFileWriter.FileName))
                {
                    return;
                }
            }

            if (!destination.Exists)
            {
                destination.Create();
            }

            foreach (FileInfo file in sourceFiles)
            {
                file.CopyTo(Path.Combine(destination.FullName, file.Name), true);
            }

            // A subfolder equal to the current destination is left out, so a backup placed
            // directly inside its source does not copy itself.
            foreach (DirectoryInfo subDir in source.GetDirectories().Where(d => !d.FullName.Equals(destination.FullName)))
            {
                Backup(subDir, new DirectoryInfo(Path.Combine(destination.FullName, subDir.Name)), recursionDepth + 1);
            }
        }
    }
}
