namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    /// <summary>Constants describing the hosted surveys API integration.</summary>
    public static class HostedSurveysApiSettings
    {
        /// <summary>App setting holding the hosted surveys API base URL.</summary>
        public const string BaseUrlAppSettingKey = "HostedSurveysApiBaseUrl";

        /// <summary>OAuth scope requested for hosted surveys API access tokens.</summary>
        public const string Scope = "hostedsurveys.all";

        /// <summary>Claim type on hosted survey API access tokens that carries the signed-in user's contact id.</summary>
        public const string ContactIdClaimType = "contact_id";
    }
}
