namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Thrown when there is a problem creating the AI message client.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AIClientCreationFailedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIClientCreationFailedException"/> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public AIClientCreationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
