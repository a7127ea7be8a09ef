using System;
using System.Configuration;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The addresses of the hosting site's pages for one hosted survey: its folder, respondent link,
    /// test link and Admin Module page. All are built from the hosting site named by the
    /// hosting-link application setting <see cref="HostingLinkKey"/> (the site the hosting sections already read; this
    /// machine when it is not set), with the hosted survey's id as its folder.
    /// </summary>
    public static class HostedSurveyUrls
    {
        private const string HostingLinkKey = "SawtoothHostingLink";
        private const string DefaultHostingLink = "localhost";

        /// <summary>The hosted survey's folder on the hosting site, ending with a slash.</summary>
        public static string BaseUrl(Guid hostedSurveyId)
        {
            string hostingSite = ConfigurationManager.AppSettings[HostingLinkKey] ?? DefaultHostingLink;
            return $"https://{hostingSite}/{hostedSurveyId}/";
        }

        /// <summary>The link respondents take the survey through.</summary>
        public static string RespondentUrl(Guid hostedSurveyId)
        {
            return BaseUrl(hostedSurveyId);
        }

        /// <summary>The survey's Admin Module page, admin.html in the survey's folder.</summary>
        public static string AdminModuleUrl(Guid hostedSurveyId)
        {
            return BaseUrl(hostedSurveyId) + "admin.html";
        }

        /// <summary>The link that opens the hosted survey in test mode for the given project.</summary>
        public static string TestUrl(Guid hostedSurveyId, string projectName, string projectIdentifier)
        {
            return SurveyAccessManager.CreatePreviewLink(BaseUrl(hostedSurveyId).TrimEnd('/'),
                projectName, projectIdentifier, null, null, false, false, true);
        }
    }
}
