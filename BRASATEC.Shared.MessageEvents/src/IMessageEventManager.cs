using System.Collections.Generic;

namespace BRASATEC.Shared.MessageEvents
{
    /// <summary>
    /// Represents a message event manager.
    /// </summary>
    public interface IMessageEventManager
    {
        /// <summary>
        /// Broadcasts a message to listeners.
        /// </summary>
        /// <param name="messageEvent">The message event to broadcast.</param>
        /// <param name="dependencies">Additional dependencies.</param>
        /// <returns>A message event response indicating success or messages reporting failure.</returns>
        MessageEventResponse BroadcastMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies = null);
    }
}
