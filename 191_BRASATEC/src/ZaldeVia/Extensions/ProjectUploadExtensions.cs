using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ProjectUploadExtensions
    {
        /// <summary>
        /// Opens the project's uploaded Admin Module, logged in, through the application's dialog service.
        /// </summary>
        public static void AutoOpenAdminModule(this ILighthouseProject lighthouseProject, string adminModuleUrl)
        {
            UploadHelpers.AutoOpenAdminModule(lighthouseProject, adminModuleUrl, LighthouseApplicationSingleton.Instance.DialogService);
        }

        /// <summary>
        /// Records an upload event (eventId names the kind of upload) in the application's telemetry.
        /// </summary>
        public static void SendUploadTelemetry(this ILighthouseProject lighthouseProject, string eventId)
        {
            LighthouseApplicationSingleton.Instance.Telemetry?.TrackEvent(eventId);
        }
    }
}
