/*
 * Exception type for failures while reading or changing a hosted survey's status. It keeps the
 * underlying cause when there is one.
 */
using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    public class HostedSurveyStatusException : Exception
    {
        public HostedSurveyStatusException(string message)
            : base(message)
        {
        }

        public HostedSurveyStatusException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
