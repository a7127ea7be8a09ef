/*
 * Test server that reports its port number, takes a test root and project folder, and can be
 * stopped.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    public interface ILocalTestServer
    {
        int PortNumber { get; }

        void UseProjectFolders(string localTestFolderRoot, string projectFolder);
        void Stop();
    }
}
