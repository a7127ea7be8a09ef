namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Thrown when there is a problem communicating with the AI client.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AIClientException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIClientException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public AIClientException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
