/*
 * Declares a single factory method that returns a LocalServerInfo from several directory paths, a
 * preferred port number and a port-availability flag.
 */
namespace BRASATEC.Desktop.LocalServer.Perl
{
    public interface ILocalWebServerFactory
    {
        LocalServerInfo Create(string documentRoot, string staticFilesNoCacheDirectory, string perlDirectory, int preferredPortNumber, bool failIfPortNotAvailable, string questionLibraryPreviewPath, string questionLibraryPreviewFolderName);
    }
}
