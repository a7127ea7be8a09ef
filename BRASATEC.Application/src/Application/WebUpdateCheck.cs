using System;
using System.Configuration;
using System.Net.Http;
using BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;
using BRASATEC.Web.VersionChecker.DesktopClient.Core;

namespace BRASATEC.Application
{
    /// <summary>
    /// Asks the version server (setting VersionCheckerBaseUrl) about updates of a product.
    /// </summary>
    public static class WebUpdateCheck
    {
        /// <summary>
        /// Null when the server could not be reached or gave no answer.
        /// </summary>
        public static VersionCheckResponse CheckForUpdate(string strAppID, string strLocalVersion)
        {
            try
            {
                var client = new VersionCheckerClient(new HttpClient { BaseAddress = new Uri(ConfigurationManager.AppSettings["VersionCheckerBaseUrl"]) });
                var response = client.CheckForUpdateAsync(strAppID, Version.Parse(strLocalVersion)).GetAwaiter().GetResult();
                return response.Successful ? response.Model : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Above 0 when version is newer than strLocalVersion; a missing version is never newer.
        /// </summary>
        public static int CompareVersions(Version version, string strLocalVersion)
        {
            if (version == null)
            {
                return -1;
            }
            return version.CompareTo(Version.Parse(strLocalVersion));
        }

        public static string GetHistoryLink(string strAppID, string strLocalVersion)
        {
            return CheckForUpdate(strAppID, strLocalVersion)?.HistoryLink;
        }
    }
}
