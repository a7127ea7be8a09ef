/*
 * Hands URLs, files and folders off to be opened outside the application.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    public interface IExternalProcessService
    {
        void OpenUrl(string url);

        void OpenFile(string fileName);

        void OpenFolder(string folder);
    }
}
