/*
 * Contract for broadcasting a message event; dependencies are optional and default to null.
 */
using System.Collections.Generic;

namespace BRASATEC.Shared.MessageEvents.Abstractions;

public interface IMessageEventManager
{
    MessageEventResponse BroadcastMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies = null);
}
