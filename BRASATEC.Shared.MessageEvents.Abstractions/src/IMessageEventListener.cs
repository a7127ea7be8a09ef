/*
 * Handler contract: processes a message event with named dependencies and returns a response.
 */
using System.Collections.Generic;

namespace BRASATEC.Shared.MessageEvents.Abstractions;

public interface IMessageEventListener
{
    string Id { get; }

    MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies);
}
