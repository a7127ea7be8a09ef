using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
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
        /// Builds the survey's upload folder (admin, cgi-bin, graphics and the login and admin pages) for
        /// a local test or preview, or for a web server described by a connection profile.
        /// Local folders use the test server's SQLite database; a web upload takes its database, admin
        /// and graphics paths from the profile.
        /// </summary>
        public static void PrepareSurveyUploadFolder(this ILighthouseProject lighthouseProject, string destinationFolderPath, UploadType uploadType,
            ISurveyHostConnectionInfo connectionInfo = null, bool obfuscateQst = false, IProgress<ProgressUpdate> progress = null, CancellationToken cancellationToken = default)
        {
            UploadMode uploadMode = uploadType switch
            {
                UploadType.LocalPreview => UploadMode.Preview,
                UploadType.LocalTest => UploadMode.Test,
                UploadType.LocalTestWithOptions => UploadMode.TestWithOptions,
                UploadType.LocalTestAdminModule => UploadMode.TestAdminModule,
                UploadType.LocalAcbcTestDesign => UploadMode.AcbcTestDesign,
                _ => UploadMode.Web
            };

            RemoteAccount account = null;
            if (uploadType.IsRemoteUpload())
            {
                if (connectionInfo is not ISurveyHostConnectionInfo profile)
                {
                    throw new ArgumentException("A web upload folder needs a connection profile.", nameof(connectionInfo));
                }

                account = new RemoteAccount
                {
                    Name = profile.Name,
                    AdminPath = profile.AdminPath,
                    CgiBinPath = profile.CgiBinPath,
                    GraphicsPath = profile.GraphicsPath,
                    Database = new DatabaseConfig
                    {
                        UseEnvironmentVariables = profile.DatabaseConnectionInfo.UseEnvironmentVariables,
                        Server = (global::LighthouseStudio.Core.Abstractions.DatabaseServerType)profile.DatabaseConnectionInfo.ServerType,
                        CustomDriver = profile.DatabaseConnectionInfo.CustomDriver,
                        HostName = profile.DatabaseConnectionInfo.HostName,
                        Port = profile.DatabaseConnectionInfo.Port,
                        Name = profile.DatabaseConnectionInfo.DatabaseName,
                        UserName = profile.DatabaseConnectionInfo.UserName,
                        Password = profile.DatabaseConnectionInfo.Password
                    }
                };
            }

            var reporter = new DelegateReportProgress();
            reporter.SendMessageAction += message => progress?.Report(new ProgressUpdate(double.NaN, message, null));

            UploadHelpers.UploadStudy(lighthouseProject, uploadMode, destinationFolderPath,
                uploadType.IsRemoteUpload() ? EUploadMode.Enum.FOR_REMOTE_WEB : EUploadMode.Enum.FOR_LOCAL_WEB,
                true, true, reporter, account, LighthouseApplicationSingleton.Instance.LicenseManager, cancellationToken,
                lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration,
                lighthouseProject.DataManager, GlobalVariablesSingleton.EventManager, LighthouseApplicationSingleton.Instance.DialogService,
                obfuscateQst);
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
