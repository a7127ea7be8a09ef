/*
 * Result of handling a message event: the parameterless constructor marks success, the other
 * records a failed result with message and listener.
 */
namespace BRASATEC.Shared.MessageEvents.Abstractions;

public class MessageEventResponse
{
    public bool Success { get; }

    public string Message { get; }

    public IMessageEventListener MessageEventListener	{ get; }
    /// <summary>
    /// The only settable property; the failure constructor sets it to true unless told otherwise.
    /// </summary>
    public bool ReportError { get; set; }

    public MessageEventResponse()
    {
        Success = true;
    }

    public MessageEventResponse(string message, IMessageEventListener messageEventListener, bool reportError = true)
    {
        Success = false;
        Message = message;
        MessageEventListener = messageEventListener;
        ReportError = reportError;
    }
}
