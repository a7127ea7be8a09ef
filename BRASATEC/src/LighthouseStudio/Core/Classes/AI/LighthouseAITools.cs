/*
 * Builds the tool object from a required project and two optional hosted-survey services, keeping
 * them in read-only fields that only the constructor sets.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.ZaldeVia.Classes;
using System;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    public partial class LighthouseAITools
    {
        private const int MaxReportedVerificationErrors = 10;

        private readonly ILighthouseProject _project;
        private readonly IHostedSurveysApiClient _hostedSurveysClient;
        private readonly IHostedSurveyPackager _hostedSurveyPackager;

        public LighthouseAITools(ILighthouseProject project, IHostedSurveysApiClient hostedSurveysClient = null, IHostedSurveyPackager hostedSurveyPackager = null)
        {
            // A null project stops construction at once with an ArgumentNullException.
            _project = project ?? throw new ArgumentNullException(nameof(project));
            // Both hosted-survey services default to null and are stored as given, so either may
            // be absent.
            _hostedSurveysClient = hostedSurveysClient;
            _hostedSurveyPackager = hostedSurveyPackager;
        }
    }
}
