namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// One link of a hosted survey, with the title it is shown under.
    /// </summary>
    public class HostedSurveyLink
    {
        /// <summary>
        /// Text the link is shown under; Url is held as given.
        /// </summary>
        public string Title { get; set; }

        public string Url { get; set; }

        public bool IsAdminModule { get; set; }
    }
}
