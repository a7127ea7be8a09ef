namespace BRASATEC.Shared.MessageEvents.Abstractions;

/// <summary>
/// Mensaje enviado por el broacast.
/// </summary>
public interface IMessageEvent
{
    /// <summary>
    /// Identifies the message sent by the broadcast.
    /// </summary>
    string Id { get; }
}
