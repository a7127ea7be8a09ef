/*
 * Builds a gzip-compressed tarball of a project's survey files in the temp folder and returns it
 * as a package that deletes the archive on dispose. CreateAsync checks the project and runs the
 * synchronous Create on the thread pool. Create stages the files into a fresh folder, archives
 * that folder to a separate path and rejects archives over the size limit. On any failure the
 * partial archive is deleted and the exception rethrown. The staging folder is removed whether
 * Create succeeds or fails, and deletion failures are traced rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Files.Archive;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Packages a project's survey files into a <see cref="HostedSurveyPackage"/>: the folder an online upload
    /// sends, archived into a gzip-compressed tarball.
    /// </summary>
    public class HostedSurveyPackager : IHostedSurveyPackager
    {
        #region Fields

        /// <summary>
        /// 50 MiB, or 52,428,800 bytes; the check uses a strict greater-than, so an archive of
        /// exactly this size is accepted.
        /// </summary>
        private const long MaxPackageBytes = 50L * 1024 * 1024;

        #endregion

        #region Functions

        public async Task<HostedSurveyPackage> CreateAsync(ILighthouseProject project,
            IProgress<ProgressUpdate> progress = null, CancellationToken cancellationToken = default)
        {
            if (project is null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            // Passing the token to Task.Run means Create never starts if cancellation was already
            // requested.
            return await Task.Run(() => Create(project, progress, cancellationToken), cancellationToken).ConfigureAwait(false);
        }

        private static HostedSurveyPackage Create(ILighthouseProject project,
            IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var stagingDirectory = Path.Combine(Path.GetTempPath(),
                $"lhs-publish-{Guid.NewGuid():N}");
            // The archive is kept outside the staging folder so it is not archived into itself and
            // survives the folder deletion in finally.
            var archivePath = Path.Combine(Path.GetTempPath(),
                $"lhs-publish-{Guid.NewGuid():N}.tar.gz");

            try
            {
                Directory.CreateDirectory(stagingDirectory);

                progress?.Report(new ProgressUpdate(double.NaN, "Preparing survey files...", null));

                //the files an online upload sends, always including all of them
                project.PrepareSurveyUploadFolder(stagingDirectory, UploadType.SawtoothHosting,
                    new SawtoothHostedSurveyConnectionInfo(), true, progress, cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();

                progress?.Report(new ProgressUpdate(double.NaN, "Packaging survey files...", null));

                TarGzFile.CreateArchive(archivePath, stagingDirectory, true);

                // Cancelling here lands in the catch block, which deletes the finished archive.
                cancellationToken.ThrowIfCancellationRequested();

                var package = new HostedSurveyPackage(archivePath);

                // Sizes use integer division, so a 52,428,801-byte archive is reported as "50 MB,
                // over the 50 MB". Disposing deletes the archive, so the catch block's delete then
                // finds no file.
                if (package.SizeInBytes > MaxPackageBytes)
                {
                    package.Dispose();
                    throw new HostedSurveysApiException(HostedSurveysApiErrorKind.PayloadTooLarge,
                        $"The packaged survey is {package.SizeInBytes / (1024 * 1024)} MB, over the " +
                        $"{MaxPackageBytes / (1024 * 1024)} MB the hosting service accepts. " +
                        "Removing unused graphics is usually the quickest way to bring it down.");
                }

                // For example, 1,536,000 bytes is reported as 1500 KB.
                progress?.Report(new ProgressUpdate(double.NaN,
                    $"Packaged survey files ({package.SizeInBytes / 1024} KB).", null));

                return package;
            }
            catch
            {
                // Runs only on failure; on success the returned package owns the archive and its
                // deletion.
                TryDelete(archivePath);
                throw;
            }
            finally
            {
                // Also runs after the return, so the staging folder is already gone when the
                // caller gets the package.
                TryDeleteFolder(stagingDirectory);
            }
        }

        private static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Could not delete '{path}': {ex.Message}");
            }
        }

        private static void TryDeleteFolder(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    // The recursive flag is needed because the staging folder still holds the
                    // prepared files.
                    Directory.Delete(path, true);
                }
            }
            catch (IOException ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Could not delete the working folder '{path}': {ex.Message}");
            }
            catch (UnauthorizedAccessException ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Could not delete the working folder '{path}': {ex.Message}");
            }
        }

        #endregion
    }
}
