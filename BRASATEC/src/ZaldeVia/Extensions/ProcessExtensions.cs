using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Opens addresses, files and folders with the program's external process service; the
    /// application sets Instance to the service its container holds.
    /// </summary>
    public static class ProcessExtensions
    {
        public static IExternalProcessService Instance { get; set; } = new ExternalProcessService();

        public static void OpenUrl(this string url) => Instance.OpenUrl(url);

        public static void OpenFile(this string fileName) => Instance.OpenFile(fileName);

        public static void OpenFolder(this string folder) => Instance.OpenFolder(folder);
    }
}
