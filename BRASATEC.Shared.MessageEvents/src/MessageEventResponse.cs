using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.MessageEvents
{
    /// <summary>
    /// Represents the response for broadcasting a message event.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MessageEventResponse
    {
        /// <summary>
        /// Gets whether the broadcasting was successful.
        /// </summary>
        public bool Success { get; }
        
        /// <summary>
        /// Gets the message which was broadcast.
        /// </summary>
        public string Message { get; }
        
        /// <summary>
        /// Gets the message event listener which reported the error.
        /// </summary>
        public IMessageEventListener MessageEventListener { get; }
        
        /// <summary>
        /// Gets or sets whether to report errors.
        /// </summary>
        public bool ReportError { get; set; }
        
        /// <summary>
        /// Constructor for a no error report response.
        /// </summary>
        public MessageEventResponse()
        {
            // Message and MessageEventListener stay null on success and ReportError stays false,
            // so read them only when Success is false.
            Success = true;
        }
        
        /// <summary>
        /// Constructor for an error report response.
        /// </summary>
        /// <param name="message">The message causing the error.</param>
        /// <param name="messageEventListener">The message event listener reporting the error.</param>
        /// <param name="reportError">Indicates whether the sender should report the error or ignore it.</param>
        public MessageEventResponse(string message, IMessageEventListener messageEventListener, bool reportError = true)
        {
            // Success is false for every response built here, even when reportError is false;
            // ReportError only tells the sender whether to surface the failure, so callers must
            // check Success first and treat a failed, unreported response as still failed.
            Success                = false;
            Message                = message;
            // May be null if the caller passes none; nothing here checks it.
            MessageEventListener   = messageEventListener;
            ReportError            = reportError;
        }
    }
}
