/*
 * Exception types for a responder error, a stop, a page reload, restarting page answering, and a
 * closed survey; only the first two carry a message.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]
    public class DataGeneratorResponderErrorException : Exception
    {
        public DataGeneratorResponderErrorException(string message)
            : base(message)
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class DataGeneratorResponderStopException : Exception
    {
        public DataGeneratorResponderStopException(string message)
            : base(message)
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class DataGeneratorRespondentReloadPageException : Exception
    {
        public DataGeneratorRespondentReloadPageException()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class DataGeneratorRestartAnsweringPageException : Exception
    {
        public DataGeneratorRestartAnsweringPageException()
        {
        }
    }

    /// <summary>
    /// Thrown by LoadTestModeToXElement when a page's LoadTestMode fragment has a closed child.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DataGeneratorSurveyClosedException : Exception
    {
        public DataGeneratorSurveyClosedException()
        {
        }
    }
}
