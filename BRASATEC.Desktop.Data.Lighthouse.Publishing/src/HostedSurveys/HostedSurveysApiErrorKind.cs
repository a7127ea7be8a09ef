namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    /// <summary>
    /// Classifies failures from the hosted surveys REST API so the UI can show a useful message for each one.
    /// </summary>
    public enum HostedSurveysApiErrorKind
    {
        Network,
        Validation,
        Unauthenticated,
        Forbidden,
        NotFound,
        Conflict,
        PayloadTooLarge,
        Failure,
    }
}
