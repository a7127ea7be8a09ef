/*
 * Maps server settings onto a new UploadSettings, copying only the admin user name and the admin
 * modify password; every other UploadSettings member keeps its default value.
 */
using BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions
{
    public static class CServerSettingsExtensions
    {
        public static UploadSettings ToUploadSettings(this ServerSettings serverSettings)
        {
            return new UploadSettings()
            {
                AdminModifyPassword = serverSettings.AdminModifyPassword,
                AdminUsername = serverSettings.AdminUserName,
            };
        }
    }
}
