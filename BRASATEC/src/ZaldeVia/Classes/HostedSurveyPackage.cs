using System;
using System.Diagnostics;
using System.IO;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A survey packaged for hand-off to the hosting API: the project's survey files bundled into a
    /// gzip-compressed tarball.
    ///
    /// The package owns the archive file and deletes it when disposed, so keep the object alive
    /// until the upload sent with it has finished.
    /// </summary>
    public sealed class HostedSurveyPackage : IDisposable
    {
        #region Fields

        private bool _disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads the file length now, so the archive must already exist; a missing file throws
        /// here.
        /// </summary>
        public HostedSurveyPackage(string archivePath)
        {
            ArchivePath = archivePath;
            SizeInBytes = new FileInfo(archivePath).Length;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The full path of the tarball on disk.
        /// </summary>
        public string ArchivePath { get; }

        /// <summary>
        /// The size of the tarball, in bytes.
        /// </summary>
        public long SizeInBytes { get; }

        /// <summary>
        /// The file name of the tarball.
        /// </summary>
        public string FileName => Path.GetFileName(ArchivePath);

        #endregion

        #region Functions

        /// <summary>
        /// Opens the tarball for reading. The caller disposes the stream.
        /// </summary>
        public Stream OpenRead()
        {
            return File.Open(ArchivePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public void Dispose()
        {
            // A second Dispose does nothing, so the delete is tried only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            try
            {
                if (File.Exists(ArchivePath))
                {
                    File.Delete(ArchivePath);
                }
            }
            catch (Exception ex)
            {
                // A failed delete is only traced and never thrown, so Dispose does not fail over a
                // leftover file.
                Trace.WriteLine($"{DateTime.Now} - Could not delete the survey package '{ArchivePath}': {ex.Message}");
            }
        }

        #endregion
    }
}
