using System.Collections.Generic;

namespace BRASATEC.Shared.MessageEvents
{
    /// <summary>
    /// Represents a message event listener.
    /// </summary>
    public interface IMessageEventListener
    {
        /// <summary>
        /// Gets the message event listener's identifier.
        /// </summary>
        string Id { get; }
        
        /// <summary>
        /// Allows the listener to process the message.
        /// </summary>
        /// <param name="messageEvent">The message to be processed.</param>
        /// <param name="dependencies">Optional additional dependencies needed by listener.</param>
        /// <returns>A MessageEventResponse indicating success or failure.</returns>
        MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies);
    }
}
